// Stand-in for the Heyzap ad network: no ads here. A rewarded video is never available and a show request
// answers "incentivized_result_incomplete" on a later frame; banners and interstitials only write a line.
using UnityEngine;

namespace Heyzap
{
    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static bool IsAvailable() { return false; }

        public static void Show(AdDisplayListener listener)
        {
            Host.Later(() => listener("incentivized_result_incomplete", "default"));
        }
    }

    public static class HZBannerAd
    {
        public static void Show() { Debug.Log("Ads: banner shown"); }
        public static void Destroy() { Debug.Log("Ads: banner destroyed"); }
    }

    public static class HZInterstitialAd
    {
        // Stand-in only: how many interstitials were asked for.
        public static int shown;

        static HZInterstitialAd() { Host.cleared += () => shown = 0; }

        public static void Show() { Debug.Log("Ads: interstitial shown"); shown++; }
    }
}
