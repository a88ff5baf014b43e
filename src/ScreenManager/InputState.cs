/*
 * Keeps the keyboard and gamepad state of up to four players for this frame and the frame before,
 * so that queries can detect presses that began this frame rather than keys being held. Update
 * must run once per frame before any query, because it moves each current state into the
 * last-state arrays before reading new ones. Menu and pause checks combine the per-player
 * IsNewKeyPress and IsNewButtonPress helpers, while the four direction methods work on states the
 * caller passes in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Pixo.ScreenManager
{
    /// <summary>
    /// Helper for reading input from keyboard and gamepad. This class tracks both
    /// the current and previous state of both input devices, and implements query
    /// properties for high level input actions (e.g. "move to the left") rather
    /// than exposing the raw low-level state.
    /// </summary>
    public class InputState
    {
        #region Fields

        /// <summary>
        /// Array length for every state array; index i is read as PlayerIndex i, so 0 to 3 cover
        /// players One to Four.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        /// <summary>
        /// Set once a player's gamepad is seen connected and never cleared here, so it stays true
        /// after a disconnect.
        /// </summary>
        public readonly bool[] GamePadWasConnected;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];

            GamePadWasConnected = new bool[MaxInputs];
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update()
        {
            // Copying current into last before reading is what makes the edge tests work; calling
            // Update twice in one frame would make both arrays equal and hide new presses.
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                {
                    GamePadWasConnected[i] = true;
                }
            }
        }

        /// <summary>
        /// Reads the states given as arguments, not the stored arrays. The arrow key counts only on
        /// the frame it goes down, the left thumbstick counts on every frame it is held while
        /// movepad is true, and the DPad counts only on its first frame. A held arrow key does not
        /// end the check, so it falls through to the gamepad tests.
        /// </summary>
        public bool LeftPressed(KeyboardState keyboardState, GamePadState gamePadState, KeyboardState PreviousKeyboardState, GamePadState PreviousGamePadState, bool movepad)
        {
            if (keyboardState.IsKeyDown(Keys.Left)
            && PreviousKeyboardState.IsKeyUp(Keys.Left))
            {
                return true;
            }
            else if (gamePadState.IsButtonDown(Buttons.LeftThumbstickLeft) && movepad)
            {
                return true;
            }
            else if (gamePadState.DPad.Left == ButtonState.Pressed)
            {
                return PreviousGamePadState.IsButtonUp(Buttons.DPadLeft);
            }
            return false;
        }

        /// <summary>
        /// Same order of checks as LeftPressed, for the right arrow, thumbstick right and DPad
        /// right.
        /// </summary>
        public bool RightPressed(KeyboardState keyboardState, GamePadState gamePadState, KeyboardState PreviousKeyboardState, GamePadState PreviousGamePadState, bool movepad)
        {
            if (keyboardState.IsKeyDown(Keys.Right)
            && PreviousKeyboardState.IsKeyUp(Keys.Right))
            {
                return true;
            }
            else if (gamePadState.IsButtonDown(Buttons.LeftThumbstickRight) && movepad)
            {
                return true;
            }
            else if (gamePadState.DPad.Right == ButtonState.Pressed)
            {
                return PreviousGamePadState.IsButtonUp(Buttons.DPadRight);
            }
            return false;
        }

        /// <summary>
        /// Same checks as LeftPressed for the up direction.
        /// </summary>
        public bool UpPressed(KeyboardState keyboardState, GamePadState gamePadState, KeyboardState PreviousKeyboardState, GamePadState PreviousGamePadState, bool movepad)
        {
            if (keyboardState.IsKeyDown(Keys.Up)
                && PreviousKeyboardState.IsKeyUp(Keys.Up))
            {
                return true;
            }
            else if (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && movepad)
            {
                return true;
            }
            else if (gamePadState.DPad.Up == ButtonState.Pressed)
            {
                return PreviousGamePadState.IsButtonUp(Buttons.DPadUp);
            }
            return false;
        }

        /// <summary>
        /// Same checks as LeftPressed for the down direction.
        /// </summary>
        public bool DownPressed(KeyboardState keyboardState, GamePadState gamePadState, KeyboardState PreviousKeyboardState, GamePadState PreviousGamePadState, bool movepad)
        {
            if (keyboardState.IsKeyDown(Keys.Down)
            && PreviousKeyboardState.IsKeyUp(Keys.Down))
            {
                return true;
            }
            else if (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && movepad)
            {
                return true;
            }
            else if (gamePadState.DPad.Down == ButtonState.Pressed)
            {
                return PreviousGamePadState.IsButtonUp(Buttons.DPadDown);
            }
            return false;
        }

        /// <summary>
        /// Helper for checking if a key was newly pressed during this update.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With a player given, only that player's slot is compared; without one, players One
            // to Four are tried in order and the first match stops the search, so playerIndex
            // names the first player who pressed the key, or Four if nobody did.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key));
            }
            else
            {
                return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) || IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) || IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) || IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Helper for checking if a button was newly pressed during this update.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Works like IsNewKeyPress for gamepad buttons, including the null case that searches
            // players One to Four in order.
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (CurrentGamePadStates[i].IsButtonDown(button) &&
                        LastGamePadStates[i].IsButtonUp(button));
            }
            else
            {
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) || IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) || IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Checks for a "menu select" input action.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Space, Enter, A or Start starts a selection; playerIndex comes from the first check
            // that succeeds, because || stops evaluating there.
            return IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
                   IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }


        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Escape, B or Back cancels. Escape and Back are also the pause inputs, so one press
            // can satisfy both checks in the same frame.
            return (IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                    IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                    IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex));
        }


        /// <summary>
        /// Checks for a "menu up" input action.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            // The playerIndex out value is discarded; only whether up was newly pressed on the
            // key, DPad or left thumbstick matters.
            return IsNewKeyPress(Keys.Up, controllingPlayer, out PlayerIndex playerIndex) ||
                   IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
        }


        /// <summary>
        /// Checks for a "menu down" input action.
        /// </summary>
        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            // Mirror of IsMenuUp for the down arrow, DPad down and left thumbstick down.
            return IsNewKeyPress(Keys.Down, controllingPlayer, out PlayerIndex playerIndex) ||
                   IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Invoca flag para pausar el juego
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            // Escape or Back, newly pressed by the given player or, with null, by any of the four.
            return (IsNewKeyPress(Keys.Escape, controllingPlayer, out PlayerIndex playerIndex) || IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex));
        }

        #endregion
    }
}
