/*
 * Moves an element's size in a straight line from a start vector to an end vector, following the
 * eased progress that the base animation supplies.
 */
using Microsoft.Xna.Framework;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// Animates the size of an element.
	/// </summary>
	public class AnimateSize : AnimateComponent
	{
		public AnimateSize( UiElement element )
			: base( element )
		{ }

		public Vector2 StartSize { get; set; }

		public Vector2 EndSize { get; set; }

		protected override void Animate()
		{
			// At eased progress 0.5, a start of 100×50 and an end of 200×50 give a size of 150×50.
			Target.Size = StartSize + ( EndSize - StartSize ) * EasedProgress;
		}
	}
}
