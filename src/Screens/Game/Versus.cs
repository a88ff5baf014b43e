/*
 * Runs a split-screen duel on one puzzle. The human plays the left half of the screen and an
 * AIScorePlayer plays the right half, and both get a board built from the same picross map for the
 * current level. LoadContent splits the viewport, creates the two players in a fixed order and
 * loads each player's board, cursor, particles, timer and life counter. Each frame, DrawPlayer
 * draws one player's half and then turns that player's last scoring move into damage on the other
 * player's life. CheckCompleted pauses the AI when a life reaches zero. Continue moves the level
 * and world indices in GameData forward and queues the next screen.
 */
using System;
using Microsoft.Xna.Framework;
using Pixo.Screens.Core;
using Microsoft.Xna.Framework.Graphics;

namespace Pixo.Screens.Game
{

    #region PvP Base class
    /// <summary>
    /// PvP Game Cores
    /// </summary>
    class Versus : PixoGameScreen
    {
        /// <summary>
        /// The right-side opponent. CheckCompleted pauses it and Continue shows its cursor and
        /// unpauses it again.
        /// </summary>
        protected Engine.Players.IAIPlayer AIPlayer;
        /// <summary>
        /// Replaced on every per-player LoadContent call, so the instance from the last call is the
        /// one that gets drawn. It is always drawn into the right viewport.
        /// </summary>
        private BossAnimations bossAnimations;
        private Viewport _leftViewport;
        private Viewport _rightViewport;
        /// <summary>
        /// These positions are inside each player's own viewport, because DrawPlayer switches the
        /// viewport before drawing. The board origin adds the 42 border, so the human board starts
        /// at (192, 192).
        /// </summary>
        private Vector2 gameBoardPosition = new Vector2(150, 150);
        /// <summary>
        /// With the border added, the AI board starts at (62, 192) inside the right half.
        /// </summary>
        private Vector2 gameBoardBossPosition = new Vector2(20, 150);
        private Texture2D playerAvatar;
        float gameBoardborder = 42;
        /// <summary>
        /// Recomputed on every DrawPlayer call from both players' life values.
        /// </summary>
        private string postura = "idle";



