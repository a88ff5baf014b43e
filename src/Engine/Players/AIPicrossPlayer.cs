namespace Pixo.Engine.Players
{
    class AIPicrossPlayer : AIPlayer
    {
        public AIPicrossPlayer(int waitTotal, int waitTimer):base(waitTotal, waitTimer)
        {
            
        }

        /// <summary>
        /// Falls back in order: exact picross move, then a near move, then the move with the best
        /// score.
        /// </summary>
        public override Move GetBestMove(World world)
        {
            // 1.- Reduzco las 2 matrices, si es posible.
            Solve(world);

            // 2.- Busco la mejor jugada posible.
            Move bestMove = GetBestPicrossMove(world);

            if (bestMove.IsEmpty())
            {
                // Si no existen, cojo una "casi" jugada correcta
                bestMove = GetNearPicrossMove(world);

                // Si no hay ninguna "casi" jugada correcta, hago el movimiento con la mejor puntuacion
                if (bestMove.IsEmpty())                
                    bestMove = GetBestScoreMove(world);
            }

            return bestMove;
        }
    }
}
