/*
 * Keeps a sprite's screen position and slides it toward a pixel target that Move sets from a grid
 * cell. Each Update takes at most one capped step, and only once 16 ms of game time have passed
 * since the last step. The constructor chooses the tile size from the zoom it gets, and Move uses
 * that size to turn cell coordinates into pixels. IsMoving is the shared flag between the two
 * methods: Move sets it and Update clears it on arrival. Draw renders the sprite around its Center
 * origin at the caller's scale times the object's own zoom.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pixo.Engine.GameBoard
{
    /// <summary>
    /// Board tile or cursor sprite that glides toward a target cell in steps of at most Velocidad
    /// pixels, at most one step per FrameRate milliseconds.
    /// </summary>
    public class GameObject
    {
        #region Fields
        /// <summary>
        /// Move sets this and Update clears it once both axes reach the target, so callers can poll
        /// it to know whether a glide is still running.
        /// </summary>
        public bool IsMoving ;
        public float Rotation { get; private set; }
        private const int FrameRate = 16;
        private const int Velocidad = 2;
        /// <summary>
        /// Game time of the last step taken. It starts at zero, so the first Update after a Move
        /// steps at once if total game time is already 16 ms or more.
        /// </summary>
        TimeSpan _lastTime;
        public Vector2 PositionCursor { get; set;}
        public Vector2 Center { get; set; }
        public Texture2D Sprite { get; set; }
        public Vector2 Position { set; get; }
        public Microsoft.Xna.Framework.Color ColorNuevo { get; set; }
        public int TamañoAnchoFicha { set; get; }
        public int TamañoAltoFicha { set; get; }
        public Vector2 Coordenadas { set; get; }
        public String NombreTextura { set; get; }
        #endregion
        public float zoom = 1.0f;
        #region Initialization
        /// <summary>
        /// Pixel target of the current glide, in screen coordinates, written only by Move.
        /// </summary>
        Vector2 _positionFinal = Vector2.Zero;
        public GameObject()
        {
        }

        /// <summary>
        /// The tile size is 60x60 only when fichaZoom is exactly 1; any other value gives 48x48.
        /// Center is half the sprite size in integer division, so a 61-pixel-wide sprite gets
        /// Center.X = 30.
        /// </summary>
        public GameObject(Texture2D loadedTexture, float fichaZoom)
        {
            Rotation = 0;
            Position = new Vector2(0, 0);
            PositionCursor = new Vector2(0, 0);
            Sprite = loadedTexture;
            IsMoving = false;
            zoom = fichaZoom;


            if (Sprite != null)
            {
                Center = new Vector2(
                    Sprite.Width / 2,
                    Sprite.Height / 2
                );
            }
            else
                Center = Vector2.Zero;

            if (fichaZoom == 1)
            {
                TamañoAnchoFicha = 60;
                TamañoAltoFicha = 60;
            }
            else
            {
                TamañoAnchoFicha = 48;
                TamañoAltoFicha = 48;
            }

        #endregion
        }

        /// <summary>
        /// Uses the zoom argument, not the zoom field. Example: cell (3,2), 60-pixel tiles, zoom 1
        /// and board origin (596,146) give a target of (776,266).
        /// </summary>
        public void Move(Vector2 final, Vector2 posicionTablero, float zoom)
        {
            _positionFinal.X = final.X * TamañoAnchoFicha * zoom + posicionTablero.X;
            _positionFinal.Y = final.Y * TamañoAltoFicha * zoom + posicionTablero.Y;
            IsMoving = true;
        }

        public void Update(GameTime gameTime)
        {
            if (IsMoving)
            {
                // Each step moves Velocidad pixels per axis, or less to land on the target.
                if ((gameTime.TotalGameTime - _lastTime).TotalMilliseconds >= FrameRate)
                {
                    _lastTime = gameTime.TotalGameTime;
                    // X and Y are stepped separately in the same tick, so a diagonal target moves
                    // both axes at once. Example: X = 100 and target 103 gives 102, then 103 on
                    // the next tick.
                    if (Position.X != _positionFinal.X)
                    {
                        if (Position.X < _positionFinal.X)
                            Position = new Vector2(Math.Min(Position.X + Velocidad, _positionFinal.X), Position.Y);
                        else
                            Position =  new Vector2(Math.Max(Position.X - Velocidad, _positionFinal.X), Position.Y);
                    }

                    if (Position.Y != _positionFinal.Y)
                    {
                        if (Position.Y < _positionFinal.Y)
                            Position = new Vector2(Position.X, Math.Min(Position.Y + Velocidad, _positionFinal.Y));
                        else
                            Position = new Vector2(Position.X, Math.Max(Position.Y - Velocidad, _positionFinal.Y));
                    }

                    // Exact equality is reached because each step is clamped to the target with
                    // Math.Min or Math.Max.
                    if (Position.X == _positionFinal.X && Position.Y == _positionFinal.Y)
                        IsMoving = false;
                    
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, float scale)
        {
            // A null Sprite draws nothing. Because the origin is Center, Position marks where the
            // sprite's centre lands.
            if (Sprite != null)
                spriteBatch.Draw(Sprite, Position, null, Color.White, Rotation,
                                 Center, scale * zoom, SpriteEffects.None, 0f);
        }
    }
}
