using Microsoft.Xna.Framework;

namespace RensaRio.Gui
{
	/// <summary>
	/// The mouse as the UiManager last read it from the input manager.
	/// </summary>
	public class UiMouseProxy
	{
		public Vector2 Position { get; internal set; }
	}
}
