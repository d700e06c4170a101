using Microsoft.Xna.Framework;

namespace RensaRio.Components
{
    /// <summary>
    /// Reads and stores inbound player actions.
    /// </summary>
    public interface IInputManager : IGameComponent
    {
        #region Properties

        /// <summary>
        /// Gets the ManagedMouse instance for mouse movement detection.
        /// </summary>
        ManagedMouse Mouse { get; }

        /// <summary>
        /// Gets the ManagedKeyboard instance for keyboard event detection.
        /// </summary>
        ManagedKeyboard Keyboard { get; }

        /// <summary>
        /// Gets the ManagedGamepad instance for controller input.
        /// </summary>
        ManagedGamePad Gamepad { get; }

        #endregion
    }
}
