using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Components;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Layout;
using RensaRio.Gui.Theming;

namespace RensaRio.Gui
{
	/// <summary>
	/// Holds the root elements and the theme, lays the elements out over the viewport, routes the
	/// mouse of the IInputManager game service into them, updates them and draws them with the
	/// theme's cursor on top.
	/// </summary>
	public class UiManager : DrawableGameComponent
	{
		private UiElement root;
		private UiElement hover;
		private UiElement pressed;
		private UiMouseProxy mouse = new UiMouseProxy();
		private UiVisualLayer cursor = new UiVisualLayer();
		private SpriteBatch spriteBatch;

		public UiManager( Game game )
			: base( game )
		{
			root = new UiElement();
			root.manager = this;
			ElementScale = Vector2.One;
		}

		/// <summary>
		/// Scales every element's size, offset, padding and margin.
		/// </summary>
		public Vector2 ElementScale { get; set; }

		public UiTheme Theme { get; set; }

		/// <summary>
		/// Gets the root elements.
		/// </summary>
		public UiElementCollection Elements { get { return root.Elements; } }

		public UiMouseProxy Mouse { get { return mouse; } }

		public override void Update( GameTime gameTime )
		{
			Layout();

			IInputManager input = Game.Services.GetService( typeof( IInputManager ) ) as IInputManager;
			if ( input != null )
				RouteMouse( input.Mouse );

			root.Update( gameTime );
			base.Update( gameTime );
		}

		private void Layout()
		{
			Viewport viewport = GraphicsDevice.Viewport;
			root.SetBounds( new RectangleF( 0, 0, viewport.Width, viewport.Height ) );
			root.LayoutElements( this );
		}

		/// <summary>
		/// A press tunnels from the outermost element down to the one under the mouse and stops
		/// where a handler sets Handeled; releasing over the pressed element clicks it. The element
		/// under the mouse is drawn hovered, the pressed one down until the release.
		/// </summary>
		private void RouteMouse( ManagedMouse input )
		{
			mouse.Position = input.Position;

			UiElement target = root.HitTest( mouse.Position );
			if ( target == root )
				target = null;

			List<UiElement> changed = new List<UiElement> { hover, pressed };

			if ( input.IsLeftButtonJustPressed && target != null )
			{
				pressed = target;
				UiEventArgs args = new UiEventArgs( target );
				List<UiElement> path = new List<UiElement>();

				for ( UiElement element = target; element != root; element = element.Parent )
					path.Insert( 0, element );

				foreach ( UiElement element in path.TakeWhile( e => !args.Handeled ) )
					element.RaiseMousePress( args );
			}
			else if ( input.IsLeftButtonJustReleased && pressed != null )
			{
				UiElement released = pressed;
				pressed = null;

				if ( released == target )
					released.RaiseMouseClick( mouse );
			}

			hover = target;
			changed.Add( hover );
			changed.Add( pressed );

			foreach ( UiElement element in changed.Where( e => e != null ).Distinct() )
				element.Style.State = element == pressed ? UiVisualState.Down : element == hover ? UiVisualState.Hover : UiVisualState.Normal;
		}

		public override void Draw( GameTime gameTime )
		{
			if ( spriteBatch == null )
				spriteBatch = new SpriteBatch( GraphicsDevice );

			Layout();
			spriteBatch.Begin();

			foreach ( UiElement element in root.Elements )
			{
				if ( element.Visible )
					element.Draw( spriteBatch );
			}

			cursor.Sprite = Theme != null ? Theme.GetSprite( UiCursor.Default ) : null;
			if ( cursor.Sprite != null )
			{
				Rectangle area = cursor.Sprite.Rectangle.GetArea();
				cursor.SetTargetArea( new Rectangle( (int)mouse.Position.X, (int)mouse.Position.Y, area.Width, area.Height ) );
				cursor.Draw( spriteBatch );
			}

			spriteBatch.End();
			base.Draw( gameTime );
		}
	}
}
