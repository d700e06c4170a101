using Microsoft.Xna.Framework;
using System;
using System.Diagnostics;
using System.Linq;

namespace RensaRio.Gui
{
    /// <summary>
    /// Shown clockwise from the top, which differs from the field and constructor order.
    /// </summary>
    [DebuggerDisplay("{Top} {Right} {Bottom} {Left}")]
    public struct UiPadding
    {
        // Fields
        public int Top;
        public int Bottom;
        public int Left;
        public int Right;

        /// <summary>
        /// Write-only shorthand that sets every side to the same value. For example, All = 4 gives
        /// 4 on each side.
        /// </summary>
        public int All { set { Top = Bottom = Left = Right = value; } }

        // Static members
        public static UiPadding Zero = new UiPadding();

        /// <summary>Constructs a new UiPadding object with the specified element values</summary>
        public UiPadding(int Top, int Bottom, int Left, int Right) {
            // The argument order is Top, Bottom, Left, Right, which is not clockwise. Swapping
            // Bottom and Right still compiles but changes the layout.
            this.Top = Top;
            this.Bottom = Bottom;
            this.Left = Left;
            this.Right = Right;
        }

        /// <summary>Constructs a new UiPadding object with the specified values for all sides</summary>
        /// <param name="All">The padding between the center of a UI element and the outsize</param>
        public UiPadding(int All) {
            Top = All; Bottom = All; Left = All; Right = All;
        }

        // Operator overloads
        public static bool operator == (UiPadding a, UiPadding b) {
            // Compares all four sides. The == and != operators do not go through Equals.
            return (
                a.Top == b.Top &&
                a.Bottom == b.Bottom &&
                a.Left == b.Left &&
                a.Right == b.Right
            );
        }

        public static bool operator != (UiPadding a, UiPadding b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        // Methods
        /// <summary>
        /// Merges this UiPadding instance with another UiPadding instance.
        /// When a value collision occurs (i.e. both instances have margins on the same side), the larger margin is used.
        /// </summary>
        public UiPadding MaxMerge(UiPadding b) {
            // Takes the per-side maximum. For example, (2,0,5,1) merged with (3,4,1,1) gives
            // (3,4,5,1).
            return new UiPadding {
                Top = Math.Max(Top, b.Top),
                Bottom = Math.Max(Bottom, b.Bottom),
                Left = Math.Max(Left, b.Left),
                Right = Math.Max(Right, b.Right),
            };
        }

        /// <summary>
        /// Merges this UiPadding instance with another UiPadding instance.
        /// When a value collision occurs (i.e. both instances have margins on the same side), the smaller margin is used.
        /// </summary>
        public UiPadding MinMerge(UiPadding b) {
            return new UiPadding {
                Top = Math.Min(Top, b.Top),
                Bottom = Math.Min(Bottom, b.Bottom),
                Left = Math.Min(Left, b.Left),
                Right = Math.Min(Right, b.Right),
            };
        }

        /// <summary>
        /// Expands the specified rectangle outwards by this UiPadding.
        /// Note, this method creates a new rectangle instance but does not affect the original rectangle.
        /// </summary>
        public Rectangle InflateRectangle(Rectangle rect) {
            // rect is a copy of the caller's struct, so the ref overload changes only the copy
            // that is returned here.
            InflateRectangle(ref rect);
            return rect;
        }

        /// <summary>
        /// Modifies the caller's rectangle in place.
        /// </summary>
        public void InflateRectangle(ref Rectangle rect) {
            // Left and Top move the origin outward, and each axis grows by both of its sides. A
            // 10x10 rectangle at (0,0) padded by 2 on all sides becomes 14x14 at (-2,-2).
            rect.X = rect.X - Left;
            rect.Y = rect.Y - Top;
            rect.Width = rect.Width + Left + Right;
            rect.Height = rect.Height + Top + Bottom;
        }

        /// <summary>
        /// Shrinks the specified rectangle inwards by this UiPadding.
        /// Note, this method creates a new rectangle instance but does not affect the original rectangle.
        /// </summary>
        public Rectangle DeflateRectangle(Rectangle rect) {
            DeflateRectangle(ref rect);
            return rect;
        }

        public void DeflateRectangle(ref Rectangle rect) {
            // This is the inverse of inflating. Nothing is clamped, so if Left + Right exceeds
            // Width, the resulting width is negative.
            rect.X = rect.X + Left;
            rect.Y = rect.Y + Top;
            rect.Width = rect.Width - Left - Right;
            rect.Height = rect.Height - Top - Bottom;
        }
    }
}
