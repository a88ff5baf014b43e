/*
 * Shows a score screen after play. When the score in GameData.consulta_score qualifies as a
 * record, the player enters three initials, which are added to the per-player ScoreData and saved.
 * Otherwise, or once the initials are saved, the saved records are listed until the player presses
 * back or an update counter runs out. Both paths return to the game mode menu through Cancelled.
 * When built for the end of the game, it also plays a looping sound and draws a firework animation
 * whose frame, position and tint change over updates. esRecord is the switch read by Update, Draw,
 * DrawRecords and HandleInput.
 */
#region Using Statements
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
using Pixo.Screens.Menu;
using Pixo.Engine.GameBoard;
#endregion

namespace Pixo.Screens.Core
{
    class NewRecord : GameScreen
    {
        /// <summary>
        /// Variables estaticas.
        /// </summary>
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private Viewport viewport;
        /// <summary>
        /// Viewport-sized rectangle; each full-screen image is stretched to it.
        /// </summary>
        private Rectangle fullscreen;
        private Texture2D img_newrecord;
        private Texture2D img_newrecord_over;
        /// <summary>
        /// Three prompt images, one per initial; Draw picks one by count_abc, the slot being
        /// edited.
        /// </summary>
        private Texture2D[] img_enterscore;

        /// <summary>
        /// Variables de control.
        /// </summary>
        private bool isEndGame;
        private bool esRecord;
        /// <summary>
        /// Set only when the score is a record; makes Draw lay the newrecord_over image over the
        /// base image.
        /// </summary>
        private bool mostrar_img_record;
        private int veces_dentro;
        /// <summary>
        /// Number of Update calls to wait, once esRecord is false, before returning to the menu; at
        /// 60 updates per second, 400 is about 6.7 seconds.
        /// </summary>
        private int limite_veces_dentro = 400;

        /// <summary>
        /// Variables de fuegos artificiales.
        /// </summary>
        private Texture2D[] img_fuegoartificial;
        private int pos_fa;
        private int count_fa;
        /// <summary>
        /// Number of firework frames; pos_fa runs from 0 to 4.
        /// </summary>
        private int MAX_FA = 5;
        /// <summary>
        /// Number of updates each firework frame is held; LoadContent sets it to 8, so each frame
        /// lasts nine updates.
        /// </summary>
        private int limite_fa_veces_dentro;
        private int fa_veces_dentro;
        private Vector2 xy_fa;
        private Color color_fa;
        private Random rnd_xy_fa = new Random();
        private Random tmp_fa = new Random();
        private float[] rgbcolor_fa;
        private SoundEffect soundEngine;
        private SoundEffectInstance fx_fa;

        /// <summary>
        /// Atributos de GameScore
        /// </summary>
        private ScoreData sd;
        private SpriteFont scoreFont;

        /// <summary>
        /// Caracteres para introducir las iniciales
        /// </summary>
        char[] ABECEDARIO = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '.' };
        /// <summary>
        /// Alphabet index chosen for each of the three initials.
        /// </summary>
        private int[] pos_abc = new int[3];
        /// <summary>
        /// Initials shown while editing; each slot starts as 'A', which matches index 0.
        /// </summary>
        private char[] tmp_iniciales = new char[] { 'A', 'A', 'A' };
        /// <summary>
        /// Slot being edited, from 0 to 2; reaching 3 saves the score.
        /// </summary>
        private int count_abc;
        private string inicialesPlayer;

        /// <summary>
        /// Without a player index no scores are loaded and esRecord stays false, so this screen
        /// only lists saved records.
        /// </summary>
        public NewRecord(bool _isEndGame)
        {
            isEndGame = _isEndGame;
        }

