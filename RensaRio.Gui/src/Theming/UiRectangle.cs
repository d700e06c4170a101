using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Theming
{
	/// <summary>
	/// A nine-slice: the top-left and bottom-right corner tiles of an area. Their edges cut the
	/// area into three columns and three rows, and so into nine tiles, numbered row by row from
	/// the top left. The corner tiles keep their size, the others stretch. Both corners may be
	/// empty, leaving the whole area as the middle tile.
	/// </summary>
	public struct UiRectangle
	{
		private Rectangle topLeft;
		private Rectangle bottomRight;

		public UiRectangle( Rectangle topLeft, Rectangle bottomRight )
		{
			this.topLeft = topLeft;
			this.bottomRight = bottomRight;
		}

		/// <summary>
		/// Gets the number of tiles.
		/// </summary>
		public int Length { get { return 9; } }

		public Rectangle this[int index]
		{
			get
			{
				int[] x = { topLeft.Left, topLeft.Right, bottomRight.Left, bottomRight.Right };
				int[] y = { topLeft.Top, topLeft.Bottom, bottomRight.Top, bottomRight.Bottom };
				int column = index % 3, row = index / 3;
				return new Rectangle( x[column], y[row], x[column + 1] - x[column], y[row + 1] - y[row] );
			}
		}

		public Rectangle GetArea()
		{
			return new Rectangle( topLeft.X, topLeft.Y, bottomRight.Right - topLeft.X, bottomRight.Bottom - topLeft.Y );
		}

		/// <summary>
		/// Moves the corner tiles onto the corners of area, narrowing them where area is too
		/// small to hold both, so that no tile lies outside it.
		/// </summary>
		public void SetArea( Rectangle area )
		{
			topLeft.X = area.X;
			topLeft.Y = area.Y;
			topLeft.Width = Math.Min( topLeft.Width, area.Width );
			topLeft.Height = Math.Min( topLeft.Height, area.Height );
			bottomRight.Width = Math.Min( bottomRight.Width, area.Width - topLeft.Width );
			bottomRight.Height = Math.Min( bottomRight.Height, area.Height - topLeft.Height );
			bottomRight.X = area.Right - bottomRight.Width;
			bottomRight.Y = area.Bottom - bottomRight.Height;
		}

		/// <summary>
		/// Moves the corner tiles onto the corners of area grown by extent.
		/// </summary>
		public void SetArea( Rectangle area, UiPadding extent )
		{
			SetArea( extent.InflateRectangle( area ) );
		}

		public static bool operator ==( UiRectangle a, UiRectangle b )
		{
			return a.topLeft == b.topLeft && a.bottomRight == b.bottomRight;
		}

		public static bool operator !=( UiRectangle a, UiRectangle b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			return obj is UiRectangle && this == (UiRectangle)obj;
		}

		public override int GetHashCode()
		{
			return topLeft.GetHashCode() * 31 + bottomRight.GetHashCode();
		}
	}
}
