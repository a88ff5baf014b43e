/*
 * Sets up the witches world: theme names, four object textures and their paired ones, one map per
 * level 0–3, the song and the particle texture. All of these are assigned before base.Initialize.
 * The base needs Tematica to build texture names and leaves the song and particle names unchanged.
 */
using System.Linq;

namespace Pixo.Engine.Worlds
{
    class Brujas : World
    {
        public Brujas()
            : base()
        {
            
        }

        public override void Initialize()
        {
            Tematica = "brujas";
            DubTematica = "Witches";

            Objetos = new string[] { "Textures\\brujas\\calavera", 
                                    "Textures\\brujas\\bruja", 
                                    "Textures\\brujas\\gorra", 
                                    "Textures\\brujas\\pocion" };

            ObjetosRotos = new string[] { "Textures\\calavera_rota", 
                                    "Textures\\bruja_rota", 
                                    "Textures\\gorra_rota", 
                                    "Textures\\pocion_rota" };

            // Eight rows of eight characters that string.Concat joins into one 64-character map.
            string[] circulodrag = new string[8]
            {
                "--------",
                "----XX--",
                "---XXXXX",
                "--XXXX-X",
                "-XXXXXX-",
                "XXXXXXXX",
                "--------",
                "--------"
            };
            string[] gorra = new string[8]
            {
                "--------",
                "--XXXX--",
                "XX----XX",
                "XXXXXXXX",
                "XXXXXXXX",
                "-XXXXXX-",
                "-XX--XX-",
                "--------"
            };

            string[] easyPicrossMap = new string[1]
            {
                "----X------X------X-XX----XXXX----XXXX--------------------------"
            };

            string[] mediumPicrossMap = new string[1]
            {
                string.Concat(circulodrag)
            };

            string[] hardPicrossMap = new string[1]
            {
                string.Concat(gorra)
            };

            // The local name hides the base field, so this.bossPicrossMap is needed to reach the
            // shared eight-row grid.
            string[] bossPicrossMap = new string[1]
            {
                string.Concat(this.bossPicrossMap)
            };

            // Dictionary.Add throws ArgumentException on a repeated key, so Initialize can run
            // only once per instance.
            this.picrossList.Add(0, easyPicrossMap);
            this.picrossList.Add(1, mediumPicrossMap);
            this.picrossList.Add(2, hardPicrossMap);

            this.picrossList.Add(3, bossPicrossMap);

            audioFileName = "temperence";

            particleStarsTexture = "magia";
            base.Initialize();
        }
    }
}
