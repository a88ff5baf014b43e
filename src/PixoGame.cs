/*
 * Sets up the game window and its components, then draws each frame through an offscreen render
 * target. The constructor registers gamer services and the screen manager as components and queues
 * the first screens. LoadContent creates the sprite batch and a render target the size of the back
 * buffer. Draw renders every component into that target and then copies it, centered, onto the
 * screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.Screens.Menu;
using Pixo.Screens.Core;
using Pixo.Engine.GameBoard;

namespace Pixo
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class PixoGame : Game
    {
        GraphicsDeviceManager graphics;
        private Pixo.ScreenManager.ScreenManager screenManager;
        /// <summary>
        /// This holds the shared GameData singleton, so every screen that reaches it through
        /// GameData sees the same progress.
        /// </summary>
        GameData _gameData = GameData.Instance;
        private SpriteBatch spriteBatch;
        RenderTarget2D renderTarget;
        Texture2D SafeArea720;
        public GameData GameData { get { return _gameData; } }

        public GamerServicesComponent GamerServices;


        public PixoGame()
        {
            Content.RootDirectory = "Content";
            GamerServices = new GamerServicesComponent(this);
            Components.Add(GamerServices);



            graphics = new GraphicsDeviceManager(this);
            // The preferred size of 1280 by 720 is applied once the graphics device is created,
            // and the render target takes its size from it.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Create the screen manager component.
            screenManager = new Pixo.ScreenManager.ScreenManager(this);

            Components.Add(screenManager);

            // Activate the first screens.
            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new MainMenuScreen(), null);
            screenManager.AddScreen(new SplashScreen(), null);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The render target matches the back buffer exactly, so the copy in Draw is a 1:1
            // blit.
            renderTarget = new RenderTarget2D(GraphicsDevice,
                               GraphicsDevice.PresentationParameters.BackBufferWidth,
                              GraphicsDevice.PresentationParameters.BackBufferHeight, false, SurfaceFormat.Color,
                          DepthFormat.None);
            SafeArea720 = Content.Load<Texture2D>("Images/SafeArea720");
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(renderTarget);
            graphics.GraphicsDevice.Clear(Color.Black);
            // base.Draw draws the components, including the screen manager, into the render target
            // instead of the screen.
            base.Draw(gameTime);
            // Passing null switches drawing back to the back buffer, so the next draw goes to the
            // screen.
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin();
            // The position is the center of the back buffer and the origin is the center of the
            // target. At 1280 by 720, both are (640, 360), so the image covers the screen exactly.
            spriteBatch.Draw(renderTarget, new Vector2(GraphicsDevice.PresentationParameters.BackBufferWidth / 2, GraphicsDevice.PresentationParameters.BackBufferHeight / 2),
                   null, Color.White, 0f, new Vector2(renderTarget.Width / 2, renderTarget.Height / 2), 1.0f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }

    }
}
