// Stand-in for the FloatingScore helper library, which no package registry serves: only the two
// members that PixoGameScreen and Versus call. The game never creates one (ScoreClear stays
// null), so there is no text to float.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FloatingScore
{
    public class SpriteFontFloatScore
    {
        public void UpdateAnimatedPosition(GameTime gameTime)
        {
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 offset)
        {
        }
    }
}
