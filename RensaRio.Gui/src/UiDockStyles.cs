namespace RensaRio.Gui
{
	/// <summary>
	/// The side of its parent's remaining area that a docked element takes, in the order the
	/// elements were added; Fill takes all that is left.
	/// </summary>
	public enum UiDockStyles
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		Fill,
	}
}
