/*
 * Base for picture menus whose entries are all drawn at the screen centre, so the highlighted
 * entry is set apart only by how it draws itself. Left or up and right or down move the highlight
 * with wraparound. Unlike the text menu base, select and cancel are handled here: select passes
 * the list and index to OnSelectEntry, and cancel goes to OnCancel, which derived screens may
 * override. Update tells each entry whether it is highlighted, and Draw paints the entries before
 * a title that rises with the transition.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CyberSnake
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class PicScreen3 : GameScreen
    {
        #region Fields

        /// <summary>
        /// Highlighted entry index, shared by input, update and draw; it wraps at both ends.
        /// </summary>
        int selectedEntry = 0;
        string picTitle;

        #endregion

        #region Properties


        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<PicEntry> PicEntries
        {
            get { return picEntries; }
        }
        List<PicEntry> picEntries = new List<PicEntry>();

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public PicScreen3(string picTitle)
        {
            this.picTitle = picTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuLeft(ControllingPlayer) || input.IsMenuUp(ControllingPlayer))
            {
                // Left and up both step back: with three entries, moving back from 0 gives -1,
                // which wraps to 2.
                selectedEntry--;
                audio.Play("menumove");


                if (selectedEntry < 0)
                    selectedEntry = picEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuRight(ControllingPlayer) || input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                audio.Play("menumove");


                // Right and down both step forward; going past the last entry wraps to 0, so with
                // three entries 3 becomes 0.
                if (selectedEntry >= picEntries.Count)
                    selectedEntry = 0;
            }

            PlayerIndex playerIndex;

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                audio.Play("menuselect");
                // The sound plays first, then the whole list, the current index and the pressing
                // player are handed on.
                OnSelectEntry(picEntries, selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                audio.Play("menuback");
                // Goes through the virtual OnCancel; the main menu overrides it to open an exit
                // confirmation.
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Event handler that clears the menus and starts a new game.
        /// </summary>
        protected void GameEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Clears all other screens first, then adds the gameplay screen for the player who
            // chose it.
            screenManager.RemovePreviousScreens();
            screenManager.AddScreen(new GameplayScreen(), e.PlayerIndex);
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

            for (int i = 0; i < picEntries.Count; i++)
            {
                // An entry counts as highlighted only while this screen is active.
                bool isSelected = IsActive && (i == selectedEntry);
                picEntries[i].Update(this, isSelected, gameTime);
            }
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // slide the title during transitions
            float t = (float)Math.Pow(TransitionPosition, 2);

            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < picEntries.Count; i++)
            {
                PicEntry picEntry = picEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                // Every entry receives the same centre point; only isSelected tells them apart
                // here.
                picEntry.Draw(this, getCentre(), isSelected, gameTime);
            }

            

            // Draw the menu title.
            Vector2 titlePosition = menuPos();
            Vector2 titleOrigin = font.MeasureString(picTitle) / 2;
            Color titleColor = new Color((byte)192, (byte)192, (byte)192, TransitionAlpha);
            float titleScale = 1.25f;

            // Only the title moves with the transition: at a position of 0.5, t is 0.25 and the
            // title sits 25 pixels above menuPos().
            titlePosition.Y -= t * 100;
            spriteBatch.DrawString(font, picTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();


        }

        

        #endregion
    }
}
