/*
 * Draws a theme's boss from six preloaded textures and animates it by posture. GetNewInstance
 * builds an instance whose textures come from the theme's boss folder. Each Draw call renders the
 * current sprite at a fixed point and then, using a shared delay counter, steps the index within
 * the frame pair for the posture given: idle, lose or win.
 */
#region Using Statements
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;
#endregion

namespace Pixo.Screens.Core
{
    public class BossAnimations : GameScreen
    {
        #region Variables

        /// <summary>
        /// Indices 0-1 are the idle pair, 2-3 the lose pair and 4-5 the win pair, as loaded in
        /// GetNewInstance.
        /// </summary>
        private Texture2D[] sprite = new Texture2D[6];

        private int i;

        /// <summary>
        /// Static, so every instance shares one delay counter; GetNewInstance resets it to zero.
        /// </summary>
        static int retraso_update_background;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public BossAnimations()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// The frame advances inside Draw, so its speed follows draw calls: the counter climbs from
        /// 0 to 10 over ten calls, and the eleventh call changes the frame. A posture other than
        /// idle, lose or win leaves the frame unchanged.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Viewport Viewport, string postura)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(sprite[i], new Vector2(380, 60), Color.White);

            spriteBatch.End();

            if (postura.Equals("idle"))
            {
                if (retraso_update_background >= 10)
                {
                    // Idle toggles between 0 and 1; any index above 0, such as 3 left from another
                    // posture, goes to 0.
                    if (i >= 1)
                        i = 0;
                    else
                        i++;

                    retraso_update_background = 0;
                }
                else
                    retraso_update_background++;
            }
            else
            {
                if (postura.Equals("lose"))
                {
                    if (retraso_update_background >= 10)
                    {
                        // Outside the lose pair the index is first set to 2 and then incremented,
                        // so switching to lose shows 3 first; after that it alternates between 3
                        // and 2.
                        if ((i == 0) || (i == 1) || (i == 4) ||(i == 5))
                            i = 2;

                        if (i < 3)
                            i++;
                        else
                            i = 2;

                        retraso_update_background = 0;
                    }
                    else
                        retraso_update_background++;
                }
                else
                {
                    if (postura.Equals("win"))
                    {
                        if (retraso_update_background >= 10)
                        {
                            // Win follows the same pattern: indices 0 to 3 become 4 and then 5,
                            // and afterwards the index alternates between 4 and 5.
                            if ((i >= 0) && (i <= 3))
                                i = 4;

                            if (i < 5)
                                i++;
                            else
                                i = 4;

                            retraso_update_background = 0;
                        }
                        else
                            retraso_update_background++;
                    }
                }
            }
        }


        public static BossAnimations GetNewInstance(ContentManager content, Viewport Viewport, String tematica)
        {
            retraso_update_background = 0;
            BossAnimations ba = new BossAnimations();

            ba.sprite[0] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\"+ tematica + "-idle");
            ba.sprite[1] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\" + tematica + "-idle2");
            ba.sprite[2] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\" + tematica + "-lose");
            ba.sprite[3] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\" + tematica + "-lose2");
            ba.sprite[4] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\" + tematica + "-win");
            ba.sprite[5] = content.Load<Texture2D>("Images\\boss-" + tematica + "\\" + tematica + "-win2");
            
            return ba;
        }
        #endregion

    }
}
