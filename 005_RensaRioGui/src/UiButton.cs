using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui
{
	/// <summary>
	/// A button is clickable control, which is indicated by a separate skin for when the mouse cursor hovers over it. Use it to trigger events.
	/// </summary>
	public class UiButton : UiControl
	{
		private RectangleTiled skinSourceHover;
		private RectangleTiled skinSourceDown;

		/// <summary>
		/// Initializes a new instance of the UiButton class.
		/// </summary>
		public UiButton()
		{
			SkinElementName = "Button";
		}

		/// <summary>
		/// Initializes the skin for this element by loading the texture and tiled rectangle required to draw it.
		/// </summary>
		public override void InitializeSkin()
		{
			base.InitializeSkin();
			// Hover and Down fall back to the default source only when the whole "Button" element
			// is missing, not when just that state is absent.
			skinSourceHover = Skin.GetRectangle(SkinElementName, "Hover", SkinSource);
			skinSourceDown = Skin.GetRectangle(SkinElementName, "Down", SkinSource);
		}

		protected override void OnStateChanged()
		{
			base.OnStateChanged();
			// States other than Over and Down leave the source unchanged here; any reset is left
			// to the base class.
			switch (State)
			{
				case ControlState.Over:
					SkinSource = skinSourceHover;
					break;
				case ControlState.Down:
					SkinSource = skinSourceDown;
					break;
			}
		}
	}
}
