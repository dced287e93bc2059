/*
 * Provides a vertical text menu base and two screens built on it: a rules page and an end-of-round
 * result page. The base keeps the highlighted index and moves it with up and down input. Each
 * frame it updates and draws every entry, sliding them during transitions. Derived screens add
 * entries to MenuEntries in their constructors and decide which of select or cancel they act on.
 * The result screen picks a medal image from the final score and the round length, then offers a
 * return to the main menu or a new round.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CyberSnake
{
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Index of the highlighted entry; HandleInput wraps it around both ends, so it stays in
        /// range whenever the list is not empty.
        /// </summary>
        int selectedEntry = 0;
        string menuTitle;

        #endregion

        #region Properties
        /// <summary>
        /// Exposed as IList so derived constructors can add entries; list order is both navigation
        /// order and top-to-bottom drawing order.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        #endregion

        #region Initialization
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        
        #endregion

        #region Handle Input

        /// <summary>
        /// Only moves the highlight; select and cancel are not checked here, so each derived screen
        /// must test for them itself. Up and down are tested independently, so pressing both in one
        /// frame steps back and forward again and plays the move sound twice.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;
                audio.Play("menumove");


                // Wraps from the top to the last entry: with three entries, moving up from 0 gives
                // -1, which becomes 2.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                audio.Play("menumove");


                // Wraps past the last entry back to the first: with three entries, 3 becomes 0.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Acts on the entry at selectedEntry, the current highlight, and passes along the
            // player who pressed select.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Removes only this screen, so a screen left beneath it, such as the main menu under
            // the rules page, is shown again.
            screenManager.RemoveScreen(this);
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
        /// Allows the screen the chance to react to the menu selection made by the
        /// user.
        /// </summary>
        protected void ConfirmQuitAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Clear any leftover screens from the menus, and go back to the title with an animation
            screenManager.RemovePreviousScreens();
            // The background is added before the main menu, the same pair Main sets up after the
            // intro, so Continue on the result screen returns to that state.
            screenManager.AddScreen(new BackgroundScreen(), e.PlayerIndex);
            screenManager.AddScreen(new MainMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Allows the screen the chance to react to the menu selection made by the
        /// user.
        /// </summary>
        protected void ConfirmExitAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Ends the XNA game loop, so Run returns in Program.Main and the game is then
            // disposed.
            screenManager.Game.Exit();
        }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Update each nested MenuEntry object.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // An entry counts as selected only while IsActive is true, so an inactive menu
                // draws no highlight.
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            Vector2 position = new Vector2(150f, 250);


            // slide the entries in and out during transitions
            float t = (float)Math.Pow(TransitionPosition, 2);

            // t squares TransitionPosition. For a position of 0.5, t is 0.25, so entries sit 64
            // pixels left while transitioning on, or 128 pixels right in any other state.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= t * 256;
            else
                position.X += t * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(this, position, isSelected, gameTime);
                // Each entry starts where the previous entry's reported height ends.
                position.Y += menuEntry.GetHeight(this);
            }

            

            // Draw the menu title.
            Vector2 titlePosition = menuPos();
            // An origin at half the measured text centres the title on menuPos(). It stays centred
            // at the 1.25 scale because scaling is applied around that origin.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color((byte)192, (byte)192, (byte)192, TransitionAlpha);
            float titleScale = 1.25f;

            // The title rises as t grows: at t = 0.25 it is drawn 25 pixels higher, and its alpha
            // follows TransitionAlpha.
            titlePosition.Y -= t * 100;
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();

            
        }


        #endregion
    }

    #region MenuScreens
    /// <summary>
    /// Shows a rules image under the title Rules and has no menu entries, so cancel is the only
    /// action.
    /// </summary>
    class RulesScreen : MenuScreen
    {
        Texture2D preview;

        public RulesScreen() : base("Rules")
        {

            
        }


        /// <summary>
        /// Cancel plays the back sound, then OnCancel removes this screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            PlayerIndex player;
            if (input.IsMenuCancel(ControllingPlayer, out player))
            {
                audio.Play("menuback");
                OnCancel(player);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            preview = content.Load<Texture2D>("Menu\\Screens\\Rules");

        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }


        public override void Draw(GameTime gameTime)
        {
            // Darkens what lies behind to two thirds of the transition alpha, so 255 becomes 170.
            // base.Draw runs last, so the title is drawn over the rules image.
            screenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // draw the preview
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(preview, getCentre(), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);

        }

    }

    /// <summary>
    /// Shown after a round with the final score. Continue leads back to the main menu and Restart
    /// starts a new round.
    /// </summary>
    class CompletionScreen : MenuScreen
    {
        int finalScore;
        /// <summary>
        /// Index 0 is the no-medal image, followed by bronze, silver and gold; ScoreSet relies on
        /// this order, which LoadContent fills.
        /// </summary>
        Texture2D[] medalPreview = new Texture2D[4];

        public CompletionScreen(int finalscore)
            : base("")
        {
            finalScore = finalscore;

            MenuEntry ContinueMenuEntry = new MenuEntry("Continue");
            ContinueMenuEntry.Selected += ConfirmQuitAccepted;
            MenuEntries.Add(ContinueMenuEntry);

            MenuEntry RestartMenuEntry = new MenuEntry("Restart");
            RestartMenuEntry.Selected += RestartMenuEntrySelected;
            MenuEntries.Add(RestartMenuEntry);

        }


        /// <summary>
        /// Clears every other screen, then starts a new round for the player who chose Restart.
        /// </summary>
        protected void RestartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            screenManager.RemovePreviousScreens();
            screenManager.AddScreen(new GameplayScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// Select is the only command handled here; cancel does nothing, so the player must pick
        /// one of the two entries.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            PlayerIndex player;
            if (input.IsMenuSelect(ControllingPlayer, out player))
            {
                audio.Play("menuselect");
                OnSelectEntry(0, player);
            }

        }

        public override void LoadContent()
        {
            base.LoadContent();
            medalPreview[0] = content.Load<Texture2D>("Menu\\Screens\\Completion");
            medalPreview[1] = content.Load<Texture2D>("Menu\\Screens\\Bronze Completion");
            medalPreview[2] = content.Load<Texture2D>("Menu\\Screens\\Silver Completion");
            medalPreview[3] = content.Load<Texture2D>("Menu\\Screens\\Gold Completion");

            
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            spriteBatch.Begin();


            // set what colours the scores should be
            if (selection.MaxTime == 3)
            {
                // Thresholds depend on round length: in a 3 minute round, 1000, 2000 and 3000
                // points earn bronze, silver and gold. A MaxTime other than 3, 5 or 7 draws no
                // medal image, only the score text.
                ScoreSet(spriteBatch, font, 1000, 2000, 3000);
            }
            else if (selection.MaxTime == 5)
            {
                ScoreSet(spriteBatch, font, 1700, 3300, 5000);
            }
            else if (selection.MaxTime == 7)
            {
                ScoreSet(spriteBatch, font, 2300, 4700, 7000);
            }


            // Drawn in yellow over two lines: a score of 2500 in a 5 minute round reads "2500 in",
            // then "5 minutes".
            spriteBatch.DrawString(font, finalScore + " in\n" + selection.MaxTime + " minutes", new Vector2(560, 530),
                new Color(255, 255, 0));

            spriteBatch.End();

            // Called after this batch ends, so the menu entries and title are drawn over the medal
            // image.
            base.Draw(gameTime);

        }

        /// <summary>
        /// Exactly one branch runs for any score. In a 5 minute round (1700, 3300, 5000), 3500
        /// points is not below 1700, not below 3300 and below 5000, so the silver image is drawn
        /// with 3300 in grey.
        /// </summary>
        void ScoreSet(SpriteBatch spriteBatch, SpriteFont font, int bronze, int silver, int gold)
        {
            if (finalScore < bronze)
            {
                // A score below bronze gets the plain completion image and no threshold number.
                spriteBatch.Draw(medalPreview[0], getCentre(), Color.White);
            }
            else if (finalScore >= bronze && finalScore < silver)
            {
                spriteBatch.Draw(medalPreview[1], getCentre(), Color.White);
                // The threshold reached, not the score, is printed at the same spot for every
                // medal, in a colour matching that medal.
                spriteBatch.DrawString(font, bronze + "", new Vector2(495, 345),
                    new Color(154, 95, 38));
            }
            else if (finalScore >= silver && finalScore < gold)
            {
                spriteBatch.Draw(medalPreview[2], getCentre(), Color.White);
                spriteBatch.DrawString(font, silver + "", new Vector2(495, 345),
                    new Color(144, 144, 144));
            }
            else if (finalScore >= gold)
            {
                spriteBatch.Draw(medalPreview[3], getCentre(), Color.White);
                spriteBatch.DrawString(font, gold + "", new Vector2(495, 345),
                    new Color(192, 161, 0));
            }
        }
    }
#endregion
}
