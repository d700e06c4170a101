namespace RensaRio.Gui.Elements
{
    /// <summary>
    /// A <see cref="UiMenu"/> which sits at the top of an element and has its 
    /// items arrage themselves in a horizonal list.
    /// </summary>
    public class UiMenuStrip : UiMenu
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UiMenuStrip"/> class.
        /// </summary>
        public UiMenuStrip()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiMenuStrip"/> class.
        /// </summary>
        /// <param name="parent">The control that will house this new instance.</param>
        public UiMenuStrip(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            ElementName = "MenuStrip";
            // A fixed 20-pixel height matches the 20-pixel height given to each item in
            // UiMenu.AddMenuItem.
            Height = 20;
            Width = 100;
            Dock = UiDockStyles.Top;
        }

        /// <summary>
        /// Appends the specified item.
        /// </summary>
        /// <param name="item">The menu item to be added.</param>
        /// <returns>The item that was added.</returns>
        public override UiMenuItem AddMenuItem(UiMenuItem item)
        {
            // The base call runs first so the left dock and outside-bottom alignment below replace
            // its top-dock defaults.
            base.AddMenuItem(item);
            item.ElementName = "MenuStripItem";
            // Sub-menus drop below the strip, lined up with the item's left edge.
            item.SubMenu.Align = UiAlignStyle.Left | UiAlignStyle.OutsideBottom;
            item.Dock = UiDockStyles.Left;
            return item;
        }

        #endregion
    }
}