        public NewRecord(bool _isEndGame, PlayerIndex playerIndex)
        {
            isEndGame = _isEndGame;
            // Loads that player's scores and checks the current score against them; the result
            // decides between entering initials and listing records.
            sd = ScoreData.Load(playerIndex);
            esRecord = sd.IsRecord(GameData.consulta_score);

            if (esRecord)
            {
                limite_fa_veces_dentro = 1000;
                mostrar_img_record = true;
            }
        }

        /// <summary>
        /// Llamada a la función de carga del screen.
        /// </summary>
        public override void LoadContent()
        {
            // Inicializo las variables
            pos_abc[0] = pos_abc[1] = pos_abc[2] = 0;
            count_abc = 0;

            veces_dentro = 0;

            spriteBatch = ScreenManager.SpriteBatch;

            // An existing content manager is kept and reused; UnloadContent releases what it
            // loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            viewport = ScreenManager.GraphicsDevice.Viewport;
            fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            scoreFont = content.Load<SpriteFont>("Fonts\\unispace");
            img_newrecord = content.Load<Texture2D>("Images/newrecord");
            img_newrecord_over = content.Load<Texture2D>("Images/newrecord_over");

            img_enterscore = new Texture2D[3];
            img_enterscore[0] = content.Load<Texture2D>("Images/enterscore");
            img_enterscore[1] = content.Load<Texture2D>("Images/enterscore2");
            img_enterscore[2] = content.Load<Texture2D>("Images/enterscore3");

            rgbcolor_fa = new float[3];
            // rgbcolor_fa must be allocated before NuevoColor writes into it.
            color_fa = new Color(NuevoColor());

            img_fuegoartificial = new Texture2D[MAX_FA];
            img_fuegoartificial[0] = content.Load<Texture2D>("Images/fx_fuegosartificiales/fa01");
            img_fuegoartificial[1] = content.Load<Texture2D>("Images/fx_fuegosartificiales/fa02");
            img_fuegoartificial[2] = content.Load<Texture2D>("Images/fx_fuegosartificiales/fa03");
            img_fuegoartificial[3] = content.Load<Texture2D>("Images/fx_fuegosartificiales/fa04");
            img_fuegoartificial[4] = content.Load<Texture2D>("Images/fx_fuegosartificiales/fa05");
            count_fa = 0;
            pos_fa = 0;
            limite_fa_veces_dentro = 8;
            fa_veces_dentro = 0;
            // Sets the first firework position before any Draw reads xy_fa.
            NuevaPosicionFA();

            soundEngine = content.Load<SoundEffect>("Audio/fuegosartificiales");
            fx_fa = soundEngine.CreateInstance();
            // The firework sound plays, looped at full volume, only when the screen was built for
            // the end of the game.
            if (isEndGame)
            {
                fx_fa.IsLooped = true;
                fx_fa.Volume = 1f;
                fx_fa.Play();
            }
        }

        /// <summary>
        /// Descarga de contenido.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        /// <summary>
        /// Actualización del Update 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for covered, so the base transition logic never treats this screen as
            // covered by another.
            base.Update(gameTime, otherScreenHasFocus, false);

