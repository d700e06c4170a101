using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui
{
	/// <summary>
	/// Bundles the horizontal and vertical alignments a control will have in it's parent.
	/// </summary>
	public struct Dock
	{
		/// <summary>
		/// The horizontal alignment of the control.
		/// </summary>
		public Align Horizontal;
		/// <summary>
		/// The vertical alignment of the control.
		/// </summary>
		public Valign Vertical;
		/// <summary>
		/// A dock is floating only when neither axis has an alignment.
		/// </summary>
		public bool Floating { get { return Vertical == Valign.None && Horizontal == Align.None; } }

		public Dock(Align horizontal, Valign vertical)
		{
			Horizontal = horizontal;
			Vertical = vertical;
		}
	}
}
