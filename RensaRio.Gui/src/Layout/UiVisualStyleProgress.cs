using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Layout
{
	/// <summary>
	/// Draws the element's state over the left Progress share of its bounds.
	/// </summary>
	public class UiVisualStyleProgress : UiVisualStyle
	{
		public UiVisualStyleProgress( UiElement element )
			: base( element )
		{ }

		/// <summary>
		/// The filled share, from 0 to 1.
		/// </summary>
		public float Progress { get; set; }

		public override void Draw( SpriteBatch spriteBatch )
		{
			Rectangle area = Element.Bounds.ToRectangle();
			area.Width = (int)( area.Width * Progress );
			DrawState( spriteBatch, area );
		}
	}
}
