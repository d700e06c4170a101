using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui.Theming
{
	/// <summary>
	/// Reads what XnaGuiContentPipeline's TiledRectangleContentWriter wrote: the two corner tiles.
	/// </summary>
	public class TiledRectangleReader : ContentTypeReader<UiRectangle>
	{
		protected override UiRectangle Read( ContentReader input, UiRectangle existingInstance )
		{
			Rectangle topLeft = input.ReadObject<Rectangle>();
			Rectangle bottomRight = input.ReadObject<Rectangle>();
			return new UiRectangle( topLeft, bottomRight );
		}
	}

	/// <summary>
	/// Reads a sprite: name, resolution, rectangle and its packed texture, a shared resource.
	/// </summary>
	public class UiThemeSpriteReader : ContentTypeReader<UiThemeSprite>
	{
		protected override UiThemeSprite Read( ContentReader input, UiThemeSprite existingInstance )
		{
			UiThemeSprite sprite = new UiThemeSprite();
			sprite.Name = input.ReadString();
			sprite.Resolution = input.ReadInt32();
			sprite.Rectangle = input.ReadObject<UiRectangle>();
			input.ReadSharedResource<Texture2D>( texture => sprite.Texture = texture );
			return sprite;
		}
	}

	/// <summary>
	/// Reads an element: name, resolution, then its count of states and the states.
	/// </summary>
	public class UiThemeElementReader : ContentTypeReader<UiThemeElement>
	{
		protected override UiThemeElement Read( ContentReader input, UiThemeElement existingInstance )
		{
			UiThemeElement element = new UiThemeElement();
			element.Name = input.ReadString();
			element.Resolution = input.ReadInt32();

			int count = input.ReadInt32();
			for ( int i = 0; i < count; i++ )
			{
				UiThemeSprite state = input.ReadObject<UiThemeSprite>();
				element.States[state.Name] = state;
			}

			return element;
		}
	}

	/// <summary>
	/// Reads a font: name, resolution and the sprite font built beside the theme.
	/// </summary>
	public class UiThemeFontReader : ContentTypeReader<UiThemeFont>
	{
		protected override UiThemeFont Read( ContentReader input, UiThemeFont existingInstance )
		{
			UiThemeFont font = new UiThemeFont();
			font.Name = input.ReadString();
			font.Resolution = input.ReadInt32();
			font.Font = input.ReadExternalReference<SpriteFont>();
			return font;
		}
	}

	/// <summary>
	/// Reads a theme in the writer's order: fonts, sprites, then elements, each after its count.
	/// </summary>
	public class UiThemeReader : ContentTypeReader<UiTheme>
	{
		protected override UiTheme Read( ContentReader input, UiTheme existingInstance )
		{
			UiTheme theme = new UiTheme();

			int count = input.ReadInt32();
			for ( int i = 0; i < count; i++ )
				theme.Fonts.Add( input.ReadObject<UiThemeFont>() );

			count = input.ReadInt32();
			for ( int i = 0; i < count; i++ )
			{
				UiThemeSprite sprite = input.ReadObject<UiThemeSprite>();
				theme.Sprites[sprite.Name] = sprite;
			}

			count = input.ReadInt32();
			for ( int i = 0; i < count; i++ )
			{
				UiThemeElement element = input.ReadObject<UiThemeElement>();
				theme.Elements[element.Name] = element;
			}

			return theme;
		}
	}
}
