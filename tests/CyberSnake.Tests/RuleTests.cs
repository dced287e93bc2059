/*
 * Checks the parts a round is built from directly, without a running game: Timer periods and
 * stepping, Grid tiles, wrapping and snapping, Colour mixing, Selection's difficulty values and
 * theCollision's spheres. The Timer tests close each period with EndPeriod before calling
 * TimerCheck again, because TimerCheck returns the same value until the period ends.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace CyberSnake.Tests
{
    /// <summary>
    /// The rules a round rests on: the timers, the grid, colour mixing, the difficulty settings
    /// and the collision spheres.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Ten steps of 0.1 add up to the limit of 1, which ends the current period so the next
        /// TimerCheck steps again.
        /// </summary>
        static void EndPeriod(Timer timer)
        {
            for (int i = 0; i < 10; i++)
                timer.SetTimer(0.1f, 1f);
        }

        [Fact]
        public void TimerCountsOnlyWhileItsStateIsSetAndClearsItAtTheLimit()
        {
            Timer timer = new Timer();
            // With State false this step is not counted. Had it counted, the first 19 steps below
            // would already reach 1.
            timer.SetTimer(0.05f, 1f);
            Assert.False(timer.State);

            timer.State = true;
            // 19 steps make 0.95, under the limit, so State holds; the 20th reaches 1 and clears
            // it.
            for (int i = 0; i < 19; i++)
                timer.SetTimer(0.05f, 1f);
            Assert.True(timer.State);
            timer.SetTimer(0.05f, 1f);
            Assert.False(timer.State);
        }

        [Fact]
        public void TimerCheckStepsOnceAPeriodAndLoopsBackToTheMinimum()
        {
            Timer timer = new Timer();
            // A spacing of 150 with loop set climbs through 150, 300 and 450 to the maximum, then
            // wraps to the minimum 0 instead of turning back.
            timer.SetSpacing(150);
            List<int> frames = new List<int>();
            int shift = 0;
            for (int i = 0; i < 5; i++)
            {
                shift = timer.TimerCheck(shift, true, 0, 150 * 3);
                // A second call in the same period returns the same value, so the value moves once
                // a period.
                Assert.Equal(shift, timer.TimerCheck(shift, true, 0, 150 * 3));
                frames.Add(shift);
                EndPeriod(timer);
            }
            Assert.Equal(new[] { 150, 300, 450, 0, 150 }, frames);
        }

        [Fact]
        public void TimerCheckWithoutLoopTurnsBackAtEitherEnd()
        {
            Timer head = new Timer();
            // Without loop the value turns at each end without repeating it: up to 152, down
            // through 76 to 0, then up again.
            head.SetSpacing(76);
            List<int> frames = new List<int>();
            int shift = 0;
            for (int i = 0; i < 6; i++)
            {
                shift = head.TimerCheck(shift, false, 0, 152);
                frames.Add(shift);
                EndPeriod(head);
            }
            Assert.Equal(new[] { 76, 152, 76, 0, 76, 152 }, frames);

            Timer blue = new Timer();
            // A negative spacing starts downward. With exact arithmetic, 25 steps of 0.02 take 1
            // to 0.5, 25 more bring it back to 1, and the last 10 go down to 0.8; the ranges allow
            // for float rounding.
            blue.SetSpacing(-0.02f);
            float colour = 1f;
            float lowest = 1f;
            for (int i = 0; i < 60; i++)
            {
                colour = blue.TimerCheck(colour, false, 0.5f, 1f);
                lowest = System.Math.Min(lowest, colour);
                Assert.InRange(colour, 0.5f, 1f);
                EndPeriod(blue);
            }
            Assert.InRange(lowest, 0.5f, 0.52f);
            Assert.InRange(colour, 0.7f, 0.9f);
        }

        [Fact]
        public void GridLaysEightTilesARowAndKeepsObjectsOnTilesInsideTheField()
        {
            // The position is recorded before each CreateGrid call, the first at the starting
            // tile, and rows hold eight tiles. The recorded x runs from 4 to 704 and y from 4 to
            // 504, so after adding 100 and 75 the set holds 804,79 and 104,579 but not 904,79.
            Grid grid = new Grid(100, 4, 4);
            HashSet<Point> tiles = new HashSet<Point>();
            for (int i = 1; i < 7 * 7; i++)
            {
                tiles.Add(new Point(grid.GetXPos() + 100, grid.GetYPos() + 75));
                grid.CreateGrid(i, 8);
            }
            Assert.Equal(48, tiles.Count);
            Assert.Contains(new Point(804, 79), tiles);
            Assert.Contains(new Point(104, 579), tiles);
            Assert.DoesNotContain(new Point(904, 79), tiles);

            for (int i = 0; i < 200; i++)
            {
                // Every new object position is a tile centre inside the field, x from 150 to 850
                // and y from 125 to 625, always 50 and 25 past a multiple of 100.
                Vector2 position = grid.GetObjStartPos() + grid.GetObjNewPos(850, 650);
                Assert.InRange(position.X, 150f, 850f);
                Assert.InRange(position.Y, 125f, 625f);
                Assert.Equal(50f, position.X % 100f);
                Assert.Equal(25f, position.Y % 100f);
            }
        }

        [Fact]
        public void GridWrapsAtTheFieldsEdgesAndSnapsTheOtherAxisToTheTiles()
        {
            Grid grid = new Grid(100, 4, 4);
            // The first flag picks the axis that wraps: false for X, true for Y. The second flag
            // set wraps the maximum to the minimum, and cleared wraps the minimum to the maximum.
            // The other axis snaps to the nearest tile centre, so 900,130 becomes 100,125 and
            // 100,310 becomes 900,325.
            Assert.Equal(new Vector2(100f, 125f), grid.GetVertex(new Vector2(900f, 130f), false, true, 100, 900));
            Assert.Equal(new Vector2(900f, 325f), grid.GetVertex(new Vector2(100f, 310f), false, false, 100, 900));
            Assert.Equal(new Vector2(450f, 75f), grid.GetVertex(new Vector2(470f, 675f), true, true, 75, 675));
            Assert.Equal(new Vector2(250f, 675f), grid.GetVertex(new Vector2(230f, 75f), true, false, 75, 675));
            // Without bounds only the snap happens: 399 is 49 from 350 and 51 from 450, so X goes
            // to 350 while Y stays 400.
            Assert.Equal(new Vector2(350f, 400f), grid.GetVertex(new Vector2(399f, 400f), true));
        }

        [Fact]
        public void ColoursMixByThePrimaryRules()
        {
            Colour colour = new Colour();
            // The three pairs of primaries mix to DarkOrange, DeepPink and Green. A colour mixed
            // with itself is unchanged, and when one of the two is already a mixed colour, that
            // one is returned.
            Assert.Equal(Color.DarkOrange, colour.GetMixedColour(Color.Yellow, Color.Red));
            Assert.Equal(Color.DeepPink, colour.GetMixedColour(Color.Red, Color.Blue));
            Assert.Equal(Color.Green, colour.GetMixedColour(Color.Blue, Color.Yellow));
            Assert.Equal(Color.Red, colour.GetMixedColour(Color.Red, Color.Red));
            Assert.Equal(Color.Green, colour.GetMixedColour(Color.Red, Color.Green));
            Assert.Equal(Color.DeepPink, colour.GetMixedColour(Color.DeepPink, Color.Blue));

            Assert.True(colour.IsColourPrimary(Color.Yellow));
            Assert.False(colour.IsColourPrimary(Color.DarkOrange));
            // GetRandomColour(3) gives only primaries across 100 draws.
            for (int i = 0; i < 100; i++)
                Assert.True(colour.IsColourPrimary(colour.GetRandomColour(3)));
        }

        [Fact]
        public void DifficultyCheckTakesTheFirstFlagSetAndCustomKeepsItsValues()
        {
            Selection selection = new Selection();
            // Hard alone gives 5, 6 and 30.
            selection.mHard = true;
            selection.DifficultyCheck();
            Assert.Equal(new object[] { 5f, 6, 30 }, new object[] { selection.Speed, selection.TermColNum, selection.VirusInterval });

            // With mEasy also set, the Easy values 5, 3 and 60 win, so Easy is checked before
            // Hard.
            selection.mEasy = true;
            selection.DifficultyCheck();
            Assert.Equal(new object[] { 5f, 3, 60 }, new object[] { selection.Speed, selection.TermColNum, selection.VirusInterval });

            selection.mEasy = false;
            selection.mHard = false;
            // Medium alone gives 5, 6 and 60.
            selection.mMedium = true;
            selection.DifficultyCheck();
            Assert.Equal(new object[] { 5f, 6, 60 }, new object[] { selection.Speed, selection.TermColNum, selection.VirusInterval });

            selection.mMedium = false;
            // Custom leaves Speed and VirusInterval as set, and TermColNum keeps the 6 from the
            // Medium call.
            selection.mCustom = true;
            selection.Speed = 8f;
            selection.VirusInterval = 30;
            selection.DifficultyCheck();
            Assert.Equal(new object[] { 8f, 6, 30 }, new object[] { selection.Speed, selection.TermColNum, selection.VirusInterval });
        }

        [Fact]
        public void CollisionNeedsBothObjectsVisibleAndInRange()
        {
            theCollision collision = new theCollision();
            collision.SetSphereNum(3);
            collision.SetSphere(true, 0, Vector3.Zero, 46f);
            collision.SetSphere(true, 1, new Vector3(30f, 0f, 0f), 5f);
            collision.SetSphere(true, 2, new Vector3(60f, 0f, 0f), 23f);

            // Sphere 1 lies inside sphere 0 since 30 + 5 = 35 is within 46. Sphere 2 does not, as
            // 60 + 23 = 83, yet the two intersect because 60 is under 46 + 23 = 69.
            Assert.True(collision.ContainCheck(true, 0, true, 1));
            Assert.False(collision.ContainCheck(true, 0, true, 2));
            Assert.True(collision.IntersectCheck(true, 0, true, 2));
            // A false visibility flag makes the intersect check fail. Index 3, past the three
            // spheres set, returns false instead of throwing.
            Assert.False(collision.IntersectCheck(true, 0, false, 2));
            Assert.False(collision.IntersectCheck(true, 0, true, 3));
        }
    }
}
