/*
 * Runs arcade mode as a single-player game screen on a randomly chosen world with random puzzles.
 * LoadContent sets up one player on the full viewport before the base screen loads, and SetWorld
 * picks the world. CheckTime opens one game-over box when the timer runs out. Continue advances
 * the level or the world and reloads a fresh Arcade screen through LoadingScreen, starting over
 * from reset game data when GoNewWorld returns false.
 */
#region Using Statements
using System;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Pixo.ScreenManager;
using Pixo.Screens.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Pixo.Screens.Game
{
    internal class Arcade : PixoGameScreen
    {
        public override void LoadContent()
        {
            Name = "Arcade";
            DefaultViewport = ScreenManager.Game.GraphicsDevice.Viewport;
            ActivePlayer = new Player();
            ActivePlayer.Viewport = DefaultViewport;
            Players.Add(ActivePlayer);
            base.LoadContent();
        }

        protected override void SetWorld()
        {
            // GameData lives on PixoGame, so any other game type is rejected with an exception.
            var game = ScreenManager.Game as PixoGame;
            if (game == null)
                throw new Exception("Is not a PixoGame Type Game");
            else
                World = game.GameData.GetRandomWorld();

            World.CreateRandomPicross = true;
        }


        protected override void CheckTime(Player player)
        {
            // The WaitForInput test makes this open a single box, not a new one every frame after
            // time runs out.
            if (T1.TimeOver() && !WaitForInput)
            {
                player.CursorAni.Visible = false;
                var confirmExitMessageBox = new MessageBoxScreen(true);

                confirmExitMessageBox.Accepted += RetryMessageBoxAccepted;
                confirmExitMessageBox.Cancelled += CancelMessageBoxAccepted;
                // The arcade box skips the NewRecord screen on cancel, leaving that to the retry
                // and cancel handlers.
                confirmExitMessageBox.ShowRecordScreen = false;

                ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);

                WaitForInput = true;
            }
        }


        protected override void Continue(bool goToNext)
        {
            if (goToNext) 
            {
                // Only a win moves the level index. Otherwise the same index is loaded again.
                GameData.IndexWorldLevel++;                
            }

            ExitScreen();
            ScreenManager.RemoveScreen(this);

               // A fresh Arcade is loaded in every branch, and only the level or world indices
               // differ.
               if(World.GoNewWorldLevel(GameData.IndexWorldLevel))
               {
                   World.Reset();
                   LoadingScreen.Load(ScreenManager, true , GameData.GetActualWorld().DubTematica, -1, ControllingPlayer, new Arcade());
               }
               else
               {
                   
                   // Once a world's levels run out, the level index returns to 0 and the next
                   // world is tried.
                   GameData.IndexWorldLevel = 0;
                   GameData.IndexWorld++;
                   if(GameData.GoNewWorld(GameData.IndexWorld))
                   {
                       World.Reset();
                       LoadingScreen.Load(ScreenManager, true , GameData.GetActualWorld().DubTematica, -1, ControllingPlayer, new Arcade());
                   }
                   else
                   {                       
                       // When GoNewWorld returns false, the game data is reset before the reload,
                       // so play resumes from the first world.
                       GameData.Reset();
                       World.Reset();
                       LoadingScreen.Load(ScreenManager, true , GameData.GetActualWorld().DubTematica, -1, ControllingPlayer, new Arcade());                                              
                   }
               }
           
        }
    }
}
