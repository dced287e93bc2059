/*
 * Pairs a position with a direction, the element type of Piece's waypoint list.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace CyberSnake
{
    class Waypoint
    {
        Vector2 mPosition;
        Direction mDirection;

        /// <summary>
        /// The constructor goes through the public setters, so both fields are always taken from
        /// the arguments and a new waypoint has no unset state.
        /// </summary>
        public Waypoint(Vector2 thePosition, Direction theDirection)
        {
            Position = thePosition;
            CurrentDirection = theDirection;
        }

        public Vector2 Position
        {
            set { mPosition = value; }
            get { return mPosition; }
        }

        public Direction CurrentDirection
        {
            set { mDirection = value; }
            get { return mDirection; }
        }
    }
}
