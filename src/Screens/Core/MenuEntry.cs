#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pixo.ScreenManager;
using Pixo.ScreenManager.Core;
#endregion

namespace Pixo.Screens.Core
{
    // Helper class represents a single entry in a MenuScreen. By default this
    // just draws the entry text string, but it can be customized to display menu
    // entries in different ways. This also provides an event that will be raised
    // when the menu entry is selected.
    internal class MenuEntry
    {
        #region Properties


        // Gets or sets the text of this menu entry.
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region Events


        // Event raised when the menu entry is selected.
        public event EventHandler<PlayerIndexEventArgs> Selected;


        // Method for raising the Selected event.
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion

        /// <summary>
        /// Size of one cell in the FondoMenu sprite sheet; row 0 holds the normal background and
        /// row 1 the highlighted one.
        /// </summary>
        private readonly int menuWidth = 292;
        private readonly int menuHeight = 69;
        /// <summary>
        /// The gap added beneath each entry when the menu lays them out.
        /// </summary>
        private readonly int menuSpace = 5;

        // The text rendered for this entry.
        private string text;

        // Tracks a fading selection effect on the entry.
        // The entries transition out of the selection effect when they are deselected.
        private float selectionFade;



        // Constructs a new menu entry with the specified text.
        public MenuEntry(string text)
        {
            this.text = text;
        }


        // Updates the menu entry.
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // At 4 per second, a full fade between the selected and deselected look takes a
            // quarter of a second.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }


        // Draws the menu entry. This can be overridden to customize the appearance.
        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in purple, otherwise white.
            Color color = isSelected ? Color.Purple : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Sin plus one stays between 0 and 2, so the scale moves between 0.8 and 0.9 at full
            // selection and stays at 0.8 when the entry is not selected.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 0.8f + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager.ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.MenuFont;
            Texture2D fondoMenu = screenManager.FondoMenu;

            Vector2 origin = new Vector2(0, font.LineSpacing / 2);



            int x = 0, y = 0;

            // Picks the highlighted row of the sprite sheet for the selected entry.
            if (isSelected)
                y = 1;

            // The background starts 20 px to the left of the text and is centred vertically on the
            // entry, moved down by 10; the text below is moved down by the same 10 so the two stay
            // lined up.
            spriteBatch.Draw(fondoMenu, new Vector2(position.X-20, position.Y-menuHeight/2+10), new Rectangle(x * menuWidth, y * menuHeight, menuWidth, menuHeight), new Color(Color.White.R, Color.White.G, Color.White.B, screen.TransitionAlpha));
            position.Y += 10;
            spriteBatch.DrawString(font, text, position, color, 0, origin, scale, SpriteEffects.None, 0);
        }


        // Queries how much space this menu entry requires.
        public virtual int GetHeight(MenuScreen screen)
        {
            return menuHeight + menuSpace;
        }
    }
}
