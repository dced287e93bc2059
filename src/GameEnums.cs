#region Using Statements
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
    public enum ScreenState //screen states for screenmanager to use
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    public enum Direction //directions grid uses for collision or anything else that needs direction in values rather than bools or the two directions
    {
        Up,
        Down,
        Left,
        Right,
    }
}
