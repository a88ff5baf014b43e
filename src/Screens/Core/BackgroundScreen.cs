/*
 * Draws an animated main-menu backdrop: a full-screen back image, a 9-by-5 grid of randomly chosen
 * tiles with fixed overlay tiles on top, a title image that slowly shrinks and grows, and a button
 * strip. LoadContent fills every texture field and sets the title size bounds, which Draw then
 * reads. Draw renders everything and also advances both animations, using per-call counters kept
 * in fields. The tile shuffle and the title pulse therefore move once per draw call, not by
 * elapsed game time. Update only forwards to the base class, passing the screen as never covered.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.ScreenManager;


namespace Pixo.Screens.Core
{
    class BackgroundScreen : GameScreen
    {
        /// <summary>
        /// Created on the first LoadContent and reused after that. It owns every texture this
        /// screen loads, so UnloadContent can release them all in one call.
        /// </summary>
        ContentManager content;

        /// <summary>
        /// The eight tile images that the grid cells pick from at random.
        /// </summary>
        Texture2D[] backgroundTexture = new Texture2D[8];
        /// <summary>
        /// One entry per grid cell, 9 columns by 5 rows, indexed row * 9 + column. Entries are
        /// references into backgroundTexture, so the same texture can appear in many cells.
        /// </summary>
        Texture2D[] bg_pixo = new Texture2D[45];
        /// <summary>
        /// Overlay tiles drawn on top of the random grid at fixed cells.
        /// </summary>
        Texture2D[] bg_front = new Texture2D[36];

        Texture2D mainscreen_tras;
        Texture2D mainscreen_front;
        Texture2D botones;

        /// <summary>
        /// Current, smallest and largest title size in pixels. The largest size is the texture's
        /// own size, and the current size moves between the two limits one pixel per step.
        /// </summary>
        int title_width;
        int title_min_width;
        int title_max_width;
        int title_height;
        int title_min_height;
        int title_max_height;

        /// <summary>
        /// Title direction flag: 0 shrinks the title and 1 grows it.
        /// </summary>
        int title_inc_dec;

        /// <summary>
        /// Draw-call counters that slow down the title pulse and the tile reshuffle.
        /// </summary>
        int retraso_update_title;
        int retraso_update_background;

        /// <summary>
        /// Side length of one grid cell in pixels, set in LoadContent.
        /// </summary>
        int sizeBG;

        Random rand = new Random();

        /// <summary>
        /// Sets how long this screen takes to transition on and off.
        /// </summary>
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // The null check keeps a second LoadContent call from creating a second manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            mainscreen_tras = content.Load<Texture2D>("Images/mainmenuscreen/mainscreen_tras");
            mainscreen_front = content.Load<Texture2D>("Images/mainmenuscreen/mainscreen_front");

            // The title starts at its full texture size, and the limits are set from that size.
            // The smallest size is the full size divided by 1.5 and truncated, so a 600-pixel
            // width gives a minimum of 400.
            title_width = title_max_width = mainscreen_front.Width;
            title_min_width = (int)(title_width / 1.5);

            title_height = title_max_height = mainscreen_front.Height;
            title_min_height = (int)(title_height / 1.5);

            title_inc_dec = 0;

            // With 9 columns of 142 pixels and a 2-pixel margin, the grid spans x from 2 to 1280
            // and y from 2 to 712.
            sizeBG = 142;

            // Only the background counter is reset here. The title counter keeps its value, which
            // starts at 0 as a field default.
            retraso_update_background = 0;

            backgroundTexture[0] = content.Load<Texture2D>("Images/mainmenuscreen/mtit0");
            backgroundTexture[1] = content.Load<Texture2D>("Images/mainmenuscreen/mtit1");
            backgroundTexture[2] = content.Load<Texture2D>("Images/mainmenuscreen/mtit2");
            backgroundTexture[3] = content.Load<Texture2D>("Images/mainmenuscreen/mtit3");
            backgroundTexture[4] = content.Load<Texture2D>("Images/mainmenuscreen/mtit4");
            backgroundTexture[5] = content.Load<Texture2D>("Images/mainmenuscreen/mtit5");
            backgroundTexture[6] = content.Load<Texture2D>("Images/mainmenuscreen/mtit6");
            backgroundTexture[7] = content.Load<Texture2D>("Images/mainmenuscreen/mtit7");

            // Gives every cell a random starting tile. rand.Next(8) returns 0 through 7, which
            // covers all of backgroundTexture.
            for (int i = 0; i < 45; i++)
            {
                bg_pixo[i] = backgroundTexture[rand.Next(8)];
            }

            bg_front[0] = content.Load<Texture2D>("Images/mainmenuscreen/16");
            bg_front[1] = content.Load<Texture2D>("Images/mainmenuscreen/17");
            bg_front[2] = content.Load<Texture2D>("Images/mainmenuscreen/18");
            bg_front[3] = content.Load<Texture2D>("Images/mainmenuscreen/23");
            bg_front[4] = content.Load<Texture2D>("Images/mainmenuscreen/24");
            bg_front[5] = content.Load<Texture2D>("Images/mainmenuscreen/25");
            bg_front[6] = content.Load<Texture2D>("Images/mainmenuscreen/26");
            bg_front[7] = content.Load<Texture2D>("Images/mainmenuscreen/27");
            bg_front[8] = content.Load<Texture2D>("Images/mainmenuscreen/28");
            bg_front[9] = content.Load<Texture2D>("Images/mainmenuscreen/29");
            bg_front[10] = content.Load<Texture2D>("Images/mainmenuscreen/31");
            bg_front[11] = content.Load<Texture2D>("Images/mainmenuscreen/32");
            bg_front[12] = content.Load<Texture2D>("Images/mainmenuscreen/33");
            bg_front[13] = content.Load<Texture2D>("Images/mainmenuscreen/34");
            bg_front[14] = content.Load<Texture2D>("Images/mainmenuscreen/35");
            bg_front[15] = content.Load<Texture2D>("Images/mainmenuscreen/36");
            bg_front[16] = content.Load<Texture2D>("Images/mainmenuscreen/37");
            bg_front[17] = content.Load<Texture2D>("Images/mainmenuscreen/38");
            bg_front[18] = content.Load<Texture2D>("Images/mainmenuscreen/39");
            bg_front[19] = content.Load<Texture2D>("Images/mainmenuscreen/41");
            bg_front[20] = content.Load<Texture2D>("Images/mainmenuscreen/42");
            bg_front[21] = content.Load<Texture2D>("Images/mainmenuscreen/43");
            bg_front[22] = content.Load<Texture2D>("Images/mainmenuscreen/44");
            bg_front[23] = content.Load<Texture2D>("Images/mainmenuscreen/45");
            bg_front[24] = content.Load<Texture2D>("Images/mainmenuscreen/46");
            bg_front[25] = content.Load<Texture2D>("Images/mainmenuscreen/47");
            bg_front[26] = content.Load<Texture2D>("Images/mainmenuscreen/48");
            bg_front[27] = content.Load<Texture2D>("Images/mainmenuscreen/49");
            bg_front[28] = content.Load<Texture2D>("Images/mainmenuscreen/52");
            bg_front[29] = content.Load<Texture2D>("Images/mainmenuscreen/53");
            bg_front[30] = content.Load<Texture2D>("Images/mainmenuscreen/54");
            bg_front[31] = content.Load<Texture2D>("Images/mainmenuscreen/55");
            bg_front[32] = content.Load<Texture2D>("Images/mainmenuscreen/56");
            bg_front[33] = content.Load<Texture2D>("Images/mainmenuscreen/57");
            bg_front[34] = content.Load<Texture2D>("Images/mainmenuscreen/58");
            bg_front[35] = content.Load<Texture2D>("Images/mainmenuscreen/59");

            botones = content.Load<Texture2D>("Images/main-botones");

        }

        /// <summary>
        /// Releases every asset loaded through this screen's content manager, including textures
        /// shared between cells.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Passes false in place of coveredByOtherScreen, so the base class always handles this
        /// screen as uncovered, even with other screens on top of it.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws every layer in order and then advances the animation counters. Calling Draw more
        /// often therefore speeds up both animations.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // The back image is stretched to the whole viewport, whatever the texture's own size.
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // Deferred sorting draws sprites in call order, so later calls land on top: the back
            // image first, then the grid tiles, then the overlays, then the title.
            // NonPremultiplied blending treats texture colors as not premultiplied by alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(mainscreen_tras, fullscreen, Color.White);

            // Row 0 of the grid. A cell in column c and row r sits at x = 2 + sizeBG * c and y = 2
            // + sizeBG * r, and uses bg_pixo[r * 9 + c]. For example, column 8 starts at x = 2 +
            // 1136 = 1138.
            spriteBatch.Draw(bg_pixo[0], new Rectangle(2, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[1], new Rectangle(2 + sizeBG, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[2], new Rectangle(2 + sizeBG * 2, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[3], new Rectangle(2 + sizeBG * 3, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[4], new Rectangle(2 + sizeBG * 4, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[5], new Rectangle(2 + sizeBG * 5, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[6], new Rectangle(2 + sizeBG * 6, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[7], new Rectangle(2 + sizeBG * 7, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[8], new Rectangle(2 + sizeBG * 8, 2, sizeBG, sizeBG), Color.White);

            // Row 0 gets overlays only in columns 5 and 7.
            spriteBatch.Draw(bg_front[0], new Rectangle(2 + sizeBG*5, 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[2], new Rectangle(2 + sizeBG * 7, 2, sizeBG, sizeBG), Color.White);


            // Row 1 uses bg_pixo indices 9 to 17, at y = 2 + 142 = 144.
            spriteBatch.Draw(bg_pixo[9], new Rectangle(2, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[10], new Rectangle(2 + sizeBG, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[11], new Rectangle(2 + sizeBG * 2, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[12], new Rectangle(2 + sizeBG * 3, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[13], new Rectangle(2 + sizeBG * 4, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[14], new Rectangle(2 + sizeBG * 5, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[15], new Rectangle(2 + sizeBG * 6, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[16], new Rectangle(2 + sizeBG * 7, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[17], new Rectangle(2 + sizeBG * 8, 2 + sizeBG, sizeBG, sizeBG), Color.White);

            // The row 1 overlays cover columns 2 through 8, using bg_front indices 3 to 9.
            spriteBatch.Draw(bg_front[3], new Rectangle(2 + sizeBG*2, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[4], new Rectangle(2 + sizeBG * 3, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[5], new Rectangle(2 + sizeBG * 4, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[6], new Rectangle(2 + sizeBG * 5, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[7], new Rectangle(2 + sizeBG * 6, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[8], new Rectangle(2 + sizeBG * 7, 2 + sizeBG, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[9], new Rectangle(2 + sizeBG * 8, 2 + sizeBG, sizeBG, sizeBG), Color.White);

            // Row 2 uses bg_pixo indices 18 to 26.
            spriteBatch.Draw(bg_pixo[18], new Rectangle(2, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[19], new Rectangle(2 + sizeBG, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[20], new Rectangle(2 + sizeBG * 2, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[21], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[22], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[23], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[24], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[25], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[26], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);


            // The row 2 overlays cover all nine columns, using bg_front indices 10 to 18, so none
            // of the random tiles underneath stay uncovered.
            spriteBatch.Draw(bg_front[10], new Rectangle(2, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[11], new Rectangle(2 + sizeBG, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[12], new Rectangle(2 + sizeBG * 2, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[13], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[14], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[15], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[16], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[17], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[18], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 2, sizeBG, sizeBG), Color.White);

            // Row 3 uses bg_pixo indices 27 to 35.
            spriteBatch.Draw(bg_pixo[27], new Rectangle(2, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[28], new Rectangle(2 + sizeBG, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[29], new Rectangle(2 + sizeBG * 2, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[30], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[31], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[32], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[33], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[34], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[35], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);

            // The row 3 overlays also cover all nine columns, using bg_front indices 19 to 27.
            spriteBatch.Draw(bg_front[19], new Rectangle(2, 2 + sizeBG*3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[20], new Rectangle(2 + sizeBG, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[21], new Rectangle(2 + sizeBG*2, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[22], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[23], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[24], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[25], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[26], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[27], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 3, sizeBG, sizeBG), Color.White);

            // Row 4 uses bg_pixo indices 36 to 44, at y = 2 + 142 * 4 = 570.
            spriteBatch.Draw(bg_pixo[36], new Rectangle(2, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[37], new Rectangle(2 + sizeBG, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[38], new Rectangle(2 + sizeBG * 2, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[39], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[40], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[41], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[42], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[43], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_pixo[44], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);

            // The row 4 overlays cover columns 1 through 8, using bg_front indices 28 to 35.
            // Column 0 of this row shows its random tile.
            spriteBatch.Draw(bg_front[28], new Rectangle(2 + sizeBG, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[29], new Rectangle(2 + sizeBG * 2, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[30], new Rectangle(2 + sizeBG * 3, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[31], new Rectangle(2 + sizeBG * 4, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[32], new Rectangle(2 + sizeBG * 5, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[33], new Rectangle(2 + sizeBG * 6, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[34], new Rectangle(2 + sizeBG * 7, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);
            spriteBatch.Draw(bg_front[35], new Rectangle(2 + sizeBG * 8, 2 + sizeBG * 4, sizeBG, sizeBG), Color.White);

            // The title is centered horizontally at its current size, and the full source texture
            // is scaled into that rectangle. Its top edge is title_height / 2, so it moves up as
            // the title shrinks. For example, a 1280-wide viewport and a 600-wide title give x =
            // 640 - 300 = 340.
            spriteBatch.Draw(mainscreen_front, new Rectangle(viewport.Width / 2 - title_width / 2, title_height / 2, title_width, title_height), new Rectangle(0, 0, mainscreen_front.Width, mainscreen_front.Height), Color.White);

            spriteBatch.End();


            // A second batch uses standard alpha blending for the button strip. It starts after
            // the first batch ends, so the buttons draw over the whole backdrop.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(botones, new Vector2(0, 600), Color.White);

            spriteBatch.End();

            // The counter counts 0 through 50, so the grid reshuffles on every 51st draw call.
            if (retraso_update_background < 50)
            {
                retraso_update_background++;
            }
            else
            {
                // A cell changes only when rand.Next(10) returns 7, 8 or 9, which is about 3 cells
                // in 10 per reshuffle. The new pick can be the same texture the cell already had.
                for (int i = 0; i < 45; i++)
                    if (rand.Next(10) > 6)
                        bg_pixo[i] = backgroundTexture[rand.Next(8)];
                retraso_update_background = 0;
            }

            // The counter alternates between 0 and 1, so the title changes size on every second
            // draw call.
            if (retraso_update_title < 1)
                retraso_update_title++;
            else
            {
                // Width and height each move by one pixel per step, so the title's proportions
                // drift slightly as it pulses. The direction flips only after a limit has been
                // passed. With a height of 300 and a minimum of 200, the height shrinks to 199,
                // flips, then grows to 301 before shrinking again.
                if (title_inc_dec == 0)
                {
                    title_width--;
                    title_height--;
                    if (title_width < title_min_width || title_height < title_min_height)
                        title_inc_dec = 1;
                }
                else
                {
                    title_width++;
                    title_height++;
                    // The title turns back when either dimension passes its limit, so the
                    // dimension that reaches its limit first decides the turning point.
                    if (title_width > title_max_width || title_height > title_max_height)
                        title_inc_dec = 0;
                }
                retraso_update_title = 0;
            }

              
        }
    }
}
