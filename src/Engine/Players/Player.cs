using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.Engine.GameBoard;
using Pixo.Engine.PowerUps;


namespace Pixo.Engine.Players
{
    /// <summary>
    /// Holds one participant's board, cursor, score and turn flags. Update drives the swap
    /// animation cycle, StartMove starts a swap, and the score methods add this turn's result to
    /// the shared GameData.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Gets and sets the GameBoard of this player.
        /// </summary>
        /// <value>
        /// The GameBoardMap object.
        /// </value>
        public GameBoardMap GameBoard { get; set; }

        /// <summary>
        /// Gets and sets the Viewport of this player.
        /// </summary>
        /// <value>
        /// The Viewport object.
        /// </value>
        public Viewport Viewport { get; set; }

        /// <summary>
        /// Gets and sets this player cursor coordinates.
        /// </summary>
        /// <value>
        /// A integer value.
        /// </value>
        public int CursorX { get; set; }

        /// <summary>
        /// Gets and sets this player cursor coordinates.
        /// </summary>
        /// <value>
        /// A integer value.
        /// </value>
        public int CursorY { get; set; }

        /// <summary>
        /// Gets and sets a move object to perform.
        /// </summary>
        /// <value>
        /// A Move object.
        /// </value>
        public Move GoToMove { get; set; }

        /// <summary>
        /// Gets and sets the player score object.
        /// </summary>
        /// <value>
        /// A Score object.
        /// </value>
        public Score Score { get; set; }

        /// <summary>
        /// Gets and sets a animation component that represents this player cursor.
        /// </summary>
        /// <value>
        /// A AnimationComponent object.
        /// </value>
        public AnimationComponent CursorAni { get; set; }

        /// <summary>
        /// Gets and sets a gameobject that represents this player cursor.
        /// </summary>
        /// <value>
        /// A GameObject object.
        /// </value>
        public GameObject Cursor { get; set; }

        /// <summary>
        /// Gets and sets a boolean value that indicates whether the player is moving tiles.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public bool Moving { get; set; }

        /// <summary>
        /// Gets and sets a particle component.
        /// </summary>
        /// <value>
        /// A ParticleComponent object.
        /// </value>
        public ParticleComponent ParticleStars { get; set; }

        /// <summary>
        /// Gets and sets a particle component.
        /// </summary>
        /// <value>
        /// A ParticleComponent object.
        /// </value>
        public ParticleComponent ParticlePowerUp { get; set; }

        /// <summary>
        /// Gets and sets a boolean value that indicates whether the player wants to execute a power up this turn.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public bool TryExecutePowerUp { get; set; }

        /// <summary>
        /// Gets and sets a boolean value that indicates whether the player wants to update the gameboard score this turn.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public bool UpdateGameBoardScore { get; set; }

        /// <summary>
        /// Gets and sets a boolean value that indicates whether the player has any animation this turn.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public bool AllowInput { get; set; }

        /// <summary>
        /// Gets and sets a hp counter component.
        /// </summary>
        /// <value>
        /// A ContadorVida object.
        /// </value>
        public ContadorVida Vida { get; set; }

        /// <summary>
        /// LastMove and LastPoints are only set in Update, just before the board rescores, so
        /// LastPoints keeps the points from before that rescore.
        /// </summary>
        public bool LastMove { get; set; }
        public int LastPoints { get; set; }

        /// <summary>
        /// Constructs a new player that will be used as a human player.
        /// </summary>
        public Player()
        {
            // Score and GoToMove are created here so Update and the Move helpers can read them
            // before the first turn.
            Score = new Score();
            GoToMove = new Move();
            // Input starts enabled. It is turned off when a swap starts in StartMove and turned
            // back on in Update once the swap has settled.
            AllowInput = true;
        }

        
        /// <summary>
        /// Used to set the player starting point. That starting point will be used to determine 
        /// the future end point. So if the player wants to make a downwards movement, using the mouse or keyboard input, it will
        /// be made from that starting point.
        /// </summary>
        /// <param name="i">The i - the X- coordinate from the starting point</param>
        /// <param name="j">The j - the Y - coordinate from the starting point</param>
        public void SetStartingPoint(int i, int j)
        {
            // Move.SetFrom returns a value that is assigned back to GoToMove. The direction
            // methods below rely on the From coordinates set here.
            GoToMove = Move.SetFrom(GoToMove, i, j);
        }

        /// <summary>
        /// Informs the player that there will be a movement towards east.
        /// </summary>
        public void MoveToEast()
        {
            GoToMove = Move.SetTo(GoToMove, GoToMove.FromI + 1, GoToMove.FromJ);
        }

        /// <summary>
        /// Informs the player that there will be a movement towards west.
        /// </summary>
        public void MoveToWest()
        {
            GoToMove = Move.SetTo(GoToMove, GoToMove.FromI - 1, GoToMove.FromJ);
        }

        /// <summary>
        /// Informs the player that there will be a movement towards north.
        /// </summary>
        public void MoveToNorth()
        {
            // North is the lower J, so J grows downwards on the board.
            GoToMove = Move.SetTo(GoToMove, GoToMove.FromI, GoToMove.FromJ - 1);
        }

        /// <summary>
        /// Informs the player that there will be a movement towards south.
        /// </summary>
        public void MoveToSouth()
        {
            GoToMove = Move.SetTo(GoToMove, GoToMove.FromI, GoToMove.FromJ + 1);
        }

