using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Theming;

namespace RensaRio.Gui.Layout
{
	/// <summary>
	/// How an element looks: the state of the theme element named by its ElementName that matches
	/// State, falling back to the normal state, drawn as a nine-slice over the element's bounds
	/// with its Color and opacity.
	/// </summary>
	public class UiVisualStyle
	{
		private UiElement element;
		private UiVisualState state;
		private UiVisualLayer layer = new UiVisualLayer();
		private UiVisualLayer overlay = new UiVisualLayer();
		private UiTheme layerTheme;
		private bool invalid = true;

		public UiVisualStyle( UiElement element )
		{
			this.element = element;
		}

		public UiElement Element { get { return element; } }

		public UiVisualState State
		{
			get { return state; }
			set { if ( state != value ) { state = value; Invalidate(); } }
		}

		public void Invalidate()
		{
			invalid = true;
		}

		/// <summary>
		/// Gets the sprite of a state, such as "hover", of the element's theme element; null when
		/// there is no theme, no ElementName, or the theme lacks the element or the state.
		/// </summary>
		public UiThemeSprite GetStateSprite( string stateName )
		{
			UiManager manager = element.Manager;
			if ( manager == null || manager.Theme == null || element.ElementName == null )
				return null;

			UiThemeElement themeElement = manager.Theme.GetElement( element.ElementName );
			return themeElement != null ? themeElement.GetState( stateName ) : null;
		}

		public virtual void Draw( SpriteBatch spriteBatch )
		{
			DrawState( spriteBatch, element.Bounds.ToRectangle() );
		}

		/// <summary>
		/// Draws the sprite of the current state into area.
		/// </summary>
		protected void DrawState( SpriteBatch spriteBatch, Rectangle area )
		{
			UiManager manager = element.Manager;
			UiTheme theme = manager != null ? manager.Theme : null;

			if ( invalid || theme != layerTheme )
			{
				layer.Sprite = GetStateSprite( state.ToString().ToLowerInvariant() ) ?? GetStateSprite( "normal" );
				layerTheme = theme;
				invalid = false;
			}

			DrawLayer( spriteBatch, layer, area );
		}

		/// <summary>
		/// Draws a sprite, such as another state's, into area with the element's tint and opacity.
		/// </summary>
		public void DrawSprite( SpriteBatch spriteBatch, UiThemeSprite sprite, Rectangle area )
		{
			overlay.Sprite = sprite;
			DrawLayer( spriteBatch, overlay, area );
		}

		private void DrawLayer( SpriteBatch spriteBatch, UiVisualLayer target, Rectangle area )
		{
			if ( target.Sprite == null )
				return;

			target.Tint = element.Color;
			target.Opacity = element.DrawOpacity;
			target.SetTargetArea( area );
			target.Draw( spriteBatch );
		}
	}
}
