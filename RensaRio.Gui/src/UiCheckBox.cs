using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui
{
	/// <summary>
	/// A checkbox can be used to toggle a state, e.g. display some content or not.
	/// </summary>
	public class UiCheckBox : UiButton
	{
		/// <summary>
		/// The field starts false and is set directly, so construction never raises CheckedChanged.
		/// </summary>
		private bool isChecked = false;
		/// <summary>
		/// Determines if the check box should be checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				return isChecked;
			}
			set
			{
				// The event fires only on an actual change; assigning the current value is silent.
				if (isChecked != value)
				{
					isChecked = value;
					OnCheckedChanged();
				}
			}
		}
		/// <summary>
		/// Triggered when the checked property has changed.
		/// </summary>
		public event EventHandler CheckedChanged;

		/// <summary>
		/// Initializes a new instance of the UiCheckBox class.
		/// </summary>
		public UiCheckBox()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the UiCheckBox class as the last child of parent.
		/// </summary>
		public UiCheckBox(UiElement parent)
			: base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			Margin = new UiPadding(3);
			Padding = new UiPadding(3);
			TextAlign = UiAlignStyle.OutsideRight | UiAlignStyle.Middle;
			ElementName = "Checkbox";
		}

		/// <summary>
		/// Callback method that is triggered when the control is clicked by a mouse.
		/// </summary>
		/// <param name="mouse">The mouse event details.</param>
		protected override void OnMouseClick(UiMouseProxy mouse)
		{
			// The toggle happens before the base click handling, so CheckedChanged handlers run
			// before any click handlers in the base class.
			Checked = !isChecked;
			base.OnMouseClick(mouse);
		}

		/// <summary>
		/// Callback method that is triggered when the Checked property has changed.
		/// </summary>
		private void OnCheckedChanged()
		{
			if (CheckedChanged != null)
			{
				CheckedChanged(this, EventArgs.Empty);
			}
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			base.Draw(spriteBatch);

			if (isChecked)
			{
				// The theme element's checked state is drawn over the box's own state; a theme
				// without one draws no check mark.
				Style.DrawSprite(spriteBatch, Style.GetStateSprite("checked"), Bounds.ToRectangle());
			}
		}
	}
}
