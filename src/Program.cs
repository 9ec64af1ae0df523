using Microsoft.Xna.Framework.Input;

namespace CyberTanks
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                JoinBackKey(game);
                game.Run();
            }
        }

        /// <summary>
        /// Escape on the window is the phone's Back key, one update a press (see stubs/GamePad.cs);
        /// the key's repeats while it is held are no new presses.
        /// </summary>
        internal static void JoinBackKey(Game1 game)
        {
            bool held = false;
            game.Window.KeyDown += (sender, e) =>
            {
                if (e.Key == Keys.Escape && !held) GamePad.PressBack();
                held |= e.Key == Keys.Escape;
            };
            game.Window.KeyUp += (sender, e) => { if (e.Key == Keys.Escape) held = false; };
            game.Components.Add(new GamePad.BackKeyRelease(game));
        }
    }
}
