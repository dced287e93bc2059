/*
 * Starts a round through TestGame.InRound, then rewrites private GameplayScreen fields by
 * reflection to place the ion, the terminals, the virus or the clock. It steps frames to watch the
 * head move, tails grow and clear, and scores add up. It also checks that the virus stops the
 * head, the pause menu holds the clock and the round ends on the completion screen. Activate,
 * OnTerminal and RunOut hold the setup shared by the scoring and completion tests. The last tests
 * run the completion screen on its own to read its medal colour from the back buffer, and play
 * every cue name used in the code.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CyberSnake.Tests
{
    /// <summary>
    /// A round, pausing it, its end, and its sound, through the real gameplay screen as the
    /// screen manager runs it.
    /// </summary>
    public class RoundTests
    {
        [Fact]
        public void HeadMovesEatsAnIonShootsItAndTurns()
        {
            using (TestGame game = TestGame.InRound())
            {
                GameplayScreen round = (GameplayScreen)game.Top;
                // mTailPiece is the loose ion to collect. Eaten ions go into mTails, and in these
                // tests the first one sits at key 6.
                Piece head = TestGame.Get<Piece>(round, "mHeadPiece");
                Piece ion = TestGame.Get<Piece>(round, "mTailPiece");
                Dictionary<int, Piece> tails = TestGame.Get<Dictionary<int, Piece>>(round, "mTails");

                float startX = head.Position.X;
                // At the Easy speed of 5, 4 frames move the head 20 pixels, 5 a frame.
                game.Step(4);
                Assert.Equal(startX + 20f, head.Position.X);

                Color eaten = ion.Colour;
                // An ion 20 pixels ahead of the head is met within one frame. The eaten ion
                // becomes the only tail and keeps its colour.
                ion.Position = head.Position + new Vector2(20f, 0f);
                game.Step();
                Assert.Equal(eaten, Assert.Single(tails.Values).Colour);

                // The tail at key 6 is made Red before Space fires it; the tails empty and the
                // shot sprite shows.
                tails[6].Colour = Color.Red;
                game.Press(Keys.Space);
                Assert.Empty(tails);
                Assert.True(TestGame.Get<theSprite>(round, "mShotIon").Visibility);

                ion.Colour = Color.Blue;
                // A Blue ion 100 pixels ahead of the shot is reached within 5 frames. Red and Blue
                // mix to DeepPink as in RuleTests, and the shot sprite hides.
                ion.Position = TestGame.Get<Piece>(round, "mShotTailPiece").Position + new Vector2(100f, 0f);
                game.Step(5);
                Assert.Equal(Color.DeepPink, ion.Colour);
                Assert.False(TestGame.Get<theSprite>(round, "mShotIon").Visibility);

                float y = head.Position.Y;
                // Down turns the head, and because screen Y grows downward, its Y increases within
                // 2 frames.
                game.Press(Keys.Down);
                game.Step(2);
                Assert.Equal(Direction.Down, head.CurrentDirection);
                Assert.True(head.Position.Y > y);
            }
        }

        [Fact]
        public void PiecesOnBothTerminalsScoreFiftyOrAHundredAndOneColourDoubles()
        {
            using (TestGame game = TestGame.InRound())
            {
                GameplayScreen round = (GameplayScreen)game.Top;

                // Both pieces are Red: 50 on each terminal, doubled because the colours match,
                // gives 200.
                Assert.Equal((50 + 50) * 2, Activate(game, round, Color.Red, Color.Red));
                // The score carries over, so the second pair adds to 200. Yellow and Green differ,
                // so their 50 and 100 are not doubled.
                Assert.Equal(200 + 50 + 100, Activate(game, round, Color.Yellow, Color.Green));
            }
        }

        /// <summary>
        /// Replaces every tail with two pieces lying exactly on the two terminals in the terminals'
        /// own colours. It then steps one frame and returns the running score; the terminals take
        /// both pieces, so the tails end empty.
        /// </summary>
        static int Activate(TestGame game, GameplayScreen round, Color colour1, Color colour2)
        {
            Dictionary<int, Piece> tails = TestGame.Get<Dictionary<int, Piece>>(round, "mTails");
            tails.Clear();
            // Both positions are tile centres, 50 and 25 past a multiple of 100, as the Grid tests
            // require of object positions.
            tails.Add(6, OnTerminal(round, "mTerminal1", new Vector2(450f, 325f), colour1));
            tails.Add(7, OnTerminal(round, "mTerminal2", new Vector2(650f, 325f), colour2));

            game.Step();
            Assert.Empty(tails);
            return TestGame.Get<int>(round, "mCurrentScore");
        }

        /// <summary>
        /// Moves the terminal's collision piece, found as the terminal name plus Piece, onto the
        /// position. It paints the terminal's sprite, writes the sprite back with Set, and returns
        /// a new tail piece of the same colour at the same spot.
        /// </summary>
        static Piece OnTerminal(GameplayScreen round, string terminal, Vector2 position, Color colour)
        {
            TestGame.Get<Piece>(round, terminal + "Piece").Position = position;
            theSprite sprite = TestGame.Get<theSprite>(round, terminal);
            sprite.Colour = colour;
            TestGame.Set(round, terminal, sprite);

            Piece piece = new Piece();
            piece.Position = position;
            piece.Colour = colour;
            return piece;
        }

        [Fact]
        public void AVirusOnTheHeadStopsItAndTakesTheTailUntilTheHeadResets()
        {
            using (TestGame game = TestGame.InRound())
            {
                GameplayScreen round = (GameplayScreen)game.Top;
                Piece head = TestGame.Get<Piece>(round, "mHeadPiece");
                // One tail is added so the hit can be seen to take it.
                TestGame.Get<Dictionary<int, Piece>>(round, "mTails").Add(6, new Piece());

                theSprite virus = TestGame.Get<theSprite>(round, "mVirus");
                // The virus sprite is made visible and written back, and its piece is put on the
                // head.
                virus.Visibility = true;
                TestGame.Set(round, "mVirus", virus);
                TestGame.Get<Piece>(round, "mVirusPiece").Position = head.Position;

                // One frame later mHeadHit is set and the tail is gone.
                game.Step();
                Assert.True(TestGame.Get<bool>(round, "mHeadHit"));
                Assert.Empty(TestGame.Get<Dictionary<int, Piece>>(round, "mTails"));
                Vector2 stopped = head.Position;

                // For 240 frames, 4 s at 60 a second, the head stays where it stopped. After 90
                // frames more, 5.5 s after the hit, mHeadHit has cleared.
                game.Step(240);
                Assert.Equal(stopped, head.Position);
                game.Step(90);
                Assert.False(TestGame.Get<bool>(round, "mHeadHit"));
            }
        }

        [Fact]
        public void PauseHoldsTheClockAndOffersResumeRestartAndExit()
        {
            using (TestGame game = TestGame.InRound())
            {
                GameplayScreen round = (GameplayScreen)game.Top;
                // Escape pushes the pause menu and sets the static ScreenManager.pause.
                game.Press(Keys.Escape);
                Assert.IsType<PauseMenuScreen>(game.Top);
                Assert.True(ScreenManager.pause);

                // The clock in mTimeLimit does not move over 30 paused frames.
                TimeSpan held = TestGame.Get<TimeSpan>(round, "mTimeLimit");
                game.Step(30);
                Assert.Equal(held, TestGame.Get<TimeSpan>(round, "mTimeLimit"));

                // Enter on the first entry resumes, and 30 frames later the clock has run down.
                game.Press(Keys.Enter);
                game.Step(30);
                Assert.Same(round, game.Top);
                Assert.True(TestGame.Get<TimeSpan>(round, "mTimeLimit") < held);

                // The second entry restarts: a new GameplayScreen is left alone on the stack.
                game.Press(Keys.Escape, Keys.Down, Keys.Enter);
                Assert.NotSame(round, Assert.IsType<GameplayScreen>(Assert.Single(game.Screens)));

                // The third entry asks before leaving, and Enter confirms it, back to the main
                // menu.
                game.Press(Keys.Escape, Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<ConfirmationScreen>(game.Top);
                game.Press(Keys.Enter);
                game.AssertAtMainMenu();
            }
        }

        [Fact]
        public void ARoundThatRunsOutShowsItsScoreWithRestartAndContinue()
        {
            using (TestGame game = TestGame.InRound())
            {
                // A score of 2500 reaches the completion screen, and its second entry starts a new
                // round.
                RunOut(game, 2500);
                game.Press(Keys.Down, Keys.Enter);
                Assert.IsType<GameplayScreen>(Assert.Single(game.Screens));

                // With a score of 0, the first entry continues to the main menu.
                RunOut(game, 0);
                game.Press(Keys.Enter);
                game.AssertAtMainMenu();
            }
        }

        /// <summary>
        /// Sets the clock to 1.5 s and the score, then steps 40 frames. It checks that the
        /// completion screen is on top and carries that score as finalScore.
        /// </summary>
        static void RunOut(TestGame game, int score)
        {
            GameplayScreen round = (GameplayScreen)game.Top;
            TestGame.Set(round, "mTimeLimit", TimeSpan.FromSeconds(1.5));
            TestGame.Set(round, "mCurrentScore", score);
            game.Step(40);
            Assert.Equal(score, TestGame.Get<int>(Assert.IsType<CompletionScreen>(game.Top), "finalScore"));
        }

        /// <summary>
        /// Each round length has a threshold score: 1000 at 3 minutes, 3300 at 5 and 7000 at 7. A
        /// score one below gets the lower colour and the threshold itself the next one. The colour
        /// just above the 3-minute threshold is the same as the one just below the 5-minute
        /// threshold.
        /// </summary>
        [Theory]
        [InlineData(999, 3, 80, 80, 80)]
        [InlineData(1000, 3, 140, 90, 43)]
        [InlineData(3299, 5, 140, 90, 43)]
        [InlineData(3300, 5, 160, 160, 160)]
        [InlineData(6999, 7, 160, 160, 160)]
        [InlineData(7000, 7, 200, 160, 0)]
        public void CompletionShowsTheMedalOfTheRoundLengthsThresholds(int score, double minutes, int r, int g, int b)
        {
            using (TestGame game = new TestGame())
            {
                // selection is static, so with no round running, the length set here is the one
                // the completion screen sees.
                GameScreen.selection.MaxTime = minutes;
                game.Manager.AddScreen(new CompletionScreen(score), PlayerIndex.One);
                // Two frames draw the screen before the pixel at 800,150 is read back from the
                // back buffer.
                game.Step(2);
                Assert.Equal(new Color(r, g, b), game.PixelAt(800, 150));
            }
        }

        [Fact]
        public void EveryCueTheCodeNamesIsInTheSoundBank()
        {
            using (TestGame game = new TestGame())
            {
                // There is no assertion: the test fails only if playing one of these names throws.
                foreach (string cue in new[] { "Portal", "Collection", "Destruction", "New Ion", "Deactivation",
                                               "Terminal Activation", "Final Countdown", "Reactivation",
                                               "Virus Emerge", "Shot", "menumove", "menuselect", "menuback" })
                    GameScreen.audio.Play(cue);
            }
        }

        [Fact]
        public void PortalCuePlaysWhileThePortalIsOpenPausesWithTheGameAndStopsWithTheRound()
        {
            using (TestGame game = TestGame.InRound())
            {
                GameplayScreen round = (GameplayScreen)game.Top;
                // The portal cue is read from the round's audio object, and it starts out paused.
                Cue portal = TestGame.Get<Cue>(TestGame.Get<theAudio>(round, "mAudio"), "mCue");
                Assert.True(portal.IsPaused);

                // A 60 s interval opens the portal in the frame the clock shows 1:00.999.
                TestGame.Set(round, "mTimeLimit", TimeSpan.FromMilliseconds(60999.5));
                // One frame takes the clock into that window, so the portal shows and its cue
                // plays unpaused.
                game.Step();
                Assert.True(TestGame.Get<theSprite>(round, "mPortal").Visibility);
                Assert.True(portal.IsPlaying && !portal.IsPaused);

                // The pause menu pauses the cue, and resuming unpauses it.
                game.Press(Keys.Escape);
                Assert.True(portal.IsPaused);
                game.Press(Keys.Enter);
                Assert.False(portal.IsPaused);

                // The virus comes out 5 s after the portal opens; from then on it may meet the snake.
                for (int frame = 0; frame < 300 && TestGame.Get<theSprite>(round, "mPortal").Visibility; frame++)
                    game.Step();
                // Once the portal closes, the virus is out and the cue is paused again.
                Assert.False(TestGame.Get<theSprite>(round, "mPortal").Visibility);
                Assert.True(TestGame.Get<theSprite>(round, "mVirus").Visibility);
                Assert.True(portal.IsPaused);

                // Exit and its confirmation end the round, which stops the cue rather than pausing
                // it.
                game.Press(Keys.Escape, Keys.Down, Keys.Down, Keys.Enter, Keys.Enter);
                Assert.True(portal.IsStopped);
            }
        }
    }
}
