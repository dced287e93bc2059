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
    public class InputState
    {
        #region Fields

        const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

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
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // There is one keyboard, and every player reads it.
                CurrentKeyboardStates[i] = Keyboard.GetState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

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

                return CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key);
            }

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

            return IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Four, out playerIndex);
        }

        /// <summary>
        /// A new press of any of the keys or buttons.
        /// </summary>
        bool IsNewPress(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex, Keys[] keys, Buttons[] buttons)
        {
            foreach (Keys key in keys)
            {
                if (IsNewKeyPress(key, controllingPlayer, out playerIndex))
                    return true;
            }

            foreach (Buttons button in buttons)
            {
                if (IsNewButtonPress(button, controllingPlayer, out playerIndex))
                    return true;
            }

            playerIndex = PlayerIndex.One;
            return false;
        }

        #endregion

        #region Menu Commands

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Enter, Keys.Space },
                              new Buttons[] { Buttons.A, Buttons.Start });
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Escape },
                              new Buttons[] { Buttons.B, Buttons.Back });
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Up },
                              new Buttons[] { Buttons.DPadUp, Buttons.LeftThumbstickUp });
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Down },
                              new Buttons[] { Buttons.DPadDown, Buttons.LeftThumbstickDown });
        }

        public bool IsMenuLeft(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Left },
                              new Buttons[] { Buttons.DPadLeft, Buttons.LeftThumbstickLeft });
        }

        public bool IsMenuRight(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Right },
                              new Buttons[] { Buttons.DPadRight, Buttons.LeftThumbstickRight });
        }

        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex,
                              new Keys[] { Keys.Escape },
                              new Buttons[] { Buttons.Start });
        }

        #endregion
    }
}
