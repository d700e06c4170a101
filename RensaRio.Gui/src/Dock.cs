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
		public UiAlignStyle Horizontal;
		/// <summary>
		/// The vertical alignment of the control.
		/// </summary>
		public UiAlignStyle Vertical;
		/// <summary>
		/// A dock is floating only when neither axis has an alignment.
		/// </summary>
		public bool Floating { get { return Vertical == UiAlignStyle.None && Horizontal == UiAlignStyle.None; } }

		public Dock(UiAlignStyle horizontal, UiAlignStyle vertical)
		{
			Horizontal = horizontal;
			Vertical = vertical;
		}
	}
}
