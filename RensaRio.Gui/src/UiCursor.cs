using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui
{
    /// <summary>
    /// A collection of cursor names.
    /// </summary>
    public static class UiCursor
    {
        /// <summary>
        /// Name under which the default cursor is looked up.
        /// </summary>
        public static readonly string Default = "cursor.default";
    }
}
