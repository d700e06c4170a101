using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RensaRio.Components
{
    /// <summary>
    /// The first player's gamepad, read with the same old/new state pattern as ManagedKeyboard.
    /// </summary>
    public class ManagedGamePad
    {
        private GamePadState newState;
        private GamePadState oldState;

        public GamePadState NewState
        {
            get { return newState; }
        }

        public bool IsButtonPressed(Buttons button)
        {
            return newState.IsButtonDown(button);
        }

        public bool IsButtonJustPressed(Buttons button)
        {
            return newState.IsButtonDown(button) && oldState.IsButtonUp(button);
        }

        /// <summary>
        /// Polls the gamepad of player one.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Update(GamePad.GetState(PlayerIndex.One));
        }

        /// <summary>
        /// Takes a state read elsewhere as the new state.
        /// </summary>
        public void Update(GamePadState state)
        {
            oldState = newState;
            newState = state;
        }
    }
}
