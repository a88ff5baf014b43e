/*
 * Fills the base World's theme settings for the aliens theme, then runs the base initialization.
 */
using Microsoft.Xna.Framework;
using System;
using Pixo.Engine.GameBoard;
using Pixo.Engine.Players;
using Microsoft.Xna.Framework.Graphics;
using Pixo.Screens.Core;

namespace Pixo.Engine.Worlds
{
    class Aliens : World
    {
        public Aliens():
            base()
        {

        }

        public override void Initialize()
        {
            Tematica = "aliens";

            DubTematica = "Aliens";

            Objetos = new String[] { "Textures\\aliens\\alien", "Textures\\aliens\\ovni", "Textures\\aliens\\robot", "Textures\\aliens\\laser" };
            // Broken objects reuse the same four textures as the intact ones.
            ObjetosRotos = new String[] { "Textures\\aliens\\alien", "Textures\\aliens\\ovni", "Textures\\aliens\\robot", "Textures\\aliens\\laser" };

            String[] spriteOne = { "0000000000000000000000000110011000100100100000011001100111000011" };
            String[] spriteTwo = { "0011000001001000010010001101111101001000010010000011000000000000" };
            String[] spriteThree = { "0000000000011000001111001100001101111110000000000001010010111101" };
            // The fourth puzzle entry is the base class's bossPicrossMap joined into one string;
            // the entries are keyed 0 to 3 in order.
            String[] spriteFour = { String.Concat(bossPicrossMap) };

            picrossList.Add(0, spriteOne);
            picrossList.Add(1, spriteTwo);
            picrossList.Add(2, spriteThree);
            picrossList.Add(3, spriteFour);

            audioFileName = "eternal";

            particleStarsTexture = "smallBrillo";
            
            // Runs last, after every theme field above has been set.
            base.Initialize();
        }


    }
}
