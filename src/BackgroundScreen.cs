#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CyberSnake
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it are doing, so the
    /// image can fade in and out, and it will appear to be moving because
    /// it is not part of the transition.
    /// </summary>
    internal class BackgroundScreen : GameScreen
    {
        int xpos1 = 0;
        Texture2D[] backgroundTexture = new Texture2D[3];
        int xspeed1 = 20;
        int xpos2 = 600;
        int xspeed2 = 15;
        int xpos3 = 250;
        int xspeed3 = 10;
        Random rnd = new Random();

        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MainMenuScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            for (int i = 0; i < backgroundTexture.Length; i++)
            {
                backgroundTexture[i] = content.Load<Texture2D>("Menu\\Screens\\Retrosnake");
            }
        }


        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            byte fade = TransitionAlpha;

            spriteBatch.Begin();
            spriteBatch.Draw(backgroundTexture[0], new Rectangle(xpos1 = xpos1 + (xspeed1), 0, 400, 100), new Color(fade, fade, fade));
            spriteBatch.Draw(backgroundTexture[1], new Rectangle(xpos2 = xpos2 + (xspeed2), 300, 400, 100), new Color(fade, fade, fade));
            spriteBatch.Draw(backgroundTexture[2], new Rectangle(xpos3 = xpos3 + (xspeed3), 500, 400, 100), new Color(fade, fade, fade));
            if (xpos1 >= 800)
            {
                xpos1 = 0 - 400;
                xspeed1 = RandomSet();
            }
            if (xpos2 >= 800)
            {
                xpos2 = 0 - 400;
                xspeed2 = RandomSet();
            }
            if (xpos3 >= 800)
            {
                xpos3 = 0 - 400;
                xspeed3 = RandomSet();
            }
            spriteBatch.End();
        }

        private int RandomSet() //returns a random set of a range of numbers to be used with the background front to be used accordingly inline with the xspeeds so they do not overtake each other .
        {
            int value = rnd.Next(0, 3);
            if(value == 0)
            {
                return 10;
            }
            else if(value == 1)
            {
                return 15;
            }
            else if(value == 2)
            {
                return 20;
            }
            else
            {
                return 25;
            }
        }
    }
}
