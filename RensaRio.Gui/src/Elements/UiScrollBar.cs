/*
 * A scroll bar made of two step buttons around a slide bar child, whose Value is the slide bar's
 * own value. Button clicks step the value by StepSize, and Update turns a held button into
 * auto-repeat, first waiting RepeatDelay milliseconds and then stepping whenever RepeatFrequency
 * milliseconds have passed. Orientation is kept on the slide bar, and its BarStyleChanged event
 * renames and re-docks the three children. Value changes from the slide bar are raised again as
 * this element's ValueChanged.
 */
namespace RensaRio.Gui.Elements
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public class UiScrollBar : UiElement
    {
        #region Fields

        /// <summary>
        /// Milliseconds counted while a button is held; it restarts at 0 when repeating begins,
        /// after each repeat step, and on release.
        /// </summary>
        int repeatTimer = 0;
        int repeatFrequency = 25;
        int repeatDelay = 500;
        /// <summary>
        /// Amount added or taken away per step; with the default 0.05, twenty steps cross the 0 to
        /// 1 range.
        /// </summary>
        float stepSize = 0.05f;
        /// <summary>
        /// isRepeating means the initial delay has passed; doRepeat is true only on frames where a
        /// repeat step is due.
        /// </summary>
        bool isRepeating;
        bool doRepeat;

        UiButton buttonUp, buttonDown;
        UiSlideBar slideBar;

        #endregion

        #region Constructor

        public UiScrollBar()
        {
            Initialize();
        }

        public UiScrollBar(UiElement element)
            : base(element)
        {
            Initialize();
        }

        #endregion
        #region Methods

        void Initialize()
        {
            // setup ButtonUp
            buttonUp = new UiButton(this);
            buttonUp.Click += Decrease;

            //setup ButtonDown
            buttonDown = new UiButton(this);
            buttonDown.Click += Increase;

            slideBar = new UiSlideBar(this);
            slideBar.BarStyleChanged += slideBar_BarStyleChanged;
            slideBar.ValueChanged += slideBar_ValueChanged;
            // Called once directly so the children get names and docking for the starting
            // orientation before any change event fires.
            slideBar_BarStyleChanged(this, null);

            Size = new Vector2(25, 200);
            buttonUp.Size = new Vector2(25);
            buttonDown.Size = new Vector2(25);
        }

        void slideBar_ValueChanged(object sender, EventArgs e)
        {
            // Raised with this scroll bar as sender, so listeners need no access to the inner
            // slide bar.
            var h = ValueChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        void slideBar_BarStyleChanged(object sender, EventArgs e)
        {
            if (BarStyle == UiOrientation.Vertical)
            {
                // Setup for vertical Slider
                slideBar.ElementName = "ScrollBarV";
                slideBar.Button.ElementName = "ScrollBallV";
                buttonUp.ElementName = "ButtonUp";
                buttonDown.ElementName = "ButtonDown";

                slideBar.Dock = UiDockStyles.Fill;
                buttonUp.Dock = UiDockStyles.Top;
                buttonDown.Dock = UiDockStyles.Bottom;
            }
            else
            {
                // Setup for horizontal Slider
                slideBar.ElementName = "ScrollBarH";
                slideBar.Button.ElementName = "ScrollBallH";
                buttonUp.ElementName = "ButtonLeft";
                buttonDown.ElementName = "ButtonRight";

                slideBar.Dock = UiDockStyles.Fill;
                buttonUp.Dock = UiDockStyles.Left;
                buttonDown.Dock = UiDockStyles.Right;
            }
        }
        
        /// <summary>
        /// Runs on a click of the up or left button and pins the result at 0 if the step reached or
        /// passed it.
        /// </summary>
        void Decrease(object sender, EventArgs e)
        {
            Value -= stepSize;
            if (Value <= 0)
            {
                Value = 0;
            }
        }

        /// <summary>
        /// Runs on a click of the down or right button and pins the result at 1 if the step reached
        /// or passed it.
        /// </summary>
        void Increase(object sender, EventArgs e)
        {
            Value += stepSize;
            if (Value >= 1)
            {
                Value = 1;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Held by the slide bar, not by this class.
        /// </summary>
        public UiOrientation BarStyle
        {
            get
            {
                return slideBar.BarStyle;
            }
            set
            {
                slideBar.BarStyle = value;
            }
        }

        public UiButton ButtonUp
        {
            get { return buttonUp; }
        }

        public UiButton ButtonDown
        {
            get { return buttonDown; }
        }

        public UiSlideBar SlideBar
        {
            get { return slideBar; }
        }

        public float StepSize
        {
            get { return stepSize; }
            set { stepSize = value; }
        }

        public int RepeatFrequency
        {
            get { return repeatFrequency; }
            set { repeatFrequency = value; }
        }

        public int RepeatDelay
        {
            get { return repeatDelay; }
            set { repeatDelay = value; }
        }

        public float Value
        {
            get { return slideBar.Value; }
            set { slideBar.Value = value; }
        }

        /// <summary>
        /// With default settings and 16 ms frames, the timer passes 500 after 32 frames, repeating
        /// starts and the timer restarts; from then on it passes 25 every second frame, so a step
        /// is applied on every other frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (buttonDown.Style.State == UiVisualState.Down || buttonUp.Style.State == UiVisualState.Down)
            {
                repeatTimer += gameTime.ElapsedGameTime.Milliseconds;

                // start repeating after short delay
                if (!isRepeating && repeatTimer > repeatDelay)
                {
                    isRepeating = true;
                    repeatTimer = 0;
                }

                // wait till its time for the next repeat
                if (isRepeating)
                {
                    if (repeatTimer > repeatFrequency)
                    {
                        doRepeat = true;
                        repeatTimer = 0;
                    }
                    else
                    {
                        doRepeat = false;
                    }
                }
            }
            else
            {
                // Releasing both buttons resets the state, so the next press waits out the full
                // delay again.
                isRepeating = false;
                doRepeat = false;
                repeatTimer = 0;
            }

            // reset value to max if the button is still pressed when the value has reached min/max 
            // value already
            if (buttonDown.Style.State == UiVisualState.Down && Value >= 1)
            {
                isRepeating = false;
                doRepeat = false;
                repeatTimer = 0;
                Value = 1;
            }

            if (buttonUp.Style.State == UiVisualState.Down && Value <= 0)
            {
                isRepeating = false;
                doRepeat = false;
                repeatTimer = 0;
                Value = 0;
            }

            // only repeat if down and repeat flag is true
            if (doRepeat)
            {
                // If both buttons are held at once, both steps are applied in the same frame.
                if (buttonUp.Style.State == UiVisualState.Down)
                {
                    slideBar.Value = slideBar.Value - stepSize;
                }
                if (buttonDown.Style.State == UiVisualState.Down)
                {
                    slideBar.Value = slideBar.Value + stepSize;
                }
            }
        }
        #endregion


        /// <summary>
        /// Raised whenever the slide bar reports a value change, including changes made through the
        /// buttons.
        /// </summary>
        public event EventHandler ValueChanged;
    }
}
