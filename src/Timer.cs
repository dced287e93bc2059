namespace CyberSnake
{
    /// <summary>
    /// Counts frames. SetTimer, called every frame, counts while State is true and clears State
    /// at its limit, so State marks one timer period. TimerCheck steps a value by the spacing
    /// once a period, between a minimum and a maximum: looping back to the minimum past the
    /// maximum, or else turning back at either end, as a pulse does.
    /// </summary>
    class Timer
    {
        float mSpacing;
        float mCount;
        bool mState;

        /// <summary>
        /// Setting it starts the count afresh.
        /// </summary>
        public bool State
        {
            set { mState = value; mCount = 0f; }
            get { return mState; }
        }

        public void SetSpacing(float spacing)
        {
            mSpacing = spacing;
        }

        public void SetTimer(float increment, float limit)
        {
            if (mState)
            {
                mCount += increment;
                if (mCount >= limit)
                    State = false;
            }
        }

        public float TimerCheck(float value, bool loop, float min, float max)
        {
            if (!mState)
            {
                State = true;
                value += mSpacing;

                if (value > max || value < min)
                {
                    if (loop)
                        value = min;
                    else
                    {
                        mSpacing = -mSpacing;
                        value += 2 * mSpacing;
                    }
                }
            }
            return value;
        }

        public int TimerCheck(int value, bool loop, int min, int max)
        {
            return (int)TimerCheck((float)value, loop, min, max);
        }
    }
}
