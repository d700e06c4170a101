/*
 * A progress bar element that stores a fraction from 0 to 1, copies it into its progress visual
 * style and raises ValueChanged each time Value is set. The style is created in Initialize, which
 * both constructors call, so the cast in OnValueChanged finds a progress style unless Style is
 * later replaced.
 */
namespace RensaRio.Gui.Elements
{
    using Layout;
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    public class UiProgressBar : UiElement
    {

        #region Fields
        float value;
        #endregion
        #region Constructor

        public UiProgressBar()
        {
            Initialize();
        }

        public UiProgressBar(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion
        #region Methods

        void Initialize()
        {
            Style = new UiVisualStyleProgress(this);
            ElementName = "ProgressBarH";
        }

        #endregion

        public float Value
        {
            get { return value; }
            set 
            { 
                // Out-of-range input is clamped, so 1.4 stores 1 and -0.2 stores 0; the change
                // handler still runs even when the stored value stays the same.
                this.value = MathHelper.Clamp(value, 0f, 1f);
                OnValueChanged();
            }
        }

        private void OnValueChanged()
        {
            // If Style has been swapped for a non-progress style, the cast yields null and only
            // the event is raised.
            UiVisualStyleProgress progressStyle = Style as UiVisualStyleProgress;
            if (progressStyle != null)
            {
                progressStyle.Progress = Value;
                InvalidateStyle();
            }
            var e = ValueChanged;
            if (e != null)
                e(this, null);
        }

        public event EventHandler ValueChanged;
    }
}
