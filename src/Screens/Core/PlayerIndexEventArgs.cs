using System;
using Microsoft.Xna.Framework;

namespace Pixo.Screens.Core
{
    /// <summary>
    /// Carries the player who selected a menu entry or answered a popup.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
