using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RensaRio.Components;
using RensaRio.Gui;

namespace RensaRio.Tests.Support
{
    /// <summary>
    /// A UiManager on the test game, with the game's IInputManager service fed by the test the way
    /// a polled mouse would feed it.
    /// </summary>
    public class UiHarness
    {
        private readonly InputManager input;

        public UiHarness(Game game)
        {
            input = new InputManager(game);
            game.Services.RemoveService(typeof(IInputManager));
            game.Services.AddService(typeof(IInputManager), input);
            Manager = new UiManager(game);
        }

        public UiManager Manager { get; private set; }

        /// <summary>
        /// Runs the manager through one frame with the mouse at (x, y), the left button down or up.
        /// </summary>
        public void Mouse(float x, float y, bool down, float milliseconds = 0)
        {
            ButtonState left = down ? ButtonState.Pressed : ButtonState.Released;
            input.Mouse.Update(new MouseState((int)x, (int)y, 0, left, ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released));
            Manager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
        }

        public void Click(float x, float y)
        {
            Mouse(x, y, true);
            Mouse(x, y, false);
        }

        /// <summary>
        /// Runs one frame of the given length with the mouse as it was.
        /// </summary>
        public void Step(float milliseconds)
        {
            MouseState state = input.Mouse.NewState;
            Mouse(state.X, state.Y, state.LeftButton == ButtonState.Pressed, milliseconds);
        }
    }
}
