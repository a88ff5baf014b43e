/*
 * Runs a sprite-sheet animation as a game component. LoadContent cuts the loaded sheet into a grid
 * of equal frames. Update steps through that grid row by row whenever the current frame's delay
 * has passed, and Draw renders the current cell centred on Position. Play, Pause and Stop only
 * change the frame indices and the paused flag that Update reads, and nothing advances until Play
 * is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Pixo.Engine
{
    public class AnimationComponent : DrawableGameComponent
    {
        public Vector2 Position;
        public bool Loop;
        /// <summary>
        /// Delay in milliseconds per frame; LoadContent copies it into every grid cell, so changing
        /// it afterwards does not alter the loaded grid.
        /// </summary>
        public int FrameDelay;

        SpriteBatch spriteBatch;
        Texture2D texture;
        string texturePath;
        int width;
        int height;
        int[][] frameInfo;
        int frameX;
        int frameY;
        System.TimeSpan lastGameTime;
        bool paused;

        /// <summary>
        /// When false, the Draw override does nothing, and drawing is left to the overload that
        /// takes a caller's SpriteBatch.
        /// </summary>
        public bool UseDraw = true;

        public AnimationComponent(Game game, string textureName, int frameWidth, int frameHeight)
            : base(game)
        {
            paused = true;
            FrameDelay = 120;

            width = frameWidth;
            height = frameHeight;

            texturePath = textureName;
        }

        public void Play()
        {
            // Restarts at the first frame only when paused, so Play after Pause or Stop begins
            // again at frame zero, while Play during playback keeps the current frame.
            if (paused)
            {
                frameX = frameY = 0;
            }

            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Stop()
        {
            frameX = frameY = 0;
            paused = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            texture = Game.Content.Load<Texture2D>(texturePath);

            // Integer division drops partial frames: a 100x70 sheet with 32x32 frames gives 2 rows
            // and 3 columns.
            int rows = texture.Height / height;
            int columns = texture.Width / width;

            frameInfo = new int[rows][];

            for (int i = 0; i < rows; i++)
            {
                frameInfo[i] = new int[columns];

                for (int j = 0; j < columns; j++)
                {
                    // fill row with delay times
                    frameInfo[i][j] = FrameDelay;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {

            if (!paused)
            {
                // get delay for current frame
                int frameDelay = frameInfo[frameY][frameX];

                // roll animation to the next frame
                if ((gameTime.TotalGameTime - lastGameTime).TotalMilliseconds > frameDelay)
                {


                    // next frame
                    if (++frameX >= frameInfo[frameY].Length)
                    {
                        // At the end of the last row, a non-looping animation pauses and undoes
                        // the increment, so it rests on its final frame; otherwise it moves to the
                        // next row, wrapping to row zero. With 3 columns and 2 rows the order is
                        // (0,0),(1,0),(2,0),(0,1),(1,1),(2,1), then it stays there or returns to
                        // (0,0).
                        if (frameY + 1 == frameInfo.Length && !Loop)
                        {
                            paused = true;
                            frameX--;
                        }
                        else
                        {
                            frameY = ++frameY % frameInfo.Length;
                            frameX = 0;
                        }
                    }

                    // save last gameTime
                    lastGameTime = gameTime.TotalGameTime;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // puts texture in middle of position
            if (UseDraw == true)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                // Subtracting half the frame size centres the frame on Position; the source
                // rectangle picks the cell at column frameX and row frameY.
                spriteBatch.Draw(texture, new Vector2(Position.X - width / 2, Position.Y - height / 2), new Rectangle(frameX * width, frameY * height, width, height), Color.White);
                spriteBatch.End();
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch mSpriteBatch)
        {
            mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            mSpriteBatch.Draw(texture, new Vector2(Position.X - width / 2, Position.Y - height / 2), new Rectangle(frameX * width, frameY * height, width, height), Color.White);
            mSpriteBatch.End();
        }
    }
}
