using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui
{
	/// <summary>
	/// A checkbox can be used to toggle a state, e.g. display some content or not.
	/// </summary>
	public class UiCheckBox : UiButton
	{
		/// <summary>
		/// The skin source to draw when the check box is checked.
		/// </summary>
		private RectangleTiled skinSourceChecked;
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
			Margin = new Padding(3);
			Padding = new Padding(3);
			TextAlign = Align.OutsideRight;
			TextValign = Valign.Middle;
			SkinElementName = "Checkbox";
		}

		/// <summary>
		/// Initializes the skin for this element by loading the texture and tiled rectangle required to draw it.
		/// </summary>
		public override void InitializeSkin()
		{
			base.InitializeSkin();
			// A skin with no "Checked" state gives a default rectangle, so the check mark draws
			// with whatever that default holds.
			skinSourceChecked = Skin.GetRectangle(SkinElementName, "Checked");
		}

		/// <summary>
		/// Callback method that is triggered when the control is clicked by a mouse.
		/// </summary>
		/// <param name="mouse">The mouse event details.</param>
		protected override void OnMouseClick(MouseArgs mouse)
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
				// RectangleTiled is copied by value here, so SetArea changes only the destination
				// copy while skinSourceChecked keeps the source regions.
				RectangleTiled dstChecked = skinSourceChecked;
				dstChecked.SetArea(BoundsScaled.ToRectangle());
				for (int i = 0; i < dstChecked.Length; i++)
				{
					// Each tile pairs destination i with source i from the same texture as the
					// checkbox body.
					spriteBatch.Draw(skinTexture, dstChecked[i], skinSourceChecked[i], TintColor);
				}
			}
		}
	}
}
