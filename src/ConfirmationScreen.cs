using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


namespace CyberSnake
{
#region Confirmation Screen

    class ConfirmationScreen : MenuScreen2
    {
        Texture2D preview;

        public ConfirmationScreen(bool toexitgame)
            : base("")
        {
            // Flag that there is no need for the game to transition
            // off when this screen is on top of it.
            IsPopup = true;

            MenuEntry yesPlay = new MenuEntry("Yes");
            if (toexitgame)
                yesPlay.Selected += ConfirmExitAccepted;
            else
                yesPlay.Selected += ConfirmQuitAccepted;
            // Create our menu entries.
            MenuEntries.Add(yesPlay);

            MenuEntry noReturn = new MenuEntry("No");
            noReturn.Selected += OnCancel;
            MenuEntries.Add(noReturn);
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

        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            screenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text.
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;
            string message = "Are you sure?";

            Viewport viewport = screenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height - 100);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;


            // Fade the text to alpha during transitions.
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();

            // Draw text, centered on the middle of the popup.
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }

#endregion
}
