using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework;

namespace XnaGuiContentPipeline
{
	[ContentImporter(".uitheme", DisplayName = "RensaRio UiThemeImporter", DefaultProcessor = "UiThemeProcessor")]
	public class UiThemeImporter: ContentImporter<UiThemeContent>
	{
		/// <summary>
		/// Order matters: textures feed sprites and elements, and sprites must exist before element
		/// states can reference them.
		/// </summary>
		public override UiThemeContent Import (string filename, ContentImporterContext context)
		{
			//Load and Parse the xml document into our own structures.
			XDocument document = XDocument.Load (filename);
			
			//create the return object
			UiThemeContent content = new UiThemeContent ();
			
			//store our content identity
			content.Identity = new ContentIdentity (filename);
			
			//Parse the Textures
			TextureReferenceDictionary textures = ParseTextures (document, content.Identity, context);
			
			//Parse the fonts
			content.Fonts = ParseFonts (document, content.Identity, context);
						
			//Parse the sprites
			content.Sprites = ParseSprites(document, textures, content.Identity, context);
			
			//Parse the Elements
			content.Elements = ParseElements(document, textures, content.Sprites, content.Identity, context);
			
			//Return the content.
			return content;
		}
		
		
		#region Xml Parsing Methods
		private TextureReferenceDictionary ParseTextures (XDocument document, ContentIdentity identity, ContentImporterContext context)
		{
			//create our return object
			TextureReferenceDictionary textures = new TextureReferenceDictionary ();
			//get the elements.
			foreach (XElement element in document.Root.Element("Textures").Elements ("Texture")) {
				string name = (string)element.Attribute ("name");
				string value = element.Value;
				
				if (string.IsNullOrEmpty (name)) {
					throw new InvalidContentException ("Texture element must have a non empty name attribute");
				}
				
				//add the texture with the lower cased name.
				textures.Add(name.ToLowerInvariant(), new ExternalReference<TextureContent> (value, identity));
			}
			
			//Return the results.
			return textures;
		}
		
		private List<ThemeFontContent> ParseFonts (XDocument doc, ContentIdentity identity, ContentImporterContext context)
		{
			List<ThemeFontContent> fonts = new List<ThemeFontContent> ();
			//get the font elements.
			foreach (XElement element in doc.Root.Element("Fonts").Elements("Font")) {
				string name = (string)element.Attribute ("name");
				string value = element.Value;
				string resolution = (string)element.Attribute ("resolution");
				
				if (string.IsNullOrEmpty (name)) {
					throw new InvalidContentException ("Font element must have a non empty name attribute");
				}
				
				ThemeFontContent fontContent = new ThemeFontContent ();
				fontContent.Name = name.ToLowerInvariant ();
				fontContent.Font = new ExternalReference<SpriteFontContent> (value, identity);
				fontContent.Resolution = ParseResolution (resolution);
				
				fonts.Add (fontContent);
			}
			
			return fonts;
		}
		
