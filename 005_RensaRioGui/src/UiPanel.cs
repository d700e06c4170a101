using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui
{
	/// <summary>
	/// A panel is a grouped collection of other controls, such as buttons.
	/// </summary>
	public class UiPanel : UiControl
	{
		/// <summary>
		/// Initializes a new instance of the UiPanel class.
		/// </summary>
		public UiPanel()
		{
			// The name must match a skin element key in the loaded skin, or the panel gets no
			// texture and a default rectangle.
			SkinElementName = "Panel";
		}
	}
}
