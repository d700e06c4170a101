using System;
using Mime = Microsoft.Xna.Framework;

namespace RensaRio.Gui {
	/// <summary>
	/// Slider between two step buttons. Up or left-docked button lowers Value, the other raises it,
	/// kept within 0 to 1.
	/// </summary>
	public class UiScrollBar : UiControl {
		private bool isRepeating;
		private int repeatTimer = 0;
		private int repeatFrequency = 25;
		private int repeatDelay = 500;
		private bool doRepeat;
		private float stepSize = 0.05f;

		private UiButton buttonUp;
		private UiButton buttonDown;
		private UiSlideBar slideBar;

		public BarStyle BarStyle {
			get { return slideBar.BarStyle; }
			set { slideBar.BarStyle = value; }
		}

		public UiButton ButtonUp {
			get { return buttonUp; }
		}

		public UiButton ButtonDown {
			get { return buttonDown; }
		}

		public UiSlideBar SlideBar {
			get { return slideBar; }
		}

		public float StepSize {
			get { return stepSize; }
			set { stepSize = value; }
		}

		public int RepeatFrequency {
			get { return repeatFrequency; }
			set { repeatFrequency = value; }
		}

		public int RepeatDelay {
			get { return repeatDelay; }
			set { repeatDelay = value; }
		}

		public float Value {
			get { return slideBar.Value; }
			set { slideBar.Value = value; }
		}

		public UiScrollBar() {
			BoundsChanged += new EventHandler( ScrollBar_BoundsChanged );

			slideBar = new UiSlideBar();
			Controls.Add( slideBar );
			slideBar.BarStyleChanged += new EventHandler( slideBar_BarStyleChanged );

			buttonUp = new UiButton();
			Controls.Add( buttonUp );
			buttonUp.MouseClick += new EventHandler( Decrease );

			buttonDown = new UiButton();
			Controls.Add( buttonDown );
			buttonDown.MouseClick += new EventHandler( Increase );

			// Applies skins and docks for the initial style, since the handler otherwise runs only
			// when BarStyle changes.
			slideBar_BarStyleChanged( this, null );

			// Set after the children exist, because the bounds handler sizes them. Default 25x200
			// gives two 25x25 buttons and a 150-high slider.
			Width = 25;
			Height = 200;
		}

		void slideBar_BarStyleChanged( object sender, EventArgs e ) {
			if ( BarStyle == BarStyle.Vertical ) {
				slideBar.SkinElementName = "ScrollBarV";
				slideBar.Dock = new Dock( Align.Center, Valign.Middle );
				slideBar.Button.SkinElementName = "ScrollBallV";

				buttonUp.SkinElementName = "ButtonUp";
				buttonUp.Dock = new Dock( Align.Center, Valign.Top );
				buttonDown.SkinElementName = "ButtonDown";
				buttonDown.Dock = new Dock( Align.Center, Valign.Bottom );
			}
			else {
				slideBar.SkinElementName = "ScrollBarH";
				slideBar.Dock = new Dock( Align.Center, Valign.Middle );
				slideBar.Button.SkinElementName = "ScrollBallH";

				buttonUp.SkinElementName = "ButtonRight";
				buttonUp.Dock = new Dock( Align.Right, Valign.Middle );
				buttonDown.SkinElementName = "ButtonLeft";
				buttonDown.Dock = new Dock( Align.Left, Valign.Middle );
			}
		}

		private void ScrollBar_BoundsChanged( object sender, EventArgs e ) {
			if ( BarStyle == BarStyle.Vertical ) {
				slideBar.Width = Width;
				// Leaves room for one square button at each end; a bar shorter than twice its
				// width gives a negative slider height.
				slideBar.Height = Height - 2 * Width;
				slideBar.Button.Width = Width;
				slideBar.Button.Height = Width;

				buttonUp.Width = Width;
				buttonUp.Height = Width;
				buttonDown.Width = Width;
				buttonDown.Height = Width;
			}
			else {
				slideBar.Width = Width - 2 * Height;
				slideBar.Height = Height;
				slideBar.Button.Width = Height;
				slideBar.Button.Height = Height;

				buttonUp.Width = Height;
				buttonUp.Height = Height;
				buttonDown.Width = Height;
				buttonDown.Height = Height;
			}
		}

		private void Decrease( object sender, EventArgs e ) {
			Value -= stepSize;
			if ( Value <= 0f ) {
				Value = 0f;
			}
		}

		private void Increase( object sender, EventArgs e ) {
			Value += stepSize;
			if ( Value >= 1f ) {
				Value = 1f;
			}
		}

		public override void UpdateState( UiManager manager, Mime.GameTime gameTime, MouseArgs mouse ) {
			base.UpdateState( manager, gameTime, mouse );

			//button repeat logic
			if ( buttonDown.State == ControlState.Down || buttonUp.State == ControlState.Down ) {
				// Counts held time in ms; it is reset on release, when an end is reached, and
				// after each repeat.
				repeatTimer += gameTime.ElapsedGameTime.Milliseconds;
				//button first pressed
				if ( !isRepeating && repeatTimer > repeatDelay ) {
					isRepeating = true;
					repeatTimer = 0;
				}
				//button repeat
				if ( isRepeating ) {
					if ( repeatTimer > repeatFrequency ) {
						doRepeat = true;
						repeatTimer = 0;
					}
					else {
						doRepeat = false;
					}
				}
			}
			else {
				isRepeating = false;
				doRepeat = false;
				repeatTimer = 0;
			}

			//buttons pressed
			if ( buttonDown.State == ControlState.Down && Value >= 1f ) {
				isRepeating = false;
				doRepeat = false;
				repeatTimer = 0;
				Value = 1f;
			}
			if ( buttonUp.State == ControlState.Down && Value <= 0f ) {
				isRepeating = false;
				doRepeat = false;
				repeatTimer = 0;
				Value = 0f;
			}

			//do repeat action
			if ( doRepeat ) {
				//dec
				if ( buttonUp.State == ControlState.Down ) {
					SlideBar.Value -= stepSize;
				}
				//inc
				if ( buttonDown.State == ControlState.Down ) {
					SlideBar.Value += stepSize;
				}
			}
		}
	}
}
