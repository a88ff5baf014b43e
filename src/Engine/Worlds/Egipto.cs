/*
 * Sets up the Egypt world the same way as the witches one. It gives theme names, four object
 * textures, one 64-character map of '0' and '1' for each of levels 0–2 and the shared boss grid at
 * level 3. The song and particle names are set before base.Initialize.
 */
using System.Linq;

namespace Pixo.Engine.Worlds
{
    class Egipto : World
    {
        public Egipto() : base()
        {

        }

        public override void Initialize()
        {
            Tematica = "egipto";
            DubTematica = "Egypt";

            Objetos = new string[] {"Textures\\egipto\\cleopatra", 
                                "Textures\\egipto\\escarabajo", 
                                "Textures\\egipto\\momia",
                                "Textures\\egipto\\piramide"};

            // ObjetosRotos holds exactly the same paths as Objetos.
            ObjetosRotos = new string[]{"Textures\\egipto\\cleopatra", 
                                "Textures\\egipto\\escarabajo", 
                                "Textures\\egipto\\momia",
                                "Textures\\egipto\\piramide"};

            string[] picross1 = new string[1] 
            {
                "0001100011011000010100000011110000010100011101100100100011000110"
            };
            string[] picross2 = new string[1] 
            {
                "1001100101111110001111000111111010111101001111000101101010000001"
            };

            string[] picross3 = new string[1] 
            {
                "1100001110000001100111111001010111110111100000011011111111000011"
            };

            string[] boss1 = new string[1] 
            {
                string.Concat(bossPicrossMap)
            };

            // With keys 0–3, GoNewWorldLevel is true up to level 3 and GoToVersus is true only at
            // 3. Running Initialize a second time would throw on the repeated keys.
            this.picrossList.Add(0, picross1);
            this.picrossList.Add(1, picross2);
            this.picrossList.Add(2, picross3);
            this.picrossList.Add(3, boss1);

            audioFileName = "temperence2";

            particleStarsTexture = "Hex2";
            base.Initialize();
        }
    }
}
