// Stand-in for the phone's store (Microsoft.Xna.Framework.GamerServices). It answers unpaid: the game
// is a trial unless a test's own call sets IsTrialMode; ShowMarketplace opens nothing and buys nothing.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible { get; }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace stand-in: no store here, nothing bought; the game stays a trial.");
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }
}
