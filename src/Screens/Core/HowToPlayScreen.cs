using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.Screens.Core;
using Microsoft.Xna.Framework.Content;
using Pixo.Screens.Menu;

namespace Pixo.Screens.Core
{
    /// <summary>
    /// A popup screen that shows the how-to-play image until the player
    /// goes back to the game mode selection.
    /// </summary>
    internal class HowToPlayScreen : GameScreen
    {
        #region Fields
        private bool exit;
        private Texture2D texture;
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private Viewport viewport;
        private Rectangle fullscreen;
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
        public HowToPlayScreen()
        {
            // As a popup, this screen keeps the screens beneath it rather than transitioning them
            // off.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(.2);
            TransitionOffTime = TimeSpan.FromSeconds(.2);
        }
        public override void LoadContent()
        {
            // Created only on the first load. It is rooted at Content and is separate from
            // Game.Content.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            spriteBatch = ScreenManager.SpriteBatch;
            viewport = ScreenManager.GraphicsDevice.Viewport;
            // The size is taken at load time, so a later viewport change does not resize the
            // image.
            fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            texture = content.Load<Texture2D>("Images/how_to_play");
        }

        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            // Casting the nullable throws when no controlling player is set, so the screen must be
            // added with one.
            int playerIndex = (int)ControllingPlayer;
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // Reads held state, not a new press. Any of these inputs down on this frame returns to
            // mode selection.
            if (keyboardState.IsKeyDown(Keys.Escape) || keyboardState.IsKeyDown(Keys.B) || gamePadState.IsButtonDown(Buttons.B))
            {
                CancelledCredits(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
            }
        }

        #region Cancelled
        /// <summary>
        /// Event handler for when the menu has been cancelled.
        /// </summary>
        private void CancelledCredits(Pixo.ScreenManager.GameScreen screen, PlayerIndexEventArgs args)
        {
            // The background is added first so that mode selection draws above it. Passing null
            // lets any player control the background.
            ScreenManager.AddScreen(new BackgroundScreen(), null);
            ScreenManager.AddScreen(new SelectGameModeScreen(), args.PlayerIndex);
            // Exits only after the new screens are queued.
            screen.ExitScreen();
        }

        /// <summary>
        /// Event handler for when the Cancel button is selected.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        #endregion
        #endregion
        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (exit)
            {
                CancelledCredits(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                ExitScreen();
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        
        // Draw the static screen to show until user returns (or exits in the case of windows version)
        public override void Draw(GameTime gameTime)
        {
            // NonPremultiplied treats the texture's colours as straight alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(texture, fullscreen, Color.White);
            spriteBatch.End();
        }
        #endregion
    }
}
