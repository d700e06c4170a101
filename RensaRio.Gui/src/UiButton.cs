using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui
{
	/// <summary>
	/// A button is clickable control, which is indicated by a separate skin for when the mouse cursor hovers over it. Use it to trigger events.
	/// </summary>
	/// <remarks>
	/// The hover and down looks are the states of the theme element, which the element's style draws.
	/// </remarks>
	public class UiButton : UiElement
	{
		/// <summary>
		/// Initializes a new instance of the UiButton class.
		/// </summary>
		public UiButton()
		{
			ElementName = "Button";
		}

		/// <summary>
		/// Initializes a new instance of the UiButton class as the last child of parent.
		/// </summary>
		public UiButton(UiElement parent)
			: base(parent)
		{
			ElementName = "Button";
		}
	}
}
