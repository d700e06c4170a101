/*
 * Makes a checkbox act as one of an exclusive group, where the group is the button's parent
 * element: on click it first unchecks every radio button among the parent's direct children, then
 * passes the click to the base checkbox handling. The static helpers find or clear the checked
 * button in any group element.
 */
namespace RensaRio.Gui.Elements
{
	public class UiRadioButton : UiCheckBox
	{
		/// <summary>
		/// Instantiates a new instances of a UiRadioButton element.
		/// </summary>
		public UiRadioButton()
		{
			Initialize();
		}

		/// <summary>
		/// Instantiates a new instances of a UiRadioButton element.
		/// </summary>
		public UiRadioButton( UiElement element )
			: base( element )
		{
			Initialize();
		}

		private void Initialize()
		{
			ElementName = "Radiobutton";
		}

		protected override void OnMouseClick( UiMouseProxy mouse )
		{
			if ( Parent != null )
			{
				// This button is cleared too, before the base handler runs.
				ClearChecked( Parent );
			}

			base.OnMouseClick( mouse );
		}

		/// <summary>
		/// Searches direct children only, returning the first checked radio button or null.
		/// </summary>
		public static UiRadioButton GetChecked( UiElement group )
		{
			UiRadioButton button;

			foreach ( UiElement element in group.Elements )
			{
				button = element as UiRadioButton;
				if ( button != null && button.Checked )
					return button;
			}

			return null;
		}

		public static void ClearChecked( UiElement group )
		{
			UiRadioButton button;

			foreach ( UiElement element in group.Elements )
			{
				button = element as UiRadioButton;
				if ( button != null && button.Checked )
					button.Checked = false;
			}
		}
	}
}
