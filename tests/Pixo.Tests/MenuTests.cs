using System.Diagnostics;
using Microsoft.Xna.Framework.Media;
using Pixo.Screens.Core;
using Pixo.Screens.Menu;
using Xunit;

namespace Pixo.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheSplashThenTheMainMenuWithTheSlippedSong()
        {
            using (var g = new GameDriver())
            {
                var sw = Stopwatch.StartNew();
                Assert.IsType<SplashScreen>(g.Top);
                g.WaitFor<MainMenuScreen>();
                Assert.IsType<BackgroundScreen>(g.Screens.GetScreens()[0]);
                Assert.Equal("Slipped", MediaPlayer.Queue.ActiveSong.Name);
                System.Console.WriteLine("elapsed " + sw.ElapsedMilliseconds);
            }
        }
    }
}
