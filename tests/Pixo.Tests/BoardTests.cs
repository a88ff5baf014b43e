/*
 * Checks the board's rules on bare matrices and on boards built by Board, then the computer
 * players, then whole swaps played through Table, a 17 ms frame at a time, with a GameDriver
 * supplying the content. Board and Table share GameData.Instance, with world 0 selected on every
 * read of Witches, and a Table resets that world when it is built. A Table loads its tiles and
 * overlays in its constructor, before any Frames call: the board's first Update, with no game
 * time, is what creates the tiles. The expected cells and kinds come from the base pattern (i +
 * 2j) mod 4, with a few cells overwritten.
 */
using System;
using Microsoft.Xna.Framework;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Xunit;

namespace Pixo.Tests
{
    /// <summary>
    /// The board's rules, and the computer players that rest on them.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// 64 characters give an 8 by 8 board, since the side is the square root of the length, and
        /// '0' marks no picture cell.
        /// </summary>
        private const string NoPicture = "0000000000000000000000000000000000000000000000000000000000000000";

        private static World Witches
        {
            get
            {
                // Selects world 0 on the shared GameData on each read, so every caller gets the
                // same world whatever index was selected before.
                GameData.Instance.IndexWorld = 0;
                return GameData.Instance.GetActualWorld();
            }
        }

        /// <summary>
        /// A board with no line anywhere: kind (i + 2j) mod 4.
        /// </summary>
        private static GameBoardMap Board(string map = NoPicture)
        {
            World world = Witches;
            // The constructor already fills the matrix at random, and that fill is overwritten
            // below; no tiles exist yet, since no world has reached the board through Update.
            var board = new GameBoardMap(596, 146, world.CountObjetos(), map, world.CountPowerUps(),
                                         world.AudioFxSpecialPicrossFileName, world.MediaAudioPathWithContent);
            // Along a row the kind steps by 1, so neighbours differ; down a column it steps by 2,
            // so a column alternates two kinds, e.g. column 0 reads 0, 2, 0, 2, and no three
            // match.
            for (int i = 0; i < 8; i++)
                for (int j = 0; j < 8; j++)
                    board.OriginalMatrix[i, j] = (i + 2 * j) % 4;
            return board;
        }

        private static void AssertNoLine(int[,] m)
        {
            for (int i = 0; i < m.GetLength(0); i++)
                for (int j = 0; j < m.GetLength(1); j++)
                    Assert.False(GameDriver.InLine(m, i, j), "line at " + i + "," + j);
        }

        private static bool MakesLine(int[,] m, Move move)
        {
            // Swaps on a copy so the board under test is left as it was; the two writes exchange
            // the cells as DoMove does.
            var c = (int[,])m.Clone();
            c[move.I, move.J] = m[move.FromI, move.FromJ];
            c[move.FromI, move.FromJ] = m[move.I, move.J];
            // A swap scores if either end lands in a line, so both cells are checked.
            return GameDriver.InLine(c, move.I, move.J) || GameDriver.InLine(c, move.FromI, move.FromJ);
        }

        [Fact]
        public void NearMovementFindsTheTwoNextCellsInEachDirectionInsideTheBoard()
        {
            var m = new int[8, 8];
            for (int i = 0; i < 8; i++) for (int j = 0; j < 8; j++) m[i, j] = -1;
            // Each pair sits so the probed cell is the third in one direction: (3, 3) sees (3, 2)
            // and (3, 1) to the north, (3, 0) sees them to the south.
            m[3, 1] = m[3, 2] = 5;
            m[0, 0] = m[1, 0] = 4;
            m[6, 7] = m[7, 7] = 2;
            Assert.Equal(Movement.North, GameBoardMap.GetNearMovement(5, m, 3, 3));
            Assert.Equal(Movement.South, GameBoardMap.GetNearMovement(5, m, 3, 0));
            Assert.Equal(Movement.East, GameBoardMap.GetNearMovement(4, m, 2, 0));
            Assert.Equal(Movement.West, GameBoardMap.GetNearMovement(2, m, 5, 7));
            // (3, 4) has an empty cell between it and the pair; (1, 0) and (7, 7) have one match
            // inside the board and the second cell off it, which Holds rejects instead of indexing
            // out of range.
            Assert.Equal(Movement.None, GameBoardMap.GetNearMovement(5, m, 3, 4));
            Assert.Equal(Movement.None, GameBoardMap.GetNearMovement(4, m, 1, 0));
            Assert.Equal(Movement.None, GameBoardMap.GetNearMovement(2, m, 7, 7));
        }

