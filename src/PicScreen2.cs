/*
 * Base screen for a three-row picture menu of custom settings, each row a pair of PicEntry objects
 * in one list: positions 0 and 1 for speed, 2 and 3 for the column count, 4 and 5 for the virus
 * interval. Up and down choose the active row through optionSet; left and right toggle the choice
 * inside that row only. After input is read, each row's choice is written to GameScreen.selection
 * in the same call. Drawing highlights all three choices and marks the one in the active row with
 * a lighter colour.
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
    public abstract class PicScreen2 : GameScreen
    {
        int selectedEntry = 0;
        string picTitle;

        protected IList<PicEntry> PicEntries
        {
            get { return picEntries; }
        }

        List<PicEntry> picEntries = new List<PicEntry>();

        public PicScreen2(string picTitle)
        {
            this.picTitle = picTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        /// <summary>
        /// Active row, 1 to 3, starting at the speed row.
        /// </summary>
        int optionSet = 1;
        /// <summary>
        /// Row indices start at the first entry of their pairs, so once HandleInput first runs the
        /// values are speed 5, 3 columns and an interval of 60.
        /// </summary>
        int selectedEntry2 = 2;
        int selectedEntry3 = 4;

        public override void HandleInput(InputState input)
        {
            
            if (input.IsMenuUp(ControllingPlayer))
            {
                optionSet--;
                GameScreen.audio.Play("menumove");

                // Wraps between rows: up from 1 goes to 3, and down from 3 below goes to 1.
                if (optionSet < 1)
                    optionSet = 3;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                optionSet++;
                GameScreen.audio.Play("menumove");

                if (optionSet > 3)
                    optionSet = 1;
            }

           
            // Change which entry is selected.
           
            if (input.IsMenuLeft(ControllingPlayer))
            {
                GameScreen.audio.Play("menumove");
                // Only the active row's index moves; with two entries per row any left or right
                // step switches to the other entry of the pair, e.g. 2 to 3 or 3 to 2.
                if (optionSet == 1)
                {
                    selectedEntry--;

                    if (selectedEntry < 0)
                        selectedEntry = 1;
                }
                if (optionSet == 2)
                {
                    selectedEntry2--;

                    if (selectedEntry2 < 2)
                        selectedEntry2 = 3;
                }
                if (optionSet == 3)
                {
                    selectedEntry3--;

                    if (selectedEntry3 < 4)
                        selectedEntry3 = 5;
                }
            }
            if (input.IsMenuRight(ControllingPlayer))
            {
                GameScreen.audio.Play("menumove");
                if (optionSet == 1)
                {
                    selectedEntry++;

                    if (selectedEntry > 1)
                        selectedEntry = 0;
                }
                if (optionSet == 2)
                {
                    selectedEntry2++;

                    if (selectedEntry2 > 3)
                        selectedEntry2 = 2;
                }
                if (optionSet == 3)
                {
                    selectedEntry3++;

                    if (selectedEntry3 > 5)
                        selectedEntry3 = 4;
                }
            }


            // Written after the moves above, so a change made in this call reaches selection at
            // once: speed 5 or 8, then 3 or 6 columns, then an interval of 60 or 30.
            if (selectedEntry == 0)
            {
                GameScreen.selection.Speed = 5f;
            }
            else if (selectedEntry == 1)
                GameScreen.selection.Speed = 8f;

            if (selectedEntry2 == 2)
                GameScreen.selection.TermColNum = 3;
            else if (selectedEntry2 == 3)
                GameScreen.selection.TermColNum = 6;

            if (selectedEntry3 == 4)
                GameScreen.selection.VirusInterval = 60;
            else if (selectedEntry3 == 5)
                GameScreen.selection.VirusInterval = 30;

            PlayerIndex playerIndex;

            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                GameScreen.audio.Play("menuselect");
                // Only the speed index is passed on select; the column and interval choices reach
                // the game only through the values written to selection above.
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
                // Three entries, one per row, count as selected at once because the row index
                // ranges never overlap.
                bool isSelected = IsActive && ((i == selectedEntry) || i == selectedEntry2 || i == selectedEntry3);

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

                bool isSelected = IsActive && ((i == selectedEntry) || i == selectedEntry2 || i == selectedEntry3);


                Color colour;

                // Example: with optionSet 2 and selectedEntry2 at 3, entry 3 gets LightGreen while
                // the chosen speed and interval entries and every unchosen entry get Green;
                // isSelected is passed alongside the colour.
                if ((i == selectedEntry && optionSet == 1) || (i == selectedEntry2 && optionSet == 2) || (i == selectedEntry3 && optionSet == 3))
                    colour = Color.LightGreen;
                else colour = Color.Green;


                menuEntry.Draw(this, getCentre(), isSelected, colour, gameTime);
            }
            // Make the title slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            Vector2 picTitlePos = menuPos();
            Vector2 origin = font.MeasureString(picTitle) / 2f;

            // Draw them in a color that fades with the screen transitions.
            Color picColor = new Color((byte)192, (byte)192, (byte)192, TransitionAlpha);

            float picScale = 1.25f;

            // Squared TransitionPosition lifts the title: 0.5 gives 0.25, placing it 25 pixels
            // above menuPos().
            picTitlePos.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, picTitle, picTitlePos, picColor, 0, origin, picScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
