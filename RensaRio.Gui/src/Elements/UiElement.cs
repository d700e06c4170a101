using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Animation;
using RensaRio.Gui.Controller;
using RensaRio.Gui.Layout;
using RensaRio.Gui.Theming;

namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// The base of every element: a node of the element tree with its place, its look, the
	/// controllers it runs and its mouse events. The UiManager lays the tree out, routes the mouse
	/// into it, updates and draws it.
	/// </summary>
	public class UiElement
	{
		#region Fields

		private UiElementCollection elements;
		private UiControllerCollection controllers = new UiControllerCollection();
		private UiVisualStyle style;
		private string elementName;
		private Vector2 location;
		private Vector2 size;
		private RectangleF bounds;

		/// <summary>
		/// Set on the root element of a manager only; the others find it through their parents.
		/// </summary>
		internal UiManager manager;

		#endregion

		#region Constructors

		public UiElement()
		{
			elements = new UiElementCollection( this );
			style = new UiVisualStyle( this );
			Text = string.Empty;
			TextColor = Vector3.One;
			Color = Vector3.One;
			Opacity = 1;
			Visible = true;
			Enabled = true;
		}

		/// <summary>
		/// Creates the element as the last child of parent.
		/// </summary>
		public UiElement( UiElement parent )
			: this()
		{
			parent.Elements.Add( this );
		}

		#endregion

		#region Tree

		public UiElement Parent { get; internal set; }

		public UiElementCollection Elements { get { return elements; } }

		public UiManager Manager { get { return Parent != null ? Parent.Manager : manager; } }

		public UiControllerCollection Controllers { get { return controllers; } }

		#endregion

		#region Geometry

		/// <summary>
		/// The offset from the parent's top-left corner, or from where Align puts the element; a
		/// docked element ignores it.
		/// </summary>
		public Vector2 Location { get { return location; } set { location = value; } }
		public float Left { get { return location.X; } set { location.X = value; } }
		public float Top { get { return location.Y; } set { location.Y = value; } }

		public Vector2 Size { get { return size; } set { size = value; } }
		public float Width { get { return size.X; } set { size.X = value; } }
		public float Height { get { return size.Y; } set { size.Y = value; } }

		public UiPadding Padding { get; set; }
		public UiPadding Margin { get; set; }
		public UiDockStyles Dock { get; set; }
		public UiAlignStyle Align { get; set; }

		/// <summary>
		/// Gets the area on screen that the last layout gave the element, scaled by the manager's
		/// ElementScale.
		/// </summary>
		public RectangleF Bounds { get { return bounds; } }

		#endregion

		#region Look

		public string Name { get; set; }
		public string Text { get; set; }
		public UiAlignStyle TextAlign { get; set; }
		public Vector3 TextColor { get; set; }
		public Vector3 Color { get; set; }
		public float Opacity { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }

		/// <summary>
		/// The name of the theme element the element is drawn with; null draws no background.
		/// </summary>
		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; InvalidateStyle(); }
		}

		public UiVisualStyle Style
		{
			get { return style; }
			set { style = value; InvalidateStyle(); }
		}

		/// <summary>
		/// Makes the style look its theme sprite up again before it next draws.
		/// </summary>
		public void InvalidateStyle()
		{
			style.Invalidate();
		}

		/// <summary>
		/// The opacity the element is drawn with: its own times its ancestors'.
		/// </summary>
		internal float DrawOpacity { get { return Parent != null ? Opacity * Parent.DrawOpacity : Opacity; } }

		#endregion

		#region Events

		/// <summary>
		/// A press tunnels from the outermost element down to the target.
		/// </summary>
		public event UiEventHandler MousePress;

		/// <summary>
		/// The release over the pressed element bubbles from the target up to the outermost one.
		/// </summary>
		public event UiEventHandler Click;

		protected virtual void OnMouseClick( UiMouseProxy mouse )
		{
			UiEventArgs args = new UiEventArgs( this );

			for ( UiElement element = this; element != null && !args.Handeled; element = element.Parent )
			{
				if ( element.Click != null )
					element.Click( element, args );
			}
		}

		internal void RaiseMousePress( UiEventArgs args )
		{
			if ( MousePress != null )
				MousePress( this, args );
		}

		internal void RaiseMouseClick( UiMouseProxy mouse )
		{
			OnMouseClick( mouse );
		}

		#endregion

		#region Update, layout and drawing

		/// <summary>
		/// Runs the controllers, then updates the children.
		/// </summary>
		public virtual void Update( GameTime gameTime )
		{
			controllers.Update( (float)gameTime.ElapsedGameTime.TotalMilliseconds );

			foreach ( UiElement element in elements.ToList() )
				element.Update( gameTime );
		}

		internal void SetBounds( RectangleF area )
		{
			bounds = area;
		}

		/// <summary>
		/// Places the children in this element's bounds: docked ones take their side of the area
		/// left by the ones before them, the others sit where Align and Location put them. Sizes,
		/// offsets, padding and margin follow the manager's ElementScale.
		/// </summary>
		internal void LayoutElements( UiManager manager )
		{
			Vector2 scale = manager.ElementScale;
			UiPadding padding = manager.GetScaledPadding( UiScaleAxis.Both, Padding );
			UiPadding margin = manager.GetScaledPadding( UiScaleAxis.Both, Margin );
			RectangleF area = bounds;
			UiPadding areaPadding = padding;

			foreach ( UiElement element in elements )
			{
				UiPadding elementMargin = manager.GetScaledPadding( UiScaleAxis.Both, element.Margin );
				RectangleF elementArea = new RectangleF( 0, 0, element.Width * scale.X, element.Height * scale.Y );

				if ( element.Dock != UiDockStyles.None )
				{
					UiLayoutHelper.DockItem( element.Dock, ref area, ref areaPadding, ref elementArea, ref elementMargin );
				}
				else
				{
					Vector2 offset = UiLayoutHelper.AlignItem( element.Align, bounds.Size, padding, margin, elementArea.Size,
						manager.GetScaledPadding( UiScaleAxis.Both, element.Padding ), elementMargin ) + element.Location * scale;
					elementArea.X = bounds.X + offset.X;
					elementArea.Y = bounds.Y + offset.Y;
				}

				element.bounds = elementArea;
				element.LayoutElements( manager );
			}
		}

		/// <summary>
		/// Gets the innermost visible, enabled element at the point; children are tried before
		/// their parent, the last added first, and need not lie inside it.
		/// </summary>
		internal UiElement HitTest( Vector2 point )
		{
			if ( !Visible || !Enabled )
				return null;

			for ( int i = elements.Count - 1; i >= 0; i-- )
			{
				UiElement hit = elements[i].HitTest( point );
				if ( hit != null )
					return hit;
			}

			return bounds.Contains( point ) ? this : null;
		}

		/// <summary>
		/// Draws the element's style, then its text, then its visible children.
		/// </summary>
		public virtual void Draw( SpriteBatch spriteBatch )
		{
			style.Draw( spriteBatch );
			DrawText( spriteBatch );

			foreach ( UiElement element in elements )
			{
				if ( element.Visible )
					element.Draw( spriteBatch );
			}
		}

		/// <summary>
		/// Draws Text in the theme's font, placed in the bounds by TextAlign as a child would be.
		/// </summary>
		private void DrawText( SpriteBatch spriteBatch )
		{
			UiManager owner = Manager;
			UiThemeFont font = owner != null && owner.Theme != null ? owner.Theme.Font : null;

			if ( font == null || string.IsNullOrEmpty( Text ) )
				return;

			Vector2 offset = UiLayoutHelper.AlignItem( TextAlign, bounds.Size, owner.GetScaledPadding( UiScaleAxis.Both, Padding ),
				owner.GetScaledPadding( UiScaleAxis.Both, Margin ), font.Font.MeasureString( Text ), UiPadding.Zero, UiPadding.Zero );
			Vector2 position = bounds.Location + offset;
			spriteBatch.DrawString( font.Font, Text, new Vector2( (int)position.X, (int)position.Y ), new Color( TextColor ) * DrawOpacity );
		}

		#endregion

		#region Animation

		/// <summary>
		/// Moves the element to location over the duration; it replaces a running move.
		/// </summary>
		public void SlideTo( Vector2 location, float durationInMs )
		{
			Animate( new AnimatePosition( this, Location, location, durationInMs ) );
		}

		public void FadeTo( float opacity, float durationInMs )
		{
			Animate( new AnimateOpacity( this ) { StartOpacity = Opacity, EndOpacity = opacity, Duration = durationInMs } );
		}

		public void FadeIn( float durationInMs )
		{
			FadeTo( 1, durationInMs );
		}

		public void FadeOut( float durationInMs )
		{
			FadeTo( 0, durationInMs );
		}

		public void InflateTo( Vector2 size, float durationInMs )
		{
			Animate( new AnimateSize( this ) { StartSize = Size, EndSize = size, Duration = durationInMs } );
		}

		/// <summary>
		/// Starts the animation in place of any of its kind, and drops it from Controllers when it
		/// ends.
		/// </summary>
		private void Animate<T>( T animation ) where T : AnimateComponent
		{
			controllers.RemoveByType<T>();
			controllers.Add( animation );
			animation.StopAnimation += finished => controllers.Remove( finished );
			animation.Start();
		}

		#endregion
	}
}
