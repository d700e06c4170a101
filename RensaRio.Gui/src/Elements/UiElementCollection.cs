/*
 * Holds an element's children and sets each child's parent link back to the owning element, then
 * raises the base collection's child events again as element events that carry the child.
 */
using System;
using RensaRio.Collections;

namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// The children of an element; adding one makes the element its parent.
	/// </summary>
	public class UiElementCollection : ParentChildCollection<UiElement, UiElement>
	{
		public event EventHandler<UiElementEventArgs> ControlAdded;
		public event EventHandler<UiElementEventArgs> ControlRemoved;

		public UiElementCollection( UiElement parent )
			: base( parent )
		{
			// Each handler checks for subscribers before it raises its event, so when nothing is
			// listening no event args are created.
			ChildAdded += ( owner, child ) => { if ( ControlAdded != null ) ControlAdded( owner, new UiElementEventArgs( child ) ); };
			ChildRemoved += ( owner, child ) => { if ( ControlRemoved != null ) ControlRemoved( owner, new UiElementEventArgs( child ) ); };
		}

		protected override void SetParent( UiElement child, UiElement parent )
		{
			child.Parent = parent;
		}

		protected override UiElement GetParent( UiElement child )
		{
			return child.Parent;
		}
	}
}
