/*
 * One moving piece with a position, colour, heading and a list of waypoints; DirectionCheck
 * advances it along its heading by a given speed. Its fields are exposed through plain properties,
 * with extra per-coordinate access to the position.
 */
#region Using Statements
using System.Collections.Generic;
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
    class Piece
    {
        Vector2 mPosition;
        Color mColour;
        Direction mDirection;

        public Vector2 Position
        {
            set { mPosition = value; }
            get { return mPosition; }
        }

        /// <summary>
        /// Vector2 is a struct, so Position returns a copy; these two properties let callers change
        /// one coordinate of the stored value in place.
        /// </summary>
        public float XPosition
        {
            set { mPosition.X = value; }
            get { return mPosition.X; }
        }

        public float YPosition
        {
            set { mPosition.Y = value; }
            get { return mPosition.Y; }
        }

        public Color Colour
        {
            set { mColour = value; }
            get { return mColour; }
        }

        public Direction CurrentDirection
        {
            set { mDirection = value; }
            get { return mDirection; }
        }

        /// <summary>
        /// Moves the piece by speed along its heading, adding to Y for Down, and returns 1 Down, 2
        /// Up, 3 Left, 4 Right, or 0 without moving for any other value; e.g. (100,50) heading Left
        /// at speed 5 becomes (95,50) and returns 3.
        /// </summary>
        public int DirectionCheck(float speed)
        {
            switch (mDirection)
            {
                case Direction.Down:
                    mPosition.Y += speed;
                    return 1;

                case Direction.Up:
                    mPosition.Y -= speed;
                    return 2;

                case Direction.Left:
                    mPosition.X -= speed;
                    return 3;

                case Direction.Right:
                    mPosition.X += speed;
                    return 4;

                default: return 0;
            }
        }

        /// <summary>
        /// The getter returns the stored list itself, so callers add and remove waypoints in place;
        /// the setter swaps in a different list.
        /// </summary>
        List<Waypoint> mWaypoints = new List<Waypoint>();

        public List<Waypoint> Waypoints
        {
            set { mWaypoints = value; }
            get { return mWaypoints; }
        }
    }
}