		private Dictionary<string, ThemeSpriteContent> ParseSprites (XDocument document, TextureReferenceDictionary textures, ContentIdentity identity, ContentImporterContext context)
		{
			//create our return object
			Dictionary<string, ThemeSpriteContent> sprites = new Dictionary<string, ThemeSpriteContent> ();
			//get the sprite elements.
			foreach (XElement group in document.Root.Elements ("Sprites")) {
				//Get the texture id
				string textureRef = (string)group.Attribute ("texture") ?? "";
				//Get text the texture reference
				textureRef = textureRef.ToLowerInvariant ();
				// A missing or unknown group texture is not an error by itself; each sprite is
				// checked after its own texture attribute is applied.
				ExternalReference<TextureContent> texture = null;
				textures.TryGetValue (textureRef, out texture);
				
				foreach (XElement element in group.Elements ("Sprite")) {
					
					ThemeSpriteContent sprite = new ThemeSpriteContent ();
					
					//Lookup the sprite name
					sprite.Name = (string)element.Attribute ("name");
					sprite.Name = (sprite.Name ?? "").ToLowerInvariant();
					
					//Lookup the rectangle coordinates
					sprite.Rectangle = ParseRectangle (element.Value);
					
					//set the source texture
					sprite.Texture = texture;
					
					//Store this element in the sprites dictionary
					sprites.Add (sprite.Name, sprite);
					
					//Parse
					if (element.Attribute ("texture") != null) {
						// A sprite-level texture attribute replaces the group texture; an unknown
						// name leaves Texture null and the check below rejects it.
						string spriteTexture = (string)element.Attribute ("texture") ?? "";
						spriteTexture = spriteTexture.ToLowerInvariant ();
						ExternalReference<TextureContent> spriteTextureContent = null;
						textures.TryGetValue (spriteTexture, out spriteTextureContent);
						
						sprite.Texture = spriteTextureContent;
					}
					
					//validate result
					if (string.IsNullOrEmpty(sprite.Name))
					{
						throw new InvalidContentException (string.Format("The element '{0}' must have a non empty name attribute.", element.ToString()), identity);
					}
					
					if (sprite.Texture == null)
					{
						throw new InvalidContentException (string.Format("The element '{0}' or its parent must have a non empty and valid texture attribute.", element.ToString()), identity);						
					}
					
				}
			}
			
			//Return the results.
			return sprites;
		}
		
		
		private List<ThemeElementContent> ParseElements (XDocument doc, TextureReferenceDictionary textures, Dictionary<string, ThemeSpriteContent> sprites, ContentIdentity identity, ContentImporterContext context)
		{
			//prepare the return object
			List<ThemeElementContent> elements = new List<ThemeElementContent> ();
			
			//parse all the element elements
			foreach (XElement eachElement in doc.Root.Element("Elements").Elements ("Element")) {
				//store this element in our array by name
				ThemeElementContent element = new ThemeElementContent ();
				// The element is added before its fields are filled; a failure in a state throws
				// out of the whole import, so no partial list is returned.
				elements.Add (element);
				
				//load it's attributes
				element.Name = ((string)eachElement.Attribute ("name") ?? "").ToLowerInvariant ();
				element.Resolution = ParseResolution ((string)eachElement.Attribute ("resolution"));
				
				//Find the texture element
				string textureName = (string)eachElement.Attribute ("texture") ?? "";
				textureName = textureName.ToLowerInvariant ();
				ExternalReference<TextureContent> texture = null;
				// The element texture is optional; it only matters for states without a sprite or
				// texture of their own.
				textures.TryGetValue (textureName, out texture);
				
				//Process the Elements' États (States)
				element.States = new List<ThemeSpriteContent>();
				foreach (XElement state in eachElement.Elements ("State")) {
					ThemeSpriteContent stateContent = new ThemeSpriteContent ();

					//store this state
					element.States.Add (stateContent);
					
					//Get the State Name
					stateContent.Name = ((string)state.Attribute ("name") ?? "").ToLowerInvariant ();
					
					//Decide how to process the rectangle data
					if (state.Attribute ("sprite") != null) {
						
						//Find the sprite
						string spriteName = state.Attribute ("sprite").Value.ToLowerInvariant ();
						ThemeSpriteContent sprite = null;
						
						// Sprite lookup uses the lowercased name, so state references match sprite
						// names regardless of case. Sprites must be parsed before elements for
						// this dictionary to be filled.
						if (!sprites.TryGetValue (spriteName, out sprite)) {
							throw new InvalidContentException (string.Format ("State element '{0}' in '{1}' contains an unknown sprite reference '{2}'", state.ToString(), eachElement.Name, spriteName), identity);
						}
						
						//Copy the sprite info
						stateContent.Rectangle = new TiledRectangleContent ();
						// Rectangles are copied field by field into a new object so the state does
						// not share the sprite's TiledRectangleContent instance.
						stateContent.Rectangle.TopLeft = sprite.Rectangle.TopLeft;
						stateContent.Rectangle.BottomRight = sprite.Rectangle.BottomRight;
						stateContent.Resolution = sprite.Resolution;
						stateContent.Texture = sprite.Texture;
						stateContent.TextureContent = sprite.TextureContent;
												
					} else {
						//store the texture
						stateContent.Texture = texture;
						
						//Save the texture rectangle data
						stateContent.Rectangle = ParseRectangle (state.Value);
						
						//Check if this state has a custom texture
						if (state.Attribute ("texture") != null) {
							string elementTextureName = ((string)state.Attribute ("texture")).ToLowerInvariant ();
							// An unknown state texture name sets Texture to null even when the
							// element had a valid texture, so the check below throws rather than
							// falling back to the parent.
							textures.TryGetValue (elementTextureName, out stateContent.Texture);
						}
						
						//Validate this asset
						if (stateContent.Texture == null)
						{
							throw new InvalidContentException (string.Format("State element '{0}' or its parent '{1}' must have a non empty and valid texture attribute", state.ToString(), eachElement.Name), identity);						
						}
					}
				}
			}
			
			//Return the results.
			return elements;
		}
		
