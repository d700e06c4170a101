/*
 * Contract for a showable, hideable text console that also accepts typed commands.
 */
namespace RensaRio.Components
{
    public interface IConsole
    {
        bool IsVisible { get; }

        void Show();

        void Hide();

        void Write(string s);

        void WriteLine(string s);

        void EnterCommand(string s);
    }
}
