/*
 * Runs one round of a grid-based snake game. Update moves the head, any fired shot and the
 * trailing tail pieces, then settles each pickup, shot and hazard through collision spheres that
 * SetCollision rebuilds. HandleInput turns the head, fires the front tail colour and opens the
 * pause or completion screen. Tail pieces live in mTails under keys starting at cColliderNum, so
 * each key is also that piece's sphere index after the fixed colliders. Draw renders the board and
 * also runs the clock, the head's downtime and, through God and Devil, the explosions and the
 * portal-and-virus hazard. The static ScreenManager flags pause and gameEnd carry state between
 * these passes.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CyberSnake
{
    /// <summary>
    /// A single instance holds the whole round in fields; Initialize must run before the first
    /// Update, and LoadContent must run before Draw or any sound is played.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        #region Variables
        /// <summary>
        /// Screen size passed to Grid.GetObjNewPos whenever a spawn position is drawn; the border
        /// tests elsewhere use the separate literals 100 to 900 and 75 to 675.
        /// </summary>
        const int mScreenWidth = 850;
        const int mScreenHeight = 650;

        /// <summary>
        /// Number of fixed collision slots, one per Collider member; tail pieces take sphere
        /// indices and mTails keys from this value upward, so the tail piece under key k is sphere
        /// k.
        /// </summary>
        const int cColliderNum = 6;

        /// <summary>
        /// Round settings are copied from the static selection when the screen is constructed, so
        /// later changes to selection do not reach a round already running.
        /// </summary>
        double mMaxTime = selection.MaxTime;
        /// <summary>
        /// Only the values 5 and 8 have matching branches for collision radii and the turn delay.
        /// </summary>
        float mSpeed = selection.Speed;
        /// <summary>
        /// Passed to GetRandomColour when terminals are coloured; loose ions always pass 3 instead.
        /// </summary>
        int mTermColNum = selection.TermColNum;
        /// <summary>
        /// Devil opens a portal when the clock's seconds component is a multiple of this value.
        /// </summary>
        int mVirusInterval = selection.VirusInterval;

        SpriteBatch spriteBatch;

        theAudio mAudio;
        Colour mColour = new Colour();
        GamePadState lastGamePad;
        KeyboardState lastKeyboard;

        /// <summary>
        /// Set after each accepted turn; while its State stays true, HandleInput refuses further
        /// turns.
        /// </summary>
        Timer mPauseTimer = new Timer();

        /// <summary>
        /// False until HandleInput's first call, which seeds lastGamePad and lastKeyboard from the
        /// current state so that a button already held when the round starts is not taken as a
        /// fresh press.
        /// </summary>
        bool initialControlSet = false;

        /// <summary>
        /// Background red and blue channels, stepped by their timers in Draw: red between 0 and
        /// 0.5, blue between 0.5 and 1, with blue starting at the top.
        /// </summary>
        float mScreenColourR;
        float mScreenColourB = 1f;
        Timer mScreenTimerR = new Timer();
        Timer mScreenTimerB = new Timer();

        /// <summary>
        /// 49 board tiles; Draw copies mTileSet[0]'s texture into every visible tile before drawing
        /// it.
        /// </summary>
        theSprite[] mTileSet = new theSprite[7 * 7];

        /// <summary>
        /// Supplies start and spawn positions, snapping to grid vertices and the spacing that sets
        /// tail pieces apart.
        /// </summary>
        Grid mGrid = new Grid(100, 4, 4);

        theSprite mHead = new theSprite();
        Piece mHeadPiece = new Piece();
        Timer mHeadTimer = new Timer();
        /// <summary>
        /// Remaining downtime after the virus hits the head; Draw counts it down and resets it to
        /// six seconds on reactivation.
        /// </summary>
        TimeSpan mHeadDownTime = TimeSpan.FromSeconds(6f);
        /// <summary>
        /// While true the head neither moves nor turns, and Draw shows its fixed frame at offset
        /// 228 with the countdown above it.
        /// </summary>
        bool mHeadHit = false;

        /// <summary>
        /// Sprite of the loose ion; its texture and frame offset are also used to draw every tail
        /// piece and the shot.
        /// </summary>
        theSprite mIon = new theSprite();
        Timer mIonTimer = new Timer();
        theSprite mCreation = new theSprite();
        Timer mCreationTimer = new Timer();
        theSprite mDestruction = new theSprite();
        /// <summary>
        /// Positions for a multi-point explosion, filled whenever several tail pieces are destroyed
        /// at once; God draws one destruction frame at each.
        /// </summary>
        theSprite[] mDestructionSet;
        Timer mDestructionTimer = new Timer();
        /// <summary>
        /// Chooses the destruction animation: true draws the single mDestruction sprite at its last
        /// SetTex position, false draws a frame at every mDestructionSet position.
        /// </summary>
        bool mDestructionCheck = true;
        /// <summary>
        /// Tail pieces from head end to tip under the contiguous keys cColliderNum to cColliderNum
        /// + Count - 1. Every removal cuts from some key to the end, removes the last key alone, or
        /// clears all, which keeps the keys gap-free so the Count-based loops reach every piece.
        /// </summary>
        Dictionary<int, Piece> mTails = new Dictionary<int, Piece>();
        /// <summary>
        /// Position and colour of the loose ion waiting on the board to be collected.
        /// </summary>
        Piece mTailPiece = new Piece();

        theSprite mShotIon = new theSprite();
        /// <summary>
        /// Position and direction of the shot; while no shot is visible Update keeps it on the
        /// head, so a new shot starts there.
        /// </summary>
        Piece mShotTailPiece = new Piece();

        theSprite mTerminal1 = new theSprite();
        Piece mTerminal1Piece = new Piece();
        theSprite mTerminal2 = new theSprite();
        Piece mTerminal2Piece = new Piece();
        /// <summary>
        /// Drives the frame offset of terminal 1, which Draw also uses for terminal 2.
        /// </summary>
        Timer mTermTimer = new Timer();

        theSprite mPortal = new theSprite();
        Timer mPortalTimer = new Timer();
        /// <summary>
        /// Countdown from the portal opening to the virus emerging, reset to five seconds each time
        /// a portal opens.
        /// </summary>
        TimeSpan mPortalLimit = TimeSpan.FromSeconds(5f);

        theSprite mVirus = new theSprite();
        /// <summary>
        /// Shared by the portal and the virus: the portal opens at this position and the virus
        /// emerges from it.
        /// </summary>
        Piece mVirusPiece = new Piece();
        Random mVirusRandom = new Random();
        /// <summary>
        /// True for a newly emerged virus, whose first border contact turns it back inwards; once
        /// false, the next border contact destroys it.
        /// </summary>
        bool mOppositeDir = true;

        theCollision mCollision = new theCollision();

        theSprite mFont = new theSprite();
        int mCurrentScore;

        /// <summary>
        /// Points from the latest scoring event; after a terminal activation with the bonus it
        /// already holds the doubled value.
        /// </summary>
        int mScoreRound;
        /// <summary>
        /// Per-piece score labels from the last terminal activation, drawn only while mScoreCheck
        /// is false.
        /// </summary>
        theSprite[] mScoreSet;
        /// <summary>
        /// Stays true after an activation only if every scored piece had the first scored piece's
        /// colour; it doubles the round and adds the " x 2" label.
        /// </summary>
        bool mScoreBonus = true;
        /// <summary>
        /// True when the latest score came from a virus kill, which has no per-piece labels.
        /// </summary>
        bool mScoreCheck = false;
        /// <summary>
        /// While its State is true, Draw shows the latest round score under the total.
        /// </summary>
        Timer mScoreTimer = new Timer();

        /// <summary>
        /// Remaining round time; Draw counts it down and ends the round once one second or less is
        /// left.
        /// </summary>
        TimeSpan mTimeLimit;

        /// <summary>
        /// Fixed sphere slots in mCollision. The portal and the virus share the Virus slot, and
        /// tail spheres follow from cColliderNum. Because Virus is 5, Count + (int)Collider.Virus
        /// equals the last tail key, a sum several loops use as their upper bound.
        /// </summary>
        public enum Collider
        {
            Head,
            Ion,
            Bullet,
            Terminal1,
            Terminal2,
            Virus,
        }
        #endregion

        #region Management
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            // Static flags shared with other screens are reset so that a new round starts unpaused
            // and not ended.
            ScreenManager.gameStart = true;
            ScreenManager.pause = false;
            ScreenManager.gameEnd = false;

            // The clock starts at MaxTime minutes; for example 3 shows 03:00.
            mTimeLimit = TimeSpan.FromMinutes(mMaxTime);

            for (int i = 0; i < mTileSet.Length; i++)
                mTileSet[i].Visibility = true;

            mFont.Visibility = true;

            mHead.Visibility = true;
            mIon.Visibility = true;
            // The shot, portal, virus and both animations start hidden until gameplay events show
            // them.
            mShotIon.Visibility = false;
            mTerminal1.Visibility = true;
            mTerminal2.Visibility = true;

            mPortal.Visibility = false;
            mVirus.Visibility = false;

            mCreation.Visibility = false;
            mDestruction.Visibility = false;

            // Frame offsets start at the first frame of each sprite strip.
            mHead.Shift = 0;
            mIon.Shift = 0;
            mTerminal1.Shift = 0;
            mPortal.Shift = 0;
            mCreation.Shift = 0;
            mDestruction.Shift = 0;

            // Runs before LoadContent, so it only sets positions, colours and timers and touches
            // no textures.
            Initialize();
        }

        /// <summary>
        /// Initializes values.
        /// </summary>
        public void Initialize()
        {
            // Red gets a positive step and blue a negative one, so the two background channels
            // begin moving in opposite directions.
            mScreenTimerR.SetSpacing(0.02f);
            mScreenTimerB.SetSpacing(-0.02f);

            // Tiles 1 to 48 are laid out as 92-pixel squares at grid positions offset by (100,
            // 75), the top-left corner used by the border tests.
            for (int i = 1; i < mTileSet.Length; i++)
            {
                mTileSet[i].RectPos = new Rectangle(mGrid.GetXPos() + 100,
                                                    mGrid.GetYPos() + 75,
                                                    92,
                                                    92);
                mTileSet[i].Colour = Color.White;

                mGrid.CreateGrid(i, 8);
            }

            // The head starts at the grid start position heading right; 270 degrees is the same
            // rotation HandleInput sets for Right.
            mHeadPiece.Position = mGrid.GetObjStartPos();
            mHeadPiece.CurrentDirection = Direction.Right;
            mHead.Rotation = MathHelper.ToRadians(270f);

            // Each placement loop draws a candidate and rebuilds the spheres at radius 46 so the
            // candidate is tested at full size. It retries while the candidate overlaps the head,
            // a tail piece, the shot or an object already placed.
            mTailPiece.Colour = mColour.GetRandomColour(3);
            do
            {
                mTailPiece.Position = mGrid.GetObjStartPos();
                mTailPiece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                SetCollision(46f, 46f);
            }
            while (AvailabilityCheck(mIon.Visibility, (int)Collider.Ion) ||
                   CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mIon.Visibility, (int)Collider.Ion) ||
                   CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mIon.Visibility, (int)Collider.Ion));

            // Terminals take their colours from the mTermColNum set, and a tail piece must match
            // this colour to activate the terminal.
            mTerminal1.Colour = mColour.GetRandomColour(mTermColNum);
            do
            {
                mTerminal1Piece.Position = mGrid.GetObjStartPos();
                mTerminal1Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                SetCollision(46f, 46f);
            }
            while (AvailabilityCheck(mTerminal1.Visibility, (int)Collider.Terminal1) ||
                   CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal1.Visibility, (int)Collider.Terminal1) ||
                   CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mTerminal1.Visibility, (int)Collider.Terminal1));

            mTerminal2.Colour = mColour.GetRandomColour(mTermColNum);
            do
            {
                mTerminal2Piece.Position = mGrid.GetObjStartPos();
                mTerminal2Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                SetCollision(46f, 46f);
            }
            while (AvailabilityCheck(mTerminal2.Visibility, (int)Collider.Terminal2) ||
                   CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal2.Visibility, (int)Collider.Terminal2) ||
                   CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mTerminal2.Visibility, (int)Collider.Terminal2));

            // Timer spacings equal the frame widths of the sprite strips: 76 for the head, 150 for
            // ion, creation and destruction, 91 for terminals and 92 for the portal.
            mHeadTimer.SetSpacing(76);
            mIonTimer.SetSpacing(150);
            mTermTimer.SetSpacing(91);

            mPortalTimer.SetSpacing(92);
            mCreationTimer.SetSpacing(150);
            mDestructionTimer.SetSpacing(150);
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            spriteBatch = screenManager.SpriteBatch;

            // Only tile 0 and terminal 1 load textures; Draw gives every tile tile 0's texture and
            // draws terminal 2 with terminal 1's texture.
            mTileSet[0].LoadTexContent(content, "Game//Tile");
            mHead.LoadTexContent(content, "Game//Head");
            mIon.LoadTexContent(content, "Game//Ion");
            mTerminal1.LoadTexContent(content, "Game//Terminal");
            mPortal.LoadTexContent(content, "Game//Portal");
            mVirus.LoadTexContent(content, "Game//Virus");
            mCreation.LoadTexContent(content, "Game//Creation");
            mDestruction.LoadTexContent(content, "Game//Destruction");
            mFont.LoadFontContent(content, "Game//Miramonte");

            // The head draws its downtime countdown with the score font.
            mHead.Font = mFont.Font;

            // Loads XACT engine settings, a wave bank and a sound bank. The portal cue is started
            // once and then switched off through SetState; Devil switches it on while a portal is
            // open and the game is unpaused.
            mAudio = new theAudio(@"Content\Game\CyberSnake.xgs", @"Content\Game\Wave Bank.xwb", @"Content\Game\Sound Bank.xsb");
            mAudio.SetCue("Portal");
            mAudio.PlayCue();
            mAudio.SetState(false);
        }

        public override void UnloadContent()
        {
            // Stops the portal cue started in LoadContent.
            mAudio.StopCue();

            base.UnloadContent();
        }

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            #region Game Play
            // Everything in this block is skipped while paused; the clock, the portal countdown
            // and the virus are paused separately inside Draw.
            if (!ScreenManager.pause)
            {
                #region Shot
                if (mShotIon.Visibility)
                    ShootTailPiece();
                else
                    mShotTailPiece.Position = mHeadPiece.Position;

                // A hit head stays in place until Draw's downtime countdown clears mHeadHit.
                if (!mHeadHit)
                    MoveHeadPiece();

                // Ion and tail spheres are rebuilt at radius 5 against the head's 46 for the
                // pickup and bite checks below, which use ContainCheck rather than IntersectCheck.
                SetCollision(46f, 5f);

                #region Add to Tail
                // Collecting the loose ion puts its colour at the front of the tail, and a new
                // loose ion is placed that also avoids an open portal.
                if (CollisionCheck(false, mHead.Visibility, (int)Collider.Head,
                                          mIon.Visibility, (int)Collider.Ion))
                {
                    mAudio.Play("Collection");
                    AddTailPiece(mTailPiece.Colour);

                    mCreation.Visibility = true;
                    mCreation.Shift = 0;

                    mTailPiece.Colour = mColour.GetRandomColour(3);
                    do
                    {
                        mTailPiece.Position = mGrid.GetObjStartPos();
                        mTailPiece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                        // The creation animation moves with each candidate, so it ends up at the
                        // position that is accepted.
                        mCreation.SetTex(mTailPiece.Position, 0, mTailPiece.Colour);
                        SetCollision(46f, 46f);
                    }
                    while (AvailabilityCheck(mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mIon.Visibility, (int)Collider.Ion));
                }
                #endregion

                #region Remove Tail
                // The head bites its own tail. A key above cColliderNum is required; because the
                // scan returns the first hit, touching the first segment returns 6 and the branch
                // is skipped.
                if (ArrayCollisionCheck(false, mHead.Visibility, (int)Collider.Head,
                                               mIon.Visibility, cColliderNum)
                    > cColliderNum)
                {
                    mAudio.Play("Collection");
                    mAudio.Play("Destruction");

                    // The scan is repeated to get the bitten key k.
                    int k = ArrayCollisionCheck(false, mHead.Visibility, (int)Collider.Head,
                                                       mIon.Visibility, cColliderNum);

                    mDestruction.Visibility = true;
                    mDestructionCheck = false;
                    mDestruction.Shift = 0;

                    // The size counts the keys from k through the last key, Count + 5; with Count
                    // 4 (keys 6 to 9) and k 8 that is 4 - 3 + 1 = 2 slots, for keys 8 and 9.
                    mDestructionSet = new theSprite[mTails.Count - (k - (int)Collider.Virus) + 1];
                    for (int i = k; i <= mTails.Count + (int)Collider.Virus; i++)
                        mDestructionSet[i - k].VectPos = mTails[i].Position;

                    // AddTailPiece puts the bitten colour at the front and moves the others back
                    // one key, then the loop deletes from one past the new last key down to k. For
                    // colours A, B, C, D on keys 6 to 9 with k 8, the add gives C, A, B, C, D on
                    // keys 6 to 10, and removing keys 11 down to 8 leaves C, A.
                    AddTailPiece(mTails[k].Colour);

                    // Dictionary.Remove returns false for a missing key, so starting one beyond
                    // the last key does no harm.
                    for (int i = mTails.Count + cColliderNum, j = k; i >= j; i--)
                        mTails.Remove(i);
                }
                #endregion

                #region New Ion
                // A shot that touches the loose ion mixes its colour into that ion and is used up.
                if (CollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                         mIon.Visibility, (int)Collider.Ion))
                {
                    mAudio.Play("New Ion");

                    mCreation.Visibility = true;
                    mCreation.Shift = 0;

                    mTailPiece.Colour = mColour.GetMixedColour(mShotIon.Colour, mTailPiece.Colour);
                    mCreation.SetTex(mTailPiece.Position, 0, mTailPiece.Colour);
                    mShotIon.Visibility = false;
                }

                // A shot touching a tail piece mixes into that piece; as with the head bite, the >
                // test excludes the first segment at key 6.
                if (ArrayCollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                               mIon.Visibility, cColliderNum)
                    > cColliderNum)
                {
                    mAudio.Play("New Ion");
                    int k = ArrayCollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                                      mIon.Visibility, cColliderNum);

                    mCreation.Visibility = true;
                    mCreation.Shift = 0;

                    mTails[k].Colour = mColour.GetMixedColour(mShotIon.Colour, mTails[k].Colour);
                    mCreation.SetTex(mTails[k].Position, 0, mTails[k].Colour);
                    mShotIon.Visibility = false;
                }
                #endregion

                #region Virus Destruction
                // Shooting the open portal or the virus scores a flat 100, with no bonus and no
                // per-piece labels, and silences the portal sound.
                if (CollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                         mPortal.Visibility, (int)Collider.Virus) ||
                    CollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                         mVirus.Visibility, (int)Collider.Virus))
                {
                    mAudio.SetState(false);

                    mAudio.Play("Destruction");
                    mScoreRound = 100;
                    mScoreCheck = true;
                    mScoreBonus = false;

                    mCurrentScore += mScoreRound;
                    mScoreTimer.State = true;

                    mDestruction.Visibility = true;
                    mDestructionCheck = true;
                    mDestruction.Shift = 0;

                    mDestruction.SetTex(mVirusPiece.Position, 0, Color.White);
                    mPortal.Visibility = false;
                    mVirus.Visibility = false;
                    mShotIon.Visibility = false;
                }
                #endregion

                #region Tail Destruction
                // When the virus reaches the loose ion, the ion explodes and a new one is placed
                // elsewhere with a fresh random colour.
                if (CollisionCheck(true, mIon.Visibility, (int)Collider.Ion,
                                         mVirus.Visibility, (int)Collider.Virus))
                {
                    mAudio.Play("Destruction");

                    mDestruction.Visibility = true;
                    mDestructionCheck = true;
                    mDestruction.Shift = 0;

                    mDestruction.SetTex(mTailPiece.Position, 0, Color.White);
                    mVirus.Visibility = false;

                    mCreation.Visibility = true;
                    mCreation.Shift = 0;

                    mTailPiece.Colour = mColour.GetRandomColour(3);
                    do
                    {
                        mTailPiece.Position = mGrid.GetObjStartPos();
                        mTailPiece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                        mCreation.SetTex(mTailPiece.Position, 0, mTailPiece.Colour);
                        SetCollision(46f, 46f);
                    }
                    while (AvailabilityCheck(mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mIon.Visibility, (int)Collider.Ion) ||
                           CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mIon.Visibility, (int)Collider.Ion));
                }
                #endregion

                #region Terminal Activation
                // Ion and tail spheres become 23 at speed 5 and 13.8 at speed 8 for the hazard and
                // terminal checks. At other speeds the spheres from the most recent rebuild stay
                // in use: radius 5 from above, or 46 if a placement loop ran.
                if (mSpeed == 5f)
                    SetCollision(46f, 23f);
                else if (mSpeed == 8f)
                    SetCollision(46f, 13.8f);

                #region Header Hit
                // The virus hitting the head freezes the head, destroys the virus and explodes the
                // whole tail; with no tail, the explosion shows at the virus instead.
                if (CollisionCheck(true, mHead.Visibility, (int)Collider.Head,
                                         mVirus.Visibility, (int)Collider.Virus))
                {
                    mAudio.Play("Deactivation");

                    mDestruction.Visibility = true;
                    mDestruction.Shift = 0;

                    if (mTails.Count <= 0)
                    {
                        mDestructionCheck = true;
                        mDestruction.SetTex(mVirusPiece.Position, 0, Color.White);
                    }
                    else
                    {
                        mDestructionCheck = false;
                        mDestructionSet = new theSprite[mTails.Count];
                        // Each tail position is copied before the clear so that God can draw an
                        // explosion at every piece.
                        for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
                            mDestructionSet[i - cColliderNum].VectPos = mTails[i].Position;
                        mTails.Clear();
                    }

                    mVirus.Visibility = false;

                    mHeadHit = true;
                }
                #endregion

                #region Tail Hit
                // The virus cuts the tail at the first key it touches. The >= test lets it take
                // the first segment too, and everything from k to the end is removed, without the
                // colour reshuffle of the head bite.
                if (ArrayCollisionCheck(true, mVirus.Visibility, (int)Collider.Virus,
                                              mIon.Visibility, cColliderNum)
                    >= cColliderNum)
                {
                    mAudio.Play("Destruction");
                    int k = ArrayCollisionCheck(true, mVirus.Visibility, (int)Collider.Virus,
                                                      mIon.Visibility, cColliderNum);

                    mDestruction.Visibility = true;
                    mDestructionCheck = false;
                    mDestruction.Shift = 0;

                    mDestructionSet = new theSprite[mTails.Count - (k - (int)Collider.Virus) + 1];
                    for (int i = k; i <= mTails.Count + (int)Collider.Virus; i++)
                        mDestructionSet[i - k].VectPos = mTails[i].Position;

                    mVirus.Visibility = false;

                    for (int i = mTails.Count + cColliderNum, j = k; i >= j; i--)
                        mTails.Remove(i);
                }
                #endregion

                #region Terminal 1&2 Hit
                // A terminal that contains the virus destroys it, then respawns at a new position
                // with a new colour.
                if (CollisionCheck(false, mTerminal1.Visibility, (int)Collider.Terminal1,
                                          mVirus.Visibility, (int)Collider.Virus))
                {
                    mAudio.Play("Destruction");

                    mDestruction.Visibility = true;
                    mDestructionCheck = true;
                    mDestruction.Shift = 0;

                    mVirus.Visibility = false;
                    mDestruction.SetTex(mTerminal1Piece.Position, 0, Color.White);
                    mTerminal1.Colour = mColour.GetRandomColour(mTermColNum);

                    do
                    {
                        mTerminal1Piece.Position = mGrid.GetObjStartPos();
                        mTerminal1Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);
                        SetCollision(46f, 46f);
                    }
                    while (AvailabilityCheck(mTerminal1.Visibility, (int)Collider.Terminal1) ||
                           CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal1.Visibility, (int)Collider.Terminal1) ||
                           CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mTerminal1.Visibility, (int)Collider.Terminal1) ||
                           CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mTerminal1.Visibility, (int)Collider.Terminal1));
                }

                if (CollisionCheck(false, mTerminal2.Visibility, (int)Collider.Terminal2,
                                          mVirus.Visibility, (int)Collider.Virus))
                {
                    mAudio.Play("Destruction");

                    mDestruction.Visibility = true;
                    mDestructionCheck = true;
                    mDestruction.Shift = 0;

                    mVirus.Visibility = false;
                    mDestruction.SetTex(mTerminal2Piece.Position, 0, Color.White);
                    mTerminal2.Colour = mColour.GetRandomColour(mTermColNum);

                    do
                    {
                        mTerminal2Piece.Position = mGrid.GetObjStartPos();
                        mTerminal2Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);
                        SetCollision(46f, 46f);
                    }
                    while (AvailabilityCheck(mTerminal2.Visibility, (int)Collider.Terminal2) ||
                           CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal2.Visibility, (int)Collider.Terminal2) ||
                           CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mTerminal2.Visibility, (int)Collider.Terminal2) ||
                           CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mTerminal2.Visibility, (int)Collider.Terminal2));
                }
                #endregion

                #region Tail Hit
                // Activation needs the tail piece touching terminal 1 to have terminal 1's colour
                // and the piece touching terminal 2 to have terminal 2's colour.
                // ArrayCollisionCheck returns only the first touching key for each terminal, so
                // only that piece's colour is compared.
                if (ArrayCollisionCheck(false, mTerminal1.Visibility, (int)Collider.Terminal1,
                                               mIon.Visibility, cColliderNum)
                    >= cColliderNum)
                {
                    Color tailColour = mTails[ArrayCollisionCheck(false, mTerminal1.Visibility, (int)Collider.Terminal1,
                                                                         mIon.Visibility, cColliderNum)].Colour;

                    if (tailColour.Equals(mTerminal1.Colour) &&
                        ArrayCollisionCheck(false, mTerminal2.Visibility, (int)Collider.Terminal2,
                                                   mIon.Visibility, cColliderNum)
                        >= cColliderNum)
                    {
                        if (mTails[ArrayCollisionCheck(false, mTerminal2.Visibility, (int)Collider.Terminal2,
                                                              mIon.Visibility, cColliderNum)].Colour.Equals(mTerminal2.Colour))
                        {
                            mAudio.Play("Terminal Activation");
                            int index1 = ArrayCollisionCheck(false, mTerminal1.Visibility, (int)Collider.Terminal1,
                                                                    mIon.Visibility, cColliderNum);
                            int index2 = ArrayCollisionCheck(false, mTerminal2.Visibility, (int)Collider.Terminal2,
                                                                    mIon.Visibility, cColliderNum);
                            // One past the last key, the upper bound up to which SetTail removes
                            // keys.
                            int tailCount = mTails.Count + cColliderNum;

                            // The round score starts at zero with the bonus assumed; SetTail adds
                            // the points and may clear the bonus.
                            mScoreRound = 0;
                            mScoreCheck = false;
                            mScoreBonus = true;

                            mDestruction.Visibility = true;
                            mDestructionCheck = false;
                            mDestruction.Shift = 0;

                            // SetTail needs the lower key first: it scores the pieces between the
                            // two keys inclusive, explodes those after the higher key and removes
                            // everything from the lower key on.
                            if (index1 < index2)
                                SetTail(index1, index2, tailCount);
                            else
                                SetTail(index2, index1, tailCount);

                            // Each primary-coloured piece adds 50 and each other piece 100; three
                            // pieces of one non-primary colour give 300, doubled to 600, which
                            // Draw shows as "+300 x 2".
                            if (mScoreBonus)
                                mScoreRound *= 2;

                            mCurrentScore += mScoreRound;
                            mScoreTimer.State = true;

                            // Both terminals respawn with new colours after an activation, each
                            // avoiding the other, the loose ion and an open portal.
                            mTerminal1.Colour = mColour.GetRandomColour(mTermColNum);
                            do
                            {
                                mTerminal1Piece.Position = mGrid.GetObjStartPos();
                                mTerminal1Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                                SetCollision(46f, 46f);
                            }
                            while (AvailabilityCheck(mTerminal1.Visibility, (int)Collider.Terminal1) ||
                                   CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal1.Visibility, (int)Collider.Terminal1) ||
                                   CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mTerminal1.Visibility, (int)Collider.Terminal1) ||
                                   CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mTerminal1.Visibility, (int)Collider.Terminal1));

                            mTerminal2.Colour = mColour.GetRandomColour(mTermColNum);
                            do
                            {
                                mTerminal2Piece.Position = mGrid.GetObjStartPos();
                                mTerminal2Piece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                                SetCollision(46f, 46f);
                            }
                            while (AvailabilityCheck(mTerminal2.Visibility, (int)Collider.Terminal2) ||
                                   CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mTerminal2.Visibility, (int)Collider.Terminal2) ||
                                   CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mTerminal2.Visibility, (int)Collider.Terminal2) ||
                                   CollisionCheck(true, mPortal.Visibility, (int)Collider.Virus, mTerminal2.Visibility, (int)Collider.Terminal2));
                        }
                    }
                }
                #endregion
                #endregion
                #endregion

                #region Existence
                // Tail pieces move only after all collision handling, so this frame's checks used
                // their previous positions.
                MoveTailPiece();

                // With at least one tail piece, the head touching any border (x at most 100 or at
                // least 900, y at most 75 or at least 675) explodes the whole tail; with no tail
                // this test does nothing. The tail also bursts once it reaches 42 pieces, 7 * 7 -
                // 7.
                if ((mTails.Count > 0 &&
                    (mHeadPiece.Position.X <= 100f ||
                     mHeadPiece.Position.X >= 900f ||
                     mHeadPiece.Position.Y <= 75f ||
                     mHeadPiece.Position.Y >= 675f)) ||
                    mTails.Count >= 7 * 7 - 7)
                {
                    mAudio.Play("Destruction");
                    mDestruction.Visibility = true;
                    mDestructionCheck = false;
                    mDestruction.Shift = 0;

                    mDestructionSet = new theSprite[mTails.Count];
                    for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
                        mDestructionSet[i - cColliderNum].VectPos = mTails[i].Position;
                    mTails.Clear();
                }
                #endregion
            }

            // The base update runs even while paused.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            #endregion
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A null input throws instead of being skipped.
            if (input == null)
                throw new ArgumentNullException("input");

            // Without a controlling player all input is ignored.
            if (ControllingPlayer.HasValue)
            {
                #region Input
                if (!initialControlSet)
                {
                    lastGamePad = input.CurrentGamePadStates[(int)ControllingPlayer.Value];
                    lastKeyboard = input.CurrentKeyboardStates[(int)ControllingPlayer.Value];
                    initialControlSet = true;
                }

                GamePadState gamePadState = input.CurrentGamePadStates[(int)ControllingPlayer.Value];
                KeyboardState keyboardState = input.CurrentKeyboardStates[(int)ControllingPlayer.Value];
                // Counts as a disconnect when the pad is not connected now but InputState reports
                // it was connected before; this also opens the pause menu.
                bool gamePadDisconnected = !gamePadState.IsConnected &&
                                           input.GamePadWasConnected[(int)ControllingPlayer];
                #endregion

                #region Ion Control
                if (!ScreenManager.pause)
                {
                    // Turns change only this local copy; AddWaypoint at the end applies it to the
                    // head and queues it for the tail.
                    Direction direction = mHeadPiece.CurrentDirection;

                    // The turn timer is set on every call, with a second argument of 1 at speed 5
                    // and 0.4 at speed 8; at other speeds it is not set here.
                    if (mSpeed == 5f)
                        mPauseTimer.SetTimer(0.05f, 1f);
                    else if (mSpeed == 8f)
                        mPauseTimer.SetTimer(0.05f, 0.4f);

                    // At most one turn per call: right, left, up and down are tested in that order
                    // and the first held one wins. A turn is refused while the head is hit, when
                    // it reverses the current direction, or while the turn timer's State is true.
                    if (gamePadState.ThumbSticks.Left.X > 0f || keyboardState.IsKeyDown(Keys.Right))
                    {
                        if (!mHeadHit && direction != Direction.Left && !mPauseTimer.State)
                        {
                            direction = Direction.Right;
                            mHead.Rotation = MathHelper.ToRadians(270f);

                            mPauseTimer.State = true;
                        }
                    }
                    else if (gamePadState.ThumbSticks.Left.X < 0f || keyboardState.IsKeyDown(Keys.Left))
                    {
                        if (!mHeadHit && direction != Direction.Right && !mPauseTimer.State)
                        {
                            direction = Direction.Left;
                            mHead.Rotation = MathHelper.ToRadians(90f);

                            mPauseTimer.State = true;
                        }
                    }
                    else if (gamePadState.ThumbSticks.Left.Y > 0f || keyboardState.IsKeyDown(Keys.Up))
                    {
                        if (!mHeadHit && direction != Direction.Down && !mPauseTimer.State)
                        {
                            direction = Direction.Up;
                            mHead.Rotation = MathHelper.ToRadians(180f);

                            mPauseTimer.State = true;
                        }
                    }
                    else if (gamePadState.ThumbSticks.Left.Y < 0f || keyboardState.IsKeyDown(Keys.Down))
                    {
                        if (!mHeadHit && direction != Direction.Up && !mPauseTimer.State)
                        {
                            direction = Direction.Down;
                            mHead.Rotation = MathHelper.ToRadians(0f);

                            mPauseTimer.State = true;
                        }
                    }

                    // Fires only on a fresh press: X or Space down now but not in the previous
                    // stored state.
                    if (gamePadState.Buttons.X == ButtonState.Pressed && lastGamePad.Buttons.X == ButtonState.Released ||
                        keyboardState.IsKeyDown(Keys.Space) && lastKeyboard.IsKeyUp(Keys.Space))
                    {
                        // A shot needs at least one tail piece to supply its colour, and only one
                        // shot can be on screen at a time.
                        if (!mShotIon.Visibility && mTails.Count > 0)
                        {
                            mAudio.Play("Shot");
                            mShotIon.Visibility = true;

                            mShotTailPiece.CurrentDirection = mHeadPiece.CurrentDirection;
                            // The shot carries the front colour. The loop moves each colour one
                            // key forward and puts the shot colour on the last key, which is then
                            // removed: A, B, C on keys 6 to 8 becomes B, C, A and then B, C.
                            mShotIon.Colour = mTails[cColliderNum].Colour;

                            for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
                            {
                                if (i == mTails.Count + cColliderNum - 1)
                                    mTails[i].Colour = mShotIon.Colour;
                                else
                                    mTails[i].Colour = mTails[i + 1].Colour;
                            }

                            mTails.Remove(mTails.Count + cColliderNum - 1);
                        }
                    }

                    // The previous states are refreshed only while unpaused, so the first unpaused
                    // call compares against the state from before the pause.
                    lastGamePad = gamePadState;
                    lastKeyboard = keyboardState;

                    // Called every unpaused frame; AddWaypoint does nothing unless the direction
                    // actually changed.
                    AddWaypoint(direction);
                }
                #endregion

                #region Screen Control
                // Pausing adds the pause menu on top; any call without a pause request clears the
                // flag again.
                if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
                {
                    ScreenManager.pause = true;

                    screenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
                }
                else
                    ScreenManager.pause = false;

                // gameEnd is set by Draw when the clock runs out; the completion screen receives
                // the final score.
                if (ScreenManager.gameEnd)
                {
                    ScreenManager.pause = true;
                    screenManager.AddScreen(new CompletionScreen(mCurrentScore), ControllingPlayer);
                }
                #endregion
            }
        }
        #endregion

        #region Sphere Collision
        /// <summary>
        /// Initializes collider and allocates memory for them.
        /// </summary>
        private void SetCollision(float radius1, float radius2)
        {
            // The sphere count is the fixed slots plus one per tail piece.
            if (mTails.Count > 0)
                mCollision.SetSphereNum(cColliderNum + mTails.Count);
            else
                mCollision.SetSphereNum(cColliderNum);

            // radius1 applies to the head, shot and terminals; radius2 to the loose ion, the
            // shared portal/virus slot and every tail piece.
            mCollision.SetSphere(mHead.Visibility, (int)Collider.Head,
                                 new Vector3(mHeadPiece.Position.X, mHeadPiece.Position.Y, 0f), radius1);
            mCollision.SetSphere(mIon.Visibility, (int)Collider.Ion,
                                 new Vector3(mTailPiece.Position.X, mTailPiece.Position.Y, 0f), radius2);
            mCollision.SetSphere(mShotIon.Visibility, (int)Collider.Bullet,
                                 new Vector3(mShotTailPiece.Position.X, mShotTailPiece.Position.Y, 0f), radius1);
            mCollision.SetSphere(mTerminal1.Visibility, (int)Collider.Terminal1,
                                 new Vector3(mTerminal1Piece.XPosition, mTerminal1Piece.YPosition, 0f), radius1);
            mCollision.SetSphere(mTerminal2.Visibility, (int)Collider.Terminal2,
                                 new Vector3(mTerminal2Piece.XPosition, mTerminal2Piece.YPosition, 0f), radius1);
            // The portal and the virus both write the Virus slot with mVirusPiece's centre; the
            // virus call comes second.
            mCollision.SetSphere(mPortal.Visibility, (int)Collider.Virus,
                                 new Vector3(mVirusPiece.XPosition, mVirusPiece.YPosition, 0f), radius2);
            mCollision.SetSphere(mVirus.Visibility, (int)Collider.Virus,
                                 new Vector3(mVirusPiece.XPosition, mVirusPiece.YPosition, 0f), radius2);

            if (mTails.Count > 0)
            {
                // Each tail piece gets the sphere index equal to its key and uses the loose ion's
                // visibility flag.
                for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
                    mCollision.SetSphere(mIon.Visibility, i,
                                         new Vector3(mTails[i].Position.X, mTails[i].Position.Y, 0f), radius2);
            }
        }

        /// <summary>
        /// Computes collision check.
        /// </summary>
        private bool CollisionCheck(bool intersect, bool obj1vis, int index1, bool obj2vis, int index2)
        {
            // intersect true uses IntersectCheck and false uses ContainCheck, with the slots and
            // visibility flags passed through unchanged.
            if (intersect)
            {
                if (mCollision.IntersectCheck(obj1vis, index1, obj2vis, index2))
                    return true;
            }
            else if (mCollision.ContainCheck(obj1vis, index1, obj2vis, index2))
                return true;

            return false;
        }

        /// <summary>
        /// Computes collision check for all the attached tails.
        /// </summary>
        private int ArrayCollisionCheck(bool intersect,
                                        bool obj1vis, int index1, bool obj2vis, int index2)
        {
            // Scans tail keys from index2 through the last key (Count + 5) and returns the first
            // key whose sphere matches, or 0 when none does or there is no tail. Callers take any
            // result of at least cColliderNum as a hit; some require more than cColliderNum, which
            // leaves out the first segment.
            if (mTails.Count > 0)
            {
                for (int i = index2; i <= mTails.Count + (int)Collider.Virus; i++)
                {
                    if (intersect)
                    {
                        if (mCollision.IntersectCheck(obj1vis, index1, obj2vis, i))
                            return i;
                    }
                    else
                    {
                        if (mCollision.ContainCheck(obj1vis, index1, obj2vis, i))
                            return i;
                    }
                }
            }

            return 0;
        }
        #endregion

        #region Controller
        /// <summary>
        /// Reports whether the object in slot index overlaps the head, any tail piece or the shot;
        /// the placement loops retry while it returns true.
        /// </summary>
        private bool AvailabilityCheck(bool visibility, int index)
        {
            if (CollisionCheck(true, mHead.Visibility, (int)Collider.Head,
                                     visibility, index) ||
                ArrayCollisionCheck(true, visibility, index,
                                    mIon.Visibility, cColliderNum) > 0 ||
                CollisionCheck(true, mShotIon.Visibility, (int)Collider.Bullet,
                                     visibility, index))
                return true;

            return false;
        }

        /// <summary>
        /// Allows the head piece to gradually grid-shift coordinate positions according
        /// to the current direction.
        /// </summary>
        private void MoveHeadPiece()
        {
            // DirectionCheck returns a code. Codes 1 and 2 snap with the bounds 75 and 675, and
            // codes 3 and 4 with 100 and 900, the vertical and horizontal limits the border tests
            // use; any other code leaves the position as it is here.
            int controllerValue = mHeadPiece.DirectionCheck(mSpeed);

            if (controllerValue == 1)
                mHeadPiece.Position = mGrid.GetVertex(mHeadPiece.Position, true, true, 75, 675);
            else if (controllerValue == 2)
                mHeadPiece.Position = mGrid.GetVertex(mHeadPiece.Position, true, false, 75, 675);
            else if (controllerValue == 3)
                mHeadPiece.Position = mGrid.GetVertex(mHeadPiece.Position, false, false, 100, 900);
            else if (controllerValue == 4)
                mHeadPiece.Position = mGrid.GetVertex(mHeadPiece.Position, false, true, 100, 900);
        }

        /// <summary>
        /// Allows the tail pieces to move according to the waypoints that were acquired
        /// from the head piece.
        /// </summary>
        private void MoveTailPiece()
        {
            // A piece with no pending waypoints follows the head's current direction; otherwise it
            // keeps its own direction until it reaches its next waypoint.
            foreach (Piece piece in mTails.Values)
            {
                if (piece.Waypoints.Count == 0)
                    piece.CurrentDirection = mHeadPiece.CurrentDirection;

                switch (piece.CurrentDirection)
                {
                    case Direction.Down:
                        // The cross axis is snapped to the grid first, then the piece advances by
                        // mSpeed along its direction.
                        piece.Position = mGrid.GetVertex(piece.Position, true);
                        piece.Position += new Vector2(0, mSpeed);

                        // An overshoot is clamped back to the waypoint: at speed 8, moving down
                        // from y 396 toward a waypoint at 400 reaches 404, so the piece is set to
                        // 400, takes the waypoint's direction and drops the waypoint.
                        if (piece.Waypoints.Count > 0 &&
                            piece.Position.Y >= piece.Waypoints[0].Position.Y)
                        {
                            piece.Position = new Vector2(piece.Position.X, piece.Waypoints[0].Position.Y);
                            piece.CurrentDirection = piece.Waypoints[0].CurrentDirection;
                            piece.Waypoints.RemoveAt(0);
                        }
                        break;

                    case Direction.Up:
                        piece.Position = mGrid.GetVertex(piece.Position, true);
                        piece.Position -= new Vector2(0, mSpeed);

                        if (piece.Waypoints.Count > 0 &&
                            piece.Position.Y <= piece.Waypoints[0].Position.Y)
                        {
                            piece.Position = new Vector2(piece.Position.X, piece.Waypoints[0].Position.Y);
                            piece.CurrentDirection = piece.Waypoints[0].CurrentDirection;
                            piece.Waypoints.RemoveAt(0);
                        }
                        break;

                    case Direction.Left:
                        piece.Position = mGrid.GetVertex(piece.Position, false);
                        piece.Position -= new Vector2(mSpeed, 0);

                        if (piece.Waypoints.Count > 0 &&
                            piece.Position.X <= piece.Waypoints[0].Position.X)
                        {
                            piece.Position = new Vector2(piece.Waypoints[0].Position.X, piece.Position.Y);
                            piece.CurrentDirection = piece.Waypoints[0].CurrentDirection;
                            piece.Waypoints.RemoveAt(0);
                        }
                        break;

                    case Direction.Right:
                        piece.Position = mGrid.GetVertex(piece.Position, false);
                        piece.Position += new Vector2(mSpeed, 0);

                        if (piece.Waypoints.Count > 0 &&
                            piece.Position.X >= piece.Waypoints[0].Position.X)
                        {
                            piece.Position = new Vector2(piece.Waypoints[0].Position.X, piece.Position.Y);
                            piece.CurrentDirection = piece.Waypoints[0].CurrentDirection;
                            piece.Waypoints.RemoveAt(0);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a waypoint to the tail pieces that will alter the pieces' direction at
        /// a particular grid location.
        /// </summary>
        private void AddWaypoint(Direction theNewDirection)
        {
            // Only a real change of direction is recorded. The head turns at once, and every tail
            // piece gets a waypoint at the head's current position with the new direction, queued
            // behind any earlier ones.
            if (theNewDirection != mHeadPiece.CurrentDirection)
            {
                mHeadPiece.CurrentDirection = theNewDirection;

                if (mTails.Count > 0)
                {
                    for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
                        mTails[i].Waypoints.Add(new Waypoint(mHeadPiece.Position, mHeadPiece.CurrentDirection));
                }
            }
        }
        #endregion

        #region Missile
        /// <summary>
        /// Adds a tail piece to the snake.
        /// </summary>
        private void AddTailPiece(Color colour)
        {
            // The new piece goes under the next free key, Count + cColliderNum taken before the
            // add.
            Piece newPiece = new Piece();
            newPiece.Position = Vector2.Zero;
            mTails.Add(mTails.Count + cColliderNum, newPiece);

            Vector2 position;

            // The first piece is placed behind the head, later ones behind the previous last
            // piece, one grid spacing back along that piece's direction; heading right from x 500
            // with spacing s gives x 500 - s.
            if (mTails.Count <= 1)
            {
                position = mHeadPiece.Position;
                mTails[mTails.Count + cColliderNum - 1].CurrentDirection = mHeadPiece.CurrentDirection;
            }
            else
            {
                position = mTails[mTails.Count + cColliderNum - 2].Position;
                mTails[mTails.Count + cColliderNum - 1].CurrentDirection = mTails[mTails.Count + cColliderNum - 2].CurrentDirection;
            }

            switch (mTails[mTails.Count + cColliderNum - 1].CurrentDirection)
            {
                case Direction.Down:
                    mTails[mTails.Count + cColliderNum - 1].Position = new Vector2(position.X, (position.Y) - (mGrid.GetGridSpacing()));
                    break;
                case Direction.Up:
                    mTails[mTails.Count + cColliderNum - 1].Position = new Vector2(position.X, (position.Y) + (mGrid.GetGridSpacing()));
                    break;
                case Direction.Left:
                    mTails[mTails.Count + cColliderNum - 1].Position = new Vector2((position.X) + (mGrid.GetGridSpacing()), position.Y);
                    break;
                case Direction.Right:
                    mTails[mTails.Count + cColliderNum - 1].Position = new Vector2((position.X) - (mGrid.GetGridSpacing()), position.Y);
                    break;
            }

            // The given colour goes to the front key and each existing colour moves back one key,
            // so A, B plus C becomes C, A, B; the new last piece inherits the old last colour.
            Color temp = Color.White;
            for (int i = cColliderNum; i <= mTails.Count + cColliderNum - 1; i++)
            {
                if (i == cColliderNum)
                {
                    temp = mTails[i].Colour;
                    mTails[i].Colour = colour;
                }
                else
                {
                    Color swap = mTails[i].Colour;
                    mTails[i].Colour = temp;
                    temp = swap;
                }
            }
            
            // The new piece copies the previous piece's pending waypoints as new Waypoint
            // instances so it takes the same turns. A first piece instead gets one waypoint at the
            // head's position and direction.
            if (mTails.Count > 1)
            {
                foreach (Waypoint wayPoint in mTails[mTails.Count + cColliderNum - 2].Waypoints)
                    mTails[mTails.Count + cColliderNum - 1].Waypoints.Add(new Waypoint(wayPoint.Position, wayPoint.CurrentDirection));
            }
            else
                mTails[mTails.Count + cColliderNum - 1].Waypoints.Add(new Waypoint(mHeadPiece.Position, mHeadPiece.CurrentDirection));
        }

        /// <summary>
        /// Removes the standing shot piece once it reach its final destination.
        /// </summary>
        private void ShootTailPiece()
        {
            // Steps the shot at four times the snake speed in the direction fixed when it was
            // fired; at or beyond a border it is hidden, and Update then returns it to the head.
            mShotTailPiece.DirectionCheck(mSpeed * 4f);

            if (mShotTailPiece.Position.X <= 100f ||
                mShotTailPiece.Position.X >= 900f ||
                mShotTailPiece.Position.Y <= 75f ||
                mShotTailPiece.Position.Y >= 675f)
                mShotIon.Visibility = false;
        }

        /// <summary>
        /// Removes tail pieces and check for colour match in order to assign bonus points.
        /// </summary>
        private void SetTail(int piece1, int piece2, int tailcount)
        {
            // With keys 6 to 10 (Count 5), piece1 7 and piece2 8: two score labels for keys 7 and
            // 8, 5 - (8 - 5) = 2 explosion slots for keys 9 and 10, and keys 7 through 11 are
            // removed, leaving key 6.
            mScoreSet = new theSprite[piece2 - piece1 + 1];
            mDestructionSet = new theSprite[mTails.Count - (piece2 - (int)Collider.Virus)];

            // The destruction sound plays only when pieces lie beyond piece2.
            if (mTails.Count - (piece2 - (int)Collider.Virus) > 0)
                mAudio.Play("Destruction");

            for (int i = piece2 + 1; i < mTails.Count + cColliderNum; i++)
                mDestructionSet[i - piece2 - 1].VectPos = mTails[i].Position;

            for (int i = piece1; i <= piece2; i++)
            {
                mScoreSet[i - piece1].Visibility = true;
                mScoreSet[i - piece1].FontPos = mTails[i].Position;

                // The bonus survives only if every scored piece has the colour of piece1.
                if (mScoreBonus)
                {
                    if (!mTails[piece1].Colour.Equals(mTails[i].Colour))
                        mScoreBonus = false;
                }

                // Primary colours score 50 and all others 100; the label shows the same value.
                if (mColour.IsColourPrimary(mTails[i].Colour))
                {
                    mScoreSet[i - piece1].Number = 50;
                    mScoreRound += 50;
                }
                else
                {
                    mScoreSet[i - piece1].Number = 100;
                    mScoreRound += 100;
                }
            }

            // Removal runs from piece1 to tailcount, one past the last key, so the scored and
            // exploded pieces all leave the tail.
            for (int i = piece1; i <= tailcount; i++)
                mTails.Remove(i);
        }
        #endregion

        #region God
        /// <summary>
        /// Draws the creation and destruction animations.
        /// </summary>
        private void God()
        {
            #region Tail Creation
            // Plays the three-frame creation strip once; Update restarts it by showing it and
            // resetting the offset to 0.
            if (mCreation.Visibility)
            {
                mCreation.DrawTex(spriteBatch, mCreation.Shift, 0, 150, 150);
                mCreationTimer.SetTimer(0.1f, 1f);

                mCreation.Shift = mCreationTimer.TimerCheck(mCreation.Shift, true, 0, 150 * 3);

                // The animation ends once the offset moves past 300, the last of the three
                // 150-pixel frames.
                if (mCreation.Shift > 150 * 2)
                {
                    mCreation.Visibility = false;
                    mCreation.Shift = 0;
                }
            }
            #endregion

            #region Tail Destruction
            if (mDestruction.Visibility)
            {
                if (mDestructionCheck)
                    mDestruction.DrawTex(spriteBatch, mDestruction.Shift, 0, 150, 150);
                else
                {
                    // Each explosion frame is centred on its stored position with origin (75, 75),
                    // half of the 150-pixel frame.
                    spriteBatch.Begin();
                    for (int i = 0; i < mDestructionSet.Length; i++)
                    {
                        mDestructionSet[i].Visibility = true;
                        spriteBatch.Draw
                        (
                            mDestruction.Tex2D, mDestructionSet[i].VectPos,
                            new Rectangle(
                                            mDestruction.Shift, 0, 150, 150
                                        ),
                            Color.White, 0f, new Vector2(150 / 2f, 150 / 2f),
                            1f, SpriteEffects.None, 0f
                        );
                    }
                    spriteBatch.End();
                }

                // Both destruction variants share the one offset, so a single timer advances them
                // together.
                mDestructionTimer.SetTimer(0.1f, 1f);

                mDestruction.Shift = mDestructionTimer.TimerCheck(mDestruction.Shift, true, 0, 150 * 3);

                if (mDestruction.Shift > 150 * 2)
                {
                    mDestruction.Visibility = false;
                    mDestruction.Shift = 0;
                }
            }
            #endregion
        }
        #endregion

        #region Devil
        /// <summary>
        /// Loads the portal and virus animations.
        /// </summary>
        private void Devil(GameTime gameTime)
        {
            #region Summoning Portal
            // A portal opens only when neither portal nor virus exists, more than a second is
            // left, the clock's seconds part is a multiple of mVirusInterval and its millisecond
            // part is 999. With interval 15 that can happen at seconds 45, 30, 15 or 0 of each
            // minute.
            if (!mPortal.Visibility && !mVirus.Visibility &&
                mTimeLimit.TotalSeconds > 1f && mTimeLimit.Seconds % mVirusInterval == 0 &&
                mTimeLimit.Milliseconds > 998)
            {
                mAudio.SetState(true);

                mPortal.Visibility = true;

                // The portal is placed away from the head, tail, shot, terminals and loose ion.
                do
                {
                    mVirusPiece.Position = mGrid.GetObjStartPos();
                    mVirusPiece.Position += mGrid.GetObjNewPos(mScreenWidth, mScreenHeight);

                    mPortal.SetTex(mVirusPiece.Position, 0, Color.White);
                    SetCollision(46f, 46f);
                }
                while (AvailabilityCheck(mPortal.Visibility, (int)Collider.Virus) ||
                       CollisionCheck(true, mTerminal1.Visibility, (int)Collider.Terminal1, mPortal.Visibility, (int)Collider.Virus) ||
                       CollisionCheck(true, mTerminal2.Visibility, (int)Collider.Terminal2, mPortal.Visibility, (int)Collider.Virus) ||
                       CollisionCheck(true, mIon.Visibility, (int)Collider.Ion, mPortal.Visibility, (int)Collider.Virus));

                mPortalLimit = TimeSpan.FromSeconds(5f);
            }
            // The portal sound follows the pause flag, because Draw keeps running while paused.
            if (mPortal.Visibility)
            {
                if (ScreenManager.pause)
                    mAudio.SetState(false);
                else
                    mAudio.SetState(true);

                mPortal.DrawTex(spriteBatch, mPortal.Shift, 0, 92, 92);
                mPortalTimer.SetTimer(0.05f, 1f);

                // The portal strip cycles between offsets 0 and 92 for as long as the portal stays
                // open.
                mPortal.Shift = mPortalTimer.TimerCheck(mPortal.Shift, true, 0, 92);

                // The countdown stops while paused, so the virus emerges after five seconds of
                // unpaused play.
                if (!ScreenManager.pause)
                    mPortalLimit -= gameTime.ElapsedGameTime;
                if (mPortalLimit.TotalSeconds <= 0f)
                {
                    mAudio.SetState(false);
                    mAudio.Play("Virus Emerge");

                    mPortal.Visibility = false;
                    mPortal.Shift = 0;
                    mVirus.Visibility = true;
                    mOppositeDir = true;

                    // The emerging virus moves in a random direction, mapped as 0 down, 1 up, 2
                    // left and 3 right.
                    int randomDir = mVirusRandom.Next(0, 4);
                    if (randomDir == 0) mVirusPiece.CurrentDirection = Direction.Down;
                    if (randomDir == 1) mVirusPiece.CurrentDirection = Direction.Up;
                    if (randomDir == 2) mVirusPiece.CurrentDirection = Direction.Left;
                    if (randomDir == 3) mVirusPiece.CurrentDirection = Direction.Right;
                }
            }
            #endregion

            #region Activating Virus
            if (mVirus.Visibility)
            {
                // Each frame the virus sprite gets a new random rotation value from 0 to 359.
                mVirus.SetTex(mVirusPiece.Position, mVirusRandom.Next(0, 360), Color.White);
                mVirus.DrawTex(spriteBatch, 0, 0, 92, 92);

                if (!ScreenManager.pause)
                    mVirusPiece.DirectionCheck(mSpeed);

                // On its first border contact the virus is sent back inwards; if it sits at a
                // corner, the later matching test wins.
                if (mOppositeDir)
                {
                    if (mVirusPiece.Position.Y >= 675f)
                    {
                        mVirusPiece.CurrentDirection = Direction.Up;
                        mOppositeDir = false;
                    }

                    if (mVirusPiece.Position.Y <= 75f)
                    {
                        mVirusPiece.CurrentDirection = Direction.Down;
                        mOppositeDir = false;
                    }

                    if (mVirusPiece.Position.X <= 100f)
                    {
                        mVirusPiece.CurrentDirection = Direction.Right;
                        mOppositeDir = false;
                    }

                    if (mVirusPiece.Position.X >= 900f)
                    {
                        mVirusPiece.CurrentDirection = Direction.Left;
                        mOppositeDir = false;
                    }
                }
                else
                {
                    // After that one bounce, any border contact destroys the virus with an
                    // explosion at its position.
                    if (mVirusPiece.Position.Y >= 675f ||
                        mVirusPiece.Position.Y <= 75f ||
                        mVirusPiece.Position.X <= 100f ||
                        mVirusPiece.Position.X >= 900f)
                    {
                        mAudio.Play("Destruction");

                        mDestruction.Visibility = true;
                        mDestructionCheck = true;
                        mDestruction.Shift = 0;

                        mDestruction.SetTex(mVirusPiece.Position, 0, Color.White);
                        mVirus.Visibility = false;
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Draws Display
        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            #region Screen and Tiling
            // The background is cleared with the current red and blue values before the channels
            // step for the next frame.
            screenManager.GraphicsDevice.Clear(new Color(mScreenColourR, 0f, mScreenColourB));
            mScreenTimerR.SetTimer(0.1f, 1f);
            mScreenColourR = mScreenTimerR.TimerCheck(mScreenColourR, false, 0f, 0.5f);
            mScreenTimerB.SetTimer(0.1f, 1f);
            mScreenColourB = mScreenTimerB.TimerCheck(mScreenColourB, false, 0.5f, 1f);

            // Sprites take this frame's positions before they are drawn; the tiles follow so that
            // they lie underneath.
            mHead.SetTex(mHeadPiece.Position, mHead.Rotation, Color.White);
            mIon.SetTex(mTailPiece.Position, 0, mTailPiece.Colour);
            mShotIon.SetTex(mShotTailPiece.Position, 0, mShotIon.Colour);

            mTerminal1.SetTex(mTerminal1Piece.Position, 0, mTerminal1.Colour);
            mTerminal2.SetTex(mTerminal2Piece.Position, 0, mTerminal2.Colour);

            for (int i = 0; i < mTileSet.Length; i++)
            {
                if (mTileSet[i].Visibility)
                {
                    mTileSet[i].Tex2D = mTileSet[0].Tex2D;
                    mTileSet[i].DrawTex(spriteBatch, SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                }
            }

            // Terminal 2 is drawn with terminal 1's texture and frame offset but its own position
            // and colour, with origin (45, 45) for the 91-pixel frame.
            mTerminal1.DrawTex(spriteBatch, mTerminal1.Shift, 0, 91, 91);
            spriteBatch.Begin();
            spriteBatch.Draw
            (
                mTerminal1.Tex2D, mTerminal2Piece.Position,
                new Rectangle(
                                mTerminal1.Shift, 0, 91, 91
                            ),
                mTerminal2.Colour, 0f, new Vector2(45f, 45f),
                1f, SpriteEffects.None, 0f
            );
            spriteBatch.End();
            #endregion

            #region God and Devil
            // God and Devil run inside Draw, so the explosion timing, the portal countdown and
            // virus movement follow draw calls; Devil checks the pause flag itself.
            God();
            Devil(gameTime);
            #endregion

            #region Ion Displaying
            spriteBatch.Begin();
            // Tail pieces use the loose ion's texture and current frame, tinted with each piece's
            // own colour.
            foreach (Piece piece in mTails.Values)
            {
                spriteBatch.Draw
                (
                    mIon.Tex2D, piece.Position,
                    new Rectangle(
                                    mIon.Shift, 0, 150, 150
                                ),
                    piece.Colour, 0f, new Vector2(150 / 2f, 150 / 2f),
                    1f, SpriteEffects.None, 0f
                );
            }
            spriteBatch.End();

            mIon.DrawTex(spriteBatch, mIon.Shift, 0, 150, 150);

            spriteBatch.Begin();
            if (mShotIon.Visibility)
            {
                spriteBatch.Draw
                (
                    mIon.Tex2D, mShotTailPiece.Position,
                    new Rectangle(
                                    mIon.Shift, 0, 150, 150
                                ),
                    mShotIon.Colour, 0f, new Vector2(150 / 2f, 150 / 2f),
                    1f, SpriteEffects.None, 0f
                );
            }
            spriteBatch.End();
            #endregion

            #region Head Displaying
            // Head frames are 76 by 114 pixels; the offset selects the frame within the strip.
            mHead.DrawTex(spriteBatch, mHead.Shift, 0, 76, 114);
            #endregion

            #region Terminal Displaying
            mTermTimer.SetTimer(0.1f, 1f);

            // The terminal offset runs from 0 to 182, three 91-pixel frames.
            mTerminal1.Shift = mTermTimer.TimerCheck(mTerminal1.Shift, false, 0, 182);
            #endregion

            #region Ion Displaying 2
            mIonTimer.SetTimer(0.1f, 1f);

            // The ion offset runs from 0 to 750 across its 150-pixel frames.
            mIon.Shift = mIonTimer.TimerCheck(mIon.Shift, false, 0, 750);
            #endregion

            #region Head Displaying 2
            // A working head animates between offsets 0 and 152; a hit head shows the countdown
            // and the frame at 228.
            if (!mHeadHit)
            {
                mHeadTimer.SetTimer(0.1f, 1f);

                mHead.Shift = mHeadTimer.TimerCheck(mHead.Shift, false, 0, 152);
            }
            else
            {
                mHead.SetFont(mHeadPiece.Position - new Vector2(5f, 75f),
                             Color.DarkRed, "", "");
                mHead.DrawFont(spriteBatch, mHeadDownTime.Seconds, 1f);
                mHead.Shift = 228;

                // Seconds is the whole-second part, so reactivation comes once less than a second
                // remains: from 6.0 that is after just over five seconds of unpaused time.
                if (mHeadDownTime.Seconds > 0 && !ScreenManager.pause)
                    mHeadDownTime -= gameTime.ElapsedGameTime;
                else if (mHeadDownTime.Seconds <= 0)
                {
                    mAudio.Play("Reactivation");

                    mHeadHit = false;
                    mHeadDownTime = TimeSpan.FromSeconds(6f);
                }
            }
            #endregion

            #region Displaying Font
            // The running total is drawn in gold near the top-left corner of the play area.
            mFont.SetFont(new Vector2(105f, 75f), Color.Gold, "", "");
            mFont.DrawFont(spriteBatch, mCurrentScore, 1.2f);

            if (mScoreTimer.State)
            {
                // A bonus round was already doubled, so half of it is shown with " x 2".
                if (mScoreBonus)
                {
                    mFont.SetFont(mFont.FontPos + new Vector2(0, 25f), Color.Silver, "+", " x 2");
                    mFont.DrawFont(spriteBatch, mScoreRound / 2, 1.2f);
                }
                else
                {
                    mFont.SetFont(mFont.FontPos + new Vector2(0, 25f), Color.Silver, "+", "");
                    mFont.DrawFont(spriteBatch, mScoreRound, 1.2f);
                }

                // Per-piece labels exist only for terminal activations; each is drawn twice, a
                // black copy offset by one pixel under the silver one.
                if (!mScoreCheck)
                {
                    spriteBatch.Begin();
                    for (int i = 0; i < mScoreSet.Length; i++)
                    {
                        spriteBatch.DrawString(mFont.Font, "+" + mScoreSet[i].Number,
                                               mScoreSet[i].FontPos + new Vector2(1f, 1f),
                                               Color.Black);
                        spriteBatch.DrawString(mFont.Font, "+" + mScoreSet[i].Number,
                                               mScoreSet[i].FontPos,
                                               Color.Silver);
                    }
                    spriteBatch.End();
                }
            }
            // The score timer is set every frame, with a second argument of 2.
            mScoreTimer.SetTimer(0.01f, 2f);

            Color textColour;
            // The clock turns dark red from 31 seconds remaining.
            if (mTimeLimit.TotalSeconds <= 31)
                textColour = Color.DarkRed;
            else
                textColour = Color.Gold;

            // The countdown sound plays at the 30-second mark and at each second from 10 down to
            // 1, on frames whose millisecond part is 999.
            if ((mTimeLimit.TotalSeconds <= 31f && mTimeLimit.TotalSeconds > 30f) ||
                (mTimeLimit.TotalSeconds <= 11f && mTimeLimit.TotalSeconds > 1f))
            {
                if (mTimeLimit.Milliseconds > 998)
                    mAudio.Play("Final Countdown");
            }

            spriteBatch.Begin();
            // The mm:ss clock is drawn first in black one pixel down and right, then in its
            // colour, to give a shadow.
            spriteBatch.DrawString(mFont.Font,
                                   mTimeLimit.Minutes.ToString("00") + ":" + mTimeLimit.Seconds.ToString("00"),
                                   new Vector2(841f, 641f),
                                   Color.Black,
                                   0f, Vector2.Zero, 1.2f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(mFont.Font,
                                   mTimeLimit.Minutes.ToString("00") + ":" + mTimeLimit.Seconds.ToString("00"),
                                   new Vector2(840f, 640f),
                                   textColour,
                                   0f, Vector2.Zero, 1.2f, SpriteEffects.None, 0f);
            spriteBatch.End();
            #endregion

            #region End Game
            // The clock stops at one second or less and sets gameEnd, which HandleInput turns into
            // the completion screen.
            if (mTimeLimit.TotalSeconds > 1f && !ScreenManager.pause)
                mTimeLimit -= gameTime.ElapsedGameTime;
            else if (mTimeLimit.TotalSeconds <= 1f)
                ScreenManager.gameEnd = true;
            #endregion
        }
        #endregion
    }
}
