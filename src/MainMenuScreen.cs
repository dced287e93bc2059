/*
 * The main menu shows a full-screen menu picture and three picture entries, numbered 1 to 3, for
 * settings, rules and leaving. Settings and rules are pushed on top of this menu, so backing out
 * of them returns here. Leaving, by the third entry or by the cancel key, opens an exit
 * confirmation instead of closing the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CyberSnake
{
    /// <summary>
    /// The main menu screen
    /// </summary>
    class MainMenuScreen : PicScreen3
    {
        Texture2D menuTexture;

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen() : base("")
        {
            // Resets the shared start flag each time the main menu is built.
            ScreenManager.gameStart = false;

            PicEntry settingsMenuEntry = new PicEntry(1);
            settingsMenuEntry.Selected += SettingsMenuEntrySelected;
            PicEntries.Add(settingsMenuEntry);

            PicEntry rulesMenuEntry = new PicEntry(2);
            rulesMenuEntry.Selected += RulesMenuEntrySelected;
            PicEntries.Add(rulesMenuEntry);

            PicEntry exitMenuEntry = new PicEntry(3);
            // Uses the helper overload, which calls the overridden OnCancel below.
            exitMenuEntry.Selected += OnCancel;
            PicEntries.Add(exitMenuEntry);
            
        }


        /// <summary>
        /// Event handler for when the Start Game menu entry is selected.
        /// </summary>
        protected void SettingsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            screenManager.AddScreen(new SettingsScreen(), e.PlayerIndex);
        }

        protected void RulesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            screenManager.AddScreen(new RulesScreen(), e.PlayerIndex);
        }

        
        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            
            // Does not call the base method, so the menu stays and a confirmation screen is pushed
            // on top of it.
            screenManager.AddScreen(new ConfirmationScreen(true), playerIndex);
            
        }

        public override void LoadContent()
        {
            base.LoadContent();
            menuTexture = content.Load<Texture2D>("Menu\\Screens\\Main Menu");
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // The background is faded and the menu picture drawn in their own batch before
            // base.Draw, so the entries and title appear on top.
            screenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // draw the background
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            spriteBatch.Begin();

                spriteBatch.Draw(menuTexture, getCentre(), Color.White);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }

}
