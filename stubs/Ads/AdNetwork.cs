// Stands in for the rewarded-video / interstitial ad network SDK: an ad is always ready and ends as watched.
using System;
using StandIns;

namespace Ads
{
    public static class AdNetwork
    {
        public static void Load(Action<bool> loaded)
        {
            NextFrame.Run(() => loaded(true));
        }

        public static void Show(Action<bool> finished)
        {
            Console.WriteLine("[Ad] showing");
            NextFrame.Run(() => finished(true));
        }
    }
}
