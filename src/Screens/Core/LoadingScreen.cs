#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.Engine.GameBoard;
using Pixo.Screens.Menu;
using Pixo.Engine;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace Pixo.Screens.Core
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        private bool loadingIsSlow;
        private bool otherScreensAreGone;

        private string world;
        private int stage;
        private float timer;
        
        private GameScreen[] screensToLoad;

        private AnimationComponent Medalla1;
        private Texture2D HistoryImage;

        #endregion

        #region Initialization

        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(Pixo.ScreenManager.ScreenManager screenManager, bool loadingIsSlow,string world,
                              int stage,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            this.world = world;
            this.stage = stage;
            // The long fade-in keeps the stage title and world image on screen for a while even
            // when the next screen loads quickly.
            this.TransitionOnTime = TimeSpan.FromSeconds(3.0);
            Viewport viewport = screenManager.GraphicsDevice.Viewport;

            // The coin animation is added as a game component here, so UnloadContent must
            // remove it or it keeps drawing after this screen is gone.
            Medalla1 = new AnimationComponent(screenManager.Game, "Textures/coin-calavera", 100, 100);
            Medalla1.Position = new Vector2(viewport.Width - 200, viewport.Height - 200);
            Medalla1.Loop = true;
            Medalla1.FrameDelay = 66;
            Medalla1.Play();
            // Updated as a game component, but drawn by Draw, only while this screen shows.
            Medalla1.UseDraw = false;
            screenManager.Game.Components.Add(Medalla1);

            // These world strings name non-game destinations with no story image; returning early
            // leaves HistoryImage null, which printTransitionText checks before drawing.
            if (world.Contains("Thanks") || world == "vuelta al menu inicial" || world == "Back to main menu") {
                HistoryImage = null;
                return;
            }

            // The asset name is built from the lowercased world name, e.g. "Brujas" loads
            // "Images/history_world_brujas"; a world without a matching asset throws when the
            // screen is created.
            HistoryImage = screenManager.Game.Content.Load<Texture2D>("Images/history_world_" + world.ToLower());
        }


        /// <summary>
        /// Unloads the content for the loading screen.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            // Without this removal the looping coin animation would outlive the loading screen as
            // a component of the game.
            ScreenManager.Game.Components.Remove(Medalla1);
        }


        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(Pixo.ScreenManager.ScreenManager screenManager, bool loadingIsSlow,string world, int stage, PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            

            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow, world, stage,
                                                            screensToLoad);

            // Added after every existing screen has been told to exit, so the screen count falls
            // back to one once they finish transitioning off.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // This is set in Draw, so the screens to load are added at least one frame after this
            // screen has become active alone.
            if (otherScreensAreGone)
            {

                // Removed before the new screens are added so that it is not still counted by the
                // screen manager when they start.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in the params array are skipped rather than added.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell
                // the  game timing mechanism that we have just finished a very
                // long frame, and that it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// Negative stage values are special messages used only for slow loads; zero to four are
        /// level numbers shown only for fast loads. Any other value gives an empty string.
        /// </summary>
        public string GetStage(int stage) {
            string stageString = "";

            if (loadingIsSlow) {
                if (stage == -1) {
                    stageString += "Go to the next level"; //Go to the next level
                }

                if (stage == -2) {
                    stageString += "Arcade Mode: Just play and enjoy\n Press Back to end the game"; //Arcade Mode: Just play and enjoy.\n Press Back to end the game
                }

                if (stage == -3) {
                    stageString += "Loading..."; //Loading...
                }

            }
            else {
                // The loadingIsSlow test can never be true in this branch, so stage 1 always shows
                // "Stage 2".
                if (stage == 0 || (stage == 1 && loadingIsSlow == true)) {  //Stage 1
                    stageString += "Stage 1";
                }else if (stage == 1) {
                    stageString += "Stage 2"; //Stage 2
                }else if (stage == 2) {
                    stageString += "Stage 3"; //Stage 3
                }else if (stage == 3) {
                    // Index 3 is shown as the boss level rather than "Stage 4".
                    stageString += "BOSS"; //Boss
                }else if (stage == 4) {
                    stageString += "Stage 5"; //Stage 5
                }
            }
            return stageString;


        }

        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {



            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                // Waiting for full activity and a count of one ensures every earlier screen has
                // finished its exit transition before the load starts.
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load quickly, and it
            // would look silly if we flashed this up for just a fraction of a second.


            if (loadingIsSlow)
            {
                // The gameplay screen takes a while to load, so we display a loading
                // message while that is going on, but the menus load quickly, and it
                // would look silly if we flashed this up for just a fraction of a second.
                printTransitionText(GetStage(stage),0, false);
            }
            else
            {
                // The world name is drawn 50 pixels below the centred stage text.
                printTransitionText(GetStage(stage),0, true);
                printTransitionWorld(world,50);
            }

            Medalla1.Draw(gameTime, ScreenManager.SpriteBatch);




        }




        public void printTransitionText(string text,int saltoPosicion, bool showImage)
        {
            // Display as a transition
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            string message = text;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centres the text on the viewport; saltoPosicion then moves it down by that many
            // pixels.
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition += new Vector2(0f, saltoPosicion);

            Vector2 imagePosition;

            // Alpha follows the screen transition so the text and image fade in and out together.
            Color color = new Color(255, 255, 255, TransitionAlpha);

            // NonPremultiplied blending is used because the colour carries a plain, not
            // premultiplied, alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);

            if (HistoryImage != null) {
                if (showImage) {
                    // The image is centred horizontally at a fixed 100 pixels from the top,
                    // independent of the text offset.
                    imagePosition = new Vector2((viewportSize.X - HistoryImage.Width) / 2, 100);
                    spriteBatch.Draw(HistoryImage, imagePosition, color);
                }

            }
            
            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();
        }

        public void printTransitionWorld(string text, int saltoPosicion)
        {
            // Display as a transition
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            string message = text;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition += new Vector2(0f, saltoPosicion);




            Color color = new Color(255, 255, 255, TransitionAlpha);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);



            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();
        }
            #endregion

        /// <summary>
        /// This overload has no loading screen: the new screen is added immediately while the old
        /// ones are still transitioning off.
        /// </summary>
        public static void Load(Pixo.ScreenManager.ScreenManager screenManager, PlayerIndex? controllingPlayer, GameScreen screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            
            screenManager.AddScreen(screensToLoad, controllingPlayer);

            
        }
    }
}
