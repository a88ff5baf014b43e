/*
 * Base gameplay screen for a picross board. LoadContent builds each player's board, cursor, cursor
 * animation, particle components and the timer from the current World. Update checks completion
 * and time-out, advances unpaused players and scrolls two background layers. HandleInput moves the
 * cursor and toggles a selection mode through FirstIntro. It also opens the pause, quit and
 * level-complete popups, whose event handlers restore IsPaused, the timer's encendido flag and the
 * cursor's visibility. Subclasses choose what happens after a retry or a finished level by
 * implementing Continue.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;

using Pixo.Screens.Core;
using Pixo.Screens.Menu;

using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Pixo.Engine.PowerUps;
using Pixo.Engine;

using FloatingScore;

namespace Pixo.Screens.Game
{
    abstract class PixoGameScreen : GameScreen
    {
      
        #region Fields

        /// <summary>
        /// True means the cursor moves freely. False means a cell was picked with Space or A, so
        /// the next cursor move also calls the player's MoveTo* method; MoveCursor then sets this
        /// back to true, so one pick covers one move.
        /// </summary>
        protected bool FirstIntro = true;
        protected bool IsPaused;
        protected string Name;

        protected float Intervalo = 100f;

        /// <summary>
        /// Kept from the previous HandleInput call so Space and A act only on the press edge, not
        /// while held.
        /// </summary>
        protected KeyboardState PreviousKeyboardState = Keyboard.GetState();
 
        protected ContentManager Content;
        protected Viewport DefaultViewport;
        protected List<Player> Players;
        protected Player ActivePlayer;

       

        protected GamePadState PreviousGamePadState;


        protected Pixo.Engine.World World;
        protected GameData GameData;
        /// <summary>
        /// Level timer. The code clears encendido while paused or finished and sets it again on
        /// resume.
        /// </summary>
        protected Pixo.Engine.Tiempo T1;
        protected Texture2D TimeTexture;
        /// <summary>
        /// Set once the time-over box is shown so CheckTime adds that box only once.
        /// </summary>
        protected bool WaitForInput;
        /// <summary>
        /// Set by CheckCompleted. HandleInput reads it to show the level complete screen.
        /// </summary>
        protected bool Complete;

        private Vector2 titlePosition = new Vector2(150, 95);
        /// <summary>
        /// The table texture is drawn here, and the tiles start gameBoardborder pixels inside it,
        /// at (596,146).
        /// </summary>
        private Vector2 gameBoardPosition = new Vector2(550,100);
        private float gameBoardborder = 46;


    
    /// <summary>
    /// The two background layers scroll left at 20 pixels per second and wrap, placed side by side
    /// so they cover each other's gap.
    /// </summary>
    protected Vector2 movil_position = new Vector2(0, 0);
    protected Vector2 movil_position2 = new Vector2(1820, 0);
    private Vector2 aDirection = new Vector2(-1, 0);
    private Vector2 aSpeed = new Vector2(20, 0);

        public FloatingScore.SpriteFontFloatScore ScoreClear;

        private Pixo.Engine.Audio _fxMove = new Pixo.Engine.Audio("fx", "anime_splash_1", "Content\\Audio\\");

        /// <summary>
        /// Minimum gap in TickCount milliseconds between repeated moves while a D-pad direction is
        /// held.
        /// </summary>
        private int TimeDelay = 300;//Milliseconds
        private int TimeSinceLastMove = System.Environment.TickCount;

        protected bool VerifyTime;


        /// <summary>
        /// True for the one HandleInput call in which a held D-pad direction is allowed to repeat,
        /// and passed to the direction checks.
        /// </summary>
        bool movepad = false;

        #endregion

        #region Initialization

        protected PixoGameScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            Players = new List<Player>();
            VerifyTime = true;
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Loads each player, then resets elapsed time so the time spent loading is not treated
            // as one long frame.
            PixoGame game = ScreenManager.Game as PixoGame;

            if (game == null)
            {
                throw new Exception("Is not a PixoGame Type Game");
        }

            foreach (Player p in Players)
            {
                LoadContent(p);
            }

            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Every LoadContent(player) call reloads World from GameData's current world.
        /// </summary>
        protected virtual void SetWorld()
        {
            PixoGame game = ScreenManager.Game as PixoGame;
            
            if (game == null)
            {
                throw new Exception("Is not a PixoGame Type Game");
            }

            World = game.GameData.GetActualWorld();
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MatchScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        protected virtual void LoadContent(Player player)
        {
            // SetWorld must run first because everything below reads World. Content is created
            // once with the world's content path and is shared by all players.
            PixoGame game = ScreenManager.Game as PixoGame;

            if (game == null)
            {
                throw new Exception("Is not a PixoGame Type Game");
            }

            SetWorld();
                        
            GameData = game.GameData;

            if (Content == null)
            {
                Content = new ContentManager(ScreenManager.Game.Services, World.ContentPath);
            }

            // The board is placed at the table position plus the border, and its size and map come
            // from the current world and level index.
            player.GameBoard = new GameBoardMap(gameBoardPosition.X + gameBoardborder, gameBoardPosition.Y + gameBoardborder, World.CountObjetos(), World.GetPicrossMap(GameData.IndexWorldLevel),
                                                World.CountPowerUps(), World.AudioFxSpecialPicrossFileName, World.MediaAudioPathWithContent);
            player.GameBoard.zoom = 1.0f;
           
            World.LoadVariables(Content);

           
            World.Cancion.play();

            // A first board update with a null GameTime fills the board before the cursor reads
            // cell (0,0) from it.
            player.GameBoard.Update(null, World, Content, player, player.ParticleStars);

            GameObject firstBlock = player.GameBoard.GetGameBoardGameObjectValue(0, 0);

            // The cursor and its animation start on the first tile's position.
            player.Cursor = World.NewCursor(Content);
            player.Cursor.PositionCursor = new Vector2(firstBlock.Position.X, firstBlock.Position.Y);

            player.CursorAni = new AnimationComponent(ScreenManager.Game, World.CursorAniTextureWithPath, 80, 80);
            player.CursorAni.Position= new Vector2(firstBlock.Position.X, firstBlock.Position.Y);
            player.CursorAni.Loop = true;
            player.CursorAni.Play();

            // Registered with the game so it updates and draws on its own. UnloadContent removes
            // it again.
            ScreenManager.Game.Components.Add(player.CursorAni);

            player.ParticleStars = new ParticleComponent(ScreenManager.Game, World.ParticleStarsTextureWithPath, 10);

            player.ParticlePowerUp = new ParticleComponent(ScreenManager.Game, "Textures\\Particles\\brillo", 10);

            player.GameBoard.UpdatePicrossMapContent(Content, World);

            
            T1 = new Pixo.Engine.Tiempo(Content, World.getTimerTime(), World.getTimerTheme(), 0, 0);
            
            TimeTexture = Content.Load<Texture2D>(World.TimerTextureWithPath);

            // The second layer starts one texture width to the right of the first, so the two sit
            // edge to edge.
            movil_position2 = new Vector2(World.MovilTexture.Width,0);
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Frees everything loaded through this screen's ContentManager and detaches the cursor
            // animations so they stop running after the screen leaves.
            Content.Unload();
            foreach (Player player in Players)
            {
                ScreenManager.Game.Components.Remove(player.CursorAni);
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The cast result is used only in the Guide branch below.
            PixoGame game = ScreenManager.Game as PixoGame;

            foreach (Player player in Players)
            {
                // Completion and time-out are checked even while paused. Only UpdatePlayer is
                // skipped.
                CheckCompleted(player);
                if (VerifyTime)
                {
                    CheckTime(player);
                }

                if (ScoreClear != null)
                {
                    ScoreClear.UpdateAnimatedPosition(gameTime);
                }

                if (!IsPaused)
                {
                    UpdatePlayer(gameTime, player);
                }
            }

            // Movement is scaled by elapsed seconds, so at 60 fps each layer moves about 0.33
            // pixels per frame. A layer that has gone fully off the left edge jumps to one texture
            // width on the right.
            movil_position += aDirection * aSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (movil_position.X < (-World.MovilTexture.Width))
            {
                movil_position.X = World.MovilTexture.Width;
            }
            movil_position2 += aDirection * aSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (movil_position2.X < (-World.MovilTexture.Width))
            {
                movil_position2.X = World.MovilTexture.Width;
            }

            // While the Guide is open the timer stops and GamerServices is pumped; otherwise the
            // pause and the timer stay as the pause, quit and level complete popups set them.
            if (Guide.IsVisible)
            {
                IsPaused = true;
                T1.encendido = false;
                game.GamerServices.Update(gameTime);
            }
            else
            {
                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            }
        }

       
        protected virtual void UpdatePlayer(GameTime gameTime, Player player)
        {
            // When the board reports empty boxes, the timer gets time for the tiles just cleared,
            // and then the board is refilled.
            if (player.GameBoard.EmptyBoxes())
            {
                int tilesCleared = player.GameBoard.GetLastPicrossTilesCleared();
                if (tilesCleared > 0)
                {  
                    T1.IncrementaTiempo(tilesCleared);
                }
                player.GameBoard.FillMatrixWithoutMoves();
            }
            


            // A power-up fires only if the object under the cursor implements IPowerUp. It then
            // leaves selection mode, plays the world's special sound and clears that cell.
            if (player.TryExecutePowerUp)
            {
                GameObject go = player.GameBoard.GetGameBoardGameObjectValue(player.CursorX, player.CursorY);
                if (typeof(IPowerUp).IsAssignableFrom(go.GetType()))
                {
                    IPowerUp pup = (IPowerUp)go;
                    player.ExecutePowerUp(gameTime, GameData, World, pup);
                    FirstIntro = true;
                    World.FxSpecial.play();
                    player.GameBoard.ClearPowerUp(player.CursorX, player.CursorY, Content, World);
                }
            }

            // Order matters here: the board updates, then the player starts any queued move, then
            // the player updates.
            player.GameBoard.Update(gameTime, World, Content, player, player.ParticleStars);

            player.StartMove(World);
            player.Update(gameTime, Content, World, GameData);
        }

        /// <summary>
        /// Time-over box accepted: the level is retried through Continue(false).
        /// </summary>
        protected virtual void RetryMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ActivePlayer.CursorAni.Visible = true;
            Continue(false);
        }

        /// <summary>
        /// Level complete accepted: Continue(true) moves on.
        /// </summary>
        protected virtual void LevelCompleteAccepted(object sender, PlayerIndexEventArgs e)
        {            
            ActivePlayer.CursorAni.Visible = true;
            Continue(true);
        }

        /// <summary>
        /// Resumes play: the timer runs again, the pause ends and the cursor shows.
        /// </summary>
        protected virtual void PauseCancelled(object sender, PlayerIndexEventArgs e)
        {
            ActivePlayer.CursorAni.Visible = true;
            T1.encendido = true;
            IsPaused = false;
        }

        /// <summary>
        /// Quit from the pause or time-over box: clears the pause, leaves this screen, resets game
        /// data and world, then loads the mode selection screen.
        /// </summary>
        protected virtual void CancelMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ActivePlayer.CursorAni.Visible = true;
            IsPaused = false;
            T1.encendido = true;
            ExitScreen();
            GameData.Reset();
            World.Reset();

            LoadingScreen.Load(ScreenManager, true, "Thanks, Bye", 0, null, new BackgroundScreen(), new SelectGameModeScreen());
        }

        protected virtual void CheckTime(Player player)
        {
            // WaitForInput keeps the retry or quit box from being added again on every frame after
            // time runs out.
            if (T1.TimeOver() && !WaitForInput)
            {

                    player.CursorAni.Visible = false;

                    MessageBoxScreen messageBox = new MessageBoxScreen(true);
                    messageBox.Accepted += RetryMessageBoxAccepted;
                    messageBox.Cancelled += CancelMessageBoxAccepted;

                    this.ScreenManager.AddScreen(messageBox, ControllingPlayer);
                    WaitForInput = true;
            }
        }

        protected virtual void CheckCompleted(Player player)
        {

            // Complete is only ever set here, never cleared.
            if (player.GameBoard.IsPiccrossResolved())
            {
                Complete = true;
            }
        }

        /// <summary>
        /// Each player is drawn in its own viewport, and the default viewport is restored
        /// afterwards.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            foreach (Player player in Players)
            {
                //Dibujo el background
                DrawPlayer(gameTime, player);
                base.Draw(gameTime);
            }

            ScreenManager.GraphicsDevice.Viewport = DefaultViewport;
        }

        protected virtual void DrawPlayer(GameTime gameTime, Player player) 
        {
            //Set the current draw viewport
            //This is required only for spliting screen so that
            //different player gets draw to their own view ports
            //If you want your game to run in SPLIT SCREEN mode
            //call DrawPlayer for each player for evry draw call
            ScreenManager.GraphicsDevice.Viewport = player.Viewport;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Deferred sorting draws in call order, so the background goes first and the floating
            // score and level label go last.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            DrawBackground(spriteBatch, gameBoardPosition, 1.0f);

            player.GameBoard.Draw(spriteBatch, player.CursorX, player.CursorY);
            T1.UpdateTiempo(gameTime);
            T1.DrawTiempo(spriteBatch);
            // The timer frame is drawn over the timer at a fixed rectangle.
            spriteBatch.Draw(TimeTexture, new Rectangle(1080, 100, 93, 477), Color.White);

            player.GameBoard.GetGameBoardGameObjectValue(player.CursorX, player.CursorY);

            player.ParticleStars.Draw(gameTime, spriteBatch);
            player.ParticlePowerUp.Draw(gameTime, spriteBatch);

            // The score panel is hidden when the screen's Name is "Arcade".
            if (Name != "Arcade")
            {
                spriteBatch.Draw(World.ScoreTexture, new Vector2(165, 200), Color.White);
                // Right-aligns the score in 13 characters, so 4500 is drawn after 9 spaces.
                spriteBatch.DrawString(World.ScoreFont, GameData.Score.ToString().PadLeft(13, ' '), new Vector2(190, 250), Color.White);
            }

            //Dibujo el floating text
            if (ScoreClear != null)
                ScoreClear.Draw(spriteBatch, Vector2.Zero);

             if (Engine.GameBoard.GameData.GameMode == Engine.GameBoard.GameMode.Story)
            {
                // IndexWorldLevel is zero-based, so index 0 shows "level 1".
                spriteBatch.DrawString(World.LevelFont, string.Format("{0} {1}", "level", GameData.IndexWorldLevel + 1), titlePosition, Color.White);
            }
            else
                if (Engine.GameBoard.GameData.GameMode == Engine.GameBoard.GameMode.Arcade)
                {
                    spriteBatch.DrawString(World.LevelFont, "Arcade\n  Mode", 
                                                            titlePosition, Color.White);
                }

            spriteBatch.End();

            // Runs after End, so anything the player draws with this batch needs its own Begin.
            player.Draw(spriteBatch);
        }

        /// <summary>
        /// The background is stretched to the current viewport. The scrolling layers come next and
        /// the table last.
        /// </summary>
        protected void DrawBackground(SpriteBatch spriteBatch, Vector2 tableTextureVector, float zoom)
        {
            Rectangle screenRectangule = new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width,
                                                     ScreenManager.GraphicsDevice.Viewport.Height);
            
            spriteBatch.Draw(World.BackgroundTexture, screenRectangule, Color.White);

            spriteBatch.Draw(World.MovilTexture, movil_position, Color.White);

            spriteBatch.Draw(World.MovilTexture2, movil_position2, Color.White);


            spriteBatch.Draw(World.TableroTexture, tableTextureVector, null, Color.White, 0, Vector2.Zero, zoom, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Aligns the cursor and its animation with the tile at the new CursorX and CursorY on the
        /// axis that moved only, keeping the other axis. UpdateGameBoardScore is true only when the
        /// move ended a selection.
        /// </summary>
        protected void MoveCursor(bool eje_x)
        {
            GameObject gameObject = ActivePlayer.GameBoard.GetGameBoardGameObjectValue(ActivePlayer.CursorX, ActivePlayer.CursorY);

            if (eje_x)
            {
                ActivePlayer.Cursor.PositionCursor = new Vector2(gameObject.Position.X, ActivePlayer.Cursor.PositionCursor.Y);
                ActivePlayer.CursorAni.Position = new Vector2(gameObject.Position.X, ActivePlayer.Cursor.PositionCursor.Y);
            }
            else
            {
                ActivePlayer.Cursor.PositionCursor = new Vector2(ActivePlayer.Cursor.PositionCursor.X, gameObject.Position.Y);
                ActivePlayer.CursorAni.Position = new Vector2(ActivePlayer.Cursor.PositionCursor.X, gameObject.Position.Y);
            }
            
            ActivePlayer.CursorAni.Play();

            if (FirstIntro == false)
            {
                ActivePlayer.UpdateGameBoardScore = true;
                FirstIntro = true;
            }
            else
            {
                ActivePlayer.UpdateGameBoardScore = false;
            }
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (!ActivePlayer.AllowInput)
            {
                return;
            }

            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            // Only the controlling player's keyboard and gamepad are read.
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[playerIndex];


            if (gamePadState.IsButtonDown(Buttons.DPadLeft) || gamePadState.IsButtonDown(Buttons.DPadRight)||
                gamePadState.IsButtonDown(Buttons.DPadUp) || gamePadState.IsButtonDown(Buttons.DPadDown))
            {
                // Held D-pad repeats at most every TimeDelay ms. Example: with the last move at
                // 9800 and TickCount at 10000, 10000 is not greater than 10100, so movepad is
                // false.
                if (System.Environment.TickCount > TimeSinceLastMove + TimeDelay)
                {
                    TimeSinceLastMove = System.Environment.TickCount;
                    movepad = true;
                }
                else
                {
                    movepad = false;
                }
            }

            // Toggles the pause and timer state and opens a box whose Accepted quits and whose
            // Cancelled resumes. Returning here skips all other input for this call.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                IsPaused = !IsPaused;
                T1.encendido = !T1.encendido;
                ActivePlayer.CursorAni.Visible = !ActivePlayer.CursorAni.Visible;
                MessageBoxScreen pauseOption = new MessageBoxScreen("");

                    pauseOption.Accepted += CancelMessageBoxAccepted;
                    pauseOption.Cancelled += PauseCancelled;

                    ScreenManager.AddScreen(pauseOption, ControllingPlayer);
                    return;
                }
                else if (keyboardState.IsKeyDown(Keys.Space) && PreviousKeyboardState.IsKeyUp(Keys.Space) && FirstIntro || gamePadState.IsButtonDown(Buttons.A) && PreviousGamePadState.IsButtonUp(Buttons.A) && FirstIntro)
                {
                    ActivePlayer.SetStartingPoint(ActivePlayer.CursorX, ActivePlayer.CursorY);
                    FirstIntro = false;
                    ActivePlayer.CursorAni.Stop();
                    ActivePlayer.TryExecutePowerUp = true;
                    ActivePlayer.UpdateGameBoardScore = false;
                }
                else if (keyboardState.IsKeyDown(Keys.Space) && PreviousKeyboardState.IsKeyUp(Keys.Space) && !FirstIntro || gamePadState.IsButtonDown(Buttons.A) && PreviousGamePadState.IsButtonUp(Buttons.A) && !FirstIntro)
                {                   
                    ActivePlayer.CursorAni.Play();
                    FirstIntro = true;
                    ActivePlayer.TryExecutePowerUp = false;
                    ActivePlayer.UpdateGameBoardScore = false;
                }

             // The bounds test keeps CursorX within 0 to board width minus 1. Several directions
             // can apply in one call, each moving the cursor through MoveCursor.
             if (input.LeftPressed(keyboardState, gamePadState, PreviousKeyboardState, PreviousGamePadState, movepad) && ActivePlayer.CursorX - 1 >= 0)
             {
                 //Avanza solo cuando puedes, ojo con las diagonales
                 if (FirstIntro == false)
                 {
                     ActivePlayer.MoveToWest();
                 }

                 ActivePlayer.CursorX -= 1;

                 MoveCursor(true);

             }
             // The right and down moves are bounded by the board's width and height.
             if (input.RightPressed(keyboardState, gamePadState, PreviousKeyboardState, PreviousGamePadState, movepad) && ActivePlayer.CursorX + 1 < ActivePlayer.GameBoard.GetBoardWidth())
             {
                 //Avanza solo cuando puedes, ojo con las diagonales
                 if (FirstIntro == false)
                 {
                     ActivePlayer.MoveToEast();
                 }

                 ActivePlayer.CursorX += 1;

                 MoveCursor(true);
             }
             if (input.UpPressed(keyboardState, gamePadState, PreviousKeyboardState, PreviousGamePadState, movepad) && ActivePlayer.CursorY - 1 >= 0)
             {
                 //Avanza solo cuando puedes, ojo con las diagonales
                 if (FirstIntro == false)
                 {
                     ActivePlayer.MoveToNorth();
                 }
                 ActivePlayer.CursorY -= 1;

                 MoveCursor(false);
                    
             }
             if (input.DownPressed(keyboardState, gamePadState, PreviousKeyboardState, PreviousGamePadState, movepad) && ActivePlayer.CursorY + 1 < ActivePlayer.GameBoard.GetBoardHeight())
             {
                 //Avanza solo cuando puedes, ojo con las diagonales
                 if (FirstIntro == false)
                 {
                     ActivePlayer.MoveToSouth();
                 }
                 ActivePlayer.CursorY += 1;

                 MoveCursor(false);
                    
             }

             // Stops the music and timer, adds the time bonus from the timer's percentage
             // multiplier, and shows the level complete screen, whose Accepted leads to
             // Continue(true).
             if (Complete == true)
             {
                 World.Cancion.stop();
                 T1.encendido = false;
                 ActivePlayer.CursorAni.Visible = false;
                 ActivePlayer.sumaBonus(T1.GetMultiplier(T1.GetPorcentaje()), GameData);
                 LevelCompleteScreen levelCompleteScreen = new LevelCompleteScreen(ActivePlayer.Score.Amount,T1.GetPorcentaje(),Engine.GameBoard.GameData.consulta_score);
                 levelCompleteScreen.Accepted += LevelCompleteAccepted;
                 ScreenManager.AddScreen(levelCompleteScreen, ControllingPlayer);
             }

             // P or Start opens the pause screen, whose Cancelled resumes play.
             if (keyboardState.IsKeyDown(Keys.P) || gamePadState.IsButtonDown(Buttons.Start))
             {
                 IsPaused = true;
                 T1.encendido = false;
                 ActivePlayer.CursorAni.Visible = false;
                 PauseScreen pauseModal = new PauseScreen();

                 pauseModal.Cancelled += PauseCancelled;

                 ScreenManager.AddScreen(pauseModal, ControllingPlayer);
             }

            // Saved last so the next call can detect new presses.
            PreviousKeyboardState = keyboardState;
            PreviousGamePadState = gamePadState;
        }

        /// <summary>
        /// goToNext is true after a finished level and false after a retry.
        /// </summary>
        protected abstract void Continue(bool goToNext);

        #endregion
    }
}
