/*
 * Declares four compass movements plus None, and the Story, Arcade and Watch game modes.
 */
using Pixo.Engine.Players;
using Pixo.Engine.PowerUps;

namespace Pixo.Engine.GameBoard
{
    public enum Movement
    {
        North,
        South,
        East,
        West,
        None
    }

    public enum GameMode
    {
        Story,
        Arcade,
        Watch
    }
}
