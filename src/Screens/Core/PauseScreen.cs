using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Pixo.ScreenManager;

namespace Pixo.Screens.Core
{
    /// <summary>
    /// The pause screen comes up over the top of the game and closes
    /// when the player selects to resume.
    /// </summary>
    internal class PauseScreen : GameScreen
    {
        #region Fields

        private string message;
        private Texture2D gradientTexture;
        private bool exit;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Event raised when the menu is cancelled.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseScreen()
        {
            message = "";

            // As a popup, the game screen beneath stays drawn, and Draw then darkens it.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, which is long-lived, as opposed to instancing
        /// a new ContentManager directly, which would cause delays as XNB files were
        /// reloaded from disk.
        /// </summary>
        public override void LoadContent()
        {
            // The shared Game.Content owns this texture, so UnloadContent leaves it loaded.
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("Images/level_paused");
        }

        /// <summary>
        /// Unload graphics content used by this screen.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, closing the pause screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Only the controlling player's select press closes the screen. Cancelled is raised
            // without a null check, and ControllingPlayer.Value throws when no player is set. A
            // handler and a controlling player must both be in place before input arrives.
            if (input.IsMenuSelect(ControllingPlayer, out PlayerIndex player))
            {
                // Raise the cancelled event, then exit the pause screen.
                Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                ExitScreen();
            }
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (exit)
            {
                Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                ExitScreen();
            }

            // base.Update advances the transition that TransitionAlpha follows in Draw.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the pause menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Position the message text relative to the viewport size.
            Vector2 textSize = font.MeasureString(message);
            // Anchors the far corner of the text at the bottom-right of the viewport. An empty
            // message measures zero, which gives the corner itself.
            Vector2 textPosition = viewportSize - textSize;

            // The background image is centered in the viewport.
            Rectangle backgroundRectangle = new Rectangle((viewport.Width / 2) - 539 / 2, (viewport.Height / 2) - 454 / 2, 539, 454);
            // Fading the panel's alpha with TransitionAlpha makes it appear and vanish with the
            // screen transition.
            Color colors = new Color(255, 255, 255, TransitionAlpha);

            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(gradientTexture, backgroundRectangle, colors);
            // The origin is scaled along with the text, so at .55 it moves the text about 96
            // pixels left and 165 pixels up from textPosition.
            Vector2 origin = new Vector2(175, 300);
            spriteBatch.DrawString(font, message, textPosition, colors, 0, origin, .55f, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        #endregion
    }
}
