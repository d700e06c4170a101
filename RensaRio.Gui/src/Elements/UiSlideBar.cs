using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// A bar with a button that slides along it; Value, from 0 to 1, is where the button sits.
	/// Dragging the button sets Value.
	/// </summary>
	public class UiSlideBar : UiElement
	{
		private float value;
		private UiOrientation barStyle = UiOrientation.Vertical;
		private UiButton button;

		public UiSlideBar( UiElement parent )
			: base( parent )
		{
			button = new UiButton( this );
			button.Size = new Vector2( 25 );
		}

		public UiButton Button { get { return button; } }

		/// <summary>
		/// Kept within 0 to 1; ValueChanged is raised when it changes.
		/// </summary>
		public float Value
		{
			get { return value; }
			set
			{
				float clamped = MathHelper.Clamp( value, 0, 1 );
				if ( clamped != this.value )
				{
					this.value = clamped;
					if ( ValueChanged != null )
						ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		public UiOrientation BarStyle
		{
			get { return barStyle; }
			set
			{
				if ( barStyle != value )
				{
					barStyle = value;
					if ( BarStyleChanged != null )
						BarStyleChanged( this, EventArgs.Empty );
				}
			}
		}

		public event EventHandler ValueChanged;
		public event EventHandler BarStyleChanged;

		/// <summary>
		/// While the button is down, its centre follows the mouse along the bar; then the button is
		/// placed at Value.
		/// </summary>
		public override void Update( GameTime gameTime )
		{
			UiManager manager = Manager;
			bool vertical = barStyle == UiOrientation.Vertical;
			float track = vertical ? Bounds.Height - button.Bounds.Height : Bounds.Width - button.Bounds.Width;

			if ( manager != null && track > 0 )
			{
				if ( button.Style.State == UiVisualState.Down )
				{
					Vector2 offset = manager.Mouse.Position - Bounds.Location - button.Bounds.Size / 2;
					Value = ( vertical ? offset.Y : offset.X ) / track;
				}

				button.Location = vertical ? new Vector2( 0, value * track / manager.ElementScale.Y )
					: new Vector2( value * track / manager.ElementScale.X, 0 );
			}

			base.Update( gameTime );
		}
	}
}
