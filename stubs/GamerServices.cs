// Stand-in for XNA's gamer services (sign-in and the system overlay), which MonoGame lacks.
// There is no overlay here, so the Guide is never visible.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsVisible
        {
            get { return false; }
        }
    }
}