        [Fact]
        public void CheckMoveFindsALineEitherWayWithTheTileAtAnEndOrInTheMiddle()
        {
            GameBoardMap board = Board();
            var m = new int[8, 8];
            for (int i = 0; i < 8; i++) for (int j = 0; j < 8; j++) m[i, j] = -1;
            // CheckMove never reads (i, j) itself, only the neighbours against the kind passed in,
            // so the probed cells can stay -1.
            m[1, 4] = m[2, 4] = 7;
            Assert.Equal(new Move(0, 4, 0, 5), board.CheckMove(m, 0, 4, 7, 0, 5));
            Assert.Equal(new Move(3, 4, 3, 3), board.CheckMove(m, 3, 4, 7, 3, 3));
            m[5, 2] = m[5, 4] = 9;
            // (5, 3) lies between (5, 2) and (5, 4), a run of three with the tile in the middle;
            // (5, 5) reaches only (5, 4), a run of two, and (4, 4) only touches (5, 4), so both
            // give empty moves.
            Assert.Equal(new Move(5, 3, 6, 3), board.CheckMove(m, 5, 3, 9, 6, 3));
            Assert.True(board.CheckMove(m, 5, 5, 9, 6, 5).IsEmpty());
            Assert.True(board.CheckMove(m, 4, 4, 9, 4, 5).IsEmpty());
        }

        [Fact]
        public void ANewBoardAndEveryRefillMakeNoLine()
        {
            // The fill draws kinds at random, so the checks repeat to cover many draws.
            for (int n = 0; n < 50; n++)
            {
                AssertNoLine(new GameBoardMap(0, 0, 4, NoPicture, 3, "enchant", "Content\\Audio\\").OriginalMatrix);

                // (2, 3) sits between two pairs of 1 on its row and two pairs of 0 on its column.
                GameBoardMap board = Board();
                for (int i = 0; i < 8; i++) board.OriginalMatrix[i, 3] = i == 2 || i == 5 ? -1 : 1;
                board.OriginalMatrix[2, 2] = board.OriginalMatrix[2, 4] = 0;
                Assert.True(board.EmptyBoxes());
                board.FillMatrixWithoutMoves();
                Assert.False(board.EmptyBoxes());
                // At (2, 3), kind 1 would complete the row and kind 0 the column, since (2, 1) and
                // (2, 5) are 0 on the base board; only 2 and 3 remain.
                Assert.InRange(board.OriginalMatrix[2, 3], 2, 3);
                // (5, 3) has 1 on both sides in its row, and (5, 2) and (5, 4) are 1 in the base
                // pattern too, so 1 is the only kind left out.
                Assert.NotEqual(1, board.OriginalMatrix[5, 3]);
            }
        }

        [Fact]
        public void ThePictureIsReadInBothAlphabetsAndResolvedOnceEveryPictureCellIsUncovered()
        {
            // Index 62 is '-', read as no picture, and index 63 is '1', cell (7, 7), as cells are
            // read row by row.
            var board = new GameBoardMap(0, 0, 4, "1X" + NoPicture.Substring(2, 60) + "-1", 3, "enchant", "Content\\Audio\\");
            Assert.Equal(1, board.PicrossMap[0, 0]);
            Assert.Equal(1, board.PicrossMap[1, 0]);
            Assert.Equal(1, board.PicrossMap[7, 7]);
            Assert.Equal(0, board.PicrossMap[6, 7]);
            Assert.False(board.IsPiccrossResolved());

            board.OriginalMatrix[0, 0] = board.OriginalMatrix[6, 7] = -1;
            // Of the two cleared cells only (0, 0) is a picture cell; the repeat call finds it
            // already uncovered and counts 0.
            Assert.Equal(1, board.UpdatePiccrossMatrix());
            Assert.Equal(0, board.UpdatePiccrossMatrix());
            board.OriginalMatrix[1, 0] = board.OriginalMatrix[7, 7] = -1;
            Assert.Equal(2, board.UpdatePiccrossMatrix());
            Assert.Equal(2, board.GetLastPicrossTilesCleared());
            Assert.True(board.IsPiccrossResolved());

            // With no picture cell at all, the picture counts as resolved at once.
            Assert.True(new GameBoardMap(0, 0, 4, new string('-', 64), 3, "enchant", "Content\\Audio\\").IsPiccrossResolved());
        }

