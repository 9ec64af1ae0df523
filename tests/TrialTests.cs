using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace CyberTanks.Tests
{
    public class TrialTests
    {
        static readonly Rectangle buyButton = new Rectangle(400, 400, 185, 80);
        static readonly Rectangle nagArea = new Rectangle(220, 200, 340, 24);

        [Fact]
        public void ATrialShowsBuyGameAndStopsScoringPastTwelveThousand()
        {
            var play = new Play();
            Assert.True(play.Shows(buyButton, c => c == Color.Red));
            play.NewGame();
            // At 12500 a trial's kill leaves the score as it is.
            play.Set("score", 12500);
            play.ShootTankAhead();
            Assert.Equal(12500, play.Get<int>("score"));
            Assert.True(play.Shows(nagArea, c => c == Color.Yellow));
        }

        [Fact]
        public void ABoughtGameKeepsScoring()
        {
            // IsTrialMode is static, so finally sets it back for the tests that expect a trial.
            Guide.IsTrialMode = false;
            try
            {
                var play = new Play();
                Assert.False(play.Shows(buyButton, c => c == Color.Red));
                play.NewGame();
                play.Set("score", 12500);
                play.ShootTankAhead();
                // 12500 plus 1000 for the kill.
                Assert.Equal(13500, play.Get<int>("score"));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void NoNagWhileATrialStillScores()
        {
            var play = new Play();
            play.NewGame();
            play.Set("score", 5000);
            play.Back();
            play.Tap(80, 350);
            // At 5000 a trial still scores, so no yellow message shows.
            Assert.False(play.Shows(nagArea, c => c == Color.Yellow));
        }

        [Fact]
        public void BuyGameAsksTheStoreAndReturnsToTheMenuStillATrial()
        {
            var play = new Play();
            var console = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(console);
            try
            {
                play.Tap(490, 440);
            }
            finally
            {
                Console.SetOut(original);
            }
            Assert.Contains("Marketplace", console.ToString());
            Assert.Equal(0, play.Get<int>("mode"));
            // The store bought nothing, so the game stays a trial on the menu.
            Assert.True(play.Get<bool>("trialgame"));
        }
    }
}
