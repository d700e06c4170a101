/*
 * Computes element geometry for layout: scale factors taken from the manager's ElementScale,
 * padding scaled by them, a child's offset inside or outside its parent for an alignment flag
 * combination, and docking that carves a child's rectangle off the parent's remaining area.
 * DockItem is meant to be called repeatedly with the same ref parent area and padding; each call
 * shrinks the area and replaces the padding on the docked side with the child's facing margin, so
 * the next docked child is spaced from this one.
 */
using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Layout
{
	public static class UiLayoutHelper
	{
		/// <summary>
		/// For X or Y both components get that one axis's scale, keeping proportions; e.g.
		/// ElementScale (2, 1.5) with Y gives (1.5, 1.5). Any other value yields Vector2.One.
		/// </summary>
		public static Vector2 GetScaleFactor( this UiManager manager, UiScaleAxis axis )
		{ 
			switch ( axis )
			{
				case UiScaleAxis.X: return new Vector2( manager.ElementScale.X );
				case UiScaleAxis.Y: return new Vector2( manager.ElementScale.Y );
				case UiScaleAxis.Both: return manager.ElementScale;
				case UiScaleAxis.None: return Vector2.One;
			}

			return Vector2.One;
		}

		public static UiPadding GetScaledPadding( this UiManager manager, UiScaleAxis axis, UiPadding padding )
		{ 
			Vector2 scale = GetScaleFactor( manager, axis );

			// Scaled sides are truncated by the int cast, e.g. Top 5 with scale.Y 1.5 becomes 7;
			// top and bottom use Y, left and right use X.
			if ( scale != Vector2.One )
				return new UiPadding( (int)( padding.Top * scale.Y ), (int)( padding.Bottom * scale.Y ), (int)( padding.Left * scale.X ), (int)( padding.Right * scale.X ) );
			else   
				return padding;
		}

		/// <summary>
		/// Returns the child's position relative to the parent's origin. Inside alignments inset by
		/// the larger of parent padding and child margin on that side; outside alignments place the
		/// child beyond the parent edge, separated by the larger of parent margin and the child's
		/// facing margin. Combinations not listed leave that coordinate at 0.
		/// </summary>
		public static Vector2 AlignItem( UiAlignStyle align, Vector2 pSize, UiPadding pPadding, UiPadding pMargin, 
			Vector2 cSize, UiPadding cPadding, UiPadding cMargin )
		{
			Vector2 pos = Vector2.Zero;

			switch ( align )
			{
				case UiAlignStyle.Left:
				case UiAlignStyle.Left | UiAlignStyle.Top:
				case UiAlignStyle.Left | UiAlignStyle.Middle:
				case UiAlignStyle.Left | UiAlignStyle.Bottom:
				case UiAlignStyle.Left | UiAlignStyle.OutsideTop:
				case UiAlignStyle.Left | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.VerticalNone | UiAlignStyle.Left:
					pos.X = Math.Max( pPadding.Left, cMargin.Left );
					break;

				case UiAlignStyle.Right:
				case UiAlignStyle.Right | UiAlignStyle.Top:
				case UiAlignStyle.Right | UiAlignStyle.Middle:
				case UiAlignStyle.Right | UiAlignStyle.Bottom:
				case UiAlignStyle.Right | UiAlignStyle.OutsideTop:
				case UiAlignStyle.Right | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.VerticalNone | UiAlignStyle.Right:
					// E.g. pSize.X 200, cSize.X 50, pPadding.Right 4, cMargin.Right 10 gives 200 -
					// 50 - 10 = 140.
					pos.X = pSize.X - cSize.X - Math.Max( pPadding.Right, cMargin.Right );
					break;

				case UiAlignStyle.Middle:
				case UiAlignStyle.Middle | UiAlignStyle.Top:
				case UiAlignStyle.Middle | UiAlignStyle.Bottom:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideTop:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.VerticalNone | UiAlignStyle.Middle:
					// Centering ignores padding and margins entirely.
					pos.X = ( pSize.X - cSize.X ) * 0.5f;
					break;

				case UiAlignStyle.Middle | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.OutsideLeft:
				case UiAlignStyle.Top | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.Bottom | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.OutsideLeft | UiAlignStyle.OutsideTop:
				case UiAlignStyle.OutsideLeft | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.VerticalNone | UiAlignStyle.OutsideLeft:
					// Negative, so the child's right edge sits left of the parent; e.g. cSize.X
					// 50, pMargin.Left 6, cMargin.Right 3 gives -56.
					pos.X = -( cSize.X + Math.Max( pMargin.Left, cMargin.Right ) );
					break;

				case UiAlignStyle.Middle | UiAlignStyle.OutsideRight:
				case UiAlignStyle.OutsideRight:
				case UiAlignStyle.Top | UiAlignStyle.OutsideRight:
				case UiAlignStyle.Bottom | UiAlignStyle.OutsideRight:
				case UiAlignStyle.OutsideRight | UiAlignStyle.OutsideTop:
				case UiAlignStyle.OutsideRight | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.VerticalNone | UiAlignStyle.OutsideRight:
					pos.X = pSize.X + Math.Max( pMargin.Right, cMargin.Left );
					break;
			}

			switch ( align )
			{
				case UiAlignStyle.Top:
				case UiAlignStyle.Left | UiAlignStyle.Top:
				case UiAlignStyle.Middle | UiAlignStyle.Top:
				case UiAlignStyle.Right | UiAlignStyle.Top:
				case UiAlignStyle.Top | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.Top | UiAlignStyle.OutsideRight:
				case UiAlignStyle.HorizontalNone | UiAlignStyle.Top:
					pos.Y = Math.Max( pPadding.Top, cMargin.Top );
					break;

				case UiAlignStyle.Bottom:
				case UiAlignStyle.Left | UiAlignStyle.Bottom:
				case UiAlignStyle.Middle | UiAlignStyle.Bottom:
				case UiAlignStyle.Right | UiAlignStyle.Bottom:
				case UiAlignStyle.Bottom | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.Bottom | UiAlignStyle.OutsideRight:
				case UiAlignStyle.HorizontalNone | UiAlignStyle.Bottom:
					pos.Y = pSize.Y - cSize.Y - Math.Max( pPadding.Bottom, cMargin.Bottom );
					break;

				case UiAlignStyle.Middle:
				case UiAlignStyle.Left | UiAlignStyle.Middle:
				case UiAlignStyle.Right | UiAlignStyle.Middle:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideLeft:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideRight:
				case UiAlignStyle.HorizontalNone | UiAlignStyle.Middle:
					pos.Y = ( pSize.Y - cSize.Y ) * 0.5f;
					break;

				case UiAlignStyle.OutsideTop:
				case UiAlignStyle.Left | UiAlignStyle.OutsideTop:
				case UiAlignStyle.Right | UiAlignStyle.OutsideTop:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideTop:
				case UiAlignStyle.OutsideLeft | UiAlignStyle.OutsideTop:
				case UiAlignStyle.OutsideRight | UiAlignStyle.OutsideTop:
				case UiAlignStyle.HorizontalNone | UiAlignStyle.OutsideTop:
					// Negative, placing the child's bottom edge above the parent's top by the
					// larger gap.
					pos.Y = -cSize.Y - Math.Max( pMargin.Top, cMargin.Bottom );
					break;

				case UiAlignStyle.OutsideBottom:
				case UiAlignStyle.Left | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.Right | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.Middle | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.OutsideLeft | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.OutsideRight | UiAlignStyle.OutsideBottom:
				case UiAlignStyle.HorizontalNone | UiAlignStyle.OutsideBottom:
					pos.Y = pSize.Y + Math.Max( pMargin.Bottom, cMargin.Top );
					break;

			}

			return pos;
		}

		public static void DockItem( UiDockStyles dockStyle, 
			ref RectangleF pArea, ref UiPadding pPadding, ref RectangleF cArea, ref UiPadding cMargin )
		{
			// pad, built from the child margin and parent padding via MaxMerge, is the inset used
			// on every side below.
			UiPadding pad = cMargin.MaxMerge( pPadding );

			switch ( dockStyle )
			{
				// The child spans the remaining width less side insets and keeps its own height.
				// E.g. pArea (0, 0, 100, 100), pad.Top 5, cArea height 20: cArea.Y 5, then pArea.Y
				// 25 and pArea.Height 75.
				case UiDockStyles.Top:
					cArea.Y = pArea.Top + pad.Top;
					cArea.X = pArea.Left + pad.Left;
					cArea.Width = pArea.Width - ( pad.Left + pad.Right );

					pArea.Y = cArea.Bottom;
					pArea.Height -= cArea.Height + pad.Top;

					// The next top-docked child is spaced from this child's bottom margin instead
					// of the original parent padding.
					pPadding.Top = cMargin.Bottom;
					break;
				// Only the height shrinks, since the remaining area keeps its top edge.
				case UiDockStyles.Bottom:
					cArea.Y = pArea.Bottom - cArea.Height - pad.Bottom;
					cArea.X = pArea.Left + pad.Left;
					cArea.Width = pArea.Width - ( pad.Left + pad.Right );

					pArea.Height -= cArea.Height + pad.Bottom;

					pPadding.Bottom = cMargin.Top;
					break;
				case UiDockStyles.Left:
					cArea.Y = pArea.Top + pad.Top;
					cArea.X = pArea.Left + pad.Left;
					cArea.Height = pArea.Height - ( pad.Top + pad.Bottom );

					// The remaining area now starts at the child's right edge.
					pArea.X = cArea.Right;
					pArea.Width -= cArea.Width + pad.Left;

					pPadding.Left = cMargin.Right;
					break;
				// Only the width shrinks, since the remaining area keeps its left edge.
				case UiDockStyles.Right:
					cArea.Y = pArea.Top + pad.Top;
					cArea.X = pArea.Right - cArea.Width - pad.Right;
					cArea.Height = pArea.Height - ( pad.Top + pad.Bottom );

					pArea.Width -= cArea.Width + pad.Right;

					pPadding.Right = cMargin.Left;
					break;
				// Fill takes all remaining space: the area is zeroed and padding reset, so later
				// docked children get an empty area at its old X and Y.
				case UiDockStyles.Fill:
					cArea.Y = pArea.Top + pad.Top;
					cArea.X = pArea.Left + pad.Left;
					cArea.Height = pArea.Height - ( pad.Top + pad.Bottom );
					cArea.Width = pArea.Width - ( pad.Left + pad.Right );

					pArea.Width = 0;
					pArea.Height = 0;
					pPadding = UiPadding.Zero;
					break;
			}
		}
	}
}
