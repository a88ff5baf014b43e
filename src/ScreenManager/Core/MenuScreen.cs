#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Pixo.Screens.Core;
using System.Collections.Generic;
#endregion

namespace Pixo.ScreenManager.Core
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Every menu instance creates its own pair of sounds.
        /// </summary>
        private Engine.Audio _fxMove = new Engine.Audio("fx", "anime_splash_1", "Content\\Audio\\");
        private Engine.Audio _fxSelect = new Engine.Audio("fx", "anime_splash_2", "Content\\Audio\\");

        List<MenuEntry> menuEntries = new List<MenuEntry>();

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Index into menuEntries that wraps in both directions. At least one entry must exist,
        /// because OnSelectEntry indexes the list directly.
        /// </summary>
        int selectedEntry = 0;
        string menuTitle;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            

            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                // Moving up from the first entry wraps to the last one.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                _fxMove.play();
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                // Moving down from the last entry wraps to the first one.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                _fxMove.play();
            }

            PlayerIndex playerIndex;
            

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                _fxSelect.play();
                // Here entryIndex equals selectedEntry, and the base handler reads the field
                // rather than the parameter.
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            // Cancelling does not reveal the screen underneath. Instead this screen exits and a
            // new MainMenuScreen is added on top, controlled by the player who cancelled.
            ExitScreen();

            ScreenManager.AddScreen(new Screens.Menu.MainMenuScreen(), playerIndex);
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active menu highlights an entry, so a covered menu or one in transition
                // shows nothing selected.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            var viewport = ScreenManager.GraphicsDevice.Viewport;
            // A fixed pixel position that does not depend on the viewport size.
            Vector2 position = new Vector2(850, 260);

            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Squaring slows the slide near its end. At TransitionPosition 0.5 the offset is 0.25,
            // which places the entries 64 pixels left while coming on or 128 pixels right while
            // going off.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            
            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Entries stack downward, each one offset by the height of the entry before it.
                position.Y += menuEntry.GetHeight(this);
            }

            Vector2 promptposition = new Vector2(326, 600);

            // The origin is the centre of the text, so promptposition marks the title's centre and
            // the 1.25 scale grows the title around that point.
            Vector2 origin = font.MeasureString(menuTitle) / 2;
            Color color = Color.White;
            float scale = 1.25f;

            // The title rises by up to 100 pixels during transitions.
            promptposition.Y -= transitionOffset * 100;
            // Draw the prompt
            spriteBatch.DrawString(font, menuTitle, promptposition, color, 0, origin, scale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        #endregion
    }
}
