using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui.Elements
{
    /// <summary>
    /// Menus contain menu items that will expand when clicked.
    /// </summary>
    public class UiMenu : UiElement
    {
        private UiMenuItem activeItem;
        private bool activeItemOpen;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiMenu"/> class.
        /// </summary>
        public UiMenu()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiMenu"/> class.
        /// </summary>
        /// <param name="parent">The control that will house this new instance.</param>
        public UiMenu(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Subscribing here means every element added later gets its Click wired to this menu,
            // so items need not be registered one by one.
            Elements.ControlAdded += Elements_ControlAdded;
            Elements.ControlRemoved += Elements_ControlRemoved;
        }

        private void Elements_ControlRemoved(object sender, UiElementEventArgs e)
        {
            // Unhooks removed elements so a detached item no longer toggles this menu's open
            // state.
            e.Element.Click -= Element_Click;
        }

        private void Elements_ControlAdded(object sender, UiElementEventArgs e)
        {
            e.Element.Click += Element_Click;
        }

        /// <summary>
        /// Fires when one of the elements on this menu is clicked on.
        /// </summary>
        /// <param name="sender">The element whose click event is firing.</param>
        /// <param name="args">Information about the event.</param>
        private void Element_Click(object sender, UiEventArgs args)
        {
            // Only react when the item itself was clicked; clicks that bubble up from children of
            // the item are ignored.
            if (sender == args.Target && sender is UiMenuItem)
            {
                // Clicking a different item always opens it; clicking the same item again toggles
                // between open and closed.
                if (activeItem != args.Target)
                {
                    activeItemOpen = true;
                }
                else
                {
                    activeItemOpen = !activeItemOpen;
                }

                activeItem = sender as UiMenuItem;
            }
        }

        /// <summary>
        /// Creates a menu item in this menu.
        /// </summary>
        /// <param name="item">The menu item to be added.</param>
        /// <returns>The menu item that was created.</returns>
        public virtual UiMenuItem AddMenuItem(UiMenuItem item)
        {
            // Sets the defaults for a vertical list; subclasses call this first and then override
            // dock and alignment.
            item.Dock = UiDockStyles.Top;
            item.Height = 20;
            // Sub-menus start hidden and fully transparent, so nothing shows until Update opens
            // the active item.
            item.SubMenu.Visible = false;
            item.SubMenu.Opacity = 0;
            return item;
        }

        public virtual UiMenuItem AddMenuItem(string text)
        {
            // Passing this as parent adds the item to Elements, which hooks its Click through
            // Elements_ControlAdded.
            return AddMenuItem(new UiMenuItem(this) { Text = text });
        }

        /// <summary>
        /// Updates the element.
        /// </summary>
        /// <param name="gameTime">A snapshot of the timing values for the current update cycle.</param>
        public override void Update(GameTime gameTime)
        {
            if (Enabled && Visible)
            {
                foreach (var elem in Elements)
                {
                    var menuItem = elem as UiMenuItem;

                    // Any sub-menu other than the active item's is closed, so at most one stays
                    // open.
                    if (menuItem != null && menuItem != activeItem && menuItem.SubMenu.Visible)
                    {
                        menuItem.SubMenu.Close();
                    }

                    if (activeItem != null)
                    {
                        if (activeItemOpen)
                        {
                            // An item with an empty sub-menu is never shown, even when marked
                            // open.
                            if (!activeItem.SubMenu.Visible && activeItem.SubMenu.Elements.Count > 0)
                            {
                                activeItem.SubMenu.Show();
                            }
                        }
                        else
                        {
                            if (activeItem.SubMenu.Visible)
                            {
                                activeItem.SubMenu.Close();
                            }
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        public virtual void Show()
        {
            // Visibility and opacity are always set together; Update checks Visible to decide
            // whether to show or close.
            Visible = true;
            Opacity = 1;
        }

        public virtual void Close()
        {
            Visible = false;
            Opacity = 0;
        }
    }
}
