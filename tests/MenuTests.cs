using System;
using System.IO.IsolatedStorage;
using Xunit;

namespace CyberTanks.Tests
{
    public class MenuTests
    {
        internal static void WriteHighScore(int highScore)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.CreateFile("Hiscore"))
            {
                file.Write(BitConverter.GetBytes(highScore), 0, 4);
            }
        }

        [Fact]
        public void StartShowsTheMainMenuWithTheKeptHighScore()
        {
            WriteHighScore(4321);
            using (var play = new Play())
            {
                Assert.Equal(0, play.Get<int>("mode"));
                Assert.Equal(4321, play.Get<int>("highScore"));
                Assert.True(play.Get<bool>("trialgame"));
                Assert.True(play.Get<bool>("newGame"));
            }
        }
    }
}
