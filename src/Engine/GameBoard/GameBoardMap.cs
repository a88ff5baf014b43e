using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Pixo.Engine.Players;

namespace Pixo.Engine.GameBoard
{
    /// <summary>
    /// The square board a player plays on. OriginalMatrix[i, j], with i the column and j the row,
    /// holds an object kind (0 to CountObjetos-1), a power-up kind (CountObjetos onwards) or -1 for
    /// a cleared cell. PicrossMap marks with 1 the cells of the hidden picture, which are uncovered
    /// when the tile on them clears.
    /// </summary>
    public class GameBoardMap
    {
        private static readonly Random Rnd = new Random();

        public float zoom = 1.0f;

        private readonly Vector2 position;
        private readonly int countObjetos;
        private readonly int countPowerUps;
        private readonly bool[,] picrossFound;
        private readonly Audio fxSpecialPicross;
        private readonly GameObject[,] tiles;
        private Texture2D[] kindTextures;
        private Texture2D[] picrossTextures;
        private World world;
        private int lastPicrossTilesCleared;
        private bool moveFailed;

        public int[,] OriginalMatrix { get; private set; }

        public int[,] PicrossMap { get; private set; }

        /// <summary>
        /// True from DoMove until the swap is settled: scored by UpdateScore, or, for a swap that
        /// made no line, slid back and MoveFailed cleared.
        /// </summary>
        public bool ATileIsMoving { get; private set; }

        public bool MoveFailed
        {
            get { return moveFailed; }
            set
            {
                moveFailed = value;
                if (!value)
                    ATileIsMoving = false;
            }
        }

        /// <summary>
        /// (x, y) is the pixel position of cell (0, 0); the side is the square root of the map's
        /// length, a character a cell, row by row ('1' or 'X' for a picture cell).
        /// </summary>
        public GameBoardMap(float x, float y, int countObjetos, string picrossMap, int countPowerUps,
                            string audioFxSpecialPicrossFileName, string mediaAudioPathWithContent)
        {
            position = new Vector2(x, y);
            this.countObjetos = countObjetos;
            this.countPowerUps = countPowerUps;
            fxSpecialPicross = new Audio("fx", audioFxSpecialPicrossFileName, mediaAudioPathWithContent);

            int size = (int)Math.Sqrt(picrossMap.Length);
            OriginalMatrix = new int[size, size];
            PicrossMap = new int[size, size];
            picrossFound = new bool[size, size];
            tiles = new GameObject[size, size];

            for (int j = 0; j < size; j++)
            {
                for (int i = 0; i < size; i++)
                {
                    char c = picrossMap[j * size + i];
                    PicrossMap[i, j] = c == '1' || c == 'X' ? 1 : 0;
                    OriginalMatrix[i, j] = -1;
                }
            }

            FillMatrixWithoutMoves();
        }

        #region Rules

        /// <summary>
        /// The direction in which the two next cells of (i, j) hold current, checked North, South,
        /// East, West.
        /// </summary>
        public static Movement GetNearMovement(int current, int[,] matrix, int i, int j)
        {
            if (Holds(matrix, i, j - 1, current) && Holds(matrix, i, j - 2, current))
                return Movement.North;
            if (Holds(matrix, i, j + 1, current) && Holds(matrix, i, j + 2, current))
                return Movement.South;
            if (Holds(matrix, i - 1, j, current) && Holds(matrix, i - 2, j, current))
                return Movement.East;
            if (Holds(matrix, i + 1, j, current) && Holds(matrix, i + 2, j, current))
                return Movement.West;
            return Movement.None;
        }

        private static bool Holds(int[,] matrix, int i, int j, int value)
        {
            return i >= 0 && j >= 0 && i < matrix.GetLength(0) && j < matrix.GetLength(1) && matrix[i, j] == value;
        }

        /// <summary>
        /// The length of the run of current through (i, j) along (di, dj), (i, j) included.
        /// </summary>
        private static int Run(int[,] matrix, int i, int j, int di, int dj, int current)
        {
            int n = 1;
            for (int k = 1; Holds(matrix, i + k * di, j + k * dj, current); k++) n++;
            for (int k = 1; Holds(matrix, i - k * di, j - k * dj, current); k++) n++;
            return n;
        }

        private static bool InLine(int[,] matrix, int i, int j, int current)
        {
            return Run(matrix, i, j, 1, 0, current) >= 3 || Run(matrix, i, j, 0, 1, current) >= 3;
        }

        /// <summary>
        /// current has been swapped into (i, j) from (fromI, fromJ): the move, when it makes a line
        /// of three or more through (i, j), otherwise an empty move.
        /// </summary>
        public Move CheckMove(int[,] matrix, int i, int j, int current, int fromI, int fromJ)
        {
            return InLine(matrix, i, j, current) ? new Move(i, j, fromI, fromJ) : new Move();
        }

        public bool EmptyBoxes()
        {
            foreach (int cell in OriginalMatrix)
                if (cell == -1) return true;
            return false;
        }

