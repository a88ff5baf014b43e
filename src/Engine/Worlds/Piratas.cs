/*
 * Sets the pirates theme for a World: theme names, object textures, four puzzle entries, and audio
 * and particle asset names, then calls the base initialization.
 */
using Microsoft.Xna.Framework;
using System;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Pixo.Screens.Core;

namespace Pixo.Engine.Worlds
{
    class Piratas : World
    {
        public Piratas()
            :base()
        {

        }

        public override void Initialize()
        {
            Tematica = "piratas";

            DubTematica = "Pirates";

            Objetos = new String[] { "Textures\\piratas\\espada", "Textures\\piratas\\moneda", "Textures\\piratas\\pirata", "Textures\\piratas\\tesoro" };
            // The broken-object list names the same four textures as the intact list.
            ObjetosRotos = new String[] { "Textures\\piratas\\espada", "Textures\\piratas\\moneda", "Textures\\piratas\\pirata", "Textures\\piratas\\tesoro" };

            String[] spriteOne = { "0000100000011000000110000001100001011010001111000001100000011000" };
            String[] spriteTwo = { "0011110001000010100110011001010110011101100100010100001000111100" };
            String[] spriteThree = { "0000000011111111110001111010101010000011110001101111111100000000" };
            // The last entry, keyed 3, is built by concatenating the base class's bossPicrossMap
            // into a single string.
            String[] spriteFour = { String.Concat(bossPicrossMap) };

            picrossList.Add(0, spriteOne);
            picrossList.Add(1, spriteTwo);
            picrossList.Add(2, spriteThree);
            picrossList.Add(3, spriteFour);

            audioFileName = "hero";

            particleStarsTexture = "smallImpacto";

            
            // Called only after all theme fields above are assigned.
            base.Initialize();
        }


    }
}
