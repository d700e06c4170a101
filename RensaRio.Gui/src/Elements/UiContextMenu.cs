using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui.Elements
{
    /// <summary>
    /// A menu that expands items to the side, instead of from the main bar.
    /// </summary>
    public class UiContextMenu : UiMenu
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UiContextMenu"/> class.
        /// </summary>
        public UiContextMenu()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiContextMenu"/> class.
        /// </summary>
        /// <param name="parent">The control that will house this new instance.</param>
        public UiContextMenu(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            ElementName = "ContextMenu";
            // The wider third padding value leaves extra room on one side of the items.
            Padding = new UiPadding(2, 2, 20, 2);
        }

        /// <summary>
        /// Appends the specified item.
        /// </summary>
        /// <param name="item">The menu item to be added.</param>
        /// <returns>The item that was added.</returns>
        public override UiMenuItem AddMenuItem(UiMenuItem item)
        {
            // The base call runs first; its defaults are then adjusted for a menu that opens
            // sideways.
            base.AddMenuItem(item);

            item.ElementName = "ContextMenuItem";
            item.Dock = UiDockStyles.Top;
            // Sub-menus open beside the item, to its right and lined up with its top.
            item.SubMenu.Align = UiAlignStyle.Top | UiAlignStyle.OutsideRight;
            return item;
        }

        #endregion
    }
}
