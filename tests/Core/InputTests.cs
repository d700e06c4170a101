/*
 * Tests that the input manager polls the mouse, gamepad and keyboard during Update only when the
 * component is enabled and that device's flag allows it, and that keyboard text conversion follows
 * the culture and the modifier flags. Each test first pushes a state into the devices by hand, so
 * a poll shows up as the real device state replacing it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RensaRio.Components;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Core
{
    public class InputTests
    {
        /// <summary>
        /// A mouse at (5, 6) with only the left button down.
        /// </summary>
        private static readonly MouseState pressed = new MouseState(5, 6, 0, ButtonState.Pressed, ButtonState.Released,
            ButtonState.Released, ButtonState.Released, ButtonState.Released);
        private static readonly GamePadState buttonA = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);

        [Fact]
        public void InputManagerPollsEachEnabledDevice()
        {
            GameThread.Run(game =>
            {
                InputManager input = new InputManager(game);
                input.Mouse.Update(pressed);
                input.Gamepad.Update(buttonA);
                // A single pushed state is already counted as just pressed.
                Assert.True(input.Mouse.IsLeftButtonJustPressed);
                Assert.True(input.Gamepad.IsButtonJustPressed(Buttons.A));

                input.Update(new GameTime());
                // After Update the devices hold their real polled state; the test expects the real
                // mouse button to be up, so the left button reads as just released.
                Assert.Equal(Mouse.GetState(), input.Mouse.NewState);
                Assert.True(input.Mouse.IsLeftButtonJustReleased);
                Assert.Equal(GamePad.GetState(PlayerIndex.One), input.Gamepad.NewState);
                Assert.False(input.Gamepad.IsButtonPressed(Buttons.A));
                Assert.Equal(Keyboard.GetState().GetPressedKeys(), input.Keyboard.KeysPressedInNewState);
            });
        }

        [Fact]
        public void InputManagerLeavesDisabledDevicesAlone()
        {
            GameThread.Run(game =>
            {
                // With these constructor flags the mouse is not polled, so the state pushed into
                // it survives Update.
                InputManager input = new InputManager(game, true, false, true);
                input.Mouse.Update(pressed);
                input.Update(new GameTime());
                Assert.Equal(pressed, input.Mouse.NewState);

                input = new InputManager(game);
                input.Mouse.Update(pressed);
                input.Gamepad.Update(buttonA);
                // Disabling the whole component leaves every device's pushed state in place.
                input.Enabled = false;
                input.Update(new GameTime());
                Assert.Equal(pressed, input.Mouse.NewState);
                Assert.True(input.Gamepad.IsButtonPressed(Buttons.A));
            });
        }

        [Fact]
        public void KeysToStringFollowsTheCultureAndModifiers()
        {
            ManagedKeyboard keyboard = new ManagedKeyboard();
            Keys[] keys = { Keys.Q, Keys.D2, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.F1 };

            // The two flags after the keys are shift and a second modifier; F1 never adds a
            // character, and on de-DE the second modifier gives other symbols for some keys.
            Assert.Equal("q2[]", keyboard.KeysToString("en-US", keys, false, false));
            Assert.Equal("Q@{}", keyboard.KeysToString("en-US", keys, true, false));
            Assert.Equal("q2ß´", keyboard.KeysToString("de-DE", keys, false, false));
            Assert.Equal("@²\\", keyboard.KeysToString("de-DE", keys, false, true));
            // An unknown culture gives the same text as en-US.
            Assert.Equal("q2[]", keyboard.KeysToString("xx-XX", keys, false, false));
            Keys[] oem = { Keys.OemQuotes, Keys.OemPipe, Keys.OemTilde, Keys.Decimal };
            Assert.Equal("'\\`.", keyboard.KeysToString("en-US", oem, false, false));
            // Decimal has no shifted character, so the shifted string is one character shorter
            // than the unshifted one.
            Assert.Equal("\"|~", keyboard.KeysToString("en-US", oem, true, false));
            Assert.Equal(string.Empty, keyboard.KeysToString("de-DE", new Keys[0], true, true));
        }
    }
}
