using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using RensaRio.Gui.Theming;

namespace RensaRio.Gui
{
	/// <summary>
	/// A GuiSkin encapsulates textures and tiled rectangles that are used to draw the user interface.
	/// </summary>
	public class GuiSkin
	{
		private TextureCollection textures;
		private RectangleCollection rectangles;

		private GuiSkin(GraphicsDevice graphics)
		{
			textures = new TextureCollection();
			rectangles = new RectangleCollection();
		}

		/// <summary>
		/// Initializes a new instance of the GuiSkin class. This constructor is used for serialization in the content pipeline.
		/// </summary>
		/// <param name="input"></param>
		internal GuiSkin(ContentReader input)
		{
			// The graphics device is looked up here but not used by the rest of this constructor;
			// the lookup throws if the content manager's services do not provide an
			// IGraphicsDeviceService.
			GraphicsDevice graphicsDevice = (input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService).GraphicsDevice;
			textures = new TextureCollection();
			rectangles = new RectangleCollection();

			// The read order must match the order the content writer wrote: texture count, then
			// name and external texture reference pairs, then skin elements.
			int texCount = input.ReadObject<int>();
			for (int i = 0; i < texCount; i++)
			{
				string name = input.ReadObject<string>();
				Texture2D tex = input.ReadExternalReference<Texture2D>();
				// A duplicate texture name in the content throws, because Dictionary.Add rejects
				// existing keys.
				textures.Add(name, tex);
			}

			int skinElementCount = input.ReadObject<int>();
			for (int i = 0; i < skinElementCount; i++)
			{
				TextureRectanglePair pair = new TextureRectanglePair();
				// Each skin element is read as its name, its texture name, a state count, and then
				// per state a name followed by two rectangles.
				string skinElementName = input.ReadObject<string>();
				pair.TextureName = input.ReadObject<string>();

				int stateCount = input.ReadObject<int>();
				for (int j = 0; j < stateCount; j++)
				{
					string state = input.ReadObject<string>();
					Rectangle rect0 = input.ReadObject<Rectangle>();
					Rectangle rect1 = input.ReadObject<Rectangle>();
					// The two rectangles are passed to UiRectangle in the order they were read;
					// swapping them changes how the tiles are built.
					UiRectangle rectTiled = new UiRectangle(rect0, rect1);
					// SetRectangle replaces an earlier entry, so a repeated state name keeps the
					// last rectangles read.
					pair.SetRectangle(state, rectTiled);
				}

				// Unlike states, a repeated skin element name throws here.
				rectangles.Add(skinElementName, pair);
			}
		}

		/// <summary>
		/// Gets a texture to be drawn to the Gui.
		/// </summary>
		/// <param name="element">Name of the Gui element that wants to get the texture, e.g. "Button"</param>
		/// <returns></returns>
		public Texture2D GetTexture(string element)
		{
			// Returns null when the element is unknown or its texture name has no loaded texture.
			TextureRectanglePair pair = null; Texture2D tex = null;
			if (rectangles.TryGetValue(element, out pair))
			{
				string texName = pair.TextureName;
				if (textures.TryGetValue(texName, out tex))
				{
					return tex;
				}
			}
			return tex;
		}

		/// <summary>
		/// Gets a tiled rectangle from one of the specific skin elements, for instance when drawing a button or a panel.
		/// </summary>
		/// <param name="element">Name of the skin element the rectangle belongs to, e.g. "Button"</param>
		/// <param name="state">State of the skin element, as bundled rectangles can be drawn with multiple states. Eg: "Default", "Hover"</param>
		/// <returns>Tiled rectangle for the specified skin element and state</returns>
		public UiRectangle GetRectangle(string element, string state)
		{
			// An unknown element yields a default UiRectangle; a known element with an unknown
			// state does the same via TextureRectanglePair.GetRectangle.
			TextureRectanglePair pair = null; UiRectangle source = new UiRectangle();
			if (rectangles.TryGetValue(element, out pair))
			{
				source = pair.GetRectangle(state);
			}
			return source;
		}

		/// <summary>
		/// Gets a tiled rectangle from one of the specific skin elements, for instance when drawing a button or a panel.
		/// </summary>
		/// <param name="element">Name of the skin element the rectangle belongs to, e.g. "Button"</param>
		/// <param name="state">State of the skin element, as bundled rectangles can be drawn with multiple states. Eg: "Default", "Hover"</param>
		/// <returns>Tiled rectangle for the specified skin element and state</returns>
		public UiRectangle GetRectangle(string element, string state, UiRectangle defaultItem)
		{
			// The fallback covers an unknown element and a known element lacking this state.
			TextureRectanglePair pair = null; UiRectangle source = defaultItem;
			if (rectangles.TryGetValue(element, out pair))
			{
				source = pair.GetRectangle(state, defaultItem);
			}
			return source;
		}

		/// <summary>
		/// A TextureRectanglePair bundles tiled rectangles that share the same texture, such as multiple states of a Button.
		/// </summary>
		public class TextureRectanglePair
		{
			private Dictionary<string, UiRectangle> rectangles;
			public string TextureName { get; set; }

			/// <summary>
			/// Initializes a new instance of the TextureRectanglePair class.
			/// </summary>
			public TextureRectanglePair()
			{
				TextureName = String.Empty;
				rectangles = new Dictionary<string, UiRectangle>();
			}

