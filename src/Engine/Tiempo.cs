/*
 * Drives a countdown bar drawn from a strip of the timers texture: pos_y starts at 110 and, while
 * the timer is on, UpdateTiempo moves it down one row each time frameRate milliseconds have
 * passed, until it reaches 500 and the timer switches off. IncrementaTiempo pushes pos_y back
 * toward the start to add time, and DrawTiempo uses pos_y for both the source and screen rows.
 * GetPorcentaje turns pos_y into elapsed percent, which GetMultiplier maps to a score multiplier.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Pixo.ScreenManager;

namespace Pixo.Engine
{
    public class Tiempo
    {
        private string tematica;
        private Texture2D sprite;
        public float temporizador { get; set; }
        private float tiempo_limite;
        private float captura_tiempo;
        private float cuenta_tiempo;

        public bool encendido { get; set; }

        private float INTERVALO = 20;
        /// <summary>
        /// ALTURA_ORIGINAL serves both as the height of the drawn strip and as the row where the
        /// timer ends; POS_Y_ORIGINAL is the starting row.
        /// </summary>
        private int ALTURA_ORIGINAL = 500;
        private int ANCHO_ORIGINAL = 21;
        private int POS_Y_ORIGINAL = 110;
        private int pos_x;
        private int pos_y;

        private Rectangle rectanguloOrigen;
        private Rectangle rectanguloDestino;

        private TimeSpan lastTime;
        private TimeSpan firstTime;
        private float frameRate = 1000;
        private float velocidad = 1;
        #region Constructor
        /// <summary>
        /// frameRate becomes _tiempo * velocidad / 500 milliseconds per step; _tiempo 50000 gives
        /// 100 ms, so the 390 steps from row 110 to 500 take about 39 seconds.
        /// </summary>
        public Tiempo(ContentManager _content, float _tiempo, string _tematica, int x, int y)
        {
            pos_x = 0;
            pos_y = POS_Y_ORIGINAL;
            sprite = _content.Load<Texture2D>(@"Images\timers");
            rectanguloDestino = new Rectangle(0, 0, ANCHO_ORIGINAL, ALTURA_ORIGINAL);
            rectanguloOrigen = new Rectangle(pos_x, pos_y, ANCHO_ORIGINAL, ALTURA_ORIGINAL);
            encendido = true;
            tematica = _tematica;
            tiempo_limite = _tiempo;
            cuenta_tiempo = 0;
            //Limite de tiempo/Alto total del sprite de los relojes
           frameRate =  (_tiempo*velocidad) / (ALTURA_ORIGINAL);
        }

        #endregion

        #region SetTime

        /// <summary>
        /// True only after UpdateTiempo has reached row 500 and switched the timer off.
        /// </summary>
        public bool TimeOver()
        {
            if(pos_y >= ALTURA_ORIGINAL && !encendido)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each second moves the bar back 4 rows, clamped at 110; pos_y 300 with 10 seconds gives
        /// 260. It does not switch a stopped timer back on.
        /// </summary>
        public void IncrementaTiempo(int seconds)
        {
            pos_y -= seconds*4;
            if (pos_y < POS_Y_ORIGINAL)
            {
                pos_y = POS_Y_ORIGINAL;
            }
        }

        #endregion
        #region Update
        /// <summary>
        /// lastTime starts at zero, so the first step comes once total game time passes frameRate;
        /// at most one step happens per call, and the return value tells whether the timer is still
        /// running.
        /// </summary>
        public bool UpdateTiempo(GameTime gameTime)
        {
            if (pos_y > ALTURA_ORIGINAL)
                pos_y = ALTURA_ORIGINAL;
            if (encendido)
                if ((gameTime.TotalGameTime - lastTime).TotalMilliseconds >= frameRate)
                {
                    lastTime = gameTime.TotalGameTime;
                    pos_y = pos_y + (int)velocidad;
                    if (pos_y > ALTURA_ORIGINAL)
                        pos_y = ALTURA_ORIGINAL;
                    if (pos_y >= ALTURA_ORIGINAL)
                        encendido = false;
                    return encendido;
                }
            return encendido;
        }
        #endregion

        #region Draw 
        public void DrawTiempo(SpriteBatch spriteBatch)
        {
            rectanguloOrigen = new Rectangle(0, pos_y, ANCHO_ORIGINAL, ALTURA_ORIGINAL);
            rectanguloDestino = new Rectangle(1115, pos_y, ANCHO_ORIGINAL, ALTURA_ORIGINAL);
            spriteBatch.Draw(sprite, rectanguloDestino, rectanguloOrigen, Color.White);
        }

        #endregion
        #region Utility 
        public int GetPorcentaje()
        {
            // Integer division truncates. For example, pos_y 305 gives 19500 / 390 = 50.
            return ((pos_y - POS_Y_ORIGINAL) * 100) / (ALTURA_ORIGINAL - POS_Y_ORIGINAL);
        }

        /// <summary>
        /// 0 to 50 percent gives 2.0 and 51 to 75 gives 1.5; anything else, including values above
        /// 75, gives 1.0.
        /// </summary>
        public double GetMultiplier(int porcentaje)
        {
            if(porcentaje <=50 && porcentaje >= 0)
            {
                return 2.0;
            }
            else if (porcentaje >= 50 && porcentaje <= 75)
            {
                return 1.5;
            }
            return 1.0;
        }
        #endregion
    }
}
