#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace CyberSnake
{
    class Grid
    {
        private int mGridSpacing = 0;
        private int mXPos = 0, mYPos = 0;
        private Random mRandom = new Random();

        public Grid(int gridspacing, int xpos, int ypos)
        {
            mGridSpacing = gridspacing;
            mXPos = xpos;
            mYPos = ypos;
        }

        public void CreateGrid(int index, int rowlength) //creates grid to set position of objects depending on index and rows. i.e. if index is 7 with 7 row length the x and y pos will be set to the next row
        {
            mXPos += mGridSpacing;
            if (index % rowlength == 0 && index != 0)
            {
                mYPos += mGridSpacing;
                mXPos = 4;
            }
        }
        public Vector2 GetObjNewPos(int screenwidth, int screenheight) //returns a new vector based on vertex to be used for objects to create a random effect. when a sprite eats an object, the object will create a new position based on this and were available
        {
            return new Vector2(mRandom.Next((mGridSpacing / 2) / (mGridSpacing), (screenwidth - (mGridSpacing / 2)) / (mGridSpacing)) * (mGridSpacing), mRandom.Next((mGridSpacing / 2) / (mGridSpacing), (screenheight - (mGridSpacing / 2) )/ (mGridSpacing)) * (mGridSpacing));
        }

        public Vector2 GetObjStartPos() //returns central vector position to be used for sprite start position
        {
            return new Vector2(150, 125);
        }

        public int GetGridSpacing()//returns grid spacing
        {
            return mGridSpacing;
        }

        public int GetXPos() //returns xpos
        {
            return mXPos;
        }

        public int GetYPos() //returns ypos
        {
            return mYPos;
        }

        public Vector2 GetVertex(Vector2 vertex, bool vertical, bool morethan, int min, int max) //returns specific vertex on grid given the vertex (vector), direction (bool), and boundaries of the screen.
        {
            if (vertical)
            {
                //call boundary check which will check the y boundary and make sure its in range of the screen.
                vertex.Y = BoundaryCheck(vertex.Y, morethan, min, max);
                vertex.X = GridCheckX(vertex.X);
            }
            else
            {
                //same as above but with horizontal direction
                vertex.X = BoundaryCheck(vertex.X, morethan, min, max);
                vertex.Y = GridCheckY(vertex.Y);
            }
            return vertex;
        }

        public Vector2 GetVertex(Vector2 vertex, bool vertical) //same as above but this time has no boundaries, only direction(bool), and returns accordingly to its direction that the x or y pos will be always on grids, for example when collision snake recalculates drawn track.
        {
            if (vertical)
            {
                vertex.X = GridCheckX(vertex.X);
            }
            else
            {
                vertex.Y = GridCheckY(vertex.Y);
            }
            return vertex;
        }

        private float BoundaryCheck(float coord, bool morethan, int min, int max) //checks the boundaries of the coord inputted and returns accordingly back to boundary limits with bool morethan taking the role of which direction to be going accordingly to the boundaries.
        {
            if (morethan)
            {
                if(coord >= max)
                {
                    coord = min;
                }
            }
            else
            {
                if(coord <= min)
                {
                    coord = max;
                }
            }
                return coord;
        }

        private float GridCheckX(float coord) //takes in float and changes it to an x position on the grid
        {
            if (coord % mGridSpacing >= 0)
            {
                coord = ((int)(coord / mGridSpacing)) * mGridSpacing + (mGridSpacing / 2);
            }
            else if (coord % mGridSpacing < 0)
            {
                coord = ((int)(coord / mGridSpacing)) * mGridSpacing - (mGridSpacing / 2);
            }
                return coord;
        }

        private float GridCheckY(float coord)//same as above but for y positions
        {
            if(coord % mGridSpacing >= 0)
            {
                coord = ((int)(coord / mGridSpacing)) * mGridSpacing + ((mGridSpacing / 2) - 25);
            }
            else if(coord % mGridSpacing < 0)
            {
                coord = ((int)(coord / mGridSpacing)) * mGridSpacing - ((mGridSpacing / 2) - 25);
            }
            return coord;
        }
    }
}
