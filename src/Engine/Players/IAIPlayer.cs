/*
 * Contract for computer players: move choice, solving, pausing and cursor animation.
 */
namespace Pixo.Engine.Players
{
    interface IAIPlayer
    {
        Move GetBestMove(World world);

        void Solve(World world);

        bool IsPaused { set; get; }

        AnimationComponent CursorAni { set; get; }
    }
}
