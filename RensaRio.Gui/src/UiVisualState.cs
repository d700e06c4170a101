namespace RensaRio.Gui
{
	/// <summary>
	/// The mouse state an element is drawn in; each names a state of the theme element.
	/// </summary>
	public enum UiVisualState
	{
		Normal,
		Hover,
		Down,
	}
}
