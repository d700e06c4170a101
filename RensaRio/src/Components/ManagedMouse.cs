using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RensaRio.Components
{
    /// <summary>
    /// Call Update once per frame before querying. As with ManagedKeyboard, the just-pressed and
    /// just-released results describe only the change between the last two updates.
    /// </summary>
    public class ManagedMouse
    {
        private MouseState newState;
        private MouseState oldState;

        public MouseState NewState
        {
            get { return newState; }
        }

        /// <summary>
        /// Gets the cursor position in window coordinates.
        /// </summary>
        public Vector2 Position
        {
            get { return new Vector2(newState.X, newState.Y); }
        }

        public bool IsLeftButtonPressed
        {
            get { return newState.LeftButton == ButtonState.Pressed; }
        }

        public bool IsLeftButtonJustPressed
        {
            get { return IsLeftButtonPressed && oldState.LeftButton == ButtonState.Released; }
        }

        public bool IsLeftButtonJustReleased
        {
            get { return !IsLeftButtonPressed && oldState.LeftButton == ButtonState.Pressed; }
        }

        /// <summary>
        /// Polls the mouse.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Update(Mouse.GetState());
        }

        /// <summary>
        /// Takes a state read elsewhere, such as a recorded one, as the new state.
        /// </summary>
        public void Update(MouseState state)
        {
            oldState = newState;
            newState = state;
        }
    }
}
