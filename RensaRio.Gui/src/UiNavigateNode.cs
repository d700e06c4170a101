using System;

using RensaRio.Gui.Elements;

namespace RensaRio.Gui {
    /// <summary>
    /// Defines a navigation node to be used with <see cref="UiNavigateGraph"/>.
    /// </summary>
    public class UiNavigateNode {
        /// <summary>
        /// Gets or sets the node element to move left to.
        /// </summary>
        public UiNavigateNode Left { get; set; }

        /// <summary>
        /// Gets or sets the node element to move right to.
        /// </summary>
        public UiNavigateNode Right { get; set; }

        /// <summary>
        /// Gets or sets the node element to move up to.
        /// </summary>
        public UiNavigateNode Up { get; set; }

        /// <summary>
        /// Gets or sets the node element to move down to.
        /// </summary>
        public UiNavigateNode Down { get; set; }

        /// <summary>
        /// Gets the main UI element for this node.
        /// </summary>
        public UiElement Element { get; private set; }

        /// <summary>
        /// Gets or sets an arbitrary object to be used to
        /// identify this node.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Initializes a new <see cref="UiNavigateNode"/> instance for
        /// the given element.
        /// </summary>
        public UiNavigateNode( UiElement element ) {
            // Rejecting null here means Element is never null on any node, since its setter is
            // private and only this constructor assigns it.
            if( element == null ) {
                throw new ArgumentNullException( "element" );
            }

            // Only the element is fixed; the four links and Tag start null, and setting one link
            // never sets the reverse link on the neighbour.
            Element = element;
        }
    }
}
