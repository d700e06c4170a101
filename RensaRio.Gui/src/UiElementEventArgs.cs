using System;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui
{
	/// <summary>
	/// Names the element added to or removed from an element's Elements.
	/// </summary>
	public class UiElementEventArgs : EventArgs
	{
		public UiElementEventArgs( UiElement element )
		{
			Element = element;
		}

		public UiElement Element { get; private set; }
	}
}
