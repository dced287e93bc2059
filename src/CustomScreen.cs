using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


namespace CyberSnake
{
#region Custom Screen

    class CustomScreen : PicScreen2
    {
        Texture2D preview;

        public CustomScreen()
            : base ("") 
        {
            // Flag that there is no need for the game to transition
            // off when this screen is on top of it.
            IsPopup = true;

            PicEntry speed = new PicEntry(1);
            speed.Selected += ConfirmEntrySelected;
            // Create our menu entries.
            PicEntries.Add(speed);

            PicEntry termColNum = new PicEntry(2);
            termColNum.Selected += ConfirmEntrySelected;
            PicEntries.Add(termColNum);

            PicEntry virusInterval = new PicEntry(3);
            virusInterval.Selected += ConfirmEntrySelected;
            PicEntries.Add(virusInterval);

            PicEntry cluePoints = new PicEntry(4);
            cluePoints.Selected += ConfirmEntrySelected;
            PicEntries.Add(cluePoints);

            PicEntry potionPoints = new PicEntry(5);
            potionPoints.Selected += ConfirmEntrySelected;
            PicEntries.Add(potionPoints);

            PicEntry magTimeUp = new PicEntry(6);
            magTimeUp.Selected += ConfirmEntrySelected;
            PicEntries.Add(magTimeUp);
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
        
    }

#endregion
}
