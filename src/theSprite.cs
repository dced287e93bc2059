#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace CyberSnake
{
    /// <summary>
    /// A sprite of the round: a texture or sprite sheet, or a font, with where and how to draw it.
    /// A struct, so arrays of it need no construction of their elements.
    /// </summary>
    struct theSprite
    {
        bool mVisibility;
        int mShift;
        float mRotation;
        Color mColour;
        Texture2D mTex2D;
        SpriteFont mFont;
        Rectangle mRectPos;
        Vector2 mVectPos;
        Vector2 mFontPos;
        int mNumber;
        string mPrefix;
        string mSuffix;

        public bool Visibility
        {
            set { mVisibility = value; }
            get { return mVisibility; }
        }

        /// <summary>
        /// Left edge of the sheet's frame to draw.
        /// </summary>
        public int Shift
        {
            set { mShift = value; }
            get { return mShift; }
        }

        public float Rotation
        {
            set { mRotation = value; }
            get { return mRotation; }
        }

        public Color Colour
        {
            set { mColour = value; }
            get { return mColour; }
        }

        public Texture2D Tex2D
        {
            set { mTex2D = value; }
            get { return mTex2D; }
        }

        public SpriteFont Font
        {
            set { mFont = value; }
            get { return mFont; }
        }

        public Rectangle RectPos
        {
            set { mRectPos = value; }
            get { return mRectPos; }
        }

        public Vector2 VectPos
        {
            set { mVectPos = value; }
            get { return mVectPos; }
        }

        public Vector2 FontPos
        {
            set { mFontPos = value; }
            get { return mFontPos; }
        }

        public int Number
        {
            set { mNumber = value; }
            get { return mNumber; }
        }

        public void LoadTexContent(ContentManager content, string name)
        {
            mTex2D = content.Load<Texture2D>(name);
        }

        public void LoadFontContent(ContentManager content, string name)
        {
            mFont = content.Load<SpriteFont>(name);
        }

        public void SetTex(Vector2 position, float rotation, Color colour)
        {
            mVectPos = position;
            mRotation = rotation;
            mColour = colour;
        }

        /// <summary>
        /// Draws the frame at (x, y) of the given size, centred on the position, rotated and
        /// tinted, while the sprite is visible.
        /// </summary>
        public void DrawTex(SpriteBatch spriteBatch, int x, int y, int width, int height)
        {
            if (!mVisibility)
                return;

            spriteBatch.Begin();
            spriteBatch.Draw(mTex2D, mVectPos, new Rectangle(x, y, width, height), mColour, mRotation,
                             new Vector2(width / 2f, height / 2f), 1f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the whole texture into RectPos, tinted, while the sprite is visible.
        /// </summary>
        public void DrawTex(SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (!mVisibility)
                return;

            spriteBatch.Begin(blendMode, sortMode, stateMode);
            spriteBatch.Draw(mTex2D, mRectPos, mColour);
            spriteBatch.End();
        }

        public void SetFont(Vector2 position, Color colour, string prefix, string suffix)
        {
            mFontPos = position;
            mColour = colour;
            mPrefix = prefix;
            mSuffix = suffix;
        }

        /// <summary>
        /// Draws the prefix, the number and the suffix at FontPos.
        /// </summary>
        public void DrawFont(SpriteBatch spriteBatch, int number, float scale)
        {
            spriteBatch.Begin();
            spriteBatch.DrawString(mFont, mPrefix + number + mSuffix, mFontPos, mColour,
                                   0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
