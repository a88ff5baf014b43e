/*
 * Sets up the vampire world. Initialize fills in its theme names and texture paths, and defines
 * three fixed puzzle maps plus a boss map. It stores them in picrossList under keys 0 to 3, and
 * sets the music and particle texture names. It calls base.Initialize last, after every field
 * above has been assigned.
 */
using Microsoft.Xna.Framework;
using Pixo.Engine;
using Pixo.ScreenManager;

namespace Pixo.Engine.Worlds
{
    internal class Vampiros : World
    {
        public Vampiros()
        {
    
        }


        public override void Initialize()
        {
            Tematica = "vampiros";
            DubTematica = "Vampires";
            // Objetos and ObjetosRotos get the same four texture paths, so intact and broken
            // objects look the same in this world.
            Objetos = new string[] { @"Textures\vampiros\dracula", @"Textures\vampiros\ataud", @"Textures\vampiros\murcielago", @"Textures\vampiros\sangre" };
            ObjetosRotos = new string[] { @"Textures\vampiros\dracula", @"Textures\vampiros\ataud", @"Textures\vampiros\murcielago", @"Textures\vampiros\sangre" };

            // Each puzzle is a one-element array holding a single 64-character string of '0' and
            // '1'. It is built from sixteen four-character pieces, grouped here in blocks of four.
            string[] picross1 =
                                { "0010" +
                                  "0100" +
                                  "0001" +
                                  "1000" +

                                  "0101" +
                                  "1010" +
                                  "1111" +
                                  "1111" +

                                  "1111" +
                                  "1111" +
                                  "1111" +
                                  "1111" +

                                  "1101" +
                                  "1011" +
                                  "0101" +
                                  "1010"};

            string[] picross2 =
                                { "0001" +
                                  "1000" +
                                  "0001" +
                                  "1000" +

                                  "0111" +
                                  "1110" +
                                  "0111" +
                                  "1110" +

                                  "0001" +
                                  "1000" +
                                  "0001" +
                                  "1000" +

                                  "0001" +
                                  "1000" +
                                  "0001" +
                                  "1000"};

            string[] picross3 =
                                { "0011" +
                                  "1100" +
                                  "0001" +
                                  "1000" +

                                  "0001" +
                                  "1000" +
                                  "0011" +
                                  "1100" +

                                  "0011" +
                                  "1100" +
                                  "0100" +
                                  "0010" +

                                  "0111" +
                                  "1110" +
                                  "0011" +
                                  "1100"};


            // The boss entry is built from the inherited bossPicrossMap rather than a literal,
            // joined into one string so it has the same one-string shape as the other puzzles.
            string[] boss1 = new string[] { string.Concat(bossPicrossMap) };

            // Keys 0, 1 and 2 are the fixed puzzles in order, and key 3 is the boss.
            picrossList.Add(0, picross1);
            picrossList.Add(1, picross2);
            picrossList.Add(2, picross3);
            picrossList.Add(3, boss1);


            audioFileName = "bringemout_hd";
            particleStarsTexture = "smallHumo";
            base.Initialize();
        }
    }
}
