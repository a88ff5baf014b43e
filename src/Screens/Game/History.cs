/*
 * Sets up a single-player story screen and chooses which screen loads when a level ends.
 * LoadContent creates one player bound to the full device viewport. Continue removes this screen,
 * then either advances the level index or resets the player's score, keeping the index. It then
 * loads a versus screen, another level of this world, the first level of the next world, or the
 * mode menu when no world remains.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Microsoft.Xna.Framework.GamerServices;
using Pixo.Engine.Players;
using Pixo.Engine.Worlds;
using System.Xml.Serialization;
using Pixo.Screens.Core;
using Pixo.Screens.Menu;

namespace Pixo.Screens.Game
{
    class History : PixoGameScreen
    {
        #region Load

        public override void LoadContent()
        {
            Name = this.GetType().Name;
            DefaultViewport = ScreenManager.Game.GraphicsDevice.Viewport;
            
            ActivePlayer = new Engine.Players.Player();
            ActivePlayer.Viewport = DefaultViewport;
            Players.Add(ActivePlayer);

            base.LoadContent();
        }

        #endregion

        protected override void Continue(bool goToNext)
        {
            ExitScreen();
            ScreenManager.RemoveScreen(this);

            if (goToNext)
            {
                // Advancing moves to the next level within the current world. On failure the
                // checks below run on the unchanged index.
                GameData.IndexWorldLevel++;
            }
            else
            {
                ActivePlayer.ResetScore(GameData);
            }

            // The versus check comes first, so it takes priority over a new world level.
            if (World.GoToVersus(GameData.IndexWorldLevel))
            {
                LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, 3, ControllingPlayer.Value, new VersusHistory());
            }
            else if (World.GoNewWorldLevel(GameData.IndexWorldLevel))
            {
                World.Reset();

                LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, ControllingPlayer.Value, new History());
            }
            else if (GameData.IndexWorldLevel == 3)
            {
                LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, 3, ControllingPlayer.Value, new VersusHistory());
            }
            else
            {
                // Past a world's last level, the level index restarts at 0 in the next world.
                GameData.IndexWorldLevel = 0;
                GameData.IndexWorld++;

                if (GameData.GoNewWorld(GameData.IndexWorld))
                {
                    World.Reset();

                    LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, ControllingPlayer.Value, new History());
                }
                else
                {
                    // With no world left, all progress is reset and the menu loads with no
                    // controlling player.
                    GameData.Reset();
                    World.Reset();

                    LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel,
                        null,
                        new BackgroundScreen(),
                        new SelectGameModeScreen());
                }
            }
        }
    }
}
