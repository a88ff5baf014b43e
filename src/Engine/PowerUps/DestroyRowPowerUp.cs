using System.Linq;
using Pixo.Engine.GameBoard;
using Pixo.Engine;
namespace Pixo.Engine.PowerUps
{
    /// <summary>
    /// Class that represents a DestroyRow PowerUp applied to a row
    /// </summary>
    class DestroyRowPowerUp : GameObject,IPowerUp
    {


        /// <summary>
        /// DoPower method (from IPowerUp interface) that implements the Destroy Row effect
        /// </summary>
        /// <param name="matrix"> matrix where power must be applied</param>
        /// <returns> the number of cells destroyed</returns>
        public int DoPower(int[,] matrix)
        {
            // The count is always matrix.GetLength(0), because every cell along dimension 0 is set
            // to -1, including cells that already held -1.
            int numCellsDestroyed = 0;
            for (int i = 0; i < matrix.GetLength(0);i++ )
            {
                // The second index stays at the truncated Coordenadas.Y, and only the first index
                // varies, so exactly one line of the grid is marked.
                matrix[i, (int)Coordenadas.Y] = -1;
                numCellsDestroyed++;
            }
            return numCellsDestroyed;
        }

    }
}
