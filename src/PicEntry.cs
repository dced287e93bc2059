using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CyberSnake
{
    /// <summary>
    /// A single entry in a picture menu. Every entry of a screen is handed the same point, and an
    /// entry is set apart only by its own numbered picture, which it draws there, fading in, while
    /// it is highlighted. Each screen has pictures of its own, named after the screen's class and
    /// the entry's number. Its Selected event is raised when the entry is chosen.
    /// </summary>
    public class PicEntry
    {
        #region Fields

        int number;

        Texture2D picture;

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// </summary>
        float selectionFade;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion

        #region Initialization

        public PicEntry(int number)
        {
            this.number = number;
        }

        #endregion

        #region Update and Draw

        public virtual void Update(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(GameScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            Draw(screen, position, isSelected, Color.White, gameTime);
        }

        /// <summary>
        /// Draws the entry's picture, tinted with the colour given, while it is highlighted.
        /// </summary>
        public virtual void Draw(GameScreen screen, Vector2 position, bool isSelected, Color colour, GameTime gameTime)
        {
            if (!isSelected)
                return;

            if (picture == null)
                picture = screen.content.Load<Texture2D>("Menu\\Buttons\\" + screen.GetType().Name + " " + number);

            screen.screenManager.SpriteBatch.Draw(picture, position, colour * selectionFade);
        }

        #endregion
    }
}
