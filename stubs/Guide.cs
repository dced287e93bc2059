// Stand-in for XNA 3.1's GamerServices Guide, which MonoGame does not have. Only the trial check
// that the settings screen reads is here: the marketplace is not reachable, so the game is always
// in trial (unpaid) mode.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }
    }
}
