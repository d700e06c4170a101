using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui.Theming
{
	/// <summary>
	/// A compiled .uitheme: its fonts, its named sprites and its elements, each named in lower
	/// case.
	/// </summary>
	public class UiTheme
	{
		public UiTheme()
		{
			Fonts = new List<UiThemeFont>();
			Sprites = new Dictionary<string, UiThemeSprite>();
			Elements = new Dictionary<string, UiThemeElement>();
		}

		public List<UiThemeFont> Fonts { get; private set; }
		public Dictionary<string, UiThemeSprite> Sprites { get; private set; }
		public Dictionary<string, UiThemeElement> Elements { get; private set; }

		/// <summary>
		/// Gets the font elements draw their text with: the theme's first.
		/// </summary>
		public UiThemeFont Font { get { return Fonts.Count > 0 ? Fonts[0] : null; } }

		/// <summary>
		/// Gets a sprite by name, in any case; null if the theme has none of that name.
		/// </summary>
		public UiThemeSprite GetSprite( string name )
		{
			UiThemeSprite sprite;
			Sprites.TryGetValue( name.ToLowerInvariant(), out sprite );
			return sprite;
		}

		public UiThemeElement GetElement( string name )
		{
			UiThemeElement element;
			Elements.TryGetValue( name.ToLowerInvariant(), out element );
			return element;
		}
	}

	/// <summary>
	/// A named nine-slice of a packed theme texture.
	/// </summary>
	public class UiThemeSprite
	{
		public string Name { get; set; }
		public int Resolution { get; set; }
		public UiRectangle Rectangle { get; set; }
		public Texture2D Texture { get; set; }
	}

	/// <summary>
	/// The look of one kind of element: a sprite for each state, such as "normal" or "hover".
	/// </summary>
	public class UiThemeElement
	{
		public UiThemeElement()
		{
			States = new Dictionary<string, UiThemeSprite>();
		}

		public string Name { get; set; }
		public int Resolution { get; set; }
		public Dictionary<string, UiThemeSprite> States { get; private set; }

		public UiThemeSprite GetState( string name )
		{
			UiThemeSprite state;
			States.TryGetValue( name.ToLowerInvariant(), out state );
			return state;
		}
	}

	public class UiThemeFont
	{
		public string Name { get; set; }
		public int Resolution { get; set; }
		public SpriteFont Font { get; set; }
	}
}
