/*
 * Drives the real game through TestGame. It presses keys a frame down and a frame up, then reads
 * the screen stack and private fields by reflection. This checks the intro box, main menu
 * wrapping, the rules screen, the leave question and the settings paths into a round. One test
 * instead starts the built executable as its own process and types into its window with xdotool,
 * because only a real process can show that choosing Yes ends it. Trial mode is held in a static
 * field, so the test that turns it off restores it in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CyberSnake.Tests
{
    /// <summary>
    /// The intro, the main menu, the rules, leaving, and the settings screens.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void StartOpensTheIntroBoxWhichOnlySelectCloses()
        {
            using (TestGame game = new TestGame())
            {
                // The window is 1000 by 750. RoundTests reads the completion screen's pixel at
                // fixed coordinates within this size.
                Assert.Equal(1000, game.Window.ClientBounds.Width);
                Assert.Equal(750, game.Window.ClientBounds.Height);
                Assert.IsType<MessageBoxScreen>(game.Top);

                // Escape leaves the intro box in place, and it is still the only screen: the
                // background and main menu are not added until it is accepted.
                game.Press(Keys.Escape);
                Assert.IsType<MessageBoxScreen>(Assert.Single(game.Screens));

                // Enter accepts it, leaving exactly the background and the main menu.
                game.Press(Keys.Enter);
                game.AssertAtMainMenu();
            }
        }

        [Fact]
        public void MainMenuHighlightWrapsBothWaysAndTheFirstEntryOpensSettings()
        {
            using (TestGame game = TestGame.AtMainMenu())
            {
                // Kept so selectedEntry can be read from this same screen after each press.
                GameScreen menu = game.Top;

                // From entry 0, Left wraps back to 2, so there are three entries, and Down from 2
                // wraps forward to 0. Right then Up goes from 0 to 1 and back, so Left and Up step
                // back while Right and Down step forward.
                game.Press(Keys.Left);
                Assert.Equal(2, TestGame.Get<int>(menu, "selectedEntry"));
                game.Press(Keys.Down);
                Assert.Equal(0, TestGame.Get<int>(menu, "selectedEntry"));
                game.Press(Keys.Right);
                game.Press(Keys.Up);
                Assert.Equal(0, TestGame.Get<int>(menu, "selectedEntry"));

                // Entry 0 is settings.
                game.Press(Keys.Enter);
                Assert.IsType<SettingsScreen>(game.Top);
            }
        }

        [Fact]
        public void RulesShowUnderTheirTitleAndCancelReturnsToTheMainMenu()
        {
            using (TestGame game = TestGame.AtMainMenu())
            {
                // Right moves to entry 1, which opens the rules screen.
                game.Press(Keys.Right, Keys.Enter);
                Assert.Equal("Rules", TestGame.Get<string>(Assert.IsType<RulesScreen>(game.Top), "menuTitle"));

                // Escape pops only the rules; a count of 2 is the background and the main menu.
                game.Press(Keys.Escape);
                Assert.IsType<MainMenuScreen>(game.Top);
                Assert.Equal(2, game.Screens.Count);
            }
        }

        [Fact]
        public void LeavingAsksFirstAndNoOrCancelGoesBack()
        {
            using (TestGame game = TestGame.AtMainMenu())
            {
                // Escape on the main menu asks before leaving, and a second Escape cancels the
                // question.
                game.Press(Keys.Escape);
                Assert.IsType<ConfirmationScreen>(game.Top);
                game.Press(Keys.Escape);
                Assert.IsType<MainMenuScreen>(game.Top);

                // Left wraps from entry 0 to the last entry, which raises the same question; Right
                // then Enter picks the answer that returns to the menu.
                game.Press(Keys.Left, Keys.Enter);
                Assert.IsType<ConfirmationScreen>(game.Top);
                game.Press(Keys.Right, Keys.Enter);
                Assert.IsType<MainMenuScreen>(game.Top);
            }
        }

        [Fact]
        public void LeavingWithYesEndsTheProcess()
        {
            // The built executable is started with the test output folder as its working
            // directory, so paths relative to the current directory resolve there.
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "CyberSnake"));
            start.WorkingDirectory = AppContext.BaseDirectory;
            using (Process game = Process.Start(start))
            {
                try
                {
                    // search --sync waits until a window of the game's process exists, then
                    // focuses it so the keys below reach it; this needs an X display with xdotool
                    // installed.
                    Xdotool("search --sync --pid " + game.Id + " windowfocus");
                    Thread.Sleep(2000);
                    // Return accepts the intro box and Escape asks to leave. The last Return takes
                    // the question's first highlight, which the menu test above moves off with
                    // Right to answer no.
                    foreach (string key in new[] { "Return", "Escape", "Return" })
                    {
                        // Each key is held 200 ms, several frames at 60 a second, so an update
                        // sees it down. The 800 ms gap lets the next screen take over before the
                        // next key.
                        Xdotool("keydown " + key);
                        Thread.Sleep(200);
                        Xdotool("keyup " + key);
                        Thread.Sleep(800);
                    }
                    // The game must exit within 10 s and with exit code 0.
                    Assert.True(game.WaitForExit(10000));
                    Assert.Equal(0, game.ExitCode);
                }
                finally
                {
                    // If an assertion failed first, the game is killed so its window does not
                    // outlive the test.
                    if (!game.HasExited)
                        game.Kill();
                }
            }
        }

        /// <summary>
        /// Runs one xdotool command and allows it 20 s; a command that hangs is killed before the
        /// assertion fails the test.
        /// </summary>
        static void Xdotool(string arguments)
        {
            using (Process xdotool = Process.Start("xdotool", arguments))
            {
                bool done = xdotool.WaitForExit(20000);
                if (!done)
                    xdotool.Kill();
                Assert.True(done);
            }
        }

        [Fact]
        public void SettingsDifficultyLeadsThroughTheStartBoxToARoundWithIt()
        {
            using (TestGame game = TestGame.AtMainMenu())
            {
                // Enter opens settings, Down moves to entry 1, and Enter opens the start box,
                // whose mode field reads 2.
                game.Press(Keys.Enter, Keys.Down, Keys.Enter);
                Assert.Equal(2, TestGame.Get<int>(Assert.IsType<MessageBoxScreen>(game.Top), "mode"));

                // Escape closes the box, and 15 frames let the screens settle until settings is on
                // top again.
                game.Press(Keys.Escape);
                game.Step(15);
                Assert.IsType<SettingsScreen>(game.Top);

                // The two Enters go through the start box into a round, and Assert.Single shows
                // the round replaces every other screen. Its 5, 6 and 60 are the values RuleTests
                // expects from mMedium, together with the trial's 3 minutes.
                game.Press(Keys.Enter, Keys.Enter);
                GameplayScreen round = Assert.IsType<GameplayScreen>(Assert.Single(game.Screens));
                Assert.Equal(3.0, TestGame.Get<double>(round, "mMaxTime"));
                Assert.Equal(5f, TestGame.Get<float>(round, "mSpeed"));
                Assert.Equal(6, TestGame.Get<int>(round, "mTermColNum"));
                Assert.Equal(60, TestGame.Get<int>(round, "mVirusInterval"));
            }
        }

        [Fact]
        public void TrialOffersOnlyEasyMediumAndThreeMinutes()
        {
            using (TestGame game = TestGame.AtMainMenu())
            {
                // The settings screen is kept so its two selection fields can be read after each
                // press.
                game.Press(Keys.Enter);
                GameScreen settings = game.Top;

                // In trial the vertical highlight has two entries. Up from 0 wraps to 1, and Down
                // from either one flips it, so two Downs come back to 0.
                game.Press(Keys.Up);
                Assert.Equal(1, TestGame.Get<int>(settings, "selectedEntry"));
                game.Press(Keys.Down);
                Assert.Equal(0, TestGame.Get<int>(settings, "selectedEntry"));
                game.Press(Keys.Down, Keys.Down);
                Assert.Equal(0, TestGame.Get<int>(settings, "selectedEntry"));

                // selectedEntry2 holds the horizontal choice. After Right, Left, Left it rests at
                // 4, and the static selection still says 3 minutes.
                game.Press(Keys.Right, Keys.Left, Keys.Left);
                Assert.Equal(4, TestGame.Get<int>(settings, "selectedEntry2"));
                Assert.Equal(3.0, GameScreen.selection.MaxTime);
            }
        }

        [Fact]
        public void CustomSettingsWhenPaidLeadThroughTheStartBoxToARoundWithThem()
        {
            // Guide's trial flag is static and shared with every other test, so finally sets it
            // back to trial even if an assertion throws.
            TestGame.SetTrial(false);
            try
            {
                using (TestGame game = TestGame.AtMainMenu())
                {
                    // With trial off, Up, Right and Enter on the settings screen open
                    // CustomScreen.
                    game.Press(Keys.Enter, Keys.Up, Keys.Right, Keys.Enter);
                    Assert.IsType<CustomScreen>(game.Top);

                    // Three Right presses, one per row with a Down between them, change the custom
                    // values, and Enter leads on to the start box.
                    game.Press(Keys.Right, Keys.Down, Keys.Right, Keys.Down, Keys.Right, Keys.Enter);
                    Assert.IsType<MessageBoxScreen>(game.Top);
                    game.Press(Keys.Enter);

                    // The round takes the custom 5 minutes, speed 8 and interval 30, while
                    // mTermColNum stays 6.
                    GameplayScreen round = Assert.IsType<GameplayScreen>(Assert.Single(game.Screens));
                    Assert.Equal(5.0, TestGame.Get<double>(round, "mMaxTime"));
                    Assert.Equal(8f, TestGame.Get<float>(round, "mSpeed"));
                    Assert.Equal(6, TestGame.Get<int>(round, "mTermColNum"));
                    Assert.Equal(30, TestGame.Get<int>(round, "mVirusInterval"));
                }
            }
            finally
            {
                TestGame.SetTrial(true);
            }
        }
    }
}
