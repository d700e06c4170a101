using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// Plain container element; only its element name differs from the base.
	/// </summary>
	public class UiPanel : UiElement
	{
		/// <summary>
		/// Instantiates a new instances of a UiPanel element.
		/// </summary>
		public UiPanel()
		{
			Initialize();
		}


		/// <summary>
		/// Instantiates a new instances of a UiPanel element.
		/// </summary>
		public UiPanel( UiElement parent )
			: base( parent )
		{
			Initialize();
		}

		private void Initialize()
		{
			ElementName = "Panel";
		}
	}
}
