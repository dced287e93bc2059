/*
 * Starts the game. The game object sets a 1000 by 750 back buffer, registers the screen manager
 * and gamer services as components, and queues an intro screen. Accepting the intro replaces it
 * with the background and main menu. Drawing clears to black and leaves the rest to the
 * components.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CyberSnake
{
    public class Main : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public Main()
        {
            Content.RootDirectory = "Content";
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 1000;
            graphics.PreferredBackBufferHeight = 750;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            Components.Add(new GamerServicesComponent(this));

            // Mode 1 shows the intro image and ignores cancel, so only select closes it.
            MessageBoxScreen message = new MessageBoxScreen("", 1);
            message.Accepted += IntroEntrySelected;
            screenManager.AddScreen(message, null);

        }

        protected void IntroEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Clears the intro and anything else first, so the background and main menu are the
            // only screens this leaves.
            screenManager.RemovePreviousScreens();
            screenManager.AddScreen(new BackgroundScreen(), e.PlayerIndex);
            screenManager.AddScreen(new MainMenuScreen(), e.PlayerIndex);
        }


        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);
        }
    }
    
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // The using block disposes the game once Run returns after Exit.
            using (Main game = new Main())
            {
                game.Run();
            }
        }
    }
}