        /// <summary>
        /// Initilization required to Puzzle Versus Case
        /// </summary>
        public Versus() : base()
        {
            Name = "Versus";
            // The entry transition lasts three times as long as the exit.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Original Load content reference to how the Game is going to work.
        /// </summary>
        public override void LoadContent()
        {
            // Both LoadContent overloads need the game's GameData, so any other Game type stops
            // loading with an exception.
            PixoGame game = ScreenManager.Game as PixoGame;
            if (game == null)
            {
                throw new Exception("Is not a PixoGame Type Game");
            }

            DefaultViewport = game.GraphicsDevice.Viewport;

            // Viewport is a struct, so each half is an independent copy that can be changed
            // without touching DefaultViewport.
            _leftViewport = DefaultViewport;
            _rightViewport = DefaultViewport;

            // Integer halving: a 1280-pixel-wide viewport gives two 640-wide halves.
            _leftViewport.Width = _leftViewport.Width / 2;
            _rightViewport.Width = _rightViewport.Width / 2;

            // The right half starts at left width minus one. With 1280 that is X = 639, so the two
            // halves overlap by one pixel column.
            _rightViewport.X = _leftViewport.Width - 1;

            VerifyTime = false;

            // We add Players
            ActivePlayer = new Engine.Players.Player{ Viewport = _leftViewport };

            // 30 - game.IndexLevel * 5
            int startScore = 30 - (game.GameData.IndexWorld * 5);
            // Forzamos a que sea 50.
            startScore = 50 - (game.GameData.IndexWorld * 5);
            // Only the second startScore formula is used: 50 minus 5 per world index. World index
            // 2, for example, gives a starting score of 40.
            AIPlayer = new Engine.Players.AIScorePlayer(startScore, 0) { Viewport = _rightViewport };
            // The order matters: Players[0] is the human and Players[1] is the AI, and DrawPlayer
            // relies on these positions for damage and posture.
            Players.Add(ActivePlayer);
            Players.Add(AIPlayer as Engine.Players.Player);

            // We Load Content For Each Player
            foreach (Engine.Players.Player player in Players)
            {
                LoadContent(player);
            }
        }

        /// <summary>
        /// Load content for each player
        /// </summary>
        /// <param name="player">player to load content</param>
        protected override void LoadContent(Engine.Players.Player player)
        {
            PixoGame game = ScreenManager.Game as PixoGame;

            if (game == null)
            {
                throw new Exception("Is not a PixoGame Type Game");
            }

            // Refreshed on each call from the game, so both players read the same world and data.
            World = game.GameData.GetActualWorld();
            GameData = game.GameData;

            // change where you draw.
            ScreenManager.GraphicsDevice.Viewport = player.Viewport;

            // content manager lazy loading
            if (Content == null)
            {
                // Created only on the first player's call, rooted at the world's content path, and
                // then shared by both players.
                Content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, World.ContentPath);
            }

            // Both branches pass identical map, object and power-up arguments. Only the board
            // position differs.
            if (player is Engine.Players.AIPlayer)
            {
                player.GameBoard = new Engine.GameBoard.GameBoardMap(gameBoardBossPosition.X + gameBoardborder, gameBoardBossPosition.Y + gameBoardborder, World.CountObjetos(), World.GetPicrossMap(GameData.IndexWorldLevel), World.CountPowerUps(), World.AudioFxSpecialPicrossFileName, World.MediaAudioPathWithContent);
            }
            else
            {
                player.GameBoard = new Engine.GameBoard.GameBoardMap(gameBoardPosition.X + gameBoardborder, gameBoardPosition.Y + gameBoardborder, World.CountObjetos(), World.GetPicrossMap(GameData.IndexWorldLevel), World.CountPowerUps(), World.AudioFxSpecialPicrossFileName, World.MediaAudioPathWithContent);
            }

            // The same zoom is passed to DrawBackground, so the background lines up with the
            // board.
            player.GameBoard.zoom = 0.9f;

            // This runs on each per-player call, so the versus variables are loaded and the song
            // is started once for each player.
            World.LoadVariablesVersus(Content);

            World.Cancion.play();

            // Sets the world's tile size to 54 by 54 before the board content is finished.
            World.Ficha.TamañoAnchoFicha = 54;
            World.Ficha.TamañoAltoFicha = 54;


            // Score y particles
            player.GameBoard.Update(null, World, Content, player, player.ParticleStars);

            // Each cursor starts on board cell (0, 0).
            Engine.GameBoard.GameObject ObjectCursor = player.GameBoard.GetGameBoardGameObjectValue(0, 0);
            player.Cursor = World.NewCursor(Content);
            player.Cursor.PositionCursor = new Vector2(ObjectCursor.Position.X, ObjectCursor.Position.Y);

            // cursor
            player.CursorAni = new Engine.AnimationComponent(ScreenManager.Game, World.CursorAniTextureWithPath, 80, 80)
            {
                Position = new Vector2(ObjectCursor.Position.X, ObjectCursor.Position.Y),
                Loop = true, UseDraw = false
            };
            // UseDraw is false, so the component is not drawn by the game itself. DrawPlayer draws
            // it explicitly.
            player.CursorAni.Play();
            // continue.
            ScreenManager.Game.Components.Add(player.CursorAni);

            // Particles Stars
            player.ParticleStars = new Engine.ParticleComponent(ScreenManager.Game, World.ParticleStarsTextureWithPath, 10);

            // Particles Power Up
            player.ParticlePowerUp = new Engine.ParticleComponent(ScreenManager.Game, "Textures\\Particles\\brillo", 10);

            // Final Picross Map after Score and others.
            player.GameBoard.UpdatePicrossMapContent(Content, World);

            // Time extracted from World Class
            T1 = new Engine.Tiempo(Content, World.getTimerTime(), World.getTimerTheme(), 0, 0);
            // T1 and TimeTexture are shared fields, so the values from the last player's call
            // remain.
            TimeTexture = Content.Load<Texture2D>(World.TimerTextureWithPath);

            // Life extracted from player's viewport position
            var pos = (player is Engine.Players.AIPlayer) ? new Vector2(5, 75) : new Vector2(130, 75);
            // The life counter sits at (5, 75) for the AI and at (130, 75) for the human, inside
            // each player's viewport.
            player.Vida = Engine.ContadorVida.GetNewInstance(Content, player.Viewport, pos);

            // LoadBossAnimations
            bossAnimations = BossAnimations.GetNewInstance(Content,_rightViewport, World.Tematica);
            // Avatar
            playerAvatar = Content.Load<Texture2D>("Images\\player-idle");
        }

