using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Elements
{
	/// <summary>
	/// An entry of a menu, with the context menu that opens when it is clicked.
	/// </summary>
	public class UiMenuItem : UiElement
	{
		private UiMenu subMenu;

		public UiMenuItem( UiElement parent )
			: base( parent )
		{
			Width = 80;
			subMenu = new UiContextMenu( this );
		}

		public UiMenu SubMenu { get { return subMenu; } }

		/// <summary>
		/// Sizes the sub menu to hold its items one below the other, then updates as every
		/// element does.
		/// </summary>
		public override void Update( GameTime gameTime )
		{
			UiPadding padding = subMenu.Padding;
			Vector2 size = Vector2.Zero;
			foreach ( UiElement item in subMenu.Elements )
				size = new Vector2( Math.Max( size.X, item.Width ), size.Y + item.Height );
			subMenu.Size = size + new Vector2( padding.Left + padding.Right, padding.Top + padding.Bottom );
			base.Update( gameTime );
		}
	}
}
