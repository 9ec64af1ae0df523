// Stand-in for the phone's touch screen: MonoGame's DesktopGL TouchPanel reports nothing, so this one
// takes its place for the game's code. While the left mouse button is down, the mouse is one finger.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        public static GestureType EnabledGestures { get; set; }

        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton == ButtonState.Released)
            {
                return new TouchCollection(new TouchLocation[0]);
            }
            return new TouchCollection(new[] { new TouchLocation(1, TouchLocationState.Pressed, new Vector2(mouse.X, mouse.Y)) });
        }
    }
}
