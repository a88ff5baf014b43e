/*
 * Drives the game modes end to end with GameDriver: each test starts a fresh game, walks from the
 * mode menu into Story, Arcade or Versus, and plays with keys a frame at a time. To avoid playing
 * whole levels, tests reach private fields by name (ActivePlayer, AIPlayer, T1, cuentaAtras) and
 * set life, time or picture state directly, then wait for the screen the game should push next.
 * GameData.Instance is shared static state, so world, level or score are written after reaching
 * the mode menu and before choosing a mode, and each test reads them only after the screen it
 * waited for.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Pixo.Engine.PowerUps;
using Pixo.ScreenManager;
using Pixo.Screens.Core;
using Pixo.Screens.Game;
using Pixo.Screens.Menu;
using Xunit;

namespace Pixo.Tests
{
    /// <summary>
    /// The game modes, from the mode menu on, played with keys.
    /// </summary>
    public class GameTests
    {
        private static Player PlayerOf(GameScreen screen)
        {
            // Get walks the screen's type and its base types, so ActivePlayer may be declared on a
            // shared base screen.
            return GameDriver.Get<Player>(screen, "ActivePlayer");
        }

        private static Player BossOf(GameScreen screen)
        {
            // The field is typed IAIPlayer; the cast to Player is what gives the tests Vida and
            // GameBoard, and it throws if the boss is not a Player.
            return (Player)GameDriver.Get<IAIPlayer>(screen, "AIPlayer");
        }

        /// <summary>
        /// Uncovers the rest of the picture as a power-up does: its cells cleared, then refilled.
        /// </summary>
        private static void ClearPicture(GameBoardMap board)
        {
            // Cells marked 1 in PicrossMap form the picture; -1 is the empty value that
            // GameDriver.InLine also treats as no tile.
            for (int i = 0; i < board.GetBoardWidth(); i++)
                for (int j = 0; j < board.GetBoardHeight(); j++)
                    if (board.PicrossMap[i, j] == 1) board.OriginalMatrix[i, j] = -1;
            // Must follow the clearing loop, so the board takes the emptied cells into its picture
            // state.
            board.UpdatePiccrossMatrix();
        }

        private static void RunOutOfTime(GameScreen screen)
        {
            // Takes 1000 off timer T1 so it reads as run down; the time-over screen comes from the
            // game's own updates on later frames.
            GameDriver.Get<Tiempo>(screen, "T1").IncrementaTiempo(-1000);
        }

        [Fact]
        public void StoryLevelIsPlayedToTheEndAndGoesOnToTheNextLevel()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(0);
                var history = g.WaitFor<History>(3000);
                Player player = PlayerOf(history);
                GameBoardMap board = player.GameBoard;

                // At most 80 moves. Passing PicrossMap as preferred makes FindScoringSwap count
                // picture cells 10 and others 1, so a swap lining up one picture tile (10) beats
                // one lining up three other tiles (3).
                for (int moves = 0; moves < 80 && !board.IsPiccrossResolved(); moves++)
                {
                    int score = GameData.Instance.Score;
                    g.Swap(player, GameDriver.FindScoringSwap(board.OriginalMatrix, board.PicrossMap));
                    // Every swap must score, so a move that found no line fails here at once.
                    Assert.True(GameData.Instance.Score > score);
                }

                var complete = g.WaitFor<LevelCompleteScreen>();
                g.Press(Keys.Enter);
                g.WaitFor<History>(3000);
                // Enter on the level-complete screen is expected to load the next level, index 1.
                Assert.Equal(1, GameData.Instance.IndexWorldLevel);
            }
        }

        /// <summary>
        /// Plays the world's third level to its end and beats its boss.
        /// </summary>
        private static void BeatTheBossOfWorld(GameDriver g, int world)
        {
            g.ToModeMenu();
            // Written after the menu is reached and before Story is chosen, so the story opens on
            // this world's third level (index 2).
            GameData.Instance.IndexWorld = world;
            GameData.Instance.IndexWorldLevel = 2;
            g.Choose(0);
            // Clearing the picture stands in for playing the level out.
            ClearPicture(PlayerOf(g.WaitFor<History>(3000)).GameBoard);
            g.WaitFor<LevelCompleteScreen>();
            g.Press(Keys.Enter);

            var boss = g.WaitFor<VersusHistory>(3000);
            // Setting the boss's life to 0 directly ends the fight without playing it.
            BossOf(boss).Vida.vida = 0;
            g.WaitFor<LevelCompleteScreen>();
            g.Press(Keys.Enter);
        }

        [Fact]
        public void AfterTheThirdLevelTheBossIsFoughtAndTheNextWorldFollows()
        {
            using (var g = new GameDriver())
            {
                BeatTheBossOfWorld(g, 0);
                g.WaitFor<History>(3000);
                // Beating world 0's boss moves on to world 1 at its first level.
                Assert.Equal(1, GameData.Instance.IndexWorld);
                Assert.Equal(0, GameData.Instance.IndexWorldLevel);
            }
        }

        [Fact]
        public void TheFifthWorldsBossEndsWithTheRecordEntryAndTheWinScreen()
        {
            using (var g = new GameDriver())
            {
                // World 4 is the last of the five worlds the driver resets.
                BeatTheBossOfWorld(g, 4);
                g.WaitFor<WinScreen>();
                // NewRecord need not be on top; it only has to be among the screens under
                // WinScreen.
                Assert.Contains(g.Screens.GetScreens(), s => s is NewRecord);
            }
        }

        [Fact]
        public void TimeOverOffersARetryOfTheSameLevelWithTheScoreTakenBack()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                GameData.Instance.IndexWorldLevel = 1;
                g.Choose(0);
                var history = g.WaitFor<History>(3000);
                Player player = PlayerOf(history);
                // No preferred map here: any line of three will do to raise the score above 0.
                g.Swap(player, GameDriver.FindScoringSwap(player.GameBoard.OriginalMatrix));
                Assert.True(GameData.Instance.Score > 0);

                RunOutOfTime(history);
                g.WaitFor<MessageBoxScreen>();
                // Enter accepts the retry; a new History instance is expected, on the same level,
                // with the score back at 0.
                g.Press(Keys.Enter);
                var retry = g.WaitFor<History>(3000);
                Assert.NotSame(history, retry);
                Assert.Equal(1, GameData.Instance.IndexWorldLevel);
                Assert.Equal(0, GameData.Instance.Score);

                // Left to count down, the box cancels once and goes through the records.
                RunOutOfTime(retry);
                var box = g.WaitFor<MessageBoxScreen>();
                int cancels = 0;
                // Subscribed before the countdown is zeroed, so the single cancel is counted.
                box.Cancelled += (s, e) => cancels++;
                GameDriver.Set(box, "cuentaAtras", 0);
                g.WaitFor<NewRecord>(3000);
                g.WaitFor<SelectGameModeScreen>(3000);
                Assert.Equal(1, cancels);
            }
        }

        [Fact]
        public void AHighScoreAtTimeOverAsksForInitialsThatAreKeptAcrossRuns()
        {
            // A folder passed in is not deleted by the driver, so both runs share it and it is
            // removed by hand at the end.
            string dataHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pixo-record-" + System.Guid.NewGuid());
            using (var g = new GameDriver(dataHome))
            {
                g.ToModeMenu();
                g.Choose(0);
                var history = g.WaitFor<History>(3000);
                GameData.Instance.Score = 5000;

                RunOutOfTime(history);
                g.WaitFor<MessageBoxScreen>();
                // Escape declines the retry, which leads to the record entry since 5000 beats the
                // lowest saved score.
                g.Press(Keys.Escape);
                g.WaitFor<NewRecord>(3000);
                g.Press(Keys.Up, Keys.Enter, Keys.Enter, Keys.Down, Keys.Enter);
                g.WaitFor<SelectGameModeScreen>(3000);
            }

            using (var g = new GameDriver(dataHome))
            {
                g.ToModeMenu();
                // Loaded after Start, when the save device is ready. 5000 lands second, under
                // EEE's 10000, and the lowest old entry drops out so five remain.
                var top = ScoreData.Load(PlayerIndex.One).GetScore().ToArray();
                Assert.Equal(new[] { "EEE:10000", "BA.:5000", "AAA:800", "CCC:700", "BBB:300" },
                             top.Select(s => s.Name + ":" + s.Score));
            }
            System.IO.Directory.Delete(dataHome, true);
        }

        [Fact]
        public void PPausesUntilEnterAndTheQuitBoxLeavesForTheModeMenu()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(0);
                var history = g.WaitFor<History>(3000);
                var timer = GameDriver.Get<Tiempo>(history, "T1");

                g.Press(Keys.P);
                g.WaitFor<PauseScreen>();
                // Equal percentages before and after 30 paused frames show the timer stops while
                // paused.
                int drained = timer.GetPorcentaje();
                g.Frames(30);
                Assert.Equal(drained, timer.GetPorcentaje());
                g.Press(Keys.Enter);
                g.Until(() => g.Top == history);
                Assert.True(timer.encendido);

                g.Press(Keys.Escape);
                g.WaitFor<MessageBoxScreen>();
                // Escape on the quit box dismisses it, leaving the level on top and active; the
                // next Escape and Enter confirm leaving.
                g.Press(Keys.Escape);
                g.Until(() => g.Top == history && history.IsActive);
                g.Press(Keys.Escape);
                g.WaitFor<MessageBoxScreen>();
                g.Press(Keys.Enter);
                g.WaitFor<SelectGameModeScreen>(3000);
            }
        }

        [Fact]
        public void SpaceOnAPowerUpFiresItForPointsAndPictureProgress()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(0);
                Player player = PlayerOf(g.WaitFor<History>(3000));
                GameBoardMap board = player.GameBoard;
                // The scan below keeps the last power-up it finds on the 8 by 8 board.
                board.GeneratePowerUp();
                int x = 0, y = 0;
                for (int i = 0; i < 8; i++)
                    for (int j = 0; j < 8; j++)
                        if (board.GetGameBoardGameObjectValue(i, j) is IPowerUp) { x = i; y = j; }

                g.MoveCursor(player, x, y);
                g.Press(Keys.Space);
                g.Frames(2);
                Assert.False(board.GetGameBoardGameObjectValue(x, y) is IPowerUp);
                Assert.True(GameData.Instance.Score > 0);
                // The fired cells are expected to be refilled after two frames.
                Assert.False(board.EmptyBoxes());
            }
        }

        [Fact]
        public void ArcadePlaysARandomPictureAndGoesOnWithoutEnd()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(1);
                var arcade = g.WaitFor<Arcade>(3000);
                // The driver set CreateRandomPicross to false on every world; Arcade is expected
                // to turn it on for its own world.
                Assert.True(GameDriver.Get<World>(arcade, "World").CreateRandomPicross);
                Assert.Equal(GameMode.Arcade, GameData.GameMode);

                ClearPicture(PlayerOf(arcade).GameBoard);
                g.WaitFor<LevelCompleteScreen>();
                g.Press(Keys.Enter);
                // Finishing a picture starts a new Arcade screen instead of ending the mode.
                Assert.NotSame(arcade, g.WaitFor<Arcade>(3000));
            }
        }

        [Fact]
        public void VersusScoringDrainsTheBossAndEitherSideAtZeroEndsTheLevel()
        {
            using (var g = new GameDriver())
            {
                g.ToModeMenu();
                g.Choose(5);
                var versus = g.WaitFor<Versus>(3000);
                Player player = PlayerOf(versus);
                Player boss = BossOf(versus);

                g.Swap(player, GameDriver.FindScoringSwap(player.GameBoard.OriginalMatrix));
                g.Swap(player, GameDriver.FindScoringSwap(player.GameBoard.OriginalMatrix));
                g.Frames(2);
                // Two scoring swaps are expected to take the boss's life below 512.
                Assert.True(boss.Vida.vida < 512);

                // The player at zero loses the round; Enter on the box retries with a new Versus
                // screen.
                player.Vida.vida = 0;
                g.WaitFor<MessageBoxScreen>();
                g.Press(Keys.Enter);
                versus = g.WaitFor<Versus>(3000);

                BossOf(versus).Vida.vida = 0;
                g.WaitFor<LevelCompleteScreen>();
            }
        }
    }
}