        /// <summary>
        /// Fills each cleared cell with an object kind that makes no line where one can be found.
        /// </summary>
        public void FillMatrixWithoutMoves()
        {
            for (int i = 0; i < GetBoardWidth(); i++)
            {
                for (int j = 0; j < GetBoardHeight(); j++)
                {
                    if (OriginalMatrix[i, j] != -1) continue;

                    var kinds = new List<int>();
                    for (int k = 0; k < countObjetos; k++)
                        if (!InLine(OriginalMatrix, i, j, k)) kinds.Add(k);

                    OriginalMatrix[i, j] = kinds.Count > 0 ? kinds[Rnd.Next(kinds.Count)] : Rnd.Next(countObjetos);
                    SyncTile(i, j);
                }
            }
        }

        /// <summary>
        /// Uncovers each picture cell whose tile is cleared; returns how many it newly uncovered.
        /// </summary>
        public int UpdatePiccrossMatrix()
        {
            int count = 0;
            for (int i = 0; i < GetBoardWidth(); i++)
            {
                for (int j = 0; j < GetBoardHeight(); j++)
                {
                    if (PicrossMap[i, j] == 1 && !picrossFound[i, j] && OriginalMatrix[i, j] == -1)
                    {
                        picrossFound[i, j] = true;
                        count++;
                    }
                }
            }
            lastPicrossTilesCleared = count;
            return count;
        }

        public int GetLastPicrossTilesCleared()
        {
            return lastPicrossTilesCleared;
        }

        public bool IsPiccrossResolved()
        {
            for (int i = 0; i < GetBoardWidth(); i++)
                for (int j = 0; j < GetBoardHeight(); j++)
                    if (PicrossMap[i, j] == 1 && !picrossFound[i, j]) return false;
            return true;
        }

        /// <summary>
        /// Swaps the cells of (FromI, FromJ) and (I, J); both tiles glide to their new cells.
        /// </summary>
        public void DoMove(Move move)
        {
            int kind = OriginalMatrix[move.FromI, move.FromJ];
            OriginalMatrix[move.FromI, move.FromJ] = OriginalMatrix[move.I, move.J];
            OriginalMatrix[move.I, move.J] = kind;

            GameObject tile = tiles[move.FromI, move.FromJ];
            tiles[move.FromI, move.FromJ] = tiles[move.I, move.J];
            tiles[move.I, move.J] = tile;

            GlideTo(move.FromI, move.FromJ);
            GlideTo(move.I, move.J);
            ATileIsMoving = true;
        }

        private void GlideTo(int i, int j)
        {
            if (tiles[i, j] == null) return;
            tiles[i, j].Coordenadas = new Vector2(i, j);
            tiles[i, j].Move(new Vector2(i, j), position, zoom);
        }

        /// <summary>
        /// True when neither tile of the move is still gliding.
        /// </summary>
        public bool MoveTransitionStopped(Move move)
        {
            return !IsGliding(move.FromI, move.FromJ) && !IsGliding(move.I, move.J);
        }

        private bool IsGliding(int i, int j)
        {
            return i >= 0 && j >= 0 && i < GetBoardWidth() && j < GetBoardHeight() && tiles[i, j] != null && tiles[i, j].IsMoving;
        }

        /// <summary>
        /// Settles a swap: every line of three or more clears and scores, kind by kind, and the
        /// picture cells under it are uncovered. A swap that made no line fails and slides back.
        /// </summary>
        public void UpdateScore(Player player, World world, GameTime gameTime, ContentManager content,
                                ParticleComponent particles, GameData gameData)
        {
            ATileIsMoving = false;

            var cleared = new Dictionary<int, int>();
            var picture = new Dictionary<int, int>();
            var line = new List<Point>();
            for (int i = 0; i < GetBoardWidth(); i++)
            {
                for (int j = 0; j < GetBoardHeight(); j++)
                {
                    int kind = OriginalMatrix[i, j];
                    if (kind == -1 || !InLine(OriginalMatrix, i, j, kind)) continue;

                    line.Add(new Point(i, j));
                    cleared[kind] = (cleared.ContainsKey(kind) ? cleared[kind] : 0) + 1;
                    int uncovered = PicrossMap[i, j] == 1 && !picrossFound[i, j] ? 1 : 0;
                    picture[kind] = (picture.ContainsKey(kind) ? picture[kind] : 0) + uncovered;
                }
            }

            if (line.Count == 0)
            {
                MoveFailed = true;
                world.FxMiss.play();
                return;
            }

            foreach (Point cell in line)
            {
                OriginalMatrix[cell.X, cell.Y] = -1;
                if (particles != null && gameTime != null)
                    particles.AddParticleSP(gameTime, CellPosition(tiles[cell.X, cell.Y], cell.X, cell.Y));
            }

            if (UpdatePiccrossMatrix() > 0)
                fxSpecialPicross.play();
            world.FxClear.play();

            foreach (var kind in cleared)
            {
                player.Score.CalculatePoints(kind.Key, kind.Value, picture[kind.Key], world);
                player.SumScoreToGameData(gameData, world);
            }
        }

