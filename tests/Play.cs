using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CyberTanks.Tests
{
    /// <summary>
    /// The real Game1, joined as Program joins it, with its built content, under the X display that
    /// the test command starts. A frame is one Update and one Draw; a tap is the left mouse button
    /// (the touch screen stand-in), pressed with xdotool; Back is the Back key stand-in. A game is
    /// neither disposed nor finalized: MonoGame's sound does not start again in the same process
    /// once it is shut.
    /// </summary>
    sealed class Play
    {
        static readonly List<Game1> started = new List<Game1>();

        public readonly Game1 Game = new Game1();

        public Play()
        {
            started.Add(Game);
            Program.JoinBackKey(Game);
            Game.IsFixedTimeStep = false;
            Frames();
        }

        public void Frames(int count = 1)
        {
            // RunOneFrame skips the window's events, which Run reads first each frame: the mouse
            // button is seen only on a window that had them.
            object platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
            MethodInfo readEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < count; i++)
            {
                readEvents.Invoke(platform, null);
                Game.RunOneFrame();
            }
        }

        public T Get<T>(string field) => (T)Field(field).GetValue(Game);

        public void Set(string field, object value) => Field(field).SetValue(Game, value);

        public object Call(string method, params object[] args) =>
            typeof(Game1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, args);

        public void Tap(int x, int y)
        {
            Xdotool($"mousemove {x} {y} mousedown 1");
            Frames();
            Xdotool("mouseup 1");
            Frames();
        }

        public void NewGame() => Tap(80, 440);

        /// <summary>Puts the enemy tank 30 ahead of the player, in the crosshair, and shoots it.</summary>
        public void ShootTankAhead()
        {
            Set("tankpos", Get<Vector3>("playerpos") + new Vector3(0, 9, 30));
            Tap(400, 240);
            Frames(8);
        }

        public Vector3 Cube(int index, string field = "pos")
        {
            object cube = Get<Array>("sceneCubes").GetValue(index);
            return (Vector3)cube.GetType().GetField(field).GetValue(cube);
        }

        public void Back()
        {
            // The stand-in GamePad shares its name with MonoGame's, so it is reached through the game.
            typeof(Game1).Assembly.GetType("Microsoft.Xna.Framework.Input.GamePad").GetMethod("PressBack").Invoke(null, null);
            Frames();
        }

        /// <summary>The phone suspends the game: MonoGame raises Deactivated.</summary>
        public void Deactivate() =>
            typeof(Game).GetMethod("OnDeactivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, new object[] { Game, EventArgs.Empty });

        /// <summary>Whether the last frame drew a pixel that matches in the area.</summary>
        public bool Shows(Rectangle area, Predicate<Color> match)
        {
            var pixels = new Color[area.Width * area.Height];
            Game.GraphicsDevice.GetBackBufferData(area, pixels, 0, pixels.Length);
            return Array.Exists(pixels, match);
        }

        static FieldInfo Field(string name) =>
            typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

        static void Xdotool(string args) => Process.Start("xdotool", args).WaitForExit();
    }
}
