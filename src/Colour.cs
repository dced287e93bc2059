#region Using Statements
using System;
using System.Linq;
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
    class Colour
    {
        private Random mRandom = new Random();

        public Colour() //construct
        {
        }

        /// <summary>
        /// Gets a random colour from Red, Yellow, Blue, Orange, Pink, Green
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        public Color GetRandomColour(int max)
        {
            int x = mRandom.Next(0, max);
            if (x == 0) //Uses a range to get equal chance for each colours.
                return Color.Red;
            if (x == 1)
                return Color.Yellow;
            if (x == 2)
                return Color.Blue;
            if (x == 3)
                return Color.DarkOrange;
            if (x == 4)
                return Color.DeepPink;
            if (x == 5)
                return Color.Green;
            else
                return Color.White;
        }

        /// <summary>
        /// Gets the mixed colour returned by mixing two colours where red + yellow = orange, red + blue = pink, yellow + blue = green
        /// orange + anything is orange, same goes for pink and green. already orange, pink, and green = their respective colours and will 
        /// return their same colour no matter what.
        /// </summary>
        /// <param name="colour1"></param>
        /// <param name="colour2"></param>
        /// <returns></returns>
        public Color GetMixedColour(Color colour1, Color colour2)
        {
            if (colour1.Equals(colour2))
                return colour1;
            if (colour1 == Color.DarkOrange || colour1 == Color.DeepPink || colour1 == Color.Green)
                return colour1;
            if (colour2 == Color.DarkOrange || colour2 == Color.DeepPink || colour2 == Color.Green)
                return colour2;

            if ((colour1 == Color.Red && colour2 == Color.Yellow) || (colour1 == Color.Yellow && colour2 == Color.Red))
                return Color.DarkOrange;
            if ((colour1 == Color.Red && colour2 == Color.Blue) || (colour1 == Color.Blue && colour2 == Color.Red))
                return Color.DeepPink;
            if ((colour1 == Color.Blue && colour2 == Color.Yellow) || (colour1 == Color.Yellow && colour2 == Color.Blue))
                return Color.Green;
            return Color.White;

        }

        /// <summary>
        /// Returns whether a colour is primary or not
        /// </summary>
        /// <param name="colour"></param>
        /// <returns></returns>
        public bool IsColourPrimary(Color colour)
        {
            return (colour == Color.Red || colour == Color.Yellow || colour == Color.Blue);
        }
    }
}
