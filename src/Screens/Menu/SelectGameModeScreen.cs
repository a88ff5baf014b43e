using Microsoft.Xna.Framework;
using Pixo.Screens.Core;

namespace Pixo.Screens.Menu
{

    /// <summary>
    /// Menu screen where the player picks the game mode.
    /// </summary>
    class SelectGameModeScreen : ScreenManager.Core.MenuScreen
    {
        int tick = 0;

        /// <summary>
        /// About half a minute of updates left idle starts the computer playing alone.
        /// </summary>
        const int IdleTicksBeforeWatchAi = 1800;

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public SelectGameModeScreen() : base("Game Mode")
        {
            tick = 0;

            // Create our menu entries.
            MenuEntry historyGameEntry = new MenuEntry("Arcade Mode");
            // The visible labels decide behaviour: historyGameEntry is Arcade and pvpGameEntry is
            // Story.
            MenuEntry pvpGameEntry = new MenuEntry("Story Mode");
            MenuEntry challengeGameEntry = new MenuEntry("Versus Mode");
            MenuEntry watchAiGameEntry = new MenuEntry("Tutorial");
            MenuEntry myRecordsEntry = new MenuEntry("Records");
            MenuEntry creditsGameEntry = new MenuEntry("Credits");

            // Hook up menu event handlers.
            historyGameEntry.Selected += ArcadeModeEntrySelected;
            pvpGameEntry.Selected += StoryModeEntrySelected;
            watchAiGameEntry.Selected += WatchAiModeEntrySelected;
            challengeGameEntry.Selected += VersusModeEntrySelected;
            myRecordsEntry.Selected += RecordsEntrySelected;
            creditsGameEntry.Selected += CreditsEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(pvpGameEntry);
            MenuEntries.Add(historyGameEntry);
            MenuEntries.Add(myRecordsEntry);
            MenuEntries.Add(watchAiGameEntry);
            MenuEntries.Add(creditsGameEntry);
            MenuEntries.Add(challengeGameEntry);
        }


        /// <summary>
        /// Event handler when the Records menu entry is selected.
        /// </summary>
        void RecordsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, e.PlayerIndex, new NewRecord(false));
        }

        /// <summary>
        /// Event handler when the Credits menu entry is selected.
        /// </summary>
        void CreditsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, e.PlayerIndex, new CreditsScreen(""));
        }

        /// <summary>
        /// Event handler when the Arcade Mode menu entry is selected.
        /// </summary>
        void ArcadeModeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The as cast yields null if the game is not a PixoGame, in which case the next
            // dereference throws NullReferenceException.
            PixoGame game = ScreenManager.Game as PixoGame;

            // Static mode is set before loading so that the new screen sees it. The Versus handler
            // does not set it, so Versus keeps whatever mode was set last.
            Engine.GameBoard.GameData.GameMode = Engine.GameBoard.GameMode.Arcade;
            LoadingScreen.Load(ScreenManager, true, game.GameData.GetActualWorld().DubTematica, -2, e.PlayerIndex, new Game.Arcade());
        }

        /// <summary>
        /// Event handler when the Versus Mode menu entry is selected.
        /// </summary>
        void VersusModeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            PixoGame game = ScreenManager.Game as PixoGame;

            LoadingScreen.Load(ScreenManager, false, game.GameData.GetActualWorld().DubTematica, 0, e.PlayerIndex, new Game.Versus());
        }

        /// <summary>
        /// Event handler when the Story Mode menu entry is selected.
        /// </summary>
        void StoryModeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            PixoGame game = ScreenManager.Game as PixoGame;

            Engine.GameBoard.GameData.GameMode = Engine.GameBoard.GameMode.Story;
            LoadingScreen.Load(ScreenManager, false, game.GameData.GetActualWorld().DubTematica, 0, e.PlayerIndex, new Game.History());
        }

        /// <summary>
        /// Event handler when the Tutorial menu entry is selected.
        /// </summary>
        void WatchAiModeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, e.PlayerIndex, new HowToPlayScreen());
        }

        /// <summary>
        /// Counts the updates while the screen is not covered.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Counts consecutive updates while nothing covers this screen, and resets to 0
            // whenever a screen covers it.
            if (!coveredByOtherScreen)
            {
                tick++;
            }
            else
            {
                tick = 0;
            }

            if (tick == IdleTicksBeforeWatchAi)
            {
                PixoGame game = ScreenManager.Game as PixoGame;

                Engine.GameBoard.GameData.GameMode = Engine.GameBoard.GameMode.Watch;
                LoadingScreen.Load(ScreenManager, true, game.GameData.GetActualWorld().DubTematica, -3, ControllingPlayer ?? PlayerIndex.One, new Game.WatchAiScreen());
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

    }
}
