/*
 * Menu tests start Game1 on its menu, tap its buttons by position and check the mode field: 0 is
 * the menu, 1 the battle, 2 instructions, 4 options, 5 credits. The helpers read and write the
 * stored high score, four bytes in the isolated-storage file Hiscore.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Xunit;

namespace CyberTanks.Tests
{
    public class MenuTests
    {
        internal static void WriteHighScore(int highScore)
        {
            // CreateFile replaces any old file; the int goes in as BitConverter's four bytes, in
            // the machine's byte order.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.CreateFile("Hiscore"))
            {
                file.Write(BitConverter.GetBytes(highScore), 0, 4);
            }
        }

        internal static int ReadHighScore()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.OpenFile("Hiscore", System.IO.FileMode.Open))
            {
                var bytes = new byte[4];
                file.Read(bytes, 0, 4);
                return BitConverter.ToInt32(bytes, 0);
            }
        }

        [Fact]
        public void StartShowsTheMainMenuWithTheKeptHighScore()
        {
            WriteHighScore(4321);
            var play = new Play();
            Assert.Equal(0, play.Get<int>("mode"));
            Assert.Equal(4321, play.Get<int>("highScore"));
            Assert.True(play.Get<bool>("newGame"));
            // The royal-blue New Game button fills the bottom-left area, where Play.NewGame taps.
            Assert.True(play.Shows(new Rectangle(0, 400, 185, 80), c => c == Color.RoyalBlue));
        }

        [Fact]
        public void BackPausesAndResumeContinuesTheSameGame()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 3000);
            play.Set("playerpos", new Vector3(-50, 0, -60));
            play.Back();
            Assert.Equal(0, play.Get<int>("mode"));
            // Back in a battle pauses it: the menu then offers Resume, not a new game.
            Assert.False(play.Get<bool>("newGame"));
            // Resume at (80, 350) brings back the paused score and position.
            play.Tap(80, 350);
            Assert.Equal(1, play.Get<int>("mode"));
            Assert.Equal(3000, play.Get<int>("score"));
            Assert.Equal(-60, play.Get<Vector3>("playerpos").Z);
        }

        [Fact]
        public void ResumeDoesNothingWhereNoResumeButtonIsShown()
        {
            var play = new Play();
            // On a fresh start no game is paused, so this tap stays on the menu.
            play.Tap(80, 350);
            Assert.Equal(0, play.Get<int>("mode"));
        }

        [Fact]
        public void InstructionsShowAndBackReturns()
        {
            var play = new Play();
            play.Tap(700, 440);
            Assert.Equal(2, play.Get<int>("mode"));
            Assert.True(play.Shows(new Rectangle(368, 48, 64, 64), c => c.R > 200 && c.G > 200 && c.B < 60));
            play.Back();
            Assert.Equal(0, play.Get<int>("mode"));
        }

        [Fact]
        public void OptionsStepTheVolumeAndBackReturns()
        {
            var play = new Play();
            play.Tap(300, 440);
            Assert.Equal(4, play.Get<int>("mode"));
            // Down from 1 lowers the volume a tenth; two steps up from 0.9 stop at 1, the top.
            play.Tap(300, 130);
            Assert.Equal(0.9f, play.Get<float>("volume"), 3);
            play.Tap(400, 130);
            play.Tap(400, 130);
            Assert.Equal(1f, play.Get<float>("volume"), 3);
            play.Back();
            Assert.Equal(0, play.Get<int>("mode"));
        }

        [Fact]
        public void VolumeStopsAtSilence()
        {
            var play = new Play();
            play.Tap(300, 440);
            // Eleven tenths down from 1 would pass zero, yet the volume must stop at exactly 0.
            for (int i = 0; i < 11; i++) play.Tap(300, 130);
            Assert.Equal(0f, play.Get<float>("volume"));
        }

        [Fact]
        public void CreditsShowAndBackReturns()
        {
            var play = new Play();
            play.Tap(700, 350);
            Assert.Equal(5, play.Get<int>("mode"));
            play.Back();
            Assert.Equal(0, play.Get<int>("mode"));
        }

        [Fact]
        public void BackOnTheMenuEndsTheProgramAndKeepsTheHighScore()
        {
            WriteHighScore(0);
            var play = new Play();
            bool exiting = false;
            play.Game.Exiting += (sender, e) => exiting = true;
            // The raised best must reach the file when Back on the menu makes the game exit.
            play.Set("highScore", 2468);
            play.Back();
            Assert.True(exiting);
            Assert.Equal(2468, ReadHighScore());
        }
    }
}