        [Fact]
        public void ComputerPlayersEachChooseAScoringMove()
        {
            // Swaps around (2, 2) line up three of kind 0 away from the picture; swaps into (6, 6)
            // line up four of kind 0 on row 6, whose cells 4 to 6 are the picture. The plain board
            // has no scoring swap at all.
            char[] map = NoPicture.ToCharArray();
            map[6 * 8 + 4] = map[6 * 8 + 5] = map[6 * 8 + 6] = '1';
            GameBoardMap board = Board(new string(map));
            board.OriginalMatrix[1, 2] = 0;
            // Row 6 on the base board reads i mod 4; these writes make it 0, 1, 2, 3, 0, 0, 2, 0,
            // so a 0 moved into (6, 6) from (6, 5), (6, 7) or (7, 6) completes a run.
            board.OriginalMatrix[4, 6] = board.OriginalMatrix[5, 6] = board.OriginalMatrix[7, 6] = 0;
            AssertNoLine(board.OriginalMatrix);
            Witches.Reset();

            foreach (AIPlayer ai in new AIPlayer[] { new AIPlayer(0, 0), new AIScorePlayer(0, 0), new AIPicrossPlayer(0, 0) })
            {
                ai.GameBoard = board;
                Move move = ai.GetBestMove(Witches);
                Assert.True(MakesLine(board.OriginalMatrix, move), ai.GetType().Name + " " + move);
                // Every kind of computer player must aim at (6, 6), not at the cells near (2, 2).
                Assert.Equal(new Point(6, 6), new Point(move.I, move.J));

                ai.GameBoard = Board();
                // Each must then return an empty move rather than some swap.
                Assert.True(ai.GetBestMove(Witches).IsEmpty(), ai.GetType().Name);
            }
        }

        /// <summary>
        /// A board set as PixoGameScreen sets one up, with its player, played a frame at a time.
        /// </summary>
        private sealed class Table
        {
            public readonly GameBoardMap Board;
            public readonly Player Player = new Player();
            private readonly World world = Witches;
            private readonly GameDriver driver;
            private TimeSpan total;

            public Table(GameDriver driver, string map, float zoom = 1.0f)
            {
                this.driver = driver;
                world.Reset();
                Board = Board(map);
                Board.zoom = zoom;
                world.LoadVariables(driver.Game.Content);
                Player.GameBoard = Board;
                // With a null gameTime, this first call only stores the world, loads the kind
                // textures and makes each tile at rest on its cell; Draw also needs the overlays
                // loaded on the next line.
                Board.Update(null, world, driver.Game.Content, Player, null);
                Board.UpdatePicrossMapContent(driver.Game.Content, world);
            }

            public void Swap(Move move)
            {
                Player.GoToMove = move;
                Player.UpdateGameBoardScore = true;
                Player.StartMove(world);
            }

            public void Frames(int count)
            {
                for (int n = 0; n < count; n++)
                {
                    // Elapsed and total time advance together, and the board moves its tiles
                    // before the player reads the result.
                    total += TimeSpan.FromMilliseconds(17);
                    var time = new GameTime(total, TimeSpan.FromMilliseconds(17));
                    Board.Update(time, world, driver.Game.Content, Player, null);
                    Player.Update(time, driver.Game.Content, world, GameData.Instance);
                }
            }
        }

