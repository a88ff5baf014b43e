/*
 * Checks the menus from the splash screen onward, pressing keys through GameDriver and waiting for
 * each screen to become the active top one. Tests cover the splash, main menu and song, the save
 * device and quit box, wrapping in the mode menu, records, tutorial, credits and the computer
 * playing when the menu is left idle.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Screens.Core;
using Pixo.Screens.Game;
using Pixo.Screens.Menu;
using Xunit;

namespace Pixo.Tests
{
    /// <summary>
    /// The menus, records and the screens reached from them, driven with keys from the start.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheSplashThenTheMainMenuWithTheSlippedSong()
        {
            using (var g = new GameDriver())
            {
                Assert.IsType<SplashScreen>(g.Top);
                g.WaitFor<MainMenuScreen>();
                // The background screen sits at the bottom of the stack, index 0, under the menus.
                Assert.IsType<BackgroundScreen>(g.Screens.GetScreens()[0]);
                Assert.Equal("Slipped", MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Fact]
        public void StartSelectsTheSaveDeviceAndEscapeOpensTheQuitBoxThatEndsTheGame()
        {
            using (var g = new GameDriver())
            {
                // ToModeMenu presses Start, which is expected to make the save device ready.
                g.ToModeMenu();
                Assert.True(Global.SaveDevice.IsReady);

                g.Press(Keys.Escape);
                g.WaitFor<MainMenuScreen>();
                g.Press(Keys.Enter);
                g.WaitFor<SelectGameModeScreen>();
                // Going back and pressing Start again must not add a second SaveDevice component
                // or a second mode menu.
                Assert.Single(g.Game.Components.OfType<EasyStorage.SaveDevice>());
                Assert.Single(g.Screens.GetScreens().OfType<SelectGameModeScreen>());

                g.Press(Keys.Escape);
                g.WaitFor<MainMenuScreen>();
                g.Press(Keys.Escape);
                g.WaitFor<MessageBoxScreen>();
                bool exiting = false;
                // Subscribed before Enter, so confirming the quit box is seen through the Exiting
                // event.
                g.Game.Exiting += (s, e) => exiting = true;
                g.Press(Keys.Enter);
                Assert.True(exiting);
            }
        }

        [Fact]
        public void TheModeMenuWrapsFromTheFirstEntryToVersusMode()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                // Up on the first entry wraps to the last one, Versus, entry 5 in Choose's order.
                g.Press(Keys.Up, Keys.Enter);
                g.WaitFor<Versus>(3000);
            }
        }

        [Fact]
        public void RecordsShowTheFiveDefaultEntriesFromTheSaveFileAndEscapeGoesBack()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(2);
                g.WaitFor<NewRecord>();
                // The driver points XDG_DATA_HOME at DataHome, so the save file is expected under
                // its Pixo folder.
                Assert.True(File.Exists(Path.Combine(g.DataHome, "Pixo", "pixo.sav")));
                Assert.Equal(new[] { 10000, 800, 700, 300, 100 },
                             ScoreData.Load(Microsoft.Xna.Framework.PlayerIndex.One).GetScore().Select(s => s.Score));

                // Escape is held, not tapped, across the frames WaitFor runs.
                g.Hold(Keys.Escape);
                g.WaitFor<SelectGameModeScreen>();
            }
        }

        [Fact]
        public void TutorialAndCreditsShowTheirPictureAndEscapeGoesBack()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(3);
                g.WaitFor<HowToPlayScreen>();
                g.Hold(Keys.Escape);
                g.WaitFor<SelectGameModeScreen>();
                // Releases Escape before the next menu choice.
                g.Hold();

                g.Choose(4);
                g.WaitFor<CreditsScreen>();
                g.Hold(Keys.Escape);
                g.WaitFor<SelectGameModeScreen>();
            }
        }

        [Fact]
        public void TheModeMenuLeftIdleLetsTheComputerPlayUntilEscape()
        {
            using (var g = new GameDriver())
            {
                var menu = g.ToModeMenu();
                // The menu's private tick counter is written before waiting for the computer
                // player's screen.
                GameDriver.Set(menu, "tick", 1790);
                var watch = g.WaitFor<WatchAiScreen>(3000);
                var ai = GameDriver.Get<Pixo.Engine.Players.Player>(watch, "ActivePlayer");
                Assert.IsType<Pixo.Engine.Players.AIPicrossPlayer>(ai);
                // A rising score shows the computer is making moves.
                g.Until(() => GameData.Instance.Score > 0, 3000);

                g.Press(Keys.Escape);
                g.WaitFor<SelectGameModeScreen>();
            }
        }
    }
}
