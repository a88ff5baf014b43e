using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pixo.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time on this thread, with its save folder in a fresh
    /// temporary directory, and presses keys through MonoGame's keyboard state.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        private static readonly MethodInfo SetKeys =
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public readonly string DataHome = Path.Combine(Path.GetTempPath(), "pixo-tests-" + Guid.NewGuid());
        public readonly PixoGame Game;

        public GameDriver(string dataHome = null)
        {
            DataHome = dataHome ?? DataHome;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Pixo.Engine.GameBoard.GameData.Instance.Reset();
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

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(DataHome))
                Directory.Delete(DataHome, true);
        }
    }
}
