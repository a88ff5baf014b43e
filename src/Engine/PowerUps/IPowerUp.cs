/*
 * Contract for a power-up applied to an integer matrix, returning an int.
 */
namespace Pixo.Engine.PowerUps
{
    public interface IPowerUp
    {
        int DoPower(int[,] matrix);
    }
}
