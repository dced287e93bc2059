/*
 * Holds one round's settings: a length in minutes, read by the completion screen, plus a speed, a
 * count and an interval derived from three difficulty flags. Callers set one public flag, then
 * call DifficultyCheck to fill in the numbers.
 */
namespace CyberSnake
{
    public class Selection
    {
        double mMaxTime;
        float mSpeed;
        int mTermColNum;
        int mVirusInterval;

        public bool mEasy;
        public bool mMedium;
        public bool mHard;
        public bool mCustom;

        public Selection()
        {
            mMaxTime = 0.0;
            mSpeed = 0.0f;
            mTermColNum = 0;
            mVirusInterval = 0;
        }

        /// <summary>
        /// Flags are tested in the order Easy, Medium, Hard, so the first true one wins. If none is
        /// set, as with only mCustom, every value stays as it was, which is zero after
        /// construction. Easy and Medium differ only in TermColNum (3 vs 6), and Medium and Hard
        /// only in VirusInterval (60 vs 30).
        /// </summary>
        public void DifficultyCheck()
        {
            if (mEasy == true)
            {
                mSpeed = 5.0f;
                mTermColNum = 3;
                mVirusInterval = 60;
            }
            else if (mMedium == true)
            {
                mSpeed = 5.0f;
                mTermColNum = 6;
                mVirusInterval = 60;
            }
            else if (mHard == true)
            {
                mSpeed = 5.0f;
                mTermColNum = 6;
                mVirusInterval = 30;
            }
        }

        public double MaxTime
        {
            get { return mMaxTime; }
            set { mMaxTime = value; }
        }

        public float Speed
        {
            get { return mSpeed; }
            set { mSpeed = value; }
        }

        public int TermColNum
        {
            get { return mTermColNum; }
            set { mTermColNum = value; }
        }

        public int VirusInterval
        {
            get { return mVirusInterval; }
            set { mVirusInterval = value; }
        }
    }
}
