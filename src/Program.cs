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
        /// Escape on the window is the phone's Back key, one update a press (see stubs/GamePad.cs).
        /// </summary>
        internal static void JoinBackKey(Game1 game)
        {
            game.Window.KeyDown += (sender, e) => { if (e.Key == Keys.Escape) GamePad.PressBack(); };
            game.Components.Add(new GamePad.BackKeyRelease(game));
        }
    }
}
