using Pixo.Engine.GameBoard;
using Microsoft.Xna.Framework;
using Pixo.Engine;

namespace Pixo.Engine.PowerUps
{
    class DestroyColumnPowerUp : Pixo.Engine.GameBoard.GameObject,IPowerUp
    {
        public int DoPower(int[,] matrix)
        {
            int eliminateItems = 0;

            
                    // Every cell in the column given by Coordenadas.X is set to -1, marking it
                    // removed.
                    for (int j = 0; j < matrix.GetLength(1); j++)
                    {
                        matrix[(int) Coordenadas.X, j] = -1;
                        eliminateItems++;
                    }

                    // The count always equals the length of the second dimension, even for cells
                    // that were already -1.
                    return eliminateItems;
        }
    }
}
