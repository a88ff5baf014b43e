/*
 * Clears the 3x3 block of an 8x8 grid around the object's Coordenadas by writing -1 into it, and
 * returns how many of those cells lay inside the grid.
 */
using Pixo.ScreenManager;
using Pixo.Engine.GameBoard;

namespace Pixo.Engine.PowerUps
{
    internal class BombPowerUp : GameObject, IPowerUp
    {
        public int DoPower(int[,] matrix)
        {
            int cont = 0;
            for(int x = -1; x < 2 ; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    // Cells outside 0..7 are skipped, so at corner (0,0) only four cells are
                    // cleared and 4 is returned.
                    if ((int)Coordenadas.X + x >= 0 && (int)Coordenadas.X + x <= 7 && (int)Coordenadas.Y + y >= 0 && (int)Coordenadas.Y + y <= 7)
                    {
                        matrix[(int)Coordenadas.X + x, (int)Coordenadas.Y + y] = -1;
                        cont++;
                    }
                }
            }
            return cont;
        }
    }
}
