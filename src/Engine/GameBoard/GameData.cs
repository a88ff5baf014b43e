/*
 * Holds the game progress shared by the whole process: five worlds in a fixed order, the current
 * world and level indices, and the score. Instance creates one object lazily, and its constructor
 * builds and initializes each world before storing it. Callers move through the game by setting
 * IndexWorld and IndexWorldLevel, check an index with GoNewWorld, and read the current world with
 * GetActualWorld. Reset goes back to the first level of the first world with a score of zero.
 */
using System;
using System.Collections.Generic;
using Pixo.Engine.Worlds;

namespace Pixo.Engine.GameBoard
{
    public sealed class GameData
    {
        public static GameMode GameMode = GameMode.Story;

        private readonly List<World> _worlds;
        private int _indexWorld;
        private int _indexWorldLevel;
        private int _score;

        public static int consulta_score;
    

        /// <summary>
        /// The empty static constructor keeps the runtime from running this initializer early, so
        /// the instance is built only on first use of Instance.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly GameData instance = new GameData();
        }

        private GameData()
        {

            _worlds = new List<World>();

            //// ADD WORLDS

            // World 1
            var Brujas = new Brujas();
            Brujas.Initialize();

            // World 2
            var Alien = new Aliens();
            Alien.Initialize();

            // World 3
            var Dracula = new Vampiros();
            Dracula.Initialize();

            // World 4
            var Aegypt = new Egipto();
            Aegypt.Initialize();

            // World 5
            var Pirates = new Piratas();
            Pirates.Initialize();


            // The order in which worlds are added sets their IndexWorld values, from 0 for Brujas
            // to 4 for Pirates.
            _worlds.Add(Brujas);
            _worlds.Add(Alien);
            _worlds.Add(Dracula);
            _worlds.Add(Aegypt);
            _worlds.Add(Pirates);

        }

        public void Reset()
        {
            // Reset writes the field directly, so consulta_score keeps its last value.
            _score = 0;
            _indexWorld = 0;
            _indexWorldLevel = 0;
        }

        public World GetRandomWorld()
        {
            Random rnd = new Random();
            // The upper bound of Next is exclusive, so with five worlds the index is 0 to 4.
            return _worlds[rnd.Next(0, _worlds.Count)];
        }


        public World GetActualWorld()
        {
            // The IndexWorld setter has no bounds check, so an index outside 0–4 throws here.
            return _worlds[_indexWorld];
        }

        public int IndexWorldLevel
        {
            get { return _indexWorldLevel; }
            set { _indexWorldLevel = value; }
        }

        public int IndexWorld
        {
            get { return _indexWorld; }
            set { _indexWorld = value; }
        }

        public int Score
        {
            get { return _score; }
            set { _score = value; consulta_score = _score; }
        }








        public static GameData Instance
        {
            get { return Nested.instance; }
        }

        public  bool GoNewWorld(int world)
        {
            // With five worlds, GoNewWorld(4) returns true and GoNewWorld(5) returns false.
            if (_worlds.Count > world)
                return true;

            return false;
        }
    }
}
