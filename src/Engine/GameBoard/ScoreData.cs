/*
 * Keeps a five-slot high-score table and moves it to and from the save device as XML. Load reads
 * the stored table. If no file exists yet, it writes a table seeded with five default entries and
 * then reads that back. Save writes the current instance. A slot whose Score is 0 counts as empty:
 * GetScore and GetScoreCount skip such slots, and AddScore replaces the lowest slot that is below
 * the new score.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using EasyStorage;
using Microsoft.Xna.Framework;
using System;

namespace Pixo.Engine.GameBoard
{
    /// <summary>
    /// This is a value type, so an unused array slot is a PlayerScore with a null Name and a Score
    /// of 0, which the table treats as empty.
    /// </summary>
    public struct PlayerScore
    {
        public string Name;
        public int Score;

        public PlayerScore(string name, int score)
        {
            Name = name;
            Score = score;
        }
    }

    /// <summary>
    /// This is the data structure we use to represent the scores
    /// </summary>
    public class ScoreData
    {
        const string ContainerName = "Pixo";
        const string SavedFileName = "pixo.sav";

        private static ScoreData data;
        /// <summary>
        /// The array is a public field with five fixed slots, so XmlSerializer writes it out and
        /// reads it back in. The serializer also needs the parameterless constructor.
        /// </summary>
        public PlayerScore[] scores;

        public ScoreData()
        {
            scores = new PlayerScore[5];
        }

        public IEnumerable<PlayerScore> GetScore()
        {
            // The scores are sorted in ascending order and then reversed, so the highest comes
            // first. For slots 800, 0 and 300, the result is 800 then 300.
            return scores.Where(it => it.Score > 0).OrderBy(it => it.Score).Reverse();
        }

        /// <summary>
        /// Load the saved scores or create a new file if not found
        /// </summary>
        public static ScoreData Load(PlayerIndex playerIndex)
        {
        
            // This local is assigned only inside a load callback. If the device is not ready, Load
            // returns null.
            ScoreData data = null;
            if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_score))
            {
                
                if (Global.SaveDevice.IsReady)
                {
                    Global.SaveDevice.Load(Global.containerName, Global.fileName_score, (stream) =>
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            var serializer = new XmlSerializer(typeof(ScoreData));
                            data = serializer.Deserialize(stream) as ScoreData;
                        }
                    });
                }
             
            }
            else
            {

                if (Global.SaveDevice.IsReady)
                {

                    Global.SaveDevice.Save(Global.containerName, Global.fileName_score, (stream) =>
                    {
                        using (var writer = new StreamWriter(stream))
                        {
                            var scoreData = new ScoreData();
                            // A new table starts with all slots at 0. AddScore fills them in
                            // order: 800 lands in slot 0, 300 in slot 1, 700 in slot 2, 100 in
                            // slot 3 and 10000 in slot 4.
                            scoreData.AddScore(new PlayerScore("AAA", 800));
                            scoreData.AddScore(new PlayerScore("BBB", 300));
                            scoreData.AddScore(new PlayerScore("CCC", 700));
                            scoreData.AddScore(new PlayerScore("DDD", 100));
                            scoreData.AddScore(new PlayerScore("EEE", 10000));
                            var serializer = new XmlSerializer(typeof(ScoreData));
                            
                            // The serializer writes straight to the device stream.
                            serializer.Serialize(stream, scoreData);
                        }
                    });
                    

                    // After seeding, the file is read back so that the returned object comes from
                    // storage.
                    if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_score))
                    {

                        Global.SaveDevice.Load(Global.containerName, Global.fileName_score, (stream) =>
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                var serializer = new XmlSerializer(typeof(ScoreData));
                                data = serializer.Deserialize(stream) as ScoreData;
                            }
                        });
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Save the file containing the scores 
        /// </summary>
        public void Save(PlayerIndex playerIndex)
        {
            
            if (Global.SaveDevice.IsReady)
            {

                Global.SaveDevice.Save(Global.containerName, Global.fileName_score, (stream) =>
                    {
                        using (var writer = new StreamWriter(stream))
                        {

                            var serializer = new XmlSerializer(typeof(ScoreData));
                            serializer.Serialize(stream, this);
                        }
                    });
            }
            // This clears the static data field, not this instance.
            data = null;


        }

        /// <summary>
        /// Get the amount of score we have
        /// </summary>
        public int GetScoreCount()
        {
            // Slots at 0 are left out of the count, so a fresh table counts 0.
            return scores.Count(it => it.Score != 0);
        }

        /// <summary>
        /// Check if we beat a score
        /// </summary>
        /// <param name="score">The score number to check</param>
        /// <returns></returns>
        public bool IsRecord(int score)
        {
            // The scores are sorted in ascending order, and the first one below the given score is
            // taken, which is the lowest entry it beats. For the table 800, 300, 700, 100, 10000,
            // a score of 200 beats 100 and returns true. A score of 50 beats nothing and returns
            // false.
            var result = scores.Select((itPlayerScore, index) => new
                                                              {
                                                                  index,
                                                                  itPlayerScore
                                                              }).OrderBy(it => it.itPlayerScore.Score).FirstOrDefault(it => it.itPlayerScore.Score < score);
            return result != null;
        }

        /// <summary>
        /// Add a new score
        /// </summary>
        /// <param name="playerScore">A player scored</param>
        public void AddScore(PlayerScore playerScore)
        {
            // This uses the same search as IsRecord. OrderBy keeps the original order of ties, so
            // among several empty slots the lowest index is replaced first.
            var result = scores.Select((itPlayerScore, index) => new
                                                              {
                                                                  index,
                                                                  itPlayerScore
                                                              }).OrderBy(it => it.itPlayerScore.Score).FirstOrDefault(it => it.itPlayerScore.Score < playerScore.Score);
            if (result != null)
            {
                // The weakest beaten entry is overwritten rather than shifted down. If nothing is
                // beaten, the call changes nothing.
                scores[result.index] = playerScore;
            }
        }
    }
}
