/*
 * Drives a computer-controlled player on a tile-swapping board. On a timer it picks a swap, walks
 * its cursor one cell at a time to the swap's start tile, and then hands the swap to the base
 * Player's StartMove. To choose, Solve copies GameBoard.OriginalMatrix into MatrixTest and uses
 * FindMoves to collect the neighbour swaps GameBoard.CheckMove accepts at every cell.
 * GetTestClearMatrix rates each swap by simulating it and its clears and tallying cleared tiles
 * per value into TilesCleared for Score.TestCalculatePoints. Solve leaves its picks in
 * ChoosenMovesInternal, which GetBestMove and the protected GetBestScoreMove, GetBestPicrossMove
 * and GetNearPicrossMove read afterwards, so Solve must run first.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Pixo.Engine.GameBoard;

namespace Pixo.Engine.Players
{
    public class AIPlayer : Player, IAIPlayer
    {
        /// <summary>
        /// Maps a tile value to how many tiles of that value the last simulated swap cleared.
        /// GetTestClearMatrix only adds to it and never empties it, so whoever reads it must clear
        /// it before the next simulation.
        /// </summary>
        protected readonly Dictionary<int, int> TilesCleared = new Dictionary<int, int>();
        /// <summary>
        /// Holds one list for each board cell at which Solve already had a best swap. Each list
        /// holds the single running best Move at that point of the scan.
        /// </summary>
        protected List<List<Move>> ChoosenMovesInternal;
        /// <summary>
        /// Scratch copy of the board that FindMoves swaps in place. Solve reclones it from
        /// OriginalMatrix, so no trial swap touches the real board.
        /// </summary>
        protected int[,] MatrixTest;

        #region Get/Set

        /// <summary>
        /// Gets and sets the maximum wait time until the AI will executes a movement decision.
        /// </summary>
        /// <value>
        /// A integer value.
        /// </value>
        public int WaitTotal { get; set; }

        /// <summary>
        /// Gets and sets a timer that will be used to control the maximum wait time until the AI will executes a 
        /// movement decision.
        /// </summary>
        /// <value>
        /// A integer value.
        /// </value>
        public int WaitTimer { get; set; }

        public bool StartTheMove { get; set; } //determina se a Ai vai começar a avalicao de score

        /// <summary>
        /// While true, StartMove returns at once: the timer does not advance and the cursor does
        /// not move.
        /// </summary>
        public bool IsPaused { get; set; }

        #endregion

        /// <summary>
        /// Constructs a new AI player
        /// </summary>
        /// <param name="waitTotal">The time to wait before executes a movement decision</param>
        /// <param name="waitTimer">The waiting timer</param>
        public AIPlayer(int waitTotal, int waitTimer)
        {
            WaitTotal = waitTotal;
            WaitTimer = waitTimer;
            // True so that the first action of StartMove runs GetBestMove before it tries to move
            // the cursor.
            StartTheMove = true;
            ChoosenMovesInternal = new List<List<Move>>();
            IsPaused = false;
        }
        
        /// <summary>
        /// Constructs a new AI player
        /// </summary>
        protected AIPlayer()
        {
            
        }
        
        /// <summary>
        /// Starts the player movement.
        /// </summary>
        /// <param name="world">The game World object</param>
        public override void StartMove(World world)
        {
            if (!IsPaused)
            {
                bool canMove = false;

                // Acts on one call in every WaitTotal + 1. With WaitTotal 3 and WaitTimer 0, three
                // calls raise the timer to 3, and the fourth acts and resets it to 0.
                if (WaitTimer == WaitTotal)
                {
                    // The target is chosen once and kept while the cursor walks to it over several
                    // actions. It is chosen again only after a swap has been started below.
                    if (StartTheMove)
                    {
                        // GetBestMove is virtual, so an overriding subclass decides which swap the
                        // cursor heads for.
                        GoToMove = GetBestMove(world);
                        StartTheMove = false;
                    }
                    if (!GoToMove.IsEmpty())
                    {
                        // AIMoveToCoord moves the cursor at most one cell toward the swap's From
                        // cell and reports whether the cursor now sits on it.
                        canMove = AIMoveToCoord(GoToMove.FromI, GoToMove.FromJ);
                    }
                    WaitTimer = 0;
                }
                else
                {
                    WaitTimer += 1;
                }

                // Runs in the same call in which the cursor reaches the From cell.
                // UpdateGameBoardScore must be set here because base.StartMove performs GoToMove
                // only when that flag is true, and it clears the flag again.
                if (canMove)
                {
                    UpdateGameBoardScore = true;
                    base.StartMove(world);
                    // Asks for a fresh GetBestMove at the next action, now that the chosen swap
                    // has been handed to the board.
                    StartTheMove = true;
                }
            }
            
        }

        /// <summary>
        /// Decides what is the best move the player can execute
        /// </summary>
        public virtual Move GetBestMove(World world)
        {
            Solve(world); // Faz e calcula as pontuações

            // bestMove carries over from cell to cell in Solve, so the last list holds the best
            // move of the whole board. No list means no swap scores: an empty move.
            return ChoosenMovesInternal.Count > 0 ? ChoosenMovesInternal[ChoosenMovesInternal.Count - 1][0] : new Move();
        }

        /// <summary>
        /// Explores each gameboard tile to find a movement
        /// </summary>
        public virtual void Solve(World world)
        {
            // Drops the picks of any earlier Solve, so ChoosenMovesInternal describes only the
            // current OriginalMatrix.
            ChoosenMovesInternal.Clear();
            MatrixTest = GameBoard.OriginalMatrix.Clone() as int[,];

            var movesTemp = new List<Move>();
            Move bestMove = new Move();
            // bestScore starts at 0, and only a strictly greater score replaces bestMove. So swaps
            // scoring 0 or less are never chosen, and on a tie the first swap found is kept.
            int bestScore = 0;

            //percore todo o grid olhando os tiles a sua volta gerando uma Move()
            for (var i = 0; i < MatrixTest.GetLength(0); i++)
            {
                for (var j = 0; j < MatrixTest.GetLength(1); j++)
                {
                    movesTemp = new List<Move>();
                    var possiblesMoves = FindMoves(i, j);
                    int points;

                    foreach (Move move in possiblesMoves)
                    {
                        // The board this returns is not used here; only the per-value counts it
                        // leaves in TilesCleared matter.
                        GetTestClearMatrix(move);
                        foreach (var tile in TilesCleared)
                        {
                            // Each tile value cleared by the swap is scored on its own, with 0 as
                            // the third argument. A swap clearing 3 tiles of value 1 and 4 of
                            // value 2 is judged by the better of its two scores, not their sum.
                            points = Score.TestCalculatePoints(tile.Key, tile.Value, 0, world);

                            if (points > bestScore)
                            {
                                bestMove = move;
                                bestScore = points;
                            }
                        }
                        // Emptied after each swap so that counts from one trial never add to the
                        // next.
                        TilesCleared.Clear();
                    }

                    // bestMove is not reset per cell. Once any swap has scored above 0, this cell
                    // and every later one add a list holding the best swap so far, even when the
                    // cell itself had no candidate.
                    if (!bestMove.IsEmpty())
                    {
                        movesTemp.Add(bestMove);
                    }

                    if (movesTemp.Count > 0)
                    {
                        ChoosenMovesInternal.Add(movesTemp);
                    }
                    // Restores the scratch board so the next cell's FindMoves starts from the real
                    // layout.
                    MatrixTest = GameBoard.OriginalMatrix.Clone() as int[,];
                }
            }
        }

        /// <summary>
        /// Tries the cell's left, right, upper and lower neighbours in that order, skipping those
        /// off the board. It returns the Moves GameBoard.CheckMove reports for them, so a corner
        /// cell tries only two neighbours.
        /// </summary>
        private List<Move> FindMoves(int i, int j)
        {
            Move move;
            Move revertMove;
            var list = new List<Move>();
            // Read before any swap, so CheckMove gets the value that stood at (i, j) even though
            // the trial swap has moved it into the neighbour's cell.
            var current = MatrixTest[i, j];
            //verifica o da esquerda
            if (j - 1 >= 0)
            {
                revertMove = new Move(i, j - 1, i, j);
                // The trial swap is made on MatrixTest so that CheckMove sees the board as it
                // would be after the swap.
                DoMoveTest(revertMove);
                move = GameBoard.CheckMove(MatrixTest, i, j - 1, current, i, j);
                revertMove.Revert();
                DoMoveTest(revertMove);
                // Only a non-empty Move from CheckMove is kept, so a rejected neighbour adds
                // nothing.
                if (!move.IsEmpty()) list.Add(move);
            }
            //verifica o da direita
            if (j + 1 < MatrixTest.GetLength(1))
            {
                revertMove = new Move(i, j + 1, i, j);
                DoMoveTest(revertMove);
                move = GameBoard.CheckMove(MatrixTest, i, j + 1, current, i, j);
                revertMove.Revert();
                DoMoveTest(revertMove);
                if (!move.IsEmpty()) list.Add(move);
            }
            //verifica o de cima
            if (i - 1 >= 0)
            {
                revertMove = new Move(i - 1, j, i, j);
                DoMoveTest(revertMove);
                move = GameBoard.CheckMove(MatrixTest, i - 1, j, current, i, j);
                revertMove.Revert();
                DoMoveTest(revertMove);
                if (!move.IsEmpty()) list.Add(move);
            }
            //verifica o de baixo
            if (i + 1 < MatrixTest.GetLength(0))
            {
                revertMove = new Move(i + 1, j, i, j);
                DoMoveTest(revertMove);
                move = GameBoard.CheckMove(MatrixTest, i + 1, j, current, i, j);
                revertMove.Revert();
                DoMoveTest(revertMove);
                if (!move.IsEmpty()) list.Add(move);
            }
            return list;
        }

        /// <summary>
        /// Executes the teste tile movement.
        /// </summary>
        ///<param name="move">The move description</param>
        private void DoMoveTest(Move move)
        {
            // Exchanges the values at (FromI, FromJ) and (I, J), so values 5 and 7 become 7 and 5.
            // A second call with the same two cells restores them.
            var temp = MatrixTest[move.FromI, move.FromJ];
            MatrixTest[move.FromI, move.FromJ] = MatrixTest[move.I, move.J];
            MatrixTest[move.I, move.J] = temp;
        }

        private bool UpdateMatrixTest()
        {
            bool cleared = false;
            var clone = MatrixTest.Clone() as int[,];
            if(clone == null) return false;
            for (var i = 0; i < clone.GetLength(0); i++)
            {
                for (var j = 0; j < clone.GetLength(1); j++)
                {
                    var current = clone[i, j];
                    if (current != -1)
                    {
                        Movement move = GameBoardMap.GetNearMovement(current, MatrixTest, i, j);
                        if (move == Movement.North)
                        {
                            MatrixTest[i, j - 1] = MatrixTest[i, j - 2] = MatrixTest[i, j] = -1;

                            for (var p = j - 3; p >= 0; p--)
                            {
                                if (current != clone[i, p]) break;
                                MatrixTest[i, p] = -1;
                            }
                            cleared = true;
                        }
                        if (move == Movement.South)
                        {
                            MatrixTest[i, j + 1] = MatrixTest[i, j + 2] = MatrixTest[i, j] = -1;

                            for (var p = j + 3; p < MatrixTest.GetLength(1); p++)
                            {
                                if (current != clone[i, p]) break;
                                MatrixTest[i, p] = -1;
                            }
                            cleared = true;
                        }
                        if (move == Movement.East)
                        {
                            MatrixTest[i - 1, j] = MatrixTest[i - 2, j] = MatrixTest[i, j] = -1;

                            for (var p = i - 2; p >= 0; p--)
                            {
                                if (current != clone[p, j]) break;
                                MatrixTest[p, j] = -1;
                            }
                            cleared = true;
                        }
                        if (move == Movement.West)
                        {
                            MatrixTest[i + 1, j] = MatrixTest[i + 2, j] = MatrixTest[i, j] = -1;

                            for (var p = i + 3; p < clone.GetLength(0); p++)
                            {
                                if (current != clone[p, j]) break;
                                MatrixTest[p, j] = -1;
                            }
                            cleared = true;
                        }
                    }
                }
            }
            return cleared;
        }

        /// <summary>
        /// Moves the cursor of the AI player towards the choosen tile.
        /// </summary>
        /// <param name="toI">The I - coord</param>
        /// <param name="toJ">The J - coord</param>
        /// <returns>The boolean value if the AI cursor already reached the choosen tile</returns>
        public virtual bool AIMoveToCoord(int toI, int toJ)
        {
            // Takes one step per call and closes the CursorX gap to toI before it touches CursorY.
            // From (2, 5) toward (4, 3), the calls reach (3, 5), (4, 5) and (4, 4), and return
            // true on reaching (4, 3).
            if (CursorX > toI)
            {
                if (CursorX - 1 >= 0)
                {
                    CursorX -= 1;
                    GameObject obj = GameBoard.GetGameBoardGameObjectValue(CursorX, CursorY);

                    // Only the X pixel position comes from the tile under the new cursor cell, and
                    // the Y pixel is kept. The cursor object and its animation are moved together
                    // so they stay aligned.
                    Cursor.PositionCursor = new Vector2(obj.Position.X, Cursor.PositionCursor.Y);
                    CursorAni.Position = new Vector2(obj.Position.X, Cursor.PositionCursor.Y);
                    CursorAni.Play();
                }
            }
            else if (CursorX < toI)
            {
                // Steps are bounded by GetBoardWidth for X and GetBoardHeight for Y. A step that
                // would leave the board is skipped, and the call returns false.
                if (CursorX + 1 < GameBoard.GetBoardWidth())
                {
                    CursorX += 1;
                    GameObject obj = GameBoard.GetGameBoardGameObjectValue(CursorX, CursorY);
                    Cursor.PositionCursor = new Vector2(obj.Position.X, Cursor.PositionCursor.Y);
                    CursorAni.Position = new Vector2(obj.Position.X, Cursor.PositionCursor.Y);
                    CursorAni.Play();
                }
            }
            else if (CursorY > toJ)
            {
                if (CursorY - 1 >= 0)
                {
                    CursorY -= 1;
                    GameObject obj = GameBoard.GetGameBoardGameObjectValue(CursorX, CursorY);
                    Cursor.PositionCursor = new Vector2(Cursor.PositionCursor.X, obj.Position.Y);
                    CursorAni.Position = new Vector2(Cursor.PositionCursor.X, obj.Position.Y);
                    CursorAni.Play();
                }
            }
            else if (CursorY < toJ)
            {
                if (CursorY + 1 < GameBoard.GetBoardHeight())
                {
                    CursorY += 1;
                    GameObject obj = GameBoard.GetGameBoardGameObjectValue(CursorX, CursorY);
                    Cursor.PositionCursor = new Vector2(Cursor.PositionCursor.X, obj.Position.Y);
                    CursorAni.Position = new Vector2(Cursor.PositionCursor.X, obj.Position.Y);
                    CursorAni.Play();
                }
            }

            // Also true when the cursor already stood on the target, so no step is needed before
            // the swap starts.
            return toI == CursorX && toJ == CursorY;
        }

        /// <summary>
        /// Returns a copy of the next possible matrix after a move
        /// </summary>
        ///<param name="move">The movement</param>
        public virtual int[,] GetTestClearMatrix(Move move)
        {
            // Starts from OriginalMatrix, not MatrixTest, so whatever trial swaps left in
            // MatrixTest does not affect the simulation.
            var clone = GameBoard.OriginalMatrix.Clone() as int[,];
            if(clone == null)return null;
            var temp = clone[move.FromI, move.FromJ];
            clone[move.FromI, move.FromJ] = clone[move.I, move.J];
            clone[move.I, move.J] = temp;

            // clone keeps the swapped board for the run checks below, while clone2 receives the -1
            // marks. GetNearMovement is given clone2, so it sees the clears made earlier in this
            // scan.
            var clone2 = clone.Clone() as int[,];
            
            for (var i = 0; i < clone.GetLength(0); i++)
            {
                for (var j = 0; j < clone.GetLength(1); j++)
                {
                    var current = clone[i, j];
                    // Cells that are already -1 in the swapped board are skipped.
                    if (current != -1)
                    {
                        Movement move2 = GameBoardMap.GetNearMovement(current, clone2, i, j);
                        // A North result clears (i, j) and the two cells before it along j, and
                        // counts 3 tiles of this value. The loop then extends the clear below j -
                        // 3 while clone still holds the same value. With value 2 from j = 3 down
                        // to j = 0, TilesCleared[2] grows by 4.
                        if (move2 == Movement.North)
                        {
                            clone2[i, j - 1] = clone2[i, j - 2] = clone2[i, j] = -1;
                            AddTilesCleared(current, 3);
                            for (var p = j - 3; p >= 0; p--)
                            {
                                if (current != clone[i, p]) break;
                                clone2[i, p] = -1;
                                AddTilesCleared(current, 1);
                            }
                        }
                        if (move2 == Movement.South)
                        {
                            clone2[i, j + 1] = clone2[i, j + 2] = clone2[i, j] = -1;
                            AddTilesCleared(current, 3);
                            for (var p = j + 3; p < clone2.GetLength(1); p++)
                            {
                                if (current != clone[i, p]) break;
                                clone2[i, p] = -1;
                                AddTilesCleared(current, 1);
                            }
                        }
                        // East and West clear along i in the same way, before and after the cell
                        // respectively.
                        if (move2 == Movement.East)
                        {
                            clone2[i - 1, j] = clone2[i - 2, j] = clone2[i, j] = -1;
                            AddTilesCleared(current, 3);
                            for (var p = i - 3; p >= 0; p--)
                            {
                                if (current != clone[p, j]) break;
                                clone2[p, j] = -1;
                                AddTilesCleared(current, 1);
                            }
                        }
                        if (move2 == Movement.West)
                        {
                            clone2[i + 1, j] = clone2[i + 2, j] = clone2[i, j] = -1;
                            AddTilesCleared(current, 3);
                            for (var p = i + 3; p < clone.GetLength(0); p++)
                            {
                                if (current != clone2[p, j]) break;
                                clone2[p, j] = -1;
                                AddTilesCleared(current, 1);
                            }
                        }
                    }
                }
            }
            // Returned for the picross checks; the cleared counts stay in TilesCleared until the
            // caller empties it.
            return clone2;
        }

        /// <summary>
        /// Adds value to the count kept for key, creating the entry on first use. Adding 3 and then
        /// 1 for key 2 leaves 4.
        /// </summary>
        private void AddTilesCleared(int key, int value)
        {
            if (TilesCleared.ContainsKey(key))
            {
                TilesCleared[key] += value;
            }
            else
            {
                TilesCleared.Add(key, value);
            }
        }

        /// <summary>
        /// Check how many tiles will be cleared and that are part of the picross image.
        /// </summary>
        /// <param name="matrix">The near movement matrix</param>
        /// <returns>The amount of tiles that will be cleared with this move.</returns>
        protected virtual int VerifyPiccrossMatrix(int[,] matrix, Move move)
        {
            int result = 0;
            var SaveMatrix = matrix.Clone() as int[,];
            if(SaveMatrix == null)return 0;
            for (var i = 0; i < SaveMatrix.GetLength(0); i++)
            {
                for (var j = 0; j < SaveMatrix.GetLength(1); j++)
                {
                    var current = SaveMatrix[i, j];
                    // Counts every -1 cell that PicrossMap marks with 1, including cells that were
                    // already -1 before the swap. Three -1 cells of which two lie on picross cells
                    // give 2. Because PicrossMap is indexed with matrix's own bounds, matrix must
                    // not be larger than PicrossMap.
                    if (current == -1 && (GameBoard.PicrossMap[i, j] == 1))
                    {
                        result ++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Decides what is the best move the player can execute, considering the current moves and the bonus.
        /// </summary>
        protected virtual Move GetBestScoreMove(World world)
        {
            // Returns an empty Move when no evaluation scores above 0, since score starts at 0 and
            // must be beaten strictly.
            Move move = new Move();
            int score = 0;
            int[,] tempMatrix;

            // Reads ChoosenMovesInternal as Solve left it, so Solve has to run first. The same
            // Move can sit in many lists and is then scored once per list.
            foreach (var list in ChoosenMovesInternal)
            {
                foreach (var verifyMove in list)
                {
                    tempMatrix = GetTestClearMatrix(verifyMove);
                    foreach (var tile in TilesCleared)
                    {
                        // Unlike Solve, this passes the picross count of the resulting board as
                        // the third argument. The winner can therefore differ from the move Solve
                        // ranked highest.
                        var result = Score.TestCalculatePoints(tile.Key, tile.Value, VerifyPiccrossMatrix(tempMatrix, verifyMove), world);

                        if (result > score)
                        {
                            move = verifyMove;
                            score = result;
                        }
                    }
                    // Emptied after each move so that counts do not carry into the next
                    // evaluation.
                    TilesCleared.Clear();
                }
            }
            return move;
        }

        /// <summary>
        /// Decides what is the best move the player can execute, considering only the picross image.
        /// </summary>
        protected virtual Move GetBestPicrossMove(World world)
        {
            Move move = new Move();
            int score = 0;
            int[,] tempMatrix;
            int result;

            foreach (var list in ChoosenMovesInternal)
            {
                foreach (var verifyMove in list)
                {
                    tempMatrix = GetTestClearMatrix(verifyMove);
                    // Ranks swaps only by how many picross cells end up at -1, without calling
                    // Score.
                    result = VerifyPiccrossMatrix(tempMatrix, verifyMove);

                    if (result > score)
                    {
                        move = verifyMove;
                        score = result;
                    }
                }
            }
            // With no swap above 0, the caller gets a Move explicitly marked empty.
            if (score == 0)
            {
                move.SetEmpty();
            }
            return move;
        }

        /// <summary>
        /// Decides what is the best move the player can execute, considering the tiles close to the picross image.
        /// </summary>
        protected virtual Move GetNearPicrossMove(World world)
        {
            Move move = new Move();
            int score = 0;
            int[,] tempMatrix;
            int result;

            foreach (var list in ChoosenMovesInternal)
            {
                foreach (var verifyMove in list)
                {
                    tempMatrix = GetTestClearMatrix(verifyMove);
                    // Ranks swaps by how many picross cells border the cleared cells, so this can
                    // choose a swap that clears nothing on the image itself.
                    result = GetNearPiccrossMatrix(tempMatrix, verifyMove);

                    if (result > score)
                    {
                        move = verifyMove;
                        score = result;
                    }
                }
            }
            if (score == 0)
            {
                move.SetEmpty();
            }
            return move;
        }

        /// <summary>
        /// Check how many tiles are close to tile needing to be cleared
        /// </summary>
        /// <param name="matrix">The near movement matrix</param>
        /// <returns>The amount of tiles that are close to tile needing to be cleared with this move.</returns>
        protected virtual int GetNearPiccrossMatrix(int[,] matrix, Move move)
        {
            int result = 0;
            var clone = matrix.Clone() as int[,];
            if (clone == null) return 0;
            for (var i = 0; i < clone.GetLength(0); i++)
            {
                for (var j = 0; j < clone.GetLength(1); j++)
                {
                    var current = clone[i, j];
                    // Each -1 cell adds one for each of its up to four orthogonal neighbours that
                    // PicrossMap marks with 1, so a picross cell next to two cleared cells is
                    // counted twice. A -1 cell at (1, 1) with PicrossMap 1 at (0, 1) and (1, 2)
                    // adds 2.
                    if (current == -1)
                    {
                        // Neighbour bounds are checked against PicrossMap while the scan runs over
                        // matrix's own size, so matrix must not be larger than PicrossMap.
                        if (i + 1 < GameBoard.PicrossMap.GetLength(0))
                        {
                            if (GameBoard.PicrossMap[i + 1, j] == 1)
                            {
                                result ++;
                            }
                        }
                        if (i - 1 >= 0)
                        {
                            if (GameBoard.PicrossMap[i - 1, j] == 1)
                            {
                                result ++;
                            }
                        }
                        if (j + 1 < GameBoard.PicrossMap.GetLength(1))
                        {
                            if (GameBoard.PicrossMap[i, j + 1] == 1)
                            {
                                result ++;
                            }
                        }
                        if (j - 1 >= 0)
                        {
                            if (GameBoard.PicrossMap[i, j - 1] == 1)
                            {
                                result ++;
                            }
                        }
                    }
                }
            }
            return result;
        }

    }
}
