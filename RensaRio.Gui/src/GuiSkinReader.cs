using Microsoft.Xna.Framework.Content;

namespace RensaRio.Gui
{
	/// <summary>
	/// Loads a GuiSkin through a ContentManager; the skin reads its own data.
	/// </summary>
	public class GuiSkinReader : ContentTypeReader<GuiSkin>
	{
		protected override GuiSkin Read(ContentReader input, GuiSkin existingInstance)
		{
			return new GuiSkin(input);
		}
	}
}