        /// <summary>
        /// Dibujamos a un Player.
        /// </summary>
        ///<param name="gameTime">tiempo</param>
        ///<param name="player">player</param>
        protected override void DrawPlayer(GameTime gameTime, Engine.Players.Player player)
        {
            // The viewport is switched before Begin so all of this player's drawing is clipped to
            // their half.
            ScreenManager.GraphicsDevice.Viewport = player.Viewport;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Fondo
            if( player is Engine.Players.AIPlayer)
            {
                // The background is drawn first so the board is layered on top of it.
                DrawBackground(spriteBatch, gameBoardBossPosition, player.GameBoard.zoom);
                // GameBoardTable
                player.GameBoard.Draw(spriteBatch, player.CursorX, player.CursorY);
            } else
            {
                DrawBackground(spriteBatch, gameBoardPosition, player.GameBoard.zoom);
                // GameBoardTable
                player.GameBoard.Draw(spriteBatch, player.CursorX, player.CursorY);
            }

            // Tiempo
            spriteBatch.Draw(TimeTexture, new Rectangle(900, 100, 93, 477), Color.White);

            // Both particle systems draw inside the same batch, on top of the board.
            player.ParticleStars.Draw(gameTime, spriteBatch);
            player.ParticlePowerUp.Draw(gameTime, spriteBatch);

            // Texto para los scores de las filas o columnas.
            if (ScoreClear != null) ScoreClear.Draw(spriteBatch, Vector2.Zero);
            
            // The AI half gets a fixed label. The human half shows the level number.
            if (player is Engine.Players.AIPlayer)
            {
                spriteBatch.DrawString(World.LevelFont, string.Format("BOSS !!!"), new Vector2(200, 580), Color.White);
            } else
            {
                // IndexWorldLevel is zero-based, so index 0 is shown as "level 1".
                spriteBatch.DrawString(World.LevelFont, string.Format("{0} {1}", "level", GameData.IndexWorldLevel + 1), new Vector2(180, 580), Color.White);
            }

            spriteBatch.End();
            // Cursor - Debe ser llamado después del sprite Batch End.
            player.CursorAni.Draw(gameTime, spriteBatch);

            // Dibujamos el player
            player.Draw(spriteBatch);

            // Calculamos la postura
            postura = player.Vida.EstadoAnimacion(Players[1].Vida.vida, Players[0].Vida.vida);

            // Dibujamos al enemigo o al avatar del player
            if (player is Engine.Players.AIPlayer )
            {
                // The boss pose comes from postura, which is computed from both players' lives.
                bossAnimations.Draw(spriteBatch, _rightViewport, postura);
            } else
            {
                // The earlier batch has already ended, so the avatar needs its own Begin/End pair.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(playerAvatar, new Vector2(500, 60), Color.White);
                spriteBatch.End();
            }

            // Si el último movimiento del player ha sido correcto
            if (player is Engine.Players.AIPlayer)
            {
                if (player.LastMove)
                {
                    // Integer division truncates toward zero. With equal valor_dano of 5, an AI move
                    // worth 20 points gives 20 / 10 = 2, while the human's same move below gives
                    // 20 / 5 = 4.
                    Players[0].Vida.HerirEnemigo(player.LastPoints / (Players[1].Vida.valor_dano * 2));
                    // Clearing the flag means one scoring move deals its damage only once, even
                    // though it is applied during drawing.
                    player.LastMove = false;
                }
            }
            else
            {
                if (player.LastMove)
                {
                    // The human's damage is divided only by the human's own valor_dano, with no
                    // factor of two.
                    Players[1].Vida.HerirEnemigo(player.LastPoints / Players[0].Vida.valor_dano);
                    player.LastMove = false;
                }
            }
        }

