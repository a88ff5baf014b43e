using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;

using System.Collections.Generic;

using System.Diagnostics;

namespace Pixo.Engine
{
    /// <summary>
    /// Class that represents all the system of particles aplied to the game
    /// </summary>
    public class ParticleComponent : DrawableGameComponent
    {
        /// <summary>
        /// Attributes
        /// </summary>
        private ContentManager _content;
        private Texture2D texture;
        private string textureName;
        private int nTextureActive;
        private Vector2 origin;
        private List<Particle> particles;
        private Random rand;
        private Stopwatch watch;

        private int numNewParticles;

        private int _length;
        private bool _colorAleatorio;
        private float _size;
        private int _time;

        /// <summary>
        /// This is a class and not a struct, so changing the fields of an item read from the list
        /// in Draw updates the stored particle.
        /// </summary>
        public class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public Color Color;
            public float LifeTime;
            public float Rotation;
            public float Size;
        }

        /// <summary>
        /// Acceso to the attribute that indicates the number of arrive particles
        /// </summary>
        public int CountParticles
        {
            get { return particles.Count; }
        }

        /// <summary>
        /// Access to the attribute that indicates the number of new particles
        /// </summary>
        public int NumParticles
        {
            get { return numNewParticles;  }
            set { numNewParticles = value; }
        }

        /// <summary>
        /// Acces to the attribute that indicateS which texture of particle to draw
        /// </summary>
        public int TextureActive
        {
            get { return nTextureActive; }
            set { nTextureActive = value; }
        }

        /// <summary>
        /// Constructor of ParticleComponent
        /// </summary>
        /// <param name="game">Game associated</param>
        /// <param name="textureParticle">String that indicates the path where the particle is</param>
        /// <param name="numParticles">Number of particles</param>
        public ParticleComponent(Game game, string textureParticle, int numParticles)
            : base(game)
        {
            if (_content == null)
                _content = new ContentManager(game.Services, "Content");

            watch = new Stopwatch();
            rand = new Random();
            particles = new List<Particle>();
            numNewParticles = numParticles;


            textureName = textureParticle;
            texture = _content.Load<Texture2D>(textureName);
            // The origin is the texture centre, with integer division, so the sprite spins about
            // its middle when drawn.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
        }

        protected override void LoadContent()
        {
        }


        /// <summary>
        /// Adds new particles with the settings that belong to the particle texture
        /// </summary>
        public void AddParticleSP(GameTime gameTime, Vector2 position)
        {
            Particle p;

            // A texture name that matches no case keeps the settings from the previous call. If no
            // earlier call set them, _length is 0 and nothing is added.
            switch (textureName)
            {
                case "Textures\\Particles\\brillo":
                    _length = 8;
                    _colorAleatorio = false;
                    _size = 0.8f;
                    _time = 1700;
                    break;

                case "Textures\\Particles\\humo":
                    _length = 20;
                    _colorAleatorio = false;
                    _size = 2f;
                    _time = 1500;
                    break;

                case "Textures\\Particles\\impacto":
                    _length = 3;
                    _colorAleatorio = true;
                    _size = 4f;
                    _time = 500;
                    break;

                case "Textures\\Particles\\magia":
                    _length = 5;
                    _colorAleatorio = false;
                    _size = 1f;
                    _time = 1500;
                    break;
            }


            for (int i = 0; i < _length; i++)
            {
                p = new Particle();
                p.Position = position;

                if(_colorAleatorio)
                    p.Color = new Color((float)rand.NextDouble(), (float)rand.NextDouble(), (float)rand.NextDouble());
                else
                    p.Color = Color.White;

                p.Size = _size;
                p.Rotation = 0;
                // Each component is the difference of two values in [0, 2), so it lies in (-2, 2)
                // and is most often near 0. Draw adds it once per call, so the unit is pixels per
                // drawn frame.
                p.Velocity = new Vector2((float)rand.NextDouble() * 2 - (float)rand.NextDouble() * 2, (float)rand.NextDouble() * 2 - (float)rand.NextDouble() * 2);
                // LifeTime is an absolute expiry time in milliseconds. For example, at 10000 ms
                // with _time 1500 it falls between 10000 and 11500.
                p.LifeTime = (float)gameTime.TotalGameTime.TotalMilliseconds + (float)rand.NextDouble() * _time;


                particles.Add(p);
            }
        }



        /// <summary>
        /// Creates the given amount of new particles
        /// with a random velocity, and direction.
        /// </summary>
        public void AddParticle(GameTime gameTime,int length, Vector2 position, float size, int time, Color color)
        {
            {
                Particle p;
                for (int i = 0; i < length; i++)
                {
                    p = new Particle();
                    p.Position = position;
                    p.Color = color;
                    p.Size = size;
                    p.Rotation = 0;
                    p.Velocity = new Vector2((float)rand.NextDouble() * 2 - (float)rand.NextDouble() * 2, (float)rand.NextDouble() * 2 - (float)rand.NextDouble() * 2);
                    p.LifeTime = (float)gameTime.TotalGameTime.TotalMilliseconds + (float)rand.NextDouble() * time;

                    particles.Add(p);
                }
            }

        }

        /// <summary>
        /// Movement and expiry happen in Draw, so particles advance only while Draw is called.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
           
        }

        /// <summary>
        /// Draws the partciles in the screen
        /// </summary>
        /// <param name="gameTime">Game time</param>
        /// <param name="spriteBatch">Sprite batch in wich draws the particle</param>
        internal void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            watch.Reset();
            watch.Start();
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];

                // A particle is kept up to and including its expiry millisecond.
                if (p.LifeTime < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    particles.RemoveAt(i);
                    // RemoveAt shifts later items down one place, so stepping back makes the loop
                    // check the item that moved into index i.
                    i--;
                }
                else
                {
                    p.Position.X = p.Position.X + p.Velocity.X;
                    p.Position.Y = p.Position.Y + p.Velocity.Y;
                    // Rotation grows by 0.04 radians per Draw call, regardless of how much time
                    // has passed.
                    p.Rotation += 0.04f;

                    spriteBatch.Draw(texture, p.Position, null, p.Color, p.Rotation, origin, p.Size, SpriteEffects.None, 0);
                }
            }
            watch.Stop();
        }
    }
}