			/// <summary>
			/// Gets a UiRectangle by its state, such as "Default" or "Hover".
			/// </summary>
			/// <param name="state">State of the rectangle, e.g. "Hover"</param>
			/// <param name="defaultItem">What a state this pair lacks gives</param>
			/// <returns>The UiRectangle that belongs to the specified state</returns>
			public UiRectangle GetRectangle(string state, UiRectangle defaultItem = default(UiRectangle))
			{
				UiRectangle result;
				// TryGetValue overwrites result with the default value on a miss, so a miss returns
				// defaultItem instead.
				return rectangles.TryGetValue(state, out result) ? result : defaultItem;
			}

			/// <summary>
			/// Sets a UiRectangle by its state.
			/// </summary>
			/// <param name="state">The state to associate with the specified rectangle, such as "Default" or "Hover"</param>
			/// <param name="rectangle">The UiRectangle to add or replace</param>
			public void SetRectangle(string state, UiRectangle rectangle)
			{
				// Adds or replaces, so setting the same state twice never throws.
				if (rectangles.ContainsKey(state))
				{
					rectangles[state] = rectangle;
				}
				else
				{
					rectangles.Add(state, rectangle);
				}
			}

			/// <summary>
			/// Removes a UiRectangle from this TextureRectanglePair.
			/// </summary>
			/// <param name="state">The state of the rectangle to remove, e.g. "Hover"</param>
			/// <returns>True if the rectangle was found and removed</returns>
			public bool Remove(string state)
			{
				return rectangles.Remove(state);
			}
		}

		/// <summary>
		/// A dictionary of TextureRectanglePairs that are named by SkinElement.
		/// </summary>
		public class RectangleCollection : Dictionary<string, TextureRectanglePair>
		{
			/// <summary>
			/// Gets a tiled rectangle by its name and state.
			/// </summary>
			/// <param name="skinElementName">The skin element the rectangle belongs to, e.g. "Button"</param>
			/// <param name="state">The state of the rectangle, e.g. "Default"</param>
			/// <returns>The UiRectangle that is associated with the name and state.</returns>
			public UiRectangle GetRectangle(string skinElementName, string state)
			{
				TextureRectanglePair pair = null;
				if (TryGetValue(skinElementName, out pair))
				{
					return pair.GetRectangle(state);
				}
				return new UiRectangle();
			}

			/// <summary>
			/// Sets the texture to draw for the specified skin element.
			/// </summary>
			/// <param name="skinElementName">The name of the skin element to set the texture for, e.g. "Button"</param>
			/// <param name="textureName">Name of the texture</param>
			public void SetTexture(string skinElementName, string textureName)
			{
				if (!ContainsKey(skinElementName))
				{
					Add(skinElementName, new TextureRectanglePair());
				}
				TextureRectanglePair pair = this[skinElementName];
				pair.TextureName = textureName;
			}

			/// <summary>
			/// Sets the rectangles to draw for the states of the specified skin element.
			/// </summary>
			/// <param name="skinElementName">The name of the skin element to set the rectangle for, e.g. "Button"</param>
			/// <param name="state">The state of the skin element to set the rectangle for, e.g "Default"</param>
			/// <param name="rectangledata">A string of int32 numbers separated by spaces and or commas</param>
			public void SetRectangle(string skinElementName, string state, String rectangledata)
			{
				// Four numbers are read as x, y, width, height; eight numbers as two full
				// rectangles. For "10 20 30 40" the two rectangles start at (10,20) and (40,60),
				// both with zero size.
				int[] xywh = Text.XmlStringConverter.ToInt32Array(rectangledata);
				UiRectangle rect = new UiRectangle();
				try
				{
					if (xywh.Length == 4)
					{
						// With four numbers only positions are kept; the second rectangle's
						// position is the far corner of the area.
						rect = new UiRectangle(new Rectangle(xywh[0], xywh[1], 0, 0), new Rectangle(xywh[0] + xywh[2], xywh[1] + xywh[3], 0, 0));
					}
					else if (xywh.Length == 8)
					{
						rect = new UiRectangle(new Rectangle(xywh[0], xywh[1], xywh[2], xywh[3]), new Rectangle(xywh[4], xywh[5], xywh[6], xywh[7]));
					}
				}
				catch (Exception)
				{
				}
				// Any other count of numbers, or a failure inside the try, still stores a default
				// UiRectangle for the state.
				SetRectangle(skinElementName, state, rect);
			}

			/// <summary>
			/// Sets the rectangles to draw for the states of the specified skin element.
			/// </summary>
			/// <param name="skinElementName">The name of the skin element to set the rectangle for, e.g. "Button"</param>
			/// <param name="state">The state of the skin element to set the rectangle for, e.g. "Hover"</param>
			/// <param name="rect">The rectangle to draw</param>
			public void SetRectangle(string skinElementName, string state, UiRectangle rect)
			{
				// Creates the element on first use, so states can be set before its texture name
				// is.
				if (!ContainsKey(skinElementName))
				{
					Add(skinElementName, new TextureRectanglePair());
				}
				TextureRectanglePair pair = this[skinElementName];
				pair.SetRectangle(state, rect);
			}

			/// <summary>
			/// Removes a rectangle from this dictionary.
			/// </summary>
			/// <param name="skinElementName">The name of the skin element to remove a rectangle from, e.g. "Button"</param>
			/// <param name="state">The state of the skin element to remove a rectangle from, e.g. "Hover"</param>
			/// <returns>True if the rectangle was removed</returns>
			public bool Remove(string skinElementName, string state)
			{
				if (ContainsKey(skinElementName))
				{
					// Removing a state leaves the skin element in place even when it has no states
					// left.
					return this[skinElementName].Remove(state);
				}
				return false;
			}
		}

		/// <summary>
		/// A dictionary of textures that are available for this skin.
		/// </summary>
		public class TextureCollection : Dictionary<string, Texture2D> { }
	}
}
