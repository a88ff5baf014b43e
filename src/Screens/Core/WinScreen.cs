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
    // A screen shown when the game is won.
    internal class WinScreen : GameScreen
    {
        #region Fields


        private readonly string message;
        private Texture2D gradientTexture;

        #endregion

        #region Events

        public bool ShowRecordScreen = true;
        #endregion
        
        #region Initialization



        /// <summary>
        /// This screen is not a popup, so the screens underneath are not drawn; its full-screen
        /// image covers the view from (0, 0).
        /// </summary>
        public WinScreen(string message)
        {
            this.message = message;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        public override void LoadContent()
        {

            ContentManager content = ScreenManager.Game.Content;

            
                gradientTexture = content.Load<Texture2D>("Images/win_message");


        }

        #endregion


        #region Handle Input


        // Responds to user input, closing the screen.
        public override void HandleInput(InputState input)
        {


            // Only a new press counts, so the press that closed the level complete box does not
            // close this screen as well. Enter, Space or A only closes the screen and raises no
            // event.
            if (input.IsNewKeyPress(Keys.Enter, ControllingPlayer, out PlayerIndex player) || input.IsNewKeyPress(Keys.Space, ControllingPlayer, out player) || input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player))
            {
                ExitScreen();
            }

        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        // Draws the screen.
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize)/2;

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, new Vector2(0f, 0f), Color.White);
            spriteBatch.DrawString(font, message, textPosition, Color.White);

            spriteBatch.End();

        }
    }
}