		/// <summary>
		/// Returns width times height as one pixel count, not the two sizes; "800 600" gives
		/// 480000. Null or empty gives 0. Extra pieces past the second are ignored, and a double
		/// space fails because the empty piece is not skipped here.
		/// </summary>
		private int ParseResolution (string resolution)
		{
			if (string.IsNullOrEmpty (resolution)) {
				return 0;
			}
			
			string[] pieces = resolution.Split (new char[] { ' ' });
			int width = 0;
			int height = 0;
			
			if (!int.TryParse (pieces [0], out width)) {
				throw new InvalidContentException ("invalid resolution attribute");
			}
			
			if (pieces.Length < 2 || !int.TryParse (pieces [1], out height)) {
				throw new InvalidContentException ("invalid resolution attribute");
			}

			return width * height;
		}
		
		/// <summary>
		/// Space-separated integers, empty pieces skipped. 4 values: two corner points, second
		/// corner is inclusive (+1), zero sizes. 5 values: corners plus one border size N for both
		/// axes. 6 values: corners plus height then width border. 8 values: two full X Y W H
		/// rectangles taken as is. Any other count throws.
		/// </summary>
		private TiledRectangleContent ParseRectangle (string value)
		{
			//Break it into pieces
			string[] pieces = value.Split (new char[] { ' ' });
			
			//process it's values
			List<int> values = new List<int> ();
			foreach (string datum in pieces) {
				//If it's empty, the user is most likely padding the rectangle attribute.
				//skip it.
				if (string.IsNullOrEmpty (datum)) {
					continue;
				}
				
				int x = 0;
				if (int.TryParse (datum, out x)) {
					values.Add (x);
				} else {
					throw new InvalidContentException (string.Format("Invalid Rectangle data {0}", value));
				}
			}
			
			//Build the TiledRectangle
			if (values.Count == 4) {
				//Xna.Rectangle based on SOURCE dimensions
				TiledRectangleContent content = new TiledRectangleContent();
				content.TopLeft.X = values[0];
				content.TopLeft.Y = values[1];
				content.TopLeft.Width = 0;
				content.TopLeft.Height = 0;
				// Only the +1 makes the stored corner exclusive; example "0 0 31 31" gives
				// BottomRight at (32,32).
				content.BottomRight.X = values[2] + 1;
				content.BottomRight.Y = values[3] + 1;
				content.BottomRight.Width = 0;
				content.BottomRight.Height = 0;
				return content;
			} else if (values.Count == 5) {
				//Xna.Rectangle based on SOURCE dimensions
				TiledRectangleContent content = new TiledRectangleContent();
				content.TopLeft.X = values[0];
				content.TopLeft.Y = values[1];
				content.TopLeft.Width = values[4];
				content.TopLeft.Height = values[4];
				// Moves the inclusive bottom-right corner back by the border so BottomRight ends on
				// it. Example "0 0 31 31 4": TopLeft = (0,0,4,4), BottomRight = (28,28,4,4).
				content.BottomRight.X = values[2] + 1 - values[4];
				content.BottomRight.Y = values[3] + 1 - values[4];
				content.BottomRight.Width = values[4];
				content.BottomRight.Height = values[4];
				return content;
			} else if (values.Count == 6) {
				//Xna.Rectangle based on SOURCE dimensions
				TiledRectangleContent content = new TiledRectangleContent();
				content.TopLeft.X = values[0];
				content.TopLeft.Y = values[1];
				content.TopLeft.Width = values[5];
				// Index 4 is the vertical border and index 5 the horizontal one, so "0 0 31 15 2
				// 6" gives TopLeft = (0,0,6,2) and BottomRight = (26,14,6,2).
				content.TopLeft.Height = values[4];
				content.BottomRight.X = values[2] + 1 - values[5];
				content.BottomRight.Y = values[3] + 1 - values[4];
				content.BottomRight.Width = values[5];
				content.BottomRight.Height = values[4];
				return content;
			} else if (values.Count == 8) {
				//Tiled Rectangles within a 9 slice
				TiledRectangleContent content = new TiledRectangleContent();
				content.TopLeft.X = values[0];
				content.TopLeft.Y = values[1];
				content.TopLeft.Width = values[2];
				content.TopLeft.Height = values[3];
				content.BottomRight.X = values[4];
				content.BottomRight.Y = values[5];
				content.BottomRight.Width = values[6];
				content.BottomRight.Height = values[7];
				return content;
			} else {
				throw new InvalidContentException (string.Format("Invalid Rectangle data {0}", value));
			}
		}
		#endregion
	}
}
