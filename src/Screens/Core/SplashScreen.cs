/*
 * Shows a full-screen splash image while a song plays, then removes itself. LoadContent creates
 * the content manager if needed, loads the textures and starts the song. Draw shows the first
 * image and counts each call, and after tiempo_separacion calls it exits the screen, so the
 * display time follows the draw rate rather than elapsed time.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Pixo.ScreenManager;
using Pixo.Screens.Menu;
using Pixo.Engine;
#endregion

namespace Pixo.Screens.Core
{
    /// <summary>
    /// The intro screen.
    /// </summary>
    class SplashScreen : GameScreen
    {
        private ContentManager content;

        //    Textures
        private Texture2D[] splashScreenTexture = new Texture2D[2];

        //    Renders
        private SpriteBatch spriteBatch;
        
        //    Declarations
        private Viewport viewport;
        private Rectangle fullscreen;

        /// <summary>
        /// Number of Draw calls the splash stays up; at 60 draws per second, 150 is about 2.5
        /// seconds.
        /// </summary>
        private int tiempo_separacion = 150;
        private int retraso_update_splashscreen;

        private Pixo.Engine.Audio cancion;

        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            retraso_update_splashscreen = 0;

            splashScreenTexture[0] = content.Load<Texture2D>("Images/splash01");
            splashScreenTexture[1] = content.Load<Texture2D>("Images/splash02");

            spriteBatch = ScreenManager.SpriteBatch;

            viewport = ScreenManager.GraphicsDevice.Viewport;
            fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            cancion = new Pixo.Engine.Audio("song", "Slipped", "Content\\Audio\\");
            cancion.play();
        }


        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for covered, so the base transition logic never treats this screen as
            // covered by another.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            // NonPremultiplied blending treats the texture's colour channels as not already
            // multiplied by alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);


            if (retraso_update_splashscreen < tiempo_separacion)
            {
                spriteBatch.Draw(splashScreenTexture[0], fullscreen, Color.White);
                retraso_update_splashscreen = retraso_update_splashscreen + 1;
            }
            
            spriteBatch.End();

            // Checked after End, so the batch is closed before the screen starts to exit.
            if (retraso_update_splashscreen >= tiempo_separacion)
            {
                ExitScreen();
            }
        }
    }
}
