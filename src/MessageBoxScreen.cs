/*
 * Shows a pop-up over the current screens: it fades the background, draws an optional full image
 * with a centred message, and waits for a key. A mode number passed at construction decides which
 * image loads and draws and whether cancel is honoured. Select raises Accepted and cancel raises
 * Cancelled, each carrying the player who pressed it, before the screen exits.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CyberSnake
{
    
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;
        Texture2D introTexture;
        Texture2D startTexture;

        /// <summary>
        /// Mode: 0 draws no image, 1 draws the intro image, 2 draws the start image; only mode 2
        /// responds to cancel.
        /// </summary>
        int mode;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        public enum MessageType { EnterSettings = 2 }

        public MessageBoxScreen(string message) : this(message, 0) { }

        public MessageBoxScreen(string message, MessageType type) : this(message, (int)type) { }

        public MessageBoxScreen(string message, int mode)
        {
            this.mode = mode;

            this.message = message;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (mode == 1)
            {
                introTexture = content.Load<Texture2D>("Menu\\Screens\\Intro");
            }
            else if (mode == 2)
            {
                startTexture = content.Load<Texture2D>("Menu\\Buttons\\Start");
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            // We pass in a null controlling player, so input from any player is
            // accepted; the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            PlayerIndex playerIndex;

            // Any player may accept. The event is raised before ExitScreen, so a handler that
            // clears screens, as Main's does, runs before this screen begins to exit.
            if (input.IsMenuSelect(null, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
                
            }
            else if (input.IsMenuCancel(null, out playerIndex))
            {
                // Cancel is ignored in modes 0 and 1, so those boxes close only on select.
                if (mode == 2)
                {
                    // Raise the cancelled event, then exit the message box.
                    if (Cancelled != null)
                        Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                    ExitScreen();
                }
                
            }
        }
#endregion
        #region Draw
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;
            
            

            screenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // center the message text in the viewport
            Viewport viewport = screenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centres the text: on a 1000 by 750 viewport, text measuring 200 by 50 starts at
            // (400, 350).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // the text fades in and out
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            // Draw the message box text.
            spriteBatch.Begin();

            // The image and the text share the fading colour, so both fade with the transition;
            // the message is drawn even when empty.
            if (mode == 1)
            {
                spriteBatch.Draw(introTexture, getCentre(), color);
            }
            else if (mode == 2)
            {
                spriteBatch.Draw(startTexture, getCentre(), color);
            }

            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();

        }
#endregion
    }
}
