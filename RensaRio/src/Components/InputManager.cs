using Microsoft.Xna.Framework;

namespace RensaRio.Components
{
    /// <summary>
    /// A component of the game that provides an interface with all input choices.
    /// </summary>
    public class InputManager : GameComponent, IInputManager
    {
        #region Fields
        /// <summary>
        /// Each flag is fixed at construction and decides whether its device is polled in Update.
        /// All three device objects are created either way, so the properties never return null.
        /// </summary>
        private bool useKeyboard;
        private bool useMouse;
        private bool useGamepad;
        private ManagedKeyboard keyboard;
        private ManagedMouse mouse;
        private ManagedGamePad gamepad;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the managed keyboard class.
        /// </summary>
        public ManagedKeyboard Keyboard
        {
            get { return keyboard; }
        }

        /// <summary>
        /// Gets the managed mouse class.
        /// </summary>
        public ManagedMouse Mouse
        {
            get { return mouse; }
        }

        /// <summary>
        /// Gets the managed gamepad class.
        /// </summary>
        public ManagedGamePad Gamepad
        {
            get { return gamepad; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new InputManager.
        /// </summary>
        /// <param name="game">The game to create the InputManager with.</param>
        public InputManager(Game game) : this(game, true, true, true) { }

        /// <summary>
        /// Creates a new InputManager.
        /// </summary>
        /// <param name="game">The <see cref="Game"/> to create the InputManager with.</param>
        /// <param name="useKeyboard">Whether to enable or disable <see cref="ManagedKeyboard"/>.</param>
        /// <param name="useMouse">Whether to enable or disable <see cref="ManagedMouse"/>.</param>
        /// <param name="useGamepad">Whether to enable or disable <see cref="ManagedGamePad"/>.</param>
        public InputManager(Game game, bool useKeyboard, bool useMouse, bool useGamepad)
            : base(game)
        {
            this.useKeyboard = useKeyboard;
            this.useMouse = useMouse;
            this.useGamepad = useGamepad;

            keyboard = new ManagedKeyboard();
            mouse = new ManagedMouse();
            gamepad = new ManagedGamePad();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates the <see cref="InputManager"/> and all sub classes.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // When the component is disabled no device is polled, so each one keeps the state it
            // read last.
            if (this.Enabled)
            {
                if (this.useKeyboard)
                {
                    keyboard.Update(gameTime);
                }

                if (this.useMouse)
                {
                    mouse.Update(gameTime);
                }

                if (this.useGamepad)
                {
                    gamepad.Update(gameTime);
                }
            }
        }
        #endregion
    }
}
