using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Pixo.ScreenManager
{
    /// <summary>
    /// Owns the ordered screen stack, where the last list element is the topmost screen. Update
    /// walks the stack from top to bottom so focus and covering pass downward, and Draw walks it
    /// from bottom to top so later screens paint over earlier ones.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {

        #region Fields
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Scratch list reused every frame. RemoveScreen also takes screens out of it, so a screen
        /// removed during this frame's update loop is not updated afterwards.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();


        InputState input = new InputState();

        // True if the game has been initialized and isn't currently
        // running the LoadContent step
        bool isInitialized;

        // True if the game's traces should be written to the console
        bool traceEnabled;

        // A batch of graphical sprites
        SpriteBatch spriteBatch;

        // The font used by the screens
        SpriteFont font;
        SpriteFont menuFont;

        // Fondo de Menu
        Texture2D fondoMenu;

        // An optimization trick
        Texture2D blankTexture;

        #endregion

        #region Properties

        // A batch of graphical sprites
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        // The font used by the screens
        public SpriteFont Font
        {
            get { return font; }
        }

        // The font used by the screens
        public SpriteFont MenuFont
        {
            get { return menuFont; }
        }

        // Fondo de Menu
        public Texture2D FondoMenu
        {
            get { return fondoMenu; }
        }
        
        // True if the game's traces should be written to the console
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        #endregion

        #region Default constructor

        public ScreenManager(Game game) : base (game)
        {
        }

        #endregion

        #region Initialization

        // Initializes a new instance of this class
        public override void Initialize()
        {
            base.Initialize();

            // Set after base.Initialize, which runs LoadContent. Screens added before this point
            // load in the LoadContent loop, and screens added later load in AddScreen, so each
            // screen loads exactly once.
            isInitialized = true;
        }

        // Load your graphics
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("Fonts/ChunkFive");
            menuFont = content.Load<SpriteFont>("Fonts/Motorwerk");
            blankTexture = content.Load<Texture2D>("Images/blank");
            fondoMenu = content.Load<Texture2D>("Images/menu-fondo");

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        // Unload your graphics
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

 
        #region Update and Draw

        // Allows each screen to run logic
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // While the game window is inactive, no screen receives input, but every screen still
            // updates.
            bool otherScreenHasFocus = !Game.IsActive;

            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                // Popping from the end visits the topmost screen first, which is what lets the
                // flags below pass downward.
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
  
                // Only screens that are transitioning on or active can take focus or cover others.
                // Hidden screens and screens transitioning off never do.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        // Only the first qualifying screen from the top gets HandleInput in a
                        // frame.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();

        }



        // Prints a list of all the screens, for debugging.
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            System.Diagnostics.Debug.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        // Tells each screen to draw itself.
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                // Screens in TransitionOff are still drawn so their fade can finish. Only Hidden
                // screens are skipped.
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        #endregion


        #region Public Methods
        // Adds a new screen to the screen manager.
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            // Cleared so that a screen which was exiting starts fresh when it is added again.
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                // Before initialization there is no graphics device yet, and the LoadContent loop
                // loads this screen later.
                screen.LoadContent();
            }

            screens.Add(screen);
        }
    
        // Removes a screen from the screen manager. You shouldn't normally
        // need to call this directly, as it is called automatically when
        // a screen transition completes.
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }
       
        // Expose an array holding all the screens. We return a copy rather
        // than the real master list, because screens should only ever be added
        // or removed using the AddScreen and RemoveScreen methods.
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }
        
        // Helper draws a translucent black fullscreen sprite, used for fading
        // screens in and out, and for darkening the background behind popups.
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            // Uses its own Begin/End pair, so it must not be called while this SpriteBatch is
            // already between Begin and End.
            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                                new Rectangle(0, 0, viewport.Width, viewport.Height),
                                new Color(0, 0, 0, alpha));

            spriteBatch.End();
        }

        #endregion

    }
}
