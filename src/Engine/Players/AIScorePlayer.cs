using Microsoft.Xna.Framework;
using Pixo.Engine.GameBoard;


namespace Pixo.Engine.Players
{
    /// <summary>
    /// A computer player that, after the usual search, takes the candidate with the best combined
    /// tile score and picture progress.
    /// </summary>
    class AIScorePlayer : AIPlayer
    {
        public AIScorePlayer(int waitTotal, int waitTimer) : base(waitTotal, waitTimer)
        {
        }

        /// <summary>
        /// Decides what is the best move the player can execute
        /// </summary>
        public override Move GetBestMove(World world)
        {
            Solve(world); //Faz e calcula as pontuações

            // escolhe a melhor pontuação contida no ChoosenMoves
            Move bestMove = GetBestScoreMove(world);
            
            return bestMove;
        }
    }
}
