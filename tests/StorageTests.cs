/*
 * Storage tests check that a high score written on deactivation is read by the next game, and that
 * a game deactivated mid-battle comes back, when started in Activate mode, with its battle ready
 * to resume.
 */
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Xunit;

namespace CyberTanks.Tests
{
    public class StorageTests
    {
        [Fact]
        public void TheHighScoreIsWrittenOnDeactivationAndReadAtTheNextStart()
        {
            MenuTests.WriteHighScore(0);
            var play = new Play();
            play.Set("highScore", 8765);
            play.Deactivate();
            // A fresh Play reads the file as it starts.
            Assert.Equal(8765, new Play().Get<int>("highScore"));
        }

        /// <summary>A game deactivated mid-battle, then started again as the phone starts it after a tombstone.</summary>
        static Play FastResumed()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 4000);
            play.Set("playerlives", 2);
            play.Set("playerpos", new Vector3(-50, 0, -70));
            play.Deactivate();
            PhoneApplicationService.Current.StartupMode = StartupMode.Activate;
            try
            {
                return new Play();
            }
            finally
            {
                PhoneApplicationService.Current.StartupMode = StartupMode.Launch;
            }
        }

        [Fact]
        public void AFastResumeRestoresTheGameAndOffersResume()
        {
            Play play = FastResumed();
            // No new game: the menu offers Resume.
            Assert.False(play.Get<bool>("newGame"));
            play.Tap(80, 350);
            Assert.Equal(1, play.Get<int>("mode"));
            Assert.Equal(4000, play.Get<int>("score"));
            Assert.Equal(2, play.Get<int>("playerlives"));
            Assert.Equal(-70, play.Get<Vector3>("playerpos").Z);
        }

        [Fact]
        public void ANewGameAfterAFastResumeStartsAfresh()
        {
            Play play = FastResumed();
            // New Game discards the restored battle: score 0, three lives, Z back to -50.
            play.NewGame();
            Assert.Equal(0, play.Get<int>("score"));
            Assert.Equal(3, play.Get<int>("playerlives"));
            Assert.Equal(-50, play.Get<Vector3>("playerpos").Z);
        }
    }
}
