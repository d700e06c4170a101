using System;

namespace RensaRio.Gui
{
	/// <summary>
	/// Where an element, or its text, sits in its parent, on both axes at once: one horizontal flag
	/// (Left, Middle, Right, OutsideLeft, OutsideRight or HorizontalNone) joined with one vertical
	/// flag (Top, Middle, Bottom, OutsideTop, OutsideBottom or VerticalNone). Middle alone centres on
	/// both axes. The Outside flags place the element beyond that edge of its parent.
	/// </summary>
	[Flags]
	public enum UiAlignStyle
	{
		None = 0,
		Left = 1,
		Right = 2,
		Middle = 4,
		Top = 8,
		Bottom = 16,
		OutsideLeft = 32,
		OutsideRight = 64,
		OutsideTop = 128,
		OutsideBottom = 256,
		HorizontalNone = 512,
		VerticalNone = 1024,
		MiddleCenter = Middle,
	}
}
