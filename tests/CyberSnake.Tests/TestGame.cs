using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game tests share one window system and one audio device, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyberSnake.Tests
{
    /// <summary>
    /// The real game as Main joins it, stepped frame by frame at the game's fixed 60 frames a
    /// second, with the keyboard held by the test instead of the window.
    /// </summary>
    class TestGame : Main
    {
        static readonly TimeSpan Frame = TimeSpan.FromTicks(166667);

        readonly List<Keys> keys = new List<Keys>();
        readonly GameTime time = new GameTime();

        public TestGame()
        {
            RunOneFrame();
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                            .Invoke(null, new object[] { keys });
        }

        public ScreenManager Manager
        {
            get { return Components.OfType<ScreenManager>().Single(); }
        }

        public List<GameScreen> Screens
        {
            get { return Get<List<GameScreen>>(Manager, "screens"); }
        }

        public GameScreen Top
        {
            get { return Screens.Last(); }
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                time.ElapsedGameTime = Frame;
                time.TotalGameTime += Frame;
                Update(time);
                Draw(time);
            }
        }

        /// <summary>
        /// Presses and releases each key in turn, a frame down and a frame up.
        /// </summary>
        public void Press(params Keys[] presses)
        {
            foreach (Keys key in presses)
            {
                keys.Add(key);
                Step();
                keys.Remove(key);
                Step();
            }
        }

        public Color PixelAt(int x, int y)
        {
            Color[] pixel = new Color[1];
            GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>
        /// From the intro box to the main menu.
        /// </summary>
        public static TestGame AtMainMenu()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Enter);
            return game;
        }

        /// <summary>
        /// The background and the main menu are all that is left, as after the intro.
        /// </summary>
        public void AssertAtMainMenu()
        {
            Assert.Collection(Screens,
                              screen => Assert.IsType<BackgroundScreen>(screen),
                              screen => Assert.IsType<MainMenuScreen>(screen));
        }

        /// <summary>
        /// Settings, Easy, and the Start box: a round as a player starts it.
        /// </summary>
        public static TestGame InRound()
        {
            TestGame game = AtMainMenu();
            game.Press(Keys.Enter, Keys.Enter, Keys.Enter);
            Assert.IsType<GameplayScreen>(game.Top);
            return game;
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)Field(owner, name).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            Field(owner, name).SetValue(owner, value);
        }

        static FieldInfo Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Switches the marketplace stand-in between trial and paid; only tests do this.
        /// </summary>
        public static void SetTrial(bool trial)
        {
            typeof(Guide).GetField("isTrialMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, trial);
        }
    }
}
