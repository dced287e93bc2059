/*
 * Reads the keyboard and the four gamepads once a frame and answers the menus' questions. Each
 * question is about a new press, down this frame and up the last, of a key or a button, for one
 * player or, given null, for any player, in which case it also tells which player pressed.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CyberSnake
{
    /// <summary>
    /// Keeps this frame's and last frame's keyboard and gamepad states for each of four players,
    /// and turns them into menu commands. Update must run once a frame before any question is
    /// asked: it moves current into last and then reads afresh, so a held key answers true only on
    /// the frame it went down. Each menu command joins several keys and buttons with short-circuit
    /// ors, each through the two press tests, which check one player's slots or try players One to
    /// Four in order. Because every slot holds the same keyboard, a keyboard press asked about with
    /// a null player is always reported as player One.
    /// </summary>
    public class InputState
    {
        #region Fields

        /// <summary>
        /// PlayerIndex One to Four map onto slots 0 to 3, and Update casts the slot number back to
        /// a PlayerIndex.
        /// </summary>
        const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// Before the first Update these hold default states with nothing pressed, so a key or
        /// button already held when reading starts counts as a new press on that first frame.
        /// </summary>
        readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// Whether each player's gamepad has ever been connected, so that pulling it out can be
        /// told from never having one.
        /// </summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        #endregion

        #region Update

        public void Update()
        {
            // There is one keyboard, and every player reads it.
            KeyboardState keyboard = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                // Last must be taken before current is overwritten; otherwise both would hold this
                // frame's state and no new press would ever be seen.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = keyboard;
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // Set here but never cleared, so it stays true after the pad is pulled out.
                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        #endregion

        #region Presses

        bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;

                // A new press needs the key down now and up at the previous Update, so holding it
                // gives true for one frame only.
                return CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key);
            }

            // With no player given, each player is tried in turn and the first hit stops the
            // chain, so playerIndex names that player; if none hits, it is left as Four from the
            // last try.
            return IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Four, out playerIndex);
        }

        bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;

                return CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button);
            }

            // Unlike the keyboard, each pad has its own state, so the player found here is the one
            // whose pad was pressed.
            return IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Four, out playerIndex);
        }

        #endregion

        #region Menu Commands

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Keyboard tests come first, so when Enter and a pad's A go down on the same frame
            // with no player given, the keyboard's player One is reported.
            return IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
                   IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            // The player that pressed is not passed on; this local only takes the out parameters.
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
        }

        public bool IsMenuLeft(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Left, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadLeft, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickLeft, controllingPlayer, out playerIndex);
        }

        public bool IsMenuRight(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Right, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadRight, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickRight, controllingPlayer, out playerIndex);
        }

        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            // Escape and Start also answer IsMenuCancel and IsMenuSelect, so one press counts for
            // both if a screen asks both in the same frame.
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        #endregion
    }
}