        /// <summary>
        /// Turns a random tile into one of the world's power-ups.
        /// </summary>
        public void GeneratePowerUp()
        {
            var cells = new List<Point>();
            for (int i = 0; i < GetBoardWidth(); i++)
                for (int j = 0; j < GetBoardHeight(); j++)
                    if (OriginalMatrix[i, j] != -1 && OriginalMatrix[i, j] < countObjetos) cells.Add(new Point(i, j));

            if (cells.Count == 0) return;

            Point cell = cells[Rnd.Next(cells.Count)];
            OriginalMatrix[cell.X, cell.Y] = countObjetos + Rnd.Next(countPowerUps);
            SyncTile(cell.X, cell.Y);
        }

        /// <summary>
        /// After a power-up fired, its cell goes back to a plain, cleared tile.
        /// </summary>
        public void ClearPowerUp(int i, int j, ContentManager content, World world)
        {
            OriginalMatrix[i, j] = -1;
            SyncTile(i, j);
        }

        #endregion

        #region Tiles

        public GameObject GetGameBoardGameObjectValue(int i, int j)
        {
            return tiles[i, j];
        }

        public int GetBoardWidth()
        {
            return OriginalMatrix.GetLength(0);
        }

        public int GetBoardHeight()
        {
            return OriginalMatrix.GetLength(1);
        }

        /// <summary>
        /// Where GameObject.Move sends a tile for cell (i, j), so that a tile at rest stops there.
        /// </summary>
        private Vector2 CellPosition(GameObject tile, int i, int j)
        {
            return new Vector2(i * tile.TamañoAnchoFicha * zoom + position.X, j * tile.TamañoAltoFicha * zoom + position.Y);
        }

        /// <summary>
        /// Makes the tile of (i, j) the type and texture of its cell's kind: a plain GameObject for
        /// an object or a cleared cell, the world's power-up type for a power-up.
        /// </summary>
        private void SyncTile(int i, int j)
        {
            if (world == null) return;

            int kind = OriginalMatrix[i, j];
            bool isPowerUp = kind >= countObjetos;
            Type type = isPowerUp ? world.GetPowerUpTypeByIndex(kind - countObjetos) : typeof(GameObject);
            GameObject tile = tiles[i, j];

            if (tile == null || tile.GetType() != type)
            {
                GameObject newTile = (GameObject)Activator.CreateInstance(type);
                newTile.TamañoAnchoFicha = 60;
                newTile.TamañoAltoFicha = 60;
                newTile.Position = CellPosition(newTile, i, j);
                tiles[i, j] = tile = newTile;
            }

            tile.Coordenadas = new Vector2(i, j);
            if (kind != -1 && tile.Sprite != kindTextures[kind])
            {
                tile.Sprite = kindTextures[kind];
                tile.Center = new Vector2(tile.Sprite.Width / 2, tile.Sprite.Height / 2);
            }
        }

        /// <summary>
        /// The first call makes the tiles; every call with a gameTime moves them.
        /// </summary>
        public void Update(GameTime gameTime, World world, ContentManager content, Player player, ParticleComponent particles)
        {
            if (kindTextures == null)
            {
                this.world = world;
                kindTextures = new Texture2D[countObjetos + countPowerUps];
                for (int k = 0; k < countObjetos; k++)
                    kindTextures[k] = content.Load<Texture2D>(world.GetObjetoByIndex(k));
                for (int k = 0; k < countPowerUps; k++)
                    kindTextures[countObjetos + k] = content.Load<Texture2D>(world.GetPowerUpByIndex(k));
            }

            for (int i = 0; i < GetBoardWidth(); i++)
            {
                for (int j = 0; j < GetBoardHeight(); j++)
                {
                    SyncTile(i, j);
                    if (gameTime != null) tiles[i, j].Update(gameTime);
                }
            }
        }

        public void UpdatePicrossMapContent(ContentManager content, World world)
        {
            picrossTextures = new Texture2D[3];
            for (int k = 0; k < 3; k++)
                picrossTextures[k] = content.Load<Texture2D>(world.GetPiccrossTextureByIndex(k));
        }

        /// <summary>
        /// Draws the tiles at zoom, each cell with its overlay: plain, picture hidden, picture
        /// uncovered.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int cursorX, int cursorY)
        {
            for (int i = 0; i < GetBoardWidth(); i++)
            {
                for (int j = 0; j < GetBoardHeight(); j++)
                {
                    GameObject tile = tiles[i, j];
                    if (OriginalMatrix[i, j] != -1) tile.Draw(spriteBatch, zoom);

                    Texture2D overlay = picrossTextures[PicrossMap[i, j] == 0 ? 0 : picrossFound[i, j] ? 2 : 1];
                    spriteBatch.Draw(overlay, CellPosition(tile, i, j), null, Color.White, 0,
                                     new Vector2(overlay.Width / 2, overlay.Height / 2), zoom, SpriteEffects.None, 0);
                }
            }
        }

        #endregion
    }
}
