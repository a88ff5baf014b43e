/*
 * Supplies a themed world's asset names, puzzle maps and power-up pacing. A subclass Initialize
 * fills the object textures and picrossList by level and sets Tematica, then calls base
 * Initialize. The base builds the theme texture names from Tematica and sets the values, power-ups
 * and timer. LoadVariables or LoadVariablesVersus then loads the audio, textures and fonts into
 * the read-only properties. GetPicrossMap records which map it chose, GetValueGeneratePowerUp
 * sizes and caches a threshold from that map, and Reset clears the cache and counter between
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pixo.Screens.Core;
using Pixo.Screens.Menu;
using Pixo.Screens.Game;
using Pixo.ScreenManager;
using Microsoft.Xna.Framework.Content;
using Pixo.Engine.GameBoard;
using Pixo.Engine.PowerUps;

namespace Pixo.Engine
{
    public abstract class World
    {
        /// <summary>
        /// This is the value before Initialize runs, which replaces it with 120000. getTimerTime
        /// returns whichever value is current.
        /// </summary>
        protected float TimerTime = 3000f;
        protected string TimerTheme = "default";
        
        public float getTimerTime()
        {
            return this.TimerTime;
        }

        public string getTimerTheme()
        {
            return this.TimerTheme;
        }

        /// <summary>
        /// These are folder prefixes. The "WithContent" properties add contentPath, which Audio
        /// needs. The "WithPath" properties leave it out because they are passed to
        /// ContentManager.Load, which resolves them from its own root.
        /// </summary>
        protected string contentPath = "Content\\";
        protected string mediaAudioPath = "Audio\\";
        protected string mediaImagePath = "Images\\";
        protected string mediaTexturePath = "Textures\\";
        protected string mediaFontPath = "Fonts\\";
        protected string mediaParticlePath = "Textures\\Particles\\";
        protected string blank = "blank";
        protected string audioFileName = "temperence";
        protected string audioFxClearFileName = "clear_4";
        protected string audioFxMissFileName = "miss";
        protected string audioFxSpecialFileName = "sound98";
        protected string audioFxSpecialPicrossFileName = "enchant";
        protected string backgroundTextureString = "world01";
        protected string tableroTextureString = "tablero_vampiros";
        protected string scoreTextureString = "score_vampiros";
        protected string movilTextureString = "movil_brujas";
        protected string fontString = "GameFont";
        protected string scoreFontString = "font";
        protected string levelFontString = "Moire42";
        protected string floatScoreFontString = "ChunkFive";
        protected string fichaTexture = "blank";
        protected string cursorTexture = "marble_cursor";
        protected string cursorAniTexture = "marble_cursor_ani";
        protected string particleStarsTexture = "magia";
        protected string timerTexture = "timer";

        /// <summary>
        /// Initialize fills these arrays. Subclasses fill Objetos and ObjetosRotos, and the base
        /// fills the rest. PowerUps[i] pairs with PowerUpsInterface[i] by index.
        /// </summary>
        protected string[] Objetos;
        protected int[] ObjetosValor;
        protected string[] ObjetosRotos;
        protected string[] PicrossTexture;
        protected string[] PowerUps;
        protected Type[] PowerUpsInterface;
        /// <summary>
        /// This caches ValorMedioFichas, and 0 means not yet computed.
        /// </summary>
        protected int valorMedioFichas;
        
        protected int picrossValue = 20;

        protected string tematica;
        protected string dubTematica;

        public bool CreateRandomPicross
        {
            get;
            set;
        }

        public string Tematica
        {
            get { return tematica; }
            set { tematica = value; }
        }

        public string DubTematica
        {
            get { return dubTematica; }
            set { dubTematica = value; }
        }

        protected string versusBackgroundTextureString = "versus_brujas";

        /// <summary>
        /// Eight rows of eight characters that subclasses join into one 64-character boss map.
        /// </summary>
        protected string[] bossPicrossMap = {"--------", "--------", "--------", "--------", "--------",
                                            "--------", "--------", "--------"};

        /// <summary>
        /// The key is the level and the value holds that level's candidate maps as flat strings.
        /// GetPicrossMap picks one of them.
        /// </summary>
        protected Dictionary<int, string[]> picrossList = new Dictionary<int, string[]>();

        /// <summary>
        /// valueGeneratePowerUp is the cached power-up threshold, with 0 meaning uncomputed.
        /// powerUpCount is the multiple of that threshold the next power-up needs.
        /// </summary>
        protected int valueGeneratePowerUp;
        protected int powerUpCount = 1;

        /// <summary>
        /// This is the position in picrossList[level] of the map GetPicrossMap chose last.
        /// GetValueGeneratePowerUp reads it back.
        /// </summary>
        protected int actualPicrossIndex;

        public int  PicrossValue
        { 
            get{
                return picrossValue;
            }
            set{
                this.picrossValue = value;
            }
        }

        public int ValorMedioFichas
        {
            get
            {
                // The average is an integer. With {5,10,15,40,50,50,50}, the sum 220 divided by 7
                // gives 31. An average of 0 is recomputed on every read, and an empty array throws
                // DivideByZeroException.
                if (this.valorMedioFichas == 0)
                    this.valorMedioFichas = ObjetosValor.Sum() / ObjetosValor.Length;

                return this.valorMedioFichas;
            }
        }

        public virtual string AudioFxSpecialPicrossFileName
        {
            get { return audioFxSpecialPicrossFileName; }
        }

        public virtual string MediaParticlePath
        {
            get { return mediaParticlePath; }
        }

        public virtual string MediaParticlePathWithContent
        {
            get { return contentPath + mediaParticlePath; } 
        }

        public virtual string ParticleStarsTexture
        {
            get { return particleStarsTexture; }
        }

        public virtual string ParticleStarsTextureWithPath
        {
            get { return MediaParticlePath + particleStarsTexture; }
        }

        public virtual string TimerTexture
        {
            get { return timerTexture; }
        }

        public virtual string TimerTextureWithPath
        {
            get { return MediaImagePath + timerTexture; }
        }

        public virtual string CursorAniTexture
        {
            get { return cursorAniTexture; }
        }

        public virtual string CursorAniTextureWithPath
        {
            get { return MediaTexturePath + cursorAniTexture; }
        }

        public virtual string CursorTexture
        {
            get { return cursorTexture; }
        }

        public virtual string CursorTextureWithPath
        {
            get { return MediaTexturePath + cursorTexture; }
        }

        public virtual string FichaTexture
        {
            get { return fichaTexture; }
        }

        public virtual string FichaTextureWithPath
        {
            get { return MediaTexturePath + fichaTexture; }
        }

        public virtual string AudioFileName
        {
            get { return audioFileName; }
        }

        public virtual string ContentPath
        {
            get { return contentPath; }
        }

        public virtual string MediaAudioPathWithContent
        {
            get { return contentPath + mediaAudioPath; }
        }

        public virtual string MediaAudioPath
        {
            get { return mediaAudioPath; }
        }

        public virtual string AudioFxClearFileName
        {
            get { return audioFxClearFileName; }
        }

        public virtual string AudioFxMissFileName
        {
            get { return audioFxMissFileName; }
        }

        public virtual string MediaImagePathWithContent
        {
            get { return contentPath + mediaImagePath; }
        }

        public virtual string MediaImagePath
        {
            get { return mediaImagePath; }
        }

        public virtual string BackgroundTextureString
        {
            get { return backgroundTextureString; }
        }

        public virtual string TableroTextureString
        {
            get { return tableroTextureString; }
        }

        public virtual string BackgroundTextureWithPath
        {
            get { return MediaImagePath + backgroundTextureString; }
        }

        public virtual string TableroTextureWithPath
        {
            get { return MediaImagePath + tableroTextureString; }
        }

        public virtual string ScoreTextureWithPath
        {
            get { return MediaImagePath + scoreTextureString; }
        }

        public virtual string MovilTextureWithPath
        {
            get { return MediaImagePath + movilTextureString; }
        }

        public virtual string VersusBackgroundTextureString
        {
            get { return versusBackgroundTextureString; }
        }

        public virtual string VersusBackgroundTextureWithPath
        {
            get { return MediaImagePath + versusBackgroundTextureString; }
        }

        public virtual string MediaTexturePathWithContent
        {
            get { return contentPath + mediaTexturePath; }
        }

        public virtual string MediaTexturePath
        {
            get { return mediaTexturePath; }
        }

        public virtual string MediaFontPathWithContent
        {
            get { return contentPath + mediaFontPath; }
        }

        public virtual string MediaFontPath
        {
            get { return mediaFontPath; }
        }

        public virtual string FontString
        {
            get { return fontString; }
        }

        public virtual string FontWithPath
        {
            get { return MediaFontPath + fontString; }
        }

        public virtual string ScoreFontString
        {
            get { return scoreFontString; }
        }

        public virtual string ScoreFontWithPath
        {
            get { return MediaFontPath + scoreFontString; }
        }

        public virtual string LevelFontString
        {
            get { return levelFontString; }
        }

        public virtual string LevelFontWithPath
        {
            get { return MediaFontPath + levelFontString; }
        }

        public virtual string FloatScoreFontString
        {
            get { return floatScoreFontString; }
        }

        public virtual string FloatScoreFontWithPath
        {
            get { return MediaFontPath + floatScoreFontString; }
        }

        public virtual string Blank
        {
            get { return blank; }
        }

        public virtual string BlankWithPath
        {
            // This reads the mediaTexturePath field directly, so an override of MediaTexturePath
            // does not change the path.
            get { return mediaTexturePath + blank; }
        }

        public virtual void Reset()
        {
            // Both must be cleared before a new level starts. Otherwise GetValueGeneratePowerUp
            // keeps the earlier level's threshold and the counter keeps its higher multiple.
            valueGeneratePowerUp = 0;
            this.powerUpCount = 1;
        }

        public virtual void Initialize()
        {
            // There are always seven values, however many Objetos a subclass defines, and
            // ValorMedioFichas averages all seven.
            ObjetosValor = new int[7] { 5, 10, 15, 40, 50, 50, 50 };

            PicrossTexture = new string[3] { "Textures\\Piccross\\blank", "Textures\\Piccross\\special", "Textures\\Piccross\\specialFound" };
            // Both arrays use the same order: bomb with BombPowerUp, flash with
            // DestroyColumnPowerUp, line with DestroyRowPowerUp.
            PowerUps = new string[3] { "Textures\\PowerUp\\special_bomb", "Textures\\PowerUp\\special_flash", "Textures\\PowerUp\\special_line" };
            PowerUpsInterface = new Type[3] { typeof(Pixo.Engine.PowerUps.BombPowerUp), typeof(Pixo.Engine.PowerUps.DestroyColumnPowerUp), typeof(Pixo.Engine.PowerUps.DestroyRowPowerUp) };

            contentPath = "Content\\";
            mediaAudioPath = "Audio\\";
            mediaImagePath = "Images\\";
            mediaTexturePath = "Textures\\";
            mediaFontPath = "Fonts\\";
            mediaParticlePath = "Textures\\Particles\\";
            blank = "blank";

            // Tematica must be set before this runs. For example, "brujas" gives "world_brujas"
            // and "tablero_brujas", while a null Tematica gives just "world_".
            backgroundTextureString = "world_" + Tematica;
            tableroTextureString = "tablero_" + Tematica;
            scoreTextureString = "score_" + Tematica;
            movilTextureString = "movil_" + Tematica;

            versusBackgroundTextureString = "versus_" + Tematica;

            fontString = "GameFont";
            scoreFontString = "font";
            levelFontString = "Moire42";
            // This replaces the field initializer, so after Initialize the floating score font is
            // this one rather than the initial value.
            floatScoreFontString = "ShowcardGothic36b";
            fichaTexture = "blank";
            cursorTexture = "marble_cursor";
            cursorAniTexture = "marble_cursor_ani";

            // This replaces the 3000 default that getTimerTime would otherwise return.
            this.TimerTime = 120000f;
        }

        public virtual int CountObjetos()
        {
            return this.Objetos.Length;
        }

        public virtual int CountPowerUps()
        {
            return this.PowerUps.Length;
        }

        public virtual string GetPicrossMap(int level)
        {
            // The seed is the current millisecond (0–999), so two calls in the same millisecond
            // get the same choice.
            Random rnd = new Random(DateTime.Now.Millisecond);

            if (!CreateRandomPicross)
            {
                // If level has no entry this throws KeyNotFoundException. The chosen index is kept
                // for GetValueGeneratePowerUp.
                this.actualPicrossIndex = rnd.Next(picrossList[level].Length);

                return picrossList[level][this.actualPicrossIndex];
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                // This builds 64 characters, each '0' or '1'. actualPicrossIndex is not changed on
                // this path, so the threshold is still measured from the stored map list.
                for (int i = 0; i < 64;i++ )
                {
                    sb.Append(rnd.Next(2));
                }

                return sb.ToString();
            }
        }

        public virtual string GetObjetoByIndex(int index)
        {
            return this.Objetos[index];
        }

        public virtual int GetObjetoValorByIndex(int index)
        {
            return this.ObjetosValor[index];
        }

        public virtual string GetPowerUpByIndex(int index)
        {
            return this.PowerUps[index];
        }

        public virtual Type GetPowerUpTypeByIndex(int index)
        {
            return this.PowerUpsInterface[index];
        }

        public virtual string GetPiccrossTextureByIndex(int index)
        {
            return this.PicrossTexture[index];
        }

        public virtual bool GoNewWorldLevel(int level)
        {
            // This is true while level is below the number of entries. With levels 0–3 defined,
            // level 3 gives true and level 4 gives false.
            return picrossList.Count > level;
        }

        public virtual bool GoToVersus(int level)
        {
            // Only levels above 2 go to versus. In the worlds shown, that is level 3, the boss
            // map.
            return level > 2;
        }

        public virtual bool GeneraPowerUp(int puntosAcumulados, int level)
        {
          
            // Thresholds grow linearly: with V = 661, power-ups come at 661, 1322 and 1983 points.
            // Each call grants at most one, so jumping past several thresholds yields them over
            // later calls.
            if (puntosAcumulados >= (GetValueGeneratePowerUp(level) * this.powerUpCount))
            {
                this.powerUpCount++;
                return true;
            }
  
            return false;
        }

        public int GetValueGeneratePowerUp(int level)
        {
            if (this.valueGeneratePowerUp == 0)
            {
                // This is the side length of a square map: 64 characters give 8.
                var size = (int)Math.Sqrt(picrossList[level][this.actualPicrossIndex].Length);

                // For level 0 with average 31: 8² × 1 × 31 / 3 = 661.33, cut to 661. The result
                // stays cached until Reset, even if a different level is passed.
                this.valueGeneratePowerUp = (int)(Math.Pow(size, 2) * (level+1) * this.ValorMedioFichas / 3d);
            }

            return this.valueGeneratePowerUp;
        }

        public void LoadVariables(ContentManager content)
        {
            // Audio is given the path with the content folder, unlike the textures and fonts
            // below, which ContentManager loads from its root.
            this.Cancion = new Audio("song", AudioFileName, this.MediaAudioPathWithContent);
            this.FxClear = new Audio("fx", AudioFxClearFileName, this.MediaAudioPathWithContent);
            this.FxSpecial = new Audio("fx", this.AudioFxSpecialPicrossFileName, this.MediaAudioPathWithContent);
            this.FxMiss = new Audio("fx", AudioFxMissFileName, this.MediaAudioPathWithContent);

            this.BackgroundTexture = content.Load<Texture2D>(this.BackgroundTextureWithPath);
            this.TableroTexture = content.Load<Texture2D>(this.TableroTextureWithPath);
            this.ScoreTexture = content.Load<Texture2D>(this.ScoreTextureWithPath);
            this.MovilTexture = content.Load<Texture2D>(this.MovilTextureWithPath);
            // This uses the same asset name as MovilTexture. ContentManager returns its cached
            // asset for a repeated name, so both properties hold the same texture.
            this.MovilTexture2 = content.Load<Texture2D>(this.MovilTextureWithPath);

            this.Font = content.Load<SpriteFont>(this.FontWithPath);
            this.ScoreFont = content.Load<SpriteFont>(this.ScoreFontWithPath);
            this.LevelFont = content.Load<SpriteFont>(this.LevelFontWithPath);
            this.FloatScoreFont = content.Load<SpriteFont>(this.FloatScoreFontWithPath);

            this.Ficha = new GameObject(content.Load<Texture2D>(FichaTextureWithPath), 1f);
        }

        public Microsoft.Xna.Framework.Graphics.Texture2D ScoreTexture { get; private set; }
        public Microsoft.Xna.Framework.Graphics.Texture2D MovilTexture { get; private set; }
        public Microsoft.Xna.Framework.Graphics.Texture2D MovilTexture2 { get; private set; }

        /// <summary>
        /// This matches LoadVariables except for the background, which comes from the versus
        /// texture.
        /// </summary>
        public void LoadVariablesVersus(ContentManager content)
        {
            this.Cancion = new Audio("song", AudioFileName, this.MediaAudioPathWithContent);
            this.FxClear = new Audio("fx", AudioFxClearFileName, this.MediaAudioPathWithContent);
            this.FxSpecial = new Audio("fx", this.AudioFxSpecialPicrossFileName, this.MediaAudioPathWithContent);
            this.FxMiss = new Audio("fx", AudioFxMissFileName, this.MediaAudioPathWithContent);


            this.BackgroundTexture = content.Load<Texture2D>(this.VersusBackgroundTextureWithPath);
            this.TableroTexture = content.Load<Texture2D>(this.TableroTextureWithPath);
            this.ScoreTexture = content.Load<Texture2D>(this.ScoreTextureWithPath);
            this.MovilTexture = content.Load<Texture2D>(this.MovilTextureWithPath);
            this.MovilTexture2 = content.Load<Texture2D>(this.MovilTextureWithPath);

            this.Font = content.Load<SpriteFont>(this.FontWithPath);
            this.ScoreFont = content.Load<SpriteFont>(this.ScoreFontWithPath);
            this.LevelFont = content.Load<SpriteFont>(this.LevelFontWithPath);
            this.FloatScoreFont = content.Load<SpriteFont>(this.FloatScoreFontWithPath);

            this.Ficha = new GameObject(content.Load<Texture2D>(FichaTextureWithPath), 1f);
        }

        public Pixo.Engine.Audio FxSpecial { get; private set; }

        public Pixo.Engine.Audio FxClear { get; private set; }

        public Pixo.Engine.Audio FxMiss { get; private set; }

        public Pixo.Engine.Audio Cancion { get; private set; }

        public Pixo.Engine.GameBoard.GameObject Ficha { get; private set; }

        public Microsoft.Xna.Framework.Graphics.SpriteFont FloatScoreFont { get; private set; }

        public Microsoft.Xna.Framework.Graphics.SpriteFont LevelFont { get; private set; }

        public Microsoft.Xna.Framework.Graphics.SpriteFont ScoreFont { get; private set; }

        public Microsoft.Xna.Framework.Graphics.SpriteFont Font { get; private set; }

        public Microsoft.Xna.Framework.Graphics.Texture2D BackgroundTexture { get; private set; }

        public Microsoft.Xna.Framework.Graphics.Texture2D TableroTexture { get; private set; }

        /// <summary>
        /// Each call wraps the cursor texture in a new GameObject, so callers get separate cursors
        /// that share one texture.
        /// </summary>
        public Pixo.Engine.GameBoard.GameObject NewCursor(ContentManager content)
        {
            return new GameObject(content.Load<Texture2D>(this.CursorTextureWithPath), 1f);
        }
    }
   
}
