/*
 * Defines a plain UI element whose two constructors, with or without a parent, share one setup: no
 * element name and the text "label".
 */
namespace RensaRio.Gui.Elements
{
    public class UiLabel : UiElement
    {
        public UiLabel(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        public UiLabel()
            : base()
        {
            Initialize();
        }

        void Initialize()
        {
            ElementName = null;
            Text = "label";
        }
    }
}
