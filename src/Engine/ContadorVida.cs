/*
 * Keeps a life value and draws it as a bar cut from a texture, and picks an animation state by
 * comparing two life amounts. GetNewInstance loads the texture and sets the life to the full 512
 * width. HerirEnemigo lowers the life, and Draw shows what is left. EstadoAnimacion keeps a
 * counter between calls so the middle band blinks between two states.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Pixo.Engine
{
    public class ContadorVida
    {
        SpriteBatch spriteBatch;
        Texture2D sprite;
        static int ALTURA_ORIGINAL = 47;
        static int ANCHO_ORIGINAL = 512;

        public int valor_dano = 10;
        public int vida;
        string estado;
        int pos_x, pos_y;
        int veces_entradas;
        Rectangle rectanguloOrigen, rectanguloDestino;
       
        public string EstadoAnimacion(int vida_oponente, int vida_player)
        {

            // At 340 and above the state is idle, and below 170 it is lose. In between, only that
            // band advances the counter: counter values 0–299 give "lose", 300–598 give "idle",
            // and reaching 599 starts the cycle again at 0.
            if (vida_oponente >= 340)
            {
                estado = "idle";
            }
            else if (vida_oponente >= 170 && vida_oponente < 340)
            {
                if (veces_entradas < 300)
                {
                    estado = "lose";
                }
                else
                {
                    estado = "idle";
                }

                veces_entradas++;
                if (veces_entradas >= 599)
                {
                    veces_entradas = 0;
                }
            }
            else
            {
                estado = "lose";
            }

            // This test overrides every band. With vida_player 200 the limit is 340, so
            // vida_oponente 341 gives "win".
            if (vida_oponente > (int)(vida_player * 1.7))
            {
                estado = "win";
            }

            return estado;
        }

        public void HerirEnemigo(int puntos_dano)
        {
            // Each damage point takes four pixels off the bar. From 512, damage 10 leaves 472, and
            // a total of 128 damage empties it. The clamp keeps the width used by Draw from going
            // negative.
            vida -= puntos_dano * 4 ;

            if (vida < 0)
                vida = 0;
        }
        

        public void Draw(SpriteBatch spriteBatch, Viewport Viewport)
        {
            // Both widths equal vida, so the texture is cropped from its left edge, not scaled.
            // Because Begin and End are called here, Draw must not run inside another Begin/End
            // pair on the same SpriteBatch.
            rectanguloOrigen = new Rectangle(0, 0, vida, ALTURA_ORIGINAL);
            rectanguloDestino = new Rectangle(pos_x, pos_y, vida, ALTURA_ORIGINAL);

            spriteBatch.Begin();
            spriteBatch.Draw(sprite, rectanguloDestino, rectanguloOrigen, Color.White);
            spriteBatch.End();
        }

        public static ContadorVida GetNewInstance(ContentManager content, Viewport Viewport, Vector2 vidaPosition)
        {
            ContadorVida cv = new ContadorVida();

            cv.vida = ContadorVida.ANCHO_ORIGINAL;
            cv.pos_x = (int)vidaPosition.X;
            cv.pos_y = (int)vidaPosition.Y;

            cv.sprite = content.Load<Texture2D>("Images\\marcador_vida");
            cv.rectanguloDestino = new Rectangle(0, 0, ContadorVida.ANCHO_ORIGINAL, ContadorVida.ALTURA_ORIGINAL);
            cv.rectanguloOrigen = new Rectangle(cv.pos_x, cv.pos_y, ContadorVida.ANCHO_ORIGINAL, ContadorVida.ALTURA_ORIGINAL);

            cv.veces_entradas = 0;
            cv.estado = "idle";

            return cv;
        }

    }
}
