using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Demo
{
	/// <summary>
	/// A screen of the demo: a root panel that fills the window, under the manager. The panel draws
	/// no background; the screen's elements go into it.
	/// </summary>
	public class BaseScreen
	{
		public BaseScreen( UiManager manager )
		{
			Panel = new UiPanel { Dock = UiDockStyles.Fill, ElementName = null };
			manager.Elements.Add( Panel );
		}

		public UiPanel Panel { get; private set; }
	}
}
