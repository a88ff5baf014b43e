using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Pixo.ScreenManager;
using Pixo.Screens.Menu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pixo.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time on this thread, with its save folder in a fresh
    /// temporary directory, and presses keys through MonoGame's keyboard state.
    /// </summary>
    internal sealed class GameDriver : IDisposable
    {
        private static readonly MethodInfo SetKeys =
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public readonly string DataHome = Path.Combine(Path.GetTempPath(), "pixo-tests-" + Guid.NewGuid());
        public readonly PixoGame Game;

        private readonly bool ownsDataHome;

        /// <summary>
        /// A data folder given here outlives the driver, so a later run can read what it saved.
        /// </summary>
        public GameDriver(string dataHome = null)
        {
            ownsDataHome = dataHome == null;
            DataHome = dataHome ?? DataHome;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            GameData data = GameData.Instance;
            for (int i = 0; i < 5; i++)
            {
                data.IndexWorld = i;
                data.GetActualWorld().CreateRandomPicross = false;
                data.GetActualWorld().Reset();
            }
            data.Reset();
            data.Score = 0;
            GameData.GameMode = GameMode.Story;
            Game = new PixoGame();
            Hold();
            Game.RunOneFrame();
        }

        public Pixo.ScreenManager.ScreenManager Screens
        {
            get { return Game.Components.OfType<Pixo.ScreenManager.ScreenManager>().Single(); }
        }

        public GameScreen Top
        {
            get { return Screens.GetScreens().Last(); }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after maxFrames.
        /// </summary>
        public void Until(Func<bool> condition, int maxFrames = 2000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.RunOneFrame();
            Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
        }

        public T WaitFor<T>(int maxFrames = 2000) where T : GameScreen
        {
            Until(() => Top is T && Top.ScreenState == ScreenState.Active, maxFrames);
            return (T)Top;
        }

        /// <summary>
        /// Holds the keys down (none releases them).
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            SetKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Presses and releases each key in turn, a frame down and a frame up.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Game.RunOneFrame();
                Hold();
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// A non-public member of a screen or player, read or written by name.
        /// </summary>
        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        private static FieldInfo Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Skips the splash, presses Start and waits for the game mode menu.
        /// </summary>
        public SelectGameModeScreen ToModeMenu()
        {
            Top.ExitScreen();
            WaitFor<MainMenuScreen>();
            Press(Keys.Enter);
            return WaitFor<SelectGameModeScreen>();
        }

        /// <summary>
        /// Picks entry n of the menu on top: Story, Arcade, Records, Tutorial, Credits, Versus.
        /// </summary>
        public void Choose(int entry)
        {
            for (int i = 0; i < entry; i++)
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        /// <summary>
        /// A swap of a tile with its right or lower neighbour that makes a line of three.
        /// </summary>
        public static Move FindScoringSwap(int[,] m, int[,] preferred = null)
        {
            Move best = null;
            int bestScore = -1;
            for (int i = 0; i < m.GetLength(0); i++)
                for (int j = 0; j < m.GetLength(1); j++)
                    foreach (var d in new[] { new Point(1, 0), new Point(0, 1) })
                    {
                        int x = i + d.X, y = j + d.Y;
                        if (x >= m.GetLength(0) || y >= m.GetLength(1)) continue;
                        var c = (int[,])m.Clone();
                        c[i, j] = m[x, y];
                        c[x, y] = m[i, j];
                        int score = Lines(c, preferred);
                        if (score > bestScore && (InLine(c, i, j) || InLine(c, x, y)))
                        {
                            best = new Move(x, y, i, j);
                            bestScore = score;
                        }
                    }
            return best;
        }

        private static int Lines(int[,] m, int[,] preferred)
        {
            int n = 0;
            for (int i = 0; i < m.GetLength(0); i++)
                for (int j = 0; j < m.GetLength(1); j++)
                    if (InLine(m, i, j)) n += preferred != null && preferred[i, j] == 1 ? 10 : 1;
            return n;
        }

        public static bool InLine(int[,] m, int i, int j)
        {
            int k = m[i, j];
            if (k == -1) return false;
            Func<int, int, int> run = (di, dj) =>
            {
                int n = 1;
                for (int s = 1; i + s * di < m.GetLength(0) && j + s * dj < m.GetLength(1) && m[i + s * di, j + s * dj] == k; s++) n++;
                for (int s = 1; i - s * di >= 0 && j - s * dj >= 0 && m[i - s * di, j - s * dj] == k; s++) n++;
                return n;
            };
            return run(1, 0) >= 3 || run(0, 1) >= 3;
        }

        /// <summary>
        /// Moves the player's cursor with the arrows to (i, j).
        /// </summary>
        public void MoveCursor(Player player, int i, int j)
        {
            while (player.CursorX < i) Press(Keys.Right);
            while (player.CursorX > i) Press(Keys.Left);
            while (player.CursorY < j) Press(Keys.Down);
            while (player.CursorY > j) Press(Keys.Up);
        }

        /// <summary>
        /// Plays the move as a player does: cursor to its From tile, Space, the arrow towards
        /// its To tile; then waits until the swap has settled and input is back.
        /// </summary>
        public void Swap(Player player, Move move)
        {
            MoveCursor(player, move.FromI, move.FromJ);
            Press(Keys.Space);
            Press(move.I > move.FromI ? Keys.Right : move.I < move.FromI ? Keys.Left : move.J > move.FromJ ? Keys.Down : Keys.Up);
            Until(() => player.AllowInput && !player.GameBoard.ATileIsMoving && !player.GameBoard.EmptyBoxes(), 400);
        }

        public void Dispose()
        {
            Game.Dispose();
            if (ownsDataHome && Directory.Exists(DataHome))
                Directory.Delete(DataHome, true);
        }
    }
}
