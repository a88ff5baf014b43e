/*
 * Shows a popup in one of two modes. The string constructors make a confirmation box that raises
 * Accepted on menu select or Cancelled on menu cancel, then closes. The bool constructor given
 * true makes a game-over box with a countdown from 11, which Update lowers once a second; running
 * past zero counts as a cancel. In game-over mode Enter, Space or A accepts and Escape or B
 * cancels. A game-over cancel, from keys or timeout, also adds a NewRecord screen unless
 * ShowRecordScreen is false.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.ScreenManager.Core;
#endregion

namespace Pixo.Screens.Core
{
    // A popup message box screen, used to display "are you sure?"
    // confirmation messages.
    internal class MessageBoxScreen : GameScreen
    {
        #region Fields

        private readonly string message;
        private Texture2D gradientTexture;
        private readonly bool isGameOverScreen;
        /// <summary>
        /// The seconds left in game-over mode. The box closes when this would drop below 0.
        /// </summary>
        private int cuentaAtras;
        /// <summary>
        /// Set only by the countdown, and consumed by the next Update.
        /// </summary>
        private bool exit;
        /// <summary>
        /// The game time of the last countdown tick. TimeSpan.Zero means the countdown has not
        /// started.
        /// </summary>
        private TimeSpan lastTime;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        /// <summary>
        /// When true, a game-over cancel also opens a NewRecord screen. Arcade turns this off.
        /// </summary>
        public bool ShowRecordScreen =true;
        #endregion

        #region Initialization

        /// <summary>
        /// The chained constructor runs first with includeUsageText true, so a null message becomes
        /// "".
        /// </summary>
        public MessageBoxScreen(string message) : this(message, true)
        {
            isGameOverScreen = false;
        }

        public MessageBoxScreen(string message, bool includeUsageText)
        {
            isGameOverScreen = false;

            // includeUsageText only changes null handling here: true turns null into "", and false
            // keeps null.
            this.message = includeUsageText ? message ?? "" : message;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public MessageBoxScreen(bool isGameOverScr)
        {
            // Ticks lower it to 10 at 1 s and to 0 at 11 s. At 12 s it reaches -1 and sets exit.
            cuentaAtras = 11;
            isGameOverScreen = isGameOverScr;
            message = "";
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public bool GetIsGameOverScreen()
        {
            return isGameOverScreen;
        }

        public override void LoadContent()
        {

            ContentManager content = ScreenManager.Game.Content;

            // The background depends on the mode: gameover for the countdown box, exit_message
            // otherwise.
            if (isGameOverScreen)
                gradientTexture = content.Load<Texture2D>("Images/gameover");
            else
                gradientTexture = content.Load<Texture2D>("Images/exit_message");

        }


        #endregion

        #region Handle Input


        // Responds to user input, accepting or cancelling the message box.
        public override void HandleInput(InputState input)
        {

            if (isGameOverScreen)
            {

                // ControllingPlayer must be set here, since Value throws on a null nullable. Its
                // index selects this player's keyboard and gamepad state.
                int playerIndex = (int)ControllingPlayer.Value;

                // Look up inputs for the active player profile.
                KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
                GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

                

                // Keys and buttons are read as held, each frame, and accept is tested before
                // cancel. Accepted and Cancelled are raised without a null test in this mode, so
                // both need handlers.
                if (keyboardState.IsKeyDown(Keys.Enter) || keyboardState.IsKeyDown(Keys.Space) || gamePadState.IsButtonDown(Buttons.A))
                {
                    Accepted(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                    ExitScreen();
                }
                else if (keyboardState.IsKeyDown(Keys.Escape) || gamePadState.IsButtonDown(Buttons.B))
                {
                    Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                    // NewRecord is added after the Cancelled handlers have run and before this box
                    // starts exiting.
                    if(ShowRecordScreen)
                        ScreenManager.AddScreen(new NewRecord(false, ControllingPlayer.Value), ControllingPlayer);
                    ExitScreen();
                }

            }else
            { 
                PlayerIndex playerIndex;

                // In confirmation mode the input helpers decide what counts as select or cancel,
                // and report which player pressed.
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Raise the accepted event, then exit the message box.
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(playerIndex));

                    ExitScreen();
                }
                else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                {
                    // Raise the cancelled event, then exit the message box.
                    if (Cancelled != null)
                        Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                    ExitScreen();
                }
            }
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            if (isGameOverScreen)
            {
                // Ticks at most once per frame, and only after a full second has passed since the
                // previous tick or the box's first frame, so a slow frame never skips several
                // counts.
                if (lastTime == TimeSpan.Zero)
                    lastTime = gameTime.TotalGameTime;
                if ((gameTime.TotalGameTime - lastTime).TotalMilliseconds >= 1000)
                {
                    lastTime = gameTime.TotalGameTime;

                    // The pre-decrement compares the new value, so the box exits on the tick that
                    // takes the counter from 0 to -1.
                    if (--cuentaAtras == -1)
                        exit = true;
                }
            }
            // A timeout counts as a cancel, once: it raises Cancelled and follows the same
            // record-screen rule as pressing Escape or B.
            if (exit)
            {
                exit = false;
                Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                // A timeout only adds NewRecord in game-over mode, matching the Escape/B path in
                // HandleInput.
                if(isGameOverScreen && ShowRecordScreen)
                    ScreenManager.AddScreen(new NewRecord(false, ControllingPlayer.Value), ControllingPlayer);
                ExitScreen();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        // Draws the message box.
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Darken down any other screens that were drawn beneath the popup.
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            

            if (isGameOverScreen)
            {
                // In game-over mode the message is drawn from the bottom-right corner, pulled back
                // by the origin (175, 300) at 0.55 scale. The bool constructor leaves the message
                // empty.
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
                Vector2 textSize = font.MeasureString(message);
                Vector2 textPosition = (viewportSize - textSize);

                var iScreenBackgroundWidth = 539;
                var iScreenBackgroundHeight = 454;
                // The 539x454 background is centred the same way as the other popups, and the
                // countdown is drawn near the centre in yellow at twice the size.
                var ScreenBackgroundPosition = new Rectangle(viewport.Width/2 - iScreenBackgroundWidth/2,viewport.Height/2 - iScreenBackgroundHeight/2, iScreenBackgroundWidth, iScreenBackgroundHeight);
                var fadeColor = new Color(255, 255, 255, TransitionAlpha);

                spriteBatch.Begin();
               
                spriteBatch.Draw(gradientTexture, ScreenBackgroundPosition, fadeColor);
                var textPos = new Vector2(175, 300);
                var counterPos = new Vector2(viewport.Width / 2 - 5, viewport.Height / 2 - 45);
                
                spriteBatch.DrawString(font, message, textPosition, fadeColor, 0, textPos,
                0.55f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, cuentaAtras.ToString(), counterPos,
                Color.Yellow, 0, new Vector2(0,0), 2f, SpriteEffects.None, 0);
                
                spriteBatch.End();
            }
            else
            {
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
                Vector2 textSize = font.MeasureString(message);
                // The confirmation text is centred in the viewport, while its background texture
                // is drawn at a fixed (222, 280) regardless of the viewport size.
                Vector2 textPosition = (viewportSize - textSize) / 2;

                var fadeColor = new Color(255, 255, 255, TransitionAlpha);

                spriteBatch.Begin();

                spriteBatch.Draw(gradientTexture, new Vector2(222,280), fadeColor);
                spriteBatch.DrawString(font, message, textPosition, fadeColor);

                spriteBatch.End();
            }
        }
    }
}
