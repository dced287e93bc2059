/*
 * The base of every screen. A screen is run by the screen manager, loads its content through a
 * ContentManager of its own, and fades on and off over its transition times. Exiting first fades
 * the screen off, and the manager removes it once the fade ends. The statics hold what all the
 * screens share: the round's settings and the audio the menus play their cues through.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace CyberSnake
{
    public abstract class GameScreen
    {
        #region Fields

        /// <summary>
        /// The one Selection that the settings screens fill and the gameplay screen reads.
        /// </summary>
        public static Selection selection = new Selection();

        /// <summary>
        /// The audio the menus play their cues through, made once by the screen manager.
        /// </summary>
        internal static theAudio audio;

        /// <summary>
        /// Made by LoadContent and unloaded by UnloadContent, so a screen's content lives as long
        /// as the screen.
        /// </summary>
        protected internal ContentManager content;

        bool isExiting = false;
        bool otherScreenHasFocus;

        #endregion

        #region Properties

        /// <summary>
        /// The manager running this screen, set when the screen is added.
        /// </summary>
        public ScreenManager screenManager { get; internal set; }

        /// <summary>
        /// The player this screen takes input from, or null for any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        /// <summary>
        /// A popup leaves the screens beneath it uncovered, so they stay drawn.
        /// </summary>
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// 0 when fully on, 1 when fully off.
        /// </summary>
        public float TransitionPosition { get; protected set; }

        /// <summary>
        /// 255 when fully on, 0 when fully off.
        /// </summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        public ScreenState ScreenState { get; protected set; }

        /// <summary>
        /// True while the screen is transitioning on or active and no other screen has the focus,
        /// so it is the one that takes input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        #endregion

        #region Initialization

        public GameScreen()
        {
            TransitionPosition = 1;
            ScreenState = ScreenState.TransitionOn;
        }

        public virtual void LoadContent()
        {
            content = new ContentManager(screenManager.Game.Services, "Content");
        }

        public virtual void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Runs the transitions. A covered screen fades off until it is hidden, an exiting one
        /// fades off and is then removed, and any other fades on until it is active.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    screenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                if (UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenState = ScreenState.TransitionOff;
                else
                    ScreenState = ScreenState.Hidden;
            }
            else
            {
                if (UpdateTransition(gameTime, TransitionOnTime, -1))
                    ScreenState = ScreenState.TransitionOn;
                else
                    ScreenState = ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves the transition position towards 0 (direction -1) or 1 (direction 1), and
        /// returns whether it is still under way.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta = 1;

            if (time > TimeSpan.Zero)
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += transitionDelta * direction;

            if (TransitionPosition <= 0 || TransitionPosition >= 1)
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        public virtual void HandleInput(InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fades the screen off and then removes it, or removes it at once when it has no
        /// transition off.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                screenManager.RemoveScreen(this);
            else
                isExiting = true;
        }

        /// <summary>
        /// Raises the Selected event of the chosen picture entry.
        /// </summary>
        protected void OnSelectEntry(IList<PicEntry> entries, int entryIndex, PlayerIndex playerIndex)
        {
            entries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Opens the Start box, whose select starts a round with the chosen settings.
        /// </summary>
        protected void ConfirmEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmPlayMessageBox = new MessageBoxScreen("", MessageBoxScreen.MessageType.EnterSettings);

            confirmPlayMessageBox.Accepted += SettingsEntrySelected;

            screenManager.AddScreen(confirmPlayMessageBox, e.PlayerIndex);
        }

        protected void SettingsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            screenManager.RemovePreviousScreens();
            screenManager.AddScreen(new GameplayScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Backs out of the screen.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Where a full-screen picture's top left goes: the pictures and the play field are 800
        /// by 600, centred on the back buffer.
        /// </summary>
        public Vector2 getCentre()
        {
            Viewport viewport = screenManager.GraphicsDevice.Viewport;
            return new Vector2((viewport.Width - 800) / 2, (viewport.Height - 600) / 2);
        }

        /// <summary>
        /// The point a menu title is centred on.
        /// </summary>
        public Vector2 menuPos()
        {
            return new Vector2(screenManager.GraphicsDevice.Viewport.Width / 2, 80);
        }

        #endregion
    }
}
