using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CyberTanks.Tests
{
    /// <summary>
    /// The real Game1, joined as Program joins it, with its built content, under the X display that
    /// .ci/run starts. A frame is one Update and one Draw; a tap is the left mouse button (the touch
    /// screen stand-in), pressed with xdotool; Back is the Back key stand-in.
    /// </summary>
    sealed class Play : IDisposable
    {
        public readonly Game1 Game = new Game1();

        public Play()
        {
            Program.JoinBackKey(Game);
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        public void Frames(int count = 1)
        {
            // RunOneFrame skips the window's events, which Run reads first each frame: the mouse
            // button is seen only on a window that had them.
            object platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
            for (int i = 0; i < count; i++)
            {
                platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
                Game.RunOneFrame();
            }
        }

        public T Get<T>(string field) => (T)Field(field).GetValue(Game);

        public void Set(string field, object value) => Field(field).SetValue(Game, value);

        public object Call(string method, params object[] args) =>
            typeof(Game1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(Game, args);

        public void Tap(int x, int y)
        {
            Press(x, y);
            Release();
        }

        public void Press(int x, int y)
        {
            Xdotool($"mousemove {x} {y} mousedown 1");
            Frames();
        }

        public void Release()
        {
            Xdotool("mouseup 1");
            Frames();
        }

        public void Back()
        {
            // The stand-in GamePad shares its name with MonoGame's, so it is reached through the game.
            typeof(Game1).Assembly.GetType("Microsoft.Xna.Framework.Input.GamePad").GetMethod("PressBack").Invoke(null, null);
            Frames();
        }

        public void Dispose() => Game.Dispose();

        static FieldInfo Field(string name) =>
            typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

        static void Xdotool(string args) => Process.Start("xdotool", args).WaitForExit();
    }
}
