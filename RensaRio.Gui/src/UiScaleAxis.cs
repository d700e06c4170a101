namespace RensaRio.Gui
{
	/// <summary>
	/// The axes of the manager's ElementScale that a value follows.
	/// </summary>
	public enum UiScaleAxis
	{
		None,
		X,
		Y,
		Both,
	}
}
