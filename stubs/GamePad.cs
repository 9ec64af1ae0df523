// Stand-in for the phone's Back key: without a controller MonoGame's GamePad never reports Back.
// Each PressBack (Escape on the game's window, see Program) is Buttons.Back for exactly one update, as
// on the phone; BackKeyRelease, updated at the end of each Game.Update, lets it go.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        static bool back;

        public static void PressBack()
        {
            back = true;
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                new GamePadButtons(back ? Buttons.Back : 0), new GamePadDPad());
        }

        public class BackKeyRelease : GameComponent
        {
            public BackKeyRelease(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                back = false;
            }
        }
    }
}
