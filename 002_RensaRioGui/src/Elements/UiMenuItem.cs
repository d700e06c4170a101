namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// An entry of a menu, with the context menu that opens when it is clicked.
	/// </summary>
	public class UiMenuItem : UiElement
	{
		private UiMenu subMenu;

		public UiMenuItem( UiElement parent )
			: base( parent )
		{
			Width = 80;
			subMenu = new UiContextMenu( this );
		}

		public UiMenu SubMenu { get { return subMenu; } }
	}
}
