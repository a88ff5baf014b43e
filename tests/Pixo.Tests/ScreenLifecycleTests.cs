/*
 * Drives a ScreenManager by hand on a game that is never run, checking how screens transition on
 * and off, hide while covered, leave the screen list and share focus. Each test adds Probe
 * screens, advances time in fixed 0.1 s frames through Step, then asserts on ScreenState,
 * TransitionAlpha, IsActive and GetScreens. Probe counts its HandleInput calls so tests can see
 * which screen got input.
 */
using System;
using Microsoft.Xna.Framework;
using Pixo.ScreenManager;
using Xunit;

namespace Pixo.Tests
{
    /// <summary>
    /// The life cycle every menu and popup rests on, on a ScreenManager of a game that is not run.
    /// </summary>
    public class ScreenLifecycleTests : IDisposable
    {
        private class Probe : GameScreen
        {
            public int Inputs;

            public Probe(double onSeconds, double offSeconds, bool popup = false)
            {
                TransitionOnTime = TimeSpan.FromSeconds(onSeconds);
                TransitionOffTime = TimeSpan.FromSeconds(offSeconds);
                IsPopup = popup;
            }

            public override void HandleInput(InputState input)
            {
                Inputs++;
            }
        }

        private readonly Game game = new Game();
        private readonly Pixo.ScreenManager.ScreenManager manager;
        private TimeSpan total;

        public ScreenLifecycleTests()
        {
            // The device manager is only constructed, which ties it to game, and RunOneFrame runs
            // the game for one frame before the screen manager is built from it.
            new GraphicsDeviceManager(game);
            game.RunOneFrame();
            manager = new Pixo.ScreenManager.ScreenManager(game);
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromSeconds(0.1);
                manager.Update(new GameTime(total, TimeSpan.FromSeconds(0.1)));
            }
        }

        [Fact]
        public void AScreenComesOnIsHiddenWhileCoveredAndComesBackOnWhenUncovered()
        {
            var bottom = new Probe(0.5, 0.5);
            manager.AddScreen(bottom, null);
            Step();
            Assert.Equal(ScreenState.TransitionOn, bottom.ScreenState);
            // After one 0.1 s frame of a 0.5 s on-time the expected position is 0.8, so alpha is
            // 255 minus 0.8 of 255.
            Assert.Equal(255 - (int)(0.8f * 255), bottom.TransitionAlpha);
            // Five more frames make 0.6 s, past the 0.5 s on-time.
            Step(5);
            Assert.Equal(ScreenState.Active, bottom.ScreenState);
            Assert.Equal(255, bottom.TransitionAlpha);

            var top = new Probe(0, 0);
            manager.AddScreen(top, null);
            Step();
            Assert.Equal(ScreenState.TransitionOff, bottom.ScreenState);
            Step(5);
            Assert.Equal(ScreenState.Hidden, bottom.ScreenState);
            Assert.False(bottom.IsActive);

            // With a zero off-time the screen is already gone before any further Update.
            top.ExitScreen();
            Assert.DoesNotContain(top, manager.GetScreens());
            // Six frames give bottom more than its 0.5 s on-time to come back on.
            Step(6);
            Assert.Equal(ScreenState.Active, bottom.ScreenState);
        }

        [Fact]
        public void AScreenWithAnOffTimeTransitionsOffBeforeItIsRemoved()
        {
            var screen = new Probe(0, 0.3);
            manager.AddScreen(screen, PlayerIndex.One);
            Step();
            screen.ExitScreen();
            Assert.True(screen.IsExiting);
            Step();
            Assert.Contains(screen, manager.GetScreens());
            Assert.Equal(ScreenState.TransitionOff, screen.ScreenState);
            // Three more frames put 0.4 s past the exit, beyond the 0.3 s off-time.
            Step(3);
            Assert.DoesNotContain(screen, manager.GetScreens());

            // Adding the removed screen again clears its exiting flag.
            manager.AddScreen(screen, PlayerIndex.One);
            Assert.False(screen.IsExiting);
        }

        [Fact]
        public void APopupCoversNothingAndOnlyTheTopScreenHasTheFocus()
        {
            var game = new Probe(0, 0);
            var popup = new Probe(0, 0, popup: true);
            manager.AddScreen(game, null);
            manager.AddScreen(popup, null);
            Step(3);

            // The popup does not cover the screen below, which stays Active yet has no focus, so
            // over three frames only the popup gets HandleInput.
            Assert.Equal(ScreenState.Active, game.ScreenState);
            Assert.False(game.IsActive);
            Assert.True(popup.IsActive);
            Assert.Equal(0, game.Inputs);
            Assert.Equal(3, popup.Inputs);
        }
    }
}
