#region Using Statements
using Microsoft.Xna.Framework.Audio;
#endregion

namespace CyberSnake
{
    /// <summary>
    /// Plays the XACT cues of one sound bank: any cue at once by name, and one set cue that can be
    /// paused, resumed and stopped. The engine is updated on each play and state change, so
    /// finished cues are let go.
    /// </summary>
    class theAudio
    {
        AudioEngine mEngine;
        WaveBank mWaveBank;
        SoundBank mSoundBank;
        Cue mCue;

        public theAudio(string engineFile, string waveBankFile, string soundBankFile)
        {
            mEngine = new AudioEngine(engineFile);
            mWaveBank = new WaveBank(mEngine, waveBankFile);
            mSoundBank = new SoundBank(mEngine, soundBankFile);
        }

        public void Play(string name)
        {
            mEngine.Update();
            mSoundBank.PlayCue(name);
        }

        public void SetCue(string name)
        {
            mCue = mSoundBank.GetCue(name);
        }

        public void PlayCue()
        {
            mCue.Play();
        }

        /// <summary>
        /// Resumes the set cue when true, pauses it when false.
        /// </summary>
        public void SetState(bool playing)
        {
            mEngine.Update();

            if (playing)
                mCue.Resume();
            else
                mCue.Pause();
        }

        public void StopCue()
        {
            mCue.Stop(AudioStopOptions.Immediate);
        }
    }
}
