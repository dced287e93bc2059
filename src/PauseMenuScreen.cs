/*
 * Pause popup over gameplay offering Resume, Restart and Exit. Resume closes the popup through
 * OnCancel. Restart calls RemovePreviousScreens and then adds a new GameplayScreen. Exit stacks a
 * ConfirmationScreen whose Yes entry adds a BackgroundScreen and a MainMenuScreen. Drawing darkens
 * whatever lies underneath before the base menu draws the entries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


namespace CyberSnake
{
#region pause Screen
    class PauseMenuScreen : MenuScreen
    {

        Texture2D preview;

        public PauseMenuScreen()
            : base ("Paused")
        {
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart");
            MenuEntry exitGameMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            restartGameMenuEntry.Selected += RestartMenuEntrySelected;
            exitGameMenuEntry.Selected += ExitMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(exitGameMenuEntry);
        }

        protected void RestartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Removal runs before the add, so the fresh GameplayScreen is not among the screens
            // present when RemovePreviousScreens runs.
            screenManager.RemovePreviousScreens();
            screenManager.AddScreen(new GameplayScreen(), e.PlayerIndex);
        }

        protected void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Passing false makes ConfirmationScreen wire its Yes entry to ConfirmQuitAccepted,
            // which returns to a background and main menu instead of exiting; true would wire it
            // to Game.Exit.
            screenManager.AddScreen(new ConfirmationScreen(false), e.PlayerIndex);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            preview = content.Load<Texture2D>("Menu\\Screens\\blank");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void HandleInput(InputState input)
        {
            // Base handling runs first, and the select and cancel checks below then run again on
            // the same input state, passing 0 as the entry index.
            base.HandleInput(input);

            PlayerIndex playerIndex;

            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                GameScreen.audio.Play("menuselect");
                OnSelectEntry(0, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                GameScreen.audio.Play("menuback");
                OnCancel(playerIndex);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // TransitionAlpha * 2 / 3 is integer math, so a fully shown popup with alpha 255 fades
            // the backdrop with 170; drawing base afterwards keeps the entries on top of the
            // darkening.
            screenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
        }
    }
#endregion
}
