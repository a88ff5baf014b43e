/*
 * Checks the rules beneath the screens with the engine's classes used directly: the speed bonus
 * and run-down of the timer, points and power-up thresholds, record entry, the life bar, the
 * power-ups' cleared areas and sound. Tests that need game content or audio build a GameDriver
 * only for that; the others use no game at all. The World test uses the shared GameData singleton
 * and resets its world before and during the checks.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Pixo.Engine;
using Pixo.Engine.GameBoard;
using Pixo.Engine.PowerUps;
using Xunit;

namespace Pixo.Tests
{
    /// <summary>
    /// The rules under the jobs: time, score, records, life, power-ups and sound.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void TheSpeedBonusFollowsTheShareOfTimeUsedAndTimeIsOverOnlyOnceRunDown()
        {
            using (var g = new GameDriver())
            {
                // Built from the running game's Content; the driver exists for that.
                var time = new Tiempo(g.Game.Content, 120000f, "default", 0, 0);
                Assert.Equal(2.0, time.GetMultiplier(0));
                Assert.Equal(2.0, time.GetMultiplier(50));
                // The bonus steps down at 50 and 75 percent: 2.0 up to 50, 1.5 from 51 to 75, 1.0
                // above; -1 also gives 1.0.
                Assert.Equal(1.5, time.GetMultiplier(51));
                Assert.Equal(1.5, time.GetMultiplier(75));
                Assert.Equal(1.0, time.GetMultiplier(76));
                Assert.Equal(1.0, time.GetMultiplier(-1));

                Assert.Equal(0, time.GetPorcentaje());
                time.IncrementaTiempo(10);
                // Adding 10 to a fresh timer still reads 0 percent.
                Assert.Equal(0, time.GetPorcentaje());
                time.encendido = false;
                Assert.False(time.TimeOver());
                time.IncrementaTiempo(-1000);
                time.encendido = true;
                // One second of update after taking 1000 off returns false, yet TimeOver is true
                // and the share reads 100.
                Assert.False(time.UpdateTiempo(new GameTime(System.TimeSpan.FromSeconds(1), System.TimeSpan.Zero)));
                Assert.True(time.TimeOver());
                Assert.Equal(100, time.GetPorcentaje());
            }
        }

        [Fact]
        public void PointsAndPowerUpThresholdsGrowWithTheTilesAndTheLevel()
        {
            World world = GameData.Instance.GetActualWorld();
            world.Reset();
            var score = new Score();
            score.CalculatePoints(3, 4, 2, world);
            // Traced: 4 at 40 each plus 2 at 20 gives 160 + 40 = 200.
            Assert.Equal(40 * 4 + 2 * 20, score.Points);
            score.CalculateAmount();
            score.CalculateAmount();
            // Two CalculateAmount calls bring the amount to 400.
            Assert.Equal(400, score.Amount);

            world.GetPicrossMap(0);
            int threshold = world.GetValueGeneratePowerUp(0);
            // 64 × 31 = 1984, and integer division by 3 gives 661.
            Assert.Equal(64 * 31 / 3, threshold);
            // A power-up comes at each multiple of the threshold (661, 1322) and not one point
            // below.
            Assert.False(world.GeneraPowerUp(threshold - 1, 0));
            Assert.True(world.GeneraPowerUp(threshold, 0));
            Assert.False(world.GeneraPowerUp(threshold * 2 - 1, 0));
            Assert.True(world.GeneraPowerUp(threshold * 2, 0));
            world.Reset();
            // After a reset, 3 leads to the boss fight while 2 does not, and 4 does not start a
            // new world level.
            Assert.True(world.GoToVersus(3));
            Assert.False(world.GoToVersus(2));
            Assert.False(world.GoNewWorldLevel(4));
        }

        [Fact]
        public void PowerUpsClearTheirBlockRowOrColumnInsideTheBoard()
        {
            var matrix = new int[8, 8];
            // Bombs clear up to a 3 by 3 block clipped to the board: 9 in the middle, 4 in corner
            // (0,7), 6 on edge (7,4).
            Assert.Equal(9, new BombPowerUp { Coordenadas = new Vector2(3, 3) }.DoPower(matrix));
            Assert.Equal(4, new BombPowerUp { Coordenadas = new Vector2(0, 7) }.DoPower(matrix));
            Assert.Equal(6, new BombPowerUp { Coordenadas = new Vector2(7, 4) }.DoPower(matrix));
            // Cleared cells hold -1; (4,4) lies in the first bomb's block, (5,5) in none.
            Assert.Equal(-1, matrix[4, 4]);
            Assert.Equal(0, matrix[5, 5]);

            matrix = new int[8, 8];
            Assert.Equal(8, new DestroyRowPowerUp { Coordenadas = new Vector2(2, 5) }.DoPower(matrix));
            Assert.Equal(8, new DestroyColumnPowerUp { Coordenadas = new Vector2(6, 1) }.DoPower(matrix));
            Assert.Equal(-1, matrix[0, 5]);
            Assert.Equal(-1, matrix[6, 0]);
            Assert.Equal(0, matrix[0, 1]);
            // Row 5 and column 6 each clear 8 cells and share (6,5), so 16 - 1 = 15 cells hold -1.
            Assert.Equal(16 - 1, matrix.Cast<int>().Count(c => c == -1));
        }

        [Fact]
        public void OnlyAScoreAboveTheLowestIsARecordAndItTakesTheLowestPlace()
        {
            var data = new ScoreData();
            foreach (int s in new[] { 800, 300, 700, 100, 10000 })
                data.AddScore(new PlayerScore("X", s));
            // Equal to the lowest (100) is not a record; 101 is.
            Assert.False(data.IsRecord(100));
            Assert.True(data.IsRecord(101));

            data.AddScore(new PlayerScore("NEW", 200));
            data.AddScore(new PlayerScore("LOW", 150));
            // 200 takes 100's place; 150 is then below the lowest and is dropped, so the list
            // stays at five.
            Assert.Equal(new[] { 10000, 800, 700, 300, 200 }, data.GetScore().Select(s => s.Score));
            Assert.Equal(5, data.GetScoreCount());
        }

        [Fact]
        public void TheLifeBarDrainsToZeroAndTheBossPoseFollowsBothBars()
        {
            var life = new ContadorVida { vida = 512 };
            life.HerirEnemigo(10);
            // 10 takes 40 off: 512 - 40 = 472; 1000 stops at 0 rather than going below.
            Assert.Equal(472, life.vida);
            life.HerirEnemigo(1000);
            Assert.Equal(0, life.vida);

            Assert.Equal("idle", life.EstadoAnimacion(400, 512));
            Assert.Equal("lose", life.EstadoAnimacion(100, 512));
            Assert.Equal("win", life.EstadoAnimacion(400, 200));
            Assert.Equal("lose", new ContadorVida().EstadoAnimacion(200, 512));
        }

        [Fact]
        public void SoundsAreFoundFromABackslashFolderAndANewSongTakesThePlaceOfThePlayingOne()
        {
            // Sound plays while a game is running, as it does in the game.
            using (new GameDriver())
            {
                // Folders are given with backslashes; a missing sound throws FileNotFoundException
                // when played.
                new Audio("fx", "miss", "Content\\Audio\\").play();
                Assert.Throws<FileNotFoundException>(() => new Audio("fx", "none", "Content\\Audio\\").play());

                var first = new Audio("song", "temperence", "Content\\Audio\\");
                var second = new Audio("song", "eternal", "Content\\Audio\\");
                first.play();
                Assert.Equal("temperence", MediaPlayer.Queue.ActiveSong.Name);
                // The new song replaces the playing one and is set to repeat.
                second.play();
                Assert.Equal("eternal", MediaPlayer.Queue.ActiveSong.Name);
                Assert.True(MediaPlayer.IsRepeating);
                first.stop();
                // Stopping the song no longer playing leaves the current one playing; stopping
                // that one stops the player.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                second.stop();
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            }
        }
    }
}
