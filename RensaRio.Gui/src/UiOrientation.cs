/*
 * Gives the two axis choices, horizontal and vertical, for code that takes an orientation.
 */
namespace RensaRio.Gui
{
	public enum UiOrientation
	{
		Horizontal,
		Vertical,
	}
}
