using System;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui
{
	/// <summary>
	/// Handles a mouse event of an element; sender is the element raising it, which is the target
	/// or one of its ancestors.
	/// </summary>
	public delegate void UiEventHandler( object sender, UiEventArgs args );

	/// <summary>
	/// A mouse event passing through the element tree. A handler that sets Handeled stops it there.
	/// </summary>
	public class UiEventArgs : EventArgs
	{
		public UiEventArgs( UiElement target )
		{
			Target = target;
		}

		/// <summary>
		/// Gets the innermost element under the mouse, which the event is for.
		/// </summary>
		public UiElement Target { get; private set; }

		public bool Handeled { get; set; }
	}
}
