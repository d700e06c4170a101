/*
 * Stores a float rectangle as an origin and an extent, and builds its edges, its point test and
 * its whole-pixel form from those four fields.
 */
using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui
{
	/// <summary>
	/// A rectangle in floating-point screen coordinates.
	/// </summary>
	public struct RectangleF
	{
		public float X;
		public float Y;
		public float Width;
		public float Height;

		public RectangleF( float x, float y, float width, float height )
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public float Left { get { return X; } }
		public float Top { get { return Y; } }
		public float Right { get { return X + Width; } }
		public float Bottom { get { return Y + Height; } }
		public Vector2 Location { get { return new Vector2( X, Y ); } }
		public Vector2 Size { get { return new Vector2( Width, Height ); } }

		public bool Contains( Vector2 point )
		{
			// The test is half-open: a point on the left or top edge is inside, but a point on the
			// right or bottom edge is not.
			return point.X >= X && point.X < Right && point.Y >= Y && point.Y < Bottom;
		}

		/// <summary>
		/// The nearest whole-pixel rectangle.
		/// </summary>
		public Rectangle ToRectangle()
		{
			int left = (int)Math.Round( X ), top = (int)Math.Round( Y );
			// Rounding each edge instead of the width keeps neighbouring rectangles touching: X
			// 0.4 and Width 1.2 give left 0, right round(1.6) = 2, and width 2.
			return new Rectangle( left, top, (int)Math.Round( Right ) - left, (int)Math.Round( Bottom ) - top );
		}
	}
}
