using Microsoft.Xna.Framework;

namespace CyberSnake
{
#region Settings Screen

    /// <summary>
    /// The settings screen that the main menu opens. Its first four entries are the difficulties,
    /// Easy, Medium, Hard and Custom, and the last three the round lengths of 3, 5 and 7 minutes;
    /// PicScreen's input puts the highlighted ones into the selection. Easy, Medium and Hard lead
    /// to the Start box, and Custom to the custom settings.
    /// </summary>
    class SettingsScreen : PicScreen
    {
        public SettingsScreen()
            : base("")
        {
            PicEntry easy = new PicEntry(1);
            easy.Selected += ConfirmEntrySelected;
            PicEntries.Add(easy);

            PicEntry medium = new PicEntry(2);
            medium.Selected += ConfirmEntrySelected;
            PicEntries.Add(medium);

            PicEntry hard = new PicEntry(3);
            hard.Selected += ConfirmEntrySelected;
            PicEntries.Add(hard);

            PicEntry custom = new PicEntry(4);
            custom.Selected += CustomEntrySelected;
            PicEntries.Add(custom);

            // The round lengths are chosen with left and right; select acts on the difficulty.
            PicEntries.Add(new PicEntry(5));
            PicEntries.Add(new PicEntry(6));
            PicEntries.Add(new PicEntry(7));
        }

        protected void CustomEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            screenManager.AddScreen(new CustomScreen(), e.PlayerIndex);
        }
    }

#endregion
}