        /// <summary>
        /// Update the conditions to allow this player to interact with the game.
        /// </summary>
        /// <param name="gameTime">The updated gameTime</param>
        /// <param name="content">The content manager</param>
        /// <param name="world">The game World object</param>
        public virtual void Update(GameTime gameTime, ContentManager content, World world, GameData gameData)
        {
            // A failed swap is animated in two phases. First the swap runs forward, then DoMove is
            // called again to swap the tiles back. Input comes back only when that return trip
            // stops.
            if (GameBoard.MoveFailed)
            {
                // The forward animation has stopped and no tile is moving, so the same GoToMove is
                // replayed to send the tiles back.
                if (!GameBoard.ATileIsMoving && GameBoard.MoveTransitionStopped(GoToMove))
                {
                    GameBoard.DoMove(GoToMove);
                }
                else if (GameBoard.ATileIsMoving && GameBoard.MoveTransitionStopped(GoToMove))
                {
                    // The return swap has stopped, so the failure flag is cleared and the player
                    // may move again.
                    GameBoard.MoveFailed = false;
                    AllowInput = true;
                }
            }
            else
            {
                if (GameBoard.ATileIsMoving && GameBoard.MoveTransitionStopped(GoToMove))
                {
                    // The swap succeeded and its animation has stopped. LastPoints is taken before
                    // UpdateScore, which may change Score.Points.
                    LastMove = true;
                    LastPoints = Score.Points;
                    GameBoard.UpdateScore(this, world, gameTime, content, ParticleStars, gameData);

                    // UpdateScore can set MoveFailed. In that case input stays off and the next
                    // Update takes the failed-move branch.
                    if (!GameBoard.MoveFailed)
                    {
                        AllowInput = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sum the total score of the game and verify the possibility of generating a powerup occurring.
        /// </summary>
        /// <param name="gameData">The GameData object that stores the game score</param>
        /// <param name="world">The game World object</param>
        public void SumScoreToGameData(GameData gameData, World world)
        {
            // CalculateAmount has to run before Amount is read, both by the power-up check below
            // and by sumaBonus or ResetScore later.
            Score.CalculateAmount();
            // Points is added to the game total, and CalculateAmount above adds the same Points to
            // Amount, so Amount stays the sum of all this player added in the level: the Amount
            // that sumaBonus and ResetScore take away.
            gameData.Score += Score.Points;

            // Whether a power-up is generated depends on the level's running Amount and the
            // current world level.
            if (world.GeneraPowerUp(Score.Amount, gameData.IndexWorldLevel)) GameBoard.GeneratePowerUp();
        }

        /// <summary>
        /// Sum the multiplier over the last score
        /// </summary>
        public void sumaBonus(double multiplier, GameData gameData)
        {
            // The plain Amount is removed and the multiplied Amount added back. For example,
            // Amount 100 with multiplier 1.5 changes the total by -100 + 150 = +50. The cast to
            // int truncates the result.
            gameData.Score -= Score.Amount;
            gameData.Score += (int)(Score.Amount * multiplier);
        }

        /// <summary>
        /// Executes a power up the player has choosed.
        /// </summary>
        /// <param name="gameTime">The gameTime in use</param>
        /// <param name="gameData">The GameData object that stores the game score</param>
        /// <param name="world">The game World object</param>
        /// <param name="powerup">The command that implements the power up execution</param>
        public void ExecutePowerUp(GameTime gameTime, GameData gameData, World world, IPowerUp powerup)
        {
            // DoPower acts on the original matrix before the picross matrix is refreshed, so the
            // picross update sees the tiles the power cleared. The order of the arguments is
            // evaluated left to right.
            Score.CalculatePoints(4, powerup.DoPower(GameBoard.OriginalMatrix), GameBoard.UpdatePiccrossMatrix(), world);
            SumScoreToGameData(gameData, world);
            // gameTime may be null, in which case the score is still added but no particles are
            // spawned.
            if (gameTime != null)
            {
                ParticlePowerUp.AddParticleSP(gameTime, new Vector2(Viewport.Width / 2, Viewport.Height / 2));
            }

            // Both flags are cleared so the same power-up is not run again, and no swap starts in
            // this turn's StartMove.
            TryExecutePowerUp = false;
            UpdateGameBoardScore = false;
        }

        /// <summary>
        /// Starts the player movement.
        /// </summary>
        /// <param name="world">The game World object</param>
        public virtual void StartMove(World world)
        {
            // Nothing happens unless UpdateGameBoardScore was set. The AI sets it just before
            // calling this method.
            if (UpdateGameBoardScore)
            {
                // DoMove is skipped while a tile is already moving, but the flags are still
                // cleared, so that request is dropped and not queued.
                if (!GameBoard.ATileIsMoving) GameBoard.DoMove(GoToMove);
                UpdateGameBoardScore = false;
                TryExecutePowerUp = false;
                AllowInput = false;
            }
        }

        /// <summary>
        /// Draw the player hp counter component, if it is there.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Vida != null) Vida.Draw(spriteBatch, Viewport);
        }

        /// <summary>
        /// Takes Amount, the sum of every Points this player added through SumScoreToGameData in
        /// the level, back out of the shared total.
        /// </summary>
        internal void ResetScore(GameData GameData)
        {
            GameData.Score -= Score.Amount;
        }
    }
}