            // While initials are being entered, nothing here runs, so there is no timeout and the
            // fireworks do not animate.
            if (!esRecord)
            {
                // Counts updates up to limite_veces_dentro, then returns to the menu through
                // Cancelled.
                if (veces_dentro < limite_veces_dentro)
                    veces_dentro++;
                else
                    Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                if (isEndGame)
                {
                    if (fa_veces_dentro < limite_fa_veces_dentro)
                        fa_veces_dentro++;
                    else
                    {
                        // Frames advance from 0 to 4; after the last frame the animation restarts
                        // at 0 at a new random position. The tint changes on every update.
                        if (pos_fa < 4)
                            pos_fa++;
                        else
                        {
                            pos_fa = 0;
                            NuevaPosicionFA();
                        }
                        fa_veces_dentro = 0;
                    }
                    color_fa = new Color(NuevoColor());
                }
            }            
        }

        /// <summary>
        /// Responds to user pressing the Back button.
        /// </summary>
        void Cancelled(GameScreen screen, PlayerIndexEventArgs args)
        {
            // Adds the background and the game mode menu first, then exits this screen.
            ScreenManager.AddScreen(new BackgroundScreen(), null);
            ScreenManager.AddScreen(new SelectGameModeScreen(), args.PlayerIndex);

            screen.ExitScreen();
        }

        /// <summary>
        /// Funcion que pinta la pantalla y los records
        /// </summary>
        /// <param name="gameTime"></param>        
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();

            spriteBatch.Draw(img_newrecord, fullscreen, Color.White);

            if (mostrar_img_record)
                spriteBatch.Draw(img_newrecord_over, fullscreen, Color.White);

            if (esRecord)
            {
                // count_abc is 0 to 2 here: it reaches 3 only when esRecord becomes false, which
                // skips this block.
                spriteBatch.Draw(img_enterscore[count_abc], fullscreen, Color.White);
                // Each initial is drawn at a fixed X position, 30 pixels above the vertical
                // centre.
                spriteBatch.DrawString(scoreFont, tmp_iniciales[0].ToString(), new Vector2(476, viewport.Height / 2 - 30), Color.White);
                spriteBatch.DrawString(scoreFont, tmp_iniciales[1].ToString(), new Vector2(615, viewport.Height / 2 - 30), Color.White);
                spriteBatch.DrawString(scoreFont, tmp_iniciales[2].ToString(), new Vector2(751, viewport.Height / 2 - 30), Color.White);
            }

            if (isEndGame)
            {
                spriteBatch.Draw(img_fuegoartificial[pos_fa], xy_fa, color_fa);
            }
            
            // Drawn inside the same Begin and End; DrawRecords lists scores only when esRecord is
            // false.
            DrawRecords(gameTime, spriteBatch);
            
            spriteBatch.End();
        }

        void DrawRecords(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!esRecord)
            {

                SpriteFont font = scoreFont;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 position = new Vector2(viewport.Width / 2 - 50, viewport.Height - 290);

                // Change our position based on the screen state, but even more
                // so based on how close we are to the end of our transition.
                float transition = (float)Math.Pow(TransitionPosition, 2);
                switch (ScreenState)
                {
                    case ScreenState.TransitionOn:
                        position.X -= transition * 256;
                        break;
                    default:
                        position.X += transition * 512;
                        break;
                }


                // Pinto los records
                float center1 = viewport.Width / 2;
                float center2 = viewport.Width / 8;
                // For a 1280x720 viewport, names start at X 640 - 160 - 100 = 380, scores at X
                // 590, and the first row at Y 720 / 4 + 100 = 280.
                float opos = center1 - center2 - 100;
                float spos = 590;
                float posy = (viewport.Height / 4) + 100;
                string text = "";
                Vector2 textposition;
                // text is empty, so the origin passed to DrawString measures as zero.
                Vector2 textsize = font.MeasureString(text) / 2f;
                Color color = Color.Brown;
                float scale = 1f;

                // Consulto los records y los pinto
                ScoreData sddata = ScoreData.Load(ControllingPlayer.Value);
                // If listing throws, the catch draws a NO RECORDS! message; rows drawn before the
                // failure stay in the batch.
                try
                {
                    foreach (PlayerScore ps in sddata.GetScore())
                    {
                        textposition = new Vector2(opos, posy);
                        spriteBatch.DrawString(font, ps.Name, textposition, color, 0, textsize, scale, SpriteEffects.None, 0);
                        textposition = new Vector2(spos, posy);
                        // Scores are left-padded to nine digits: 1234 shows as 000001234.
                        spriteBatch.DrawString(scoreFont, ps.Score.ToString().PadLeft(9, '0'), textposition, color, 0, textsize, scale, SpriteEffects.None, 0f);
                        // Each row moves down by the font's line spacing plus 10 pixels.
                        posy = posy + font.LineSpacing + 10;
                    }
                }
                catch (System.Exception)
                {
                    spriteBatch.DrawString(font, "NO RECORDS!", new Vector2(opos, (viewport.Height / 6)), color, 0, font.MeasureString(text) / 2f, scale, SpriteEffects.None, 0f);
                }

                textposition = new Vector2(opos, (viewport.Height / 6));
                textsize = font.MeasureString(text) / 2f;
                textposition.Y -= transition * 100;
            }
        }


        /// <summary>
        /// Funcion de procesamiento del input del usuario
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            if (esRecord)
            {
                // Up moves the current slot forward through ABECEDARIO, wrapping from '.' to 'A';
                // Down moves back, wrapping from 'A' to '.'.
                if (input.IsMenuUp(ControllingPlayer))
                {
                    if (pos_abc[count_abc] < ABECEDARIO.Length - 1)
                        pos_abc[count_abc] = pos_abc[count_abc] + 1;
                    else
                        pos_abc[count_abc] = 0;

                    tmp_iniciales[count_abc] = ABECEDARIO[pos_abc[count_abc]];
                }
                if (input.IsMenuDown(ControllingPlayer))
                {
                    if (pos_abc[count_abc] > 0)
                        pos_abc[count_abc] = pos_abc[count_abc] - 1;
                    else
                        pos_abc[count_abc] = ABECEDARIO.Length - 1;

                    tmp_iniciales[count_abc] = ABECEDARIO[pos_abc[count_abc]];
                }

                PlayerIndex playerIndex;

                // Select keeps the shown letter, moves to the next slot and resets the alphabet
                // index of the slot just finished. On the third select the initials, such as
                // "ABC", are added with the current score and saved for the player who pressed
                // select. esRecord then turns false, so the record list and the timeout take over.
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    if (count_abc <= 3)
                    {
                        tmp_iniciales[count_abc] = ABECEDARIO[pos_abc[count_abc]];
                        count_abc = count_abc + 1;
                        pos_abc[count_abc - 1] = 0;

                        if (count_abc == 3)
                        {
                            inicialesPlayer = tmp_iniciales[0].ToString() + tmp_iniciales[1].ToString() + tmp_iniciales[2].ToString();
                            sd.AddScore(new PlayerScore(inicialesPlayer, GameData.consulta_score));
                            sd.Save(playerIndex);
                            esRecord = false;
                        }
                    }
                }
            }
            else
            {
                // Outside initial entry, Escape, the B key or the gamepad B button of the
                // controlling player returns to the menu.
                int playerIndex = (int)ControllingPlayer.Value;
                KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
                GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
                if (keyboardState.IsKeyDown(Keys.Escape) ||
                    keyboardState.IsKeyDown(Keys.B) ||
                    gamePadState.IsButtonDown(Buttons.B))
                {
                    Cancelled(this, new PlayerIndexEventArgs(ControllingPlayer.Value));
                }
            }


        }

        /// <summary>
        /// Funciones para pintar los fuegos artificiales
        /// </summary>
        /// <returns></returns>
        Vector3 NuevoColor()
        {
            // Next(1, 255) yields 1 to 254, so after dividing by 255 each channel falls between
            // about 0.004 and 0.996.
            rgbcolor_fa[0] = tmp_fa.Next(1, 255);
            rgbcolor_fa[1] = tmp_fa.Next(1, 255);
            rgbcolor_fa[2] = tmp_fa.Next(1, 255);

            return new Vector3(rgbcolor_fa[0] / 255f, rgbcolor_fa[1] / 255f, rgbcolor_fa[2] / 255f);
        }

        void NuevaPosicionFA()
        {
            // Picks X from 1 to 1279 and Y from 1 to 719, a fixed range that does not read the
            // viewport.
            xy_fa = new Vector2(rnd_xy_fa.Next(1, 1280), rnd_xy_fa.Next(1, 720));
        }

    }
}