        /// <summary>
        /// Continue Game
        /// </summary>
        /// <param name="goToNext">bool variable that define if we go to next Level Picross Map</param>
        protected override void Continue(bool goToNext)
        {

            // coge el input de la aplicacion y mira la flag si el GoToNextLevel es true
            // carga el siguiente nivel del mundo actual. y mira si es el ultimo del mundo actual
            // Carga el siguiente mundo.
            AIPlayer.CursorAni.Visible = true;
            // Restores the timer, the AI cursor and the AI movement that CheckCompleted and the
            // pause flow stopped.
            T1.encendido = true;
            AIPlayer.IsPaused = false;


            // Without goToNext the level index stays the same, so the same level is loaded again
            // as a retry.
            if (goToNext)
            {
                GameData.IndexWorldLevel += 1;
            }
            
            // The screen is removed at once, before the next screen is queued by the loader.
            ExitScreen();

            ScreenManager.RemoveScreen(this);

            // If the world has the requested level, a fresh Versus is loaded. Otherwise play moves
            // to level 0 of the next world.
            if (World.GoNewWorldLevel(GameData.IndexWorldLevel))
            {
                World.Reset();
                // ControllingPlayer.Value is read here, so a controlling player must be set on
                // this screen.
                LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, ControllingPlayer.Value, new Versus());
            }
            else
            {
                GameData.IndexWorldLevel = 0;
                GameData.IndexWorld += 1;
                // When no world is left, GameData is reset and the game returns to mode selection
                // with no controlling player.
                if (GameData.GoNewWorld(GameData.IndexWorld))
                {
                    World.Reset();
                    LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, ControllingPlayer.Value, new Versus());
                }
                else
                {
                    GameData.Reset();
                    World.Reset();
                    // Recargamos.
                    LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, null,
                        new BackgroundScreen(), new Screens.Menu.SelectGameModeScreen());
                }
            }
        }

        /// <summary>
        /// Check for Completed
        /// </summary>
        /// <param name="player">player checked</param>
        protected override void CheckCompleted(Engine.Players.Player player)
        {

            // WaitForInput makes the pause and the message box happen only once for each loss.
            if (player.Vida.vida <= 0 && !WaitForInput )
            {
                AIPlayer.IsPaused = true;
                WaitForInput = true;

                // A human loss opens a retry/cancel message box. An AI loss marks the round as won
                // through Complete.
                if (!(player is Engine.Players.AIPlayer))
                {
                    var _MessageBoxScreen = new MessageBoxScreen(true);
                    
                    _MessageBoxScreen.Accepted += RetryMessageBoxAccepted;
                    _MessageBoxScreen.Cancelled += CancelMessageBoxAccepted;

                    ScreenManager.AddScreen(_MessageBoxScreen, ControllingPlayer);
                }else
                {
                    Complete = true;
                }
            }
        }

    }
    #endregion

    #region
    /// <summary>
    /// Story-mode variant of the duel. It reuses all of Versus and changes only how the next screen
    /// is chosen.
    /// </summary>
    class VersusHistory : Versus
    {
        /// <summary>
        /// Continue Game
        /// </summary>
        /// <param name="goToNext">bool variable that define if we go to next Level Picross Map</param>
        protected override void Continue(bool goToNext)
        {

            // coge el input de la aplicacion y mira la flag si el GoToNextLevel es true
            // carga el siguiente nivel del mundo actual. y mira si es el ultimo del mundo actual
            // Carga el siguiente mundo.
            AIPlayer.CursorAni.Visible = true;
            T1.encendido = true;
            AIPlayer.IsPaused = false;

            if (goToNext)
            {
                GameData.IndexWorldLevel += 1;
            } else
            {
                // On a retry the human's score is reset through GameData before the level is
                // reloaded.
                ActivePlayer.ResetScore(GameData);
            }

            ExitScreen();

            ScreenManager.RemoveScreen(this);

            if (World.GoNewWorldLevel(GameData.IndexWorldLevel))
            {
                // With goToNext this branch only moves the indices to the start of the next world
                // and resets World. A retry reloads a fresh VersusHistory at the same level.
                if (goToNext)
                {
                    GameData.IndexWorldLevel = 0;
                    GameData.IndexWorld += 1;
                    World.Reset();
                }
                else
                {
                    World.Reset();
                    LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, ControllingPlayer.Value, new VersusHistory());
                }
            }
            else
            {

                // World index 4 ends the run. NewRecord is added first and WinScreen second, so
                // WinScreen is on top and updates first.
                if (GameData.IndexWorld == 4)
                {
                    GameData.Reset();
                    World.Reset();
                    ScreenManager.AddScreen(new NewRecord(true, ControllingPlayer.Value), ControllingPlayer);
                    ScreenManager.AddScreen(new WinScreen(""), ControllingPlayer);
                }
                else
                {
                    GameData.IndexWorldLevel = 0;
                    GameData.IndexWorld += 1;

                    // Moving on to a new world continues with a History screen, not another duel.
                    if (GameData.GoNewWorld(GameData.IndexWorld))
                    {
                        World.Reset();
                        LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel, 
                            ControllingPlayer.Value, new History());
                    }
                    else
                    {
                        GameData.Reset();
                        World.Reset();

                        // This check reads IndexWorldLevel after GameData.Reset, so which load
                        // runs depends on the state Reset leaves.
                        if (GameData.IndexWorldLevel != 0)
                        {
                            LoadingScreen.Load(ScreenManager, false, GameData.GetActualWorld().DubTematica, GameData.IndexWorldLevel,
                                    null, new BackgroundScreen(), new Screens.Menu.SelectGameModeScreen());
                        }
                        else
                        {
                            // The first argument is true here, and level 0 is passed together with
                            // the fixed farewell text.
                            LoadingScreen.Load(ScreenManager, true, "Game Over. Thanks. Bye", 0,
                                null, new BackgroundScreen(), new Screens.Menu.SelectGameModeScreen());
                        }
                    }
                }
            }
        }
    }
    #endregion
}
