/*
 * Shows a popup after a level, with three animated medals, the speed-bonus line and the total
 * score. The constructor stores the points, the percentage and the total. LoadContent picks the
 * medal texture and multiplier from the percentage, adds the medals to the game's component list
 * and plays the fanfare. Draw reads that multiplier, so LoadContent must run before the first
 * Draw. UnloadContent takes the medals back out, and a menu-select press raises Accepted and
 * closes the screen.
 */
#region Using Statements
using System;
using Pixo.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.ScreenManager.Core;
#endregion

namespace Pixo.Screens.Core
{
    // A popup screen shown when a level is completed, with the earned
    // medals and the score.
    internal class LevelCompleteScreen : GameScreen
    {
        #region Fields

        SpriteFont Font1;
        Vector2 FontPos1;
        Vector2 FontPos2;

        /// <summary>
        /// Despite its name, message holds the level's points as an int. Draw multiplies it by
        /// multiplicadorMedalla.
        /// </summary>
        private int message;
        /// <summary>
        /// The percentage chooses the medal, and 0 hides the points line in Draw.
        /// </summary>
        private int porcentaje;
        private int totalScore;
        /// <summary>
        /// Both fields are written only as a side effect of GetTexturaMedalla.
        /// </summary>
        private double multiplicadorMedalla;
        private string medalla;
        private Texture2D gradientTexture;
        private bool exit;
        private AnimationComponent Medalla1;
        private AnimationComponent Medalla2;
        private AnimationComponent Medalla3;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        /// <summary>
        /// The fanfare is created along with the screen and played once from LoadContent.
        /// </summary>
        Audio _fxWin = new Audio("fx", "victory_fanfare", @"Content\Audio\");
        #region Initialization



        public LevelCompleteScreen(int message, int porcentaje, int totalScore)
        {
            this.message = message;
            this.porcentaje = porcentaje;
            this.totalScore = totalScore;

            // Marked as a popup, so the screens beneath stay visible and are darkened in Draw.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Maps the percentage to a medal. From 1 to 50 it gives "Textures/coin" with x2. From 51
        /// to 75 it gives "Textures/coin-plata" with x1.5. A value of 0 gives "Textures/coin" with
        /// x1. Anything above 75 or below 0 gives "Textures/coin-bronce" with x1. Exactly 50
        /// matches the first branch, so the second branch only applies from 51.
        /// </summary>
        private string GetTexturaMedalla(int porcentaje)
        {

            string path = @"Textures/coin";

            if (porcentaje <= 50 && porcentaje > 0)
            {
                medalla = "";
                multiplicadorMedalla = 2;
            }
            else if (porcentaje >= 50 && porcentaje <= 75)
            {
                medalla = "-plata";
                multiplicadorMedalla = 1.5;
            }
            else
            {
                // Zero reaches this branch because the first test needs a value above 0. It keeps
                // the plain path but gets multiplier 1.
                if (porcentaje==0)
                    medalla = "";
                else
                    medalla = "-bronce";
                multiplicadorMedalla = 1;
            }

            return path + medalla;
            

        }

        public override void LoadContent()
        {
            
            ContentManager content = ScreenManager.Game.Content;

            // Medallas
            Medalla1 = new AnimationComponent(ScreenManager.Game, GetTexturaMedalla(porcentaje), 100, 100);
            Medalla1.Position = new Vector2(550, 470);
            Medalla1.Loop = true;
            Medalla1.FrameDelay = 66;
            Medalla1.Play();
            ScreenManager.Game.Components.Add(Medalla1);
            Medalla2 = new AnimationComponent(ScreenManager.Game, GetTexturaMedalla(porcentaje), 100, 100);
            Medalla2.Position = new Vector2(650, 470);
            Medalla2.Loop = true;
            Medalla2.FrameDelay = 66;
            Medalla2.Play();
            ScreenManager.Game.Components.Add(Medalla2);
            Medalla3 = new AnimationComponent(ScreenManager.Game, GetTexturaMedalla(porcentaje), 100, 100);
            Medalla3.Position = new Vector2(750, 470);
            Medalla3.Loop = true;
            Medalla3.FrameDelay = 66;
            Medalla3.Play();
            ScreenManager.Game.Components.Add(Medalla3);
            
            // The background comes from the game's shared content manager and is drawn stretched
            // to 765x530 in Draw.
            gradientTexture = content.Load<Texture2D>("Images/level_complete");

            _fxWin.play();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // These removals undo the three adds in LoadContent. Without them the medal components
            // would stay in the game after the popup closes.
            ScreenManager.Game.Components.Remove(Medalla1);
            ScreenManager.Game.Components.Remove(Medalla2);
            ScreenManager.Game.Components.Remove(Medalla3);

        }
        #endregion


        #region Handle Input


        // Responds to user input, accepting the screen.
        public override void HandleInput(InputState input)
        {

            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the screen.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }
        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            if (exit)
            {
                Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                ExitScreen();
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        // Draws the screen.
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Darken down any other screens that were drawn beneath the popup.
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

                
                Font1 = ScreenManager.Font;

                // Both text lines are centred horizontally, 30 px above and 40 px below the middle
                // of the viewport.
                FontPos1 = new Vector2(viewport.Width/2,  viewport.Height/2 - 30);
                FontPos2 = new Vector2(viewport.Width/2, viewport.Height/2 + 40);
                


                var iScreenBackgroundWidth = 765;
                var iScreenBackgroundHeight = 530;
                // The background box is centred: on a 1280x720 viewport its top-left corner is
                // (258, 95).
                var ScreenBackgroundPosition = new Rectangle(viewport.Width/2 - iScreenBackgroundWidth/2,viewport.Height/2 - iScreenBackgroundHeight/2, iScreenBackgroundWidth, iScreenBackgroundHeight);
                var fadeColor = new Color(255, 255, 255, TransitionAlpha);

                spriteBatch.Begin();

                spriteBatch.Draw(gradientTexture, ScreenBackgroundPosition, fadeColor);

                // Example: 1200 points at 40 percent draw "1200 PTS x 2 (SPEED) = 2400", and at 60
                // percent "1200 PTS x 1.5 (SPEED) = 1800". The product is truncated by the int
                // cast. The origin is half the measured size, so the text is centred on FontPos1.
                if (porcentaje > 0)
                {
                    spriteBatch.DrawString(Font1, message.ToString() + " PTS x " + multiplicadorMedalla + " (SPEED) = " + (int)(message * multiplicadorMedalla), 
                        FontPos1, Color.Yellow, 0, Font1.MeasureString(message.ToString() + " PTS x " + multiplicadorMedalla + " (SPEED) = " + (int)(message * multiplicadorMedalla)) / 2, 
                        0.7f, SpriteEffects.None, 0);
                }
                // The total line is drawn whatever the percentage, centred on FontPos2 the same
                // way.
                spriteBatch.DrawString(Font1, "TOTAL SCORE: " + totalScore.ToString(), FontPos2, Color.Yellow, 0, Font1.MeasureString("TOTAL SCORE: " + totalScore.ToString()) / 2, 0.7f, SpriteEffects.None, 0);

                spriteBatch.End();

        }
    }
}
