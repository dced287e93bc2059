/*
 * Base screen for a two-axis picture menu: up and down step through difficulty entries while left
 * and right step through time entries, and both choices are pushed into the shared
 * GameScreen.selection object. One list of PicEntry objects holds both groups, with positions 0 to
 * 3 read as difficulties and 4 to 6 as times, so two entries are highlighted at once. In trial
 * mode only difficulties 0 and 1 are reachable and the time choice is pinned to index 4. Select
 * hands the difficulty index to OnSelectEntry; cancel goes to OnCancel.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace CyberSnake
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class PicScreen : GameScreen
    {
        int selectedEntry = 0;
        string picTitle;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<PicEntry> PicEntries
        {
            get { return picEntries; }
        }

        List<PicEntry> picEntries = new List<PicEntry>();

        /// <summary>
        /// Index into picEntries for the time group, kept in 4 to 6 and starting at 4, which maps
        /// to a MaxTime of 3.
        /// </summary>
        int selectedEntry2 = 4;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PicScreen(string picTitle)
        {
            this.picTitle = picTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            // These writes use the indices left by earlier calls; a move made further down in this
            // call reaches selection only on the next call.
            GameScreen.selection.DifficultyCheck();

            // Exactly one of the four difficulty flags ends up true for indices 0 to 3.
            if (selectedEntry == 0)
            {
                GameScreen.selection.mEasy = true;
                GameScreen.selection.mMedium = false;
                GameScreen.selection.mHard = false;
                GameScreen.selection.mCustom = false;
            }
            else if (selectedEntry == 1)
            {
                GameScreen.selection.mEasy = false;
                GameScreen.selection.mMedium = true;
                GameScreen.selection.mHard = false;
                GameScreen.selection.mCustom = false;
            }
            else if (selectedEntry == 2)
            {
                GameScreen.selection.mEasy = false;
                GameScreen.selection.mMedium = false;
                GameScreen.selection.mHard = true;
                GameScreen.selection.mCustom = false;
            }
            else if (selectedEntry == 3)
            {
                GameScreen.selection.mEasy = false;
                GameScreen.selection.mMedium = false;
                GameScreen.selection.mHard = false;
                GameScreen.selection.mCustom = true;
            }

            // Time index 4, 5 or 6 maps to a MaxTime of 3, 5 or 7.
            if (selectedEntry2 == 4)
                GameScreen.selection.MaxTime = 3;
            else if (selectedEntry2 == 5)
                GameScreen.selection.MaxTime = 5;
            else if (selectedEntry2 == 6)
                GameScreen.selection.MaxTime = 7;

            // difcount is the highest reachable difficulty index: 1 in trial mode, 3 otherwise.
            int difcount;
            if (Guide.IsTrialMode)
                difcount = 1;
            else difcount = 3;
            
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;
                GameScreen.audio.Play("menumove");

                // Wraps to the last allowed entry, e.g. up from 0 lands on 3 in the full game or
                // on 1 in trial mode.
                if (selectedEntry < 0)
                    selectedEntry = difcount;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                GameScreen.audio.Play("menumove");
                // Example: down from 3 with difcount 3 gives 4, which wraps to 0.
                if (selectedEntry > difcount)
                    selectedEntry = 0;
            }

            // Change which entry is selected.
            if (!Guide.IsTrialMode)
            {
                // Left and right only act outside trial mode; in trial mode selectedEntry2 is
                // forced back to 4 on every call.
                if (input.IsMenuLeft(ControllingPlayer))
                {
                    selectedEntry2--;
                    GameScreen.audio.Play("menumove");
                    // Wraps within 4 to 6: left from 4 lands on 6, and right from 6 below returns
                    // to 4.
                    if (selectedEntry2 < 4)
                        selectedEntry2 = 6;
                }
                if (input.IsMenuRight(ControllingPlayer))
                {
                    selectedEntry2++;
                    GameScreen.audio.Play("menumove");
                    if (selectedEntry2 > 6)
                        selectedEntry2 = 4;
                }
            }
            else selectedEntry2 = 4;
            
            PlayerIndex playerIndex;

            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                GameScreen.audio.Play("menuselect");
                // Only the difficulty index is passed; the time choice reaches the game through
                // selection.MaxTime alone.
                OnSelectEntry(picEntries, selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                GameScreen.audio.Play("menuback");
                OnCancel(playerIndex);
            }
        }

        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            for (int i = 0; i < picEntries.Count; i++)
            {
                // An entry counts as selected if it matches either index, so one difficulty and
                // one time entry animate as selected together, and none do while IsActive is
                // false.
                bool isSelected = IsActive && ((i == selectedEntry) || (i == selectedEntry2));

                picEntries[i].Update(this, isSelected, gameTime);
            }
        }
        /// <summary>
        /// Draws the pic screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            spriteBatch.Begin();

            for (int i = 0; i < picEntries.Count; i++)
            {
                PicEntry menuEntry = picEntries[i];

                bool isSelected = IsActive && ((i == selectedEntry) || (i == selectedEntry2));


                // Every entry is given the same getCentre() position, so any separate placement is
                // left to PicEntry.Draw.
                menuEntry.Draw(this, getCentre(), isSelected, gameTime);
            }
            // Make the title slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            Vector2 picTitlePos = menuPos();
            // Using half the measured text size as origin centres the title on picTitlePos, and
            // the 1.25 scale is applied around that centre.
            Vector2 origin = font.MeasureString(picTitle) / 2f;

            // Draw them in a color that fades with the screen transitions.
            Color picColor = new Color((byte)192, (byte)192, (byte)192, TransitionAlpha);

            float picScale = 1.25f;

            // Squaring TransitionPosition shapes the slide: a position of 0.5 gives 0.25 and
            // raises the title by 25 pixels, while 1 raises it by 100.
            picTitlePos.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, picTitle, picTitlePos, picColor, 0, origin, picScale, SpriteEffects.None, 0);

            
            spriteBatch.End();
        }
    }
}