        [Fact]
        public void AScoringSwapClearsScoresAndUncoversThePictureOnce()
        {
            using (var g = new GameDriver())
            {
                // Swapping (2, 0) and (2, 1) lines up kind 0 on (2..4, 0); (3, 0) is the picture.
                var table = new Table(g, "0001" + NoPicture.Substring(4));
                // Row 0 now reads 0, 1, 2, 0, 0, and (2, 1) is (2 + 2) mod 4 = 0, ready to drop
                // into (2, 0).
                table.Board.OriginalMatrix[3, 0] = 0;
                // Run again after the edit so the tile at (3, 0) takes the texture of kind 0.
                table.Board.Update(null, Witches, g.Game.Content, table.Player, null);
                GameObject tile = table.Board.GetGameBoardGameObjectValue(2, 1);
                int score = GameData.Instance.Score;

                table.Swap(new Move(2, 1, 2, 0));
                Assert.False(table.Player.AllowInput);
                table.Frames(60);

                // DoMove swaps the tile objects, not just the kinds, so the tile from (2, 1) now
                // belongs to (2, 0); its x is 596 + 2 × 60 × 1.
                Assert.Same(tile, table.Board.GetGameBoardGameObjectValue(2, 0));
                Assert.Equal(new Vector2(596 + 120, 146), tile.Position);
                Assert.Equal(new[] { -1, -1, -1 }, new[] { table.Board.OriginalMatrix[2, 0], table.Board.OriginalMatrix[3, 0], table.Board.OriginalMatrix[4, 0] });
                Assert.Equal(score + 5 * 3 + 20, GameData.Instance.Score);
                Assert.True(table.Board.IsPiccrossResolved());
                Assert.Equal(1, table.Board.GetLastPicrossTilesCleared());
                Assert.True(table.Player.AllowInput);
                table.Frames(60);
                // The extra frames must leave the score alone, so a swap is scored only once.
                Assert.Equal(score + 5 * 3 + 20, GameData.Instance.Score);
            }
        }

        [Fact]
        public void AFailedSwapSlidesBackOnceAndGivesInputBack()
        {
            using (var g = new GameDriver())
            {
                var table = new Table(g, NoPicture, 0.9f);
                var before = (int[,])table.Board.OriginalMatrix.Clone();
                GameObject tile = table.Board.GetGameBoardGameObjectValue(1, 0);
                Vector2 home = tile.Position;
                // At zoom 0.9 the cell pitch is 60 × 0.9 = 54 pixels.
                Assert.Equal(596 + 54, home.X);

                // After this swap (0, 0) holds 1 and (1, 0) holds 0; neither matches its row or
                // column neighbours, so UpdateScore finds no line.
                table.Swap(new Move(1, 0, 0, 0));
                table.Frames(40);
                // Midway the failed flag is still set and input stays off while the tiles slide
                // back.
                Assert.True(table.Board.MoveFailed);
                Assert.False(table.Player.AllowInput);
                table.Frames(40);

                Assert.False(table.Board.MoveFailed);
                Assert.False(table.Board.ATileIsMoving);
                Assert.True(table.Player.AllowInput);
                // The slide back restores both the kinds and the same tile objects to their cells.
                Assert.Equal(before, table.Board.OriginalMatrix);
                Assert.Same(tile, table.Board.GetGameBoardGameObjectValue(1, 0));
                Assert.Equal(home, tile.Position);
                table.Frames(60);
                Assert.Equal(home, tile.Position);
                Assert.False(tile.IsMoving);
                Assert.True(table.Player.AllowInput);

                // A target off the two-pixel steps, as zoom 0.8 on 48-pixel tiles gives, is
                // reached and the glide ends.
                var glide = new GameObject(null, 0.8f);
                glide.Move(new Vector2(1, 1), Vector2.Zero, 0.8f);
                for (int n = 1; n <= 40; n++)
                    glide.Update(new GameTime(TimeSpan.FromMilliseconds(17 * n), TimeSpan.FromMilliseconds(17)));
                Assert.False(glide.IsMoving);
                // Equality is exact: 48 × 0.8 = 38.4 on each axis, so the glide must land on the
                // target itself, not stop on the step before it.
                Assert.Equal(new Vector2(48 * 0.8f), glide.Position);
            }
        }
    }
}
