#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.Screens.Menu;
#endregion

namespace Pixo.Screens.Core
{
    class CreditsScreen : GameScreen
    {
        #region Fields

        bool exit;

        Texture2D creditsTexture;

        ContentManager content;

        SpriteBatch spriteBatch;
        Viewport viewport;
        Rectangle fullscreen;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen(string message)
        {
            // As a popup it draws over whatever screen is below instead of hiding it.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent TitleScreen gets loaded, this will just load
        /// the textures straight out of the Content Manager.
        /// </summary>
        public override void LoadContent()
        {
            // A separate content manager is created only once, so reloading the screen does not
            // create another.
            if (content == null) content = new ContentManager(ScreenManager.Game.Services, "Content");

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            spriteBatch = ScreenManager.SpriteBatch;

            this.viewport = ScreenManager.GraphicsDevice.Viewport;
            // The rectangle stretches the credits image to fill the whole viewport.
            fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            
            creditsTexture = content.Load<Texture2D>("Images/splash02");


        }

        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }
        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // ControllingPlayer must have been set when the screen was added; a null value throws
            // here.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];


            // Escape or B on the keyboard, or B on the gamepad, leaves the credits.
            if (keyboardState.IsKeyDown(Keys.Escape) ||
                keyboardState.IsKeyDown(Keys.B) ||
                gamePadState.IsButtonDown(Buttons.B))
            {
                // The key state is read each frame, so holding the key can call this again before
                // the screen has gone, adding the menu screens more than once.
                CancelledCredits(this, new PlayerIndexEventArgs(ControllingPlayer.Value));


            }

        }

        void CancelledCredits(GameScreen screen, PlayerIndexEventArgs args)
        {
            // A fresh background and mode selection screen are added before this screen exits, so
            // the menu appears as the credits fade out.
            ScreenManager.AddScreen(new BackgroundScreen(), null);
            ScreenManager.AddScreen( new SelectGameModeScreen(),args.PlayerIndex);
            screen.ExitScreen();

        }

        /// <summary>
        /// Raises the Cancel event. Derived classes should
        /// override this to respond to notification that the user has cancelled the dialog.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        #endregion

        #region Update and Draw



        /// <summary>
        /// Updates the MessageBoxScreen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Nothing shown sets exit to true.
            if (exit == true)
            {
                CancelledCredits(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                ExitScreen();
            }
          
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }



        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(creditsTexture, fullscreen, Color.White);
            spriteBatch.End();
        }


        #endregion
    }
}
