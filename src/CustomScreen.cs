/*
 * Builds a popup of six picture entries for the custom game options, all routed to the same
 * selection handler; the row, column and value handling lives in the PicScreen2 base, which reads
 * the entries by list position.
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

            // List order matters: PicScreen2 treats positions 0 and 1 as the speed pair (5 and 8),
            // 2 and 3 as the column pair (3 and 6) and 4 and 5 as the interval pair (60 and 30),
            // so inserting or reordering entries shifts which setting each one changes.
            PicEntry speed5 = new PicEntry(1);
            speed5.Selected += ConfirmEntrySelected;
            // Create our menu entries.
            PicEntries.Add(speed5);

            PicEntry speed8 = new PicEntry(2);
            speed8.Selected += ConfirmEntrySelected;
            PicEntries.Add(speed8);

            PicEntry termColNum3 = new PicEntry(3);
            termColNum3.Selected += ConfirmEntrySelected;
            PicEntries.Add(termColNum3);

            PicEntry termColNum6 = new PicEntry(4);
            termColNum6.Selected += ConfirmEntrySelected;
            PicEntries.Add(termColNum6);

            PicEntry virusInterval60 = new PicEntry(5);
            virusInterval60.Selected += ConfirmEntrySelected;
            PicEntries.Add(virusInterval60);

            PicEntry virusInterval30 = new PicEntry(6);
            virusInterval30.Selected += ConfirmEntrySelected;
            PicEntries.Add(virusInterval30);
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
