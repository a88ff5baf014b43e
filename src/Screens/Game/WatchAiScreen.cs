/*
 * Runs a game screen where an AI player plays the puzzle while the user watches. LoadContent
 * registers the AI as the only player before the base setup. In HandleInput, pausing sends the
 * user back to the menu. When the level is complete, it stops the timer and hides the cursor
 * before accepting the result. Continue resets the shared game and world state and reloads the
 * background and mode-selection screens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.ScreenManager;
using Pixo.Screens.Core;
using Pixo.Screens.Menu;
using Pixo.Engine.Players;

namespace Pixo.Screens.Game
{
    class WatchAiScreen : PixoGameScreen
    {

        protected IAIPlayer AIPlayer;

        public override void LoadContent()
        {
            Name = "WatchAiScreen";
            DefaultViewport = ScreenManager.Game.GraphicsDevice.Viewport;

            AIPlayer = new Pixo.Engine.Players.AIPicrossPlayer(50, 0);

            // The as cast yields null if the AI type is not a Player, and the next line would then
            // throw NullReferenceException.
            ActivePlayer = AIPlayer as Player;

            ActivePlayer.Viewport = DefaultViewport;
            Players.Add(ActivePlayer);

            base.LoadContent();
        }

        protected override void Continue(bool goToNext)
        {
            ActivePlayer.CursorAni.Visible = true;
            T1.encendido = true;
            AIPlayer.IsPaused = false;

            if (goToNext)
            {
                // This advances the world level before GameData.Reset runs below.
                GameData.IndexWorldLevel += 1;
            }
            ExitScreen();
            this.ScreenManager.RemoveScreen(this);

            GameData.Reset();
            World.Reset();

            // The screen is exited and removed first, then the state is reset, so the loaded menu
            // screens start from cleared GameData and World.
            LoadingScreen.Load(ScreenManager, true, "vuelta al menu inicial", -3, null, new GameScreen[] { new BackgroundScreen(), new SelectGameModeScreen() });
        
        }

        public override void HandleInput(Pixo.ScreenManager.InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

             KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
             if (input.IsPauseGame(ControllingPlayer))
             {
                 // Pausing takes priority over the level-complete path. The current level index
                 // goes to the loading screen before GameData is reset.
                 LoadingScreen.Load(ScreenManager, true, "vuelta al menu inicial", GameData.IndexWorldLevel, null, new GameScreen[] { new BackgroundScreen(), new SelectGameModeScreen() });
                 GameData.Reset();
             }
             else if (this.Complete)
             {
                 // The timer and animated cursor stop before completion is accepted. Continue and
                 // PauseCancelled turn them back on.
                 T1.encendido = false;
                 ActivePlayer.CursorAni.Visible = false;
                 LevelCompleteAccepted(null,null);
             }

            PreviousKeyboardState = keyboardState;
        }

        protected override void PauseCancelled(object sender, PlayerIndexEventArgs e)
        {
            ActivePlayer.CursorAni.Visible = true;
            T1.encendido = true;
            AIPlayer.IsPaused = false;
        }

        protected override void DrawPlayer(GameTime gameTime, Player player)
        {
            base.DrawPlayer(gameTime,player);

            ScreenManager.GraphicsDevice.Viewport = player.Viewport;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                     
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.End();
        }
    }
}
