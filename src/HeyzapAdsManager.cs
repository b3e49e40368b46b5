/*
 * Puts the Heyzap ad calls behind one scene object: Awake stores it in the static instance, banner
 * and interstitial requests go out only while adsEnabled is true, and banner removal and rewarded
 * video ignore that flag.
 */
using UnityEngine;
using Heyzap;

/// <summary>
/// Banner, interstitial and rewarded video ads.
/// </summary>
public class HeyzapAdsManager : MonoBehaviour
{
    public static HeyzapAdsManager instance;

    public bool adsEnabled = true;
    public int interstitialFrequency = 4;

    void Awake()
    {
        instance = this;
    }

    public void LoadBannerAd()
    {
        if (adsEnabled)
        {
            HZBannerAd.Show();
        }
    }

    public void DestroyBanner()
    {
        HZBannerAd.Destroy();
    }

    public void ShowInterstital()
    {
        if (adsEnabled)
        {
            HZInterstitialAd.Show();
        }
    }

    public bool isRewardedVideoAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public void showRewardedVideo(HZIncentivizedAd.AdDisplayListener listener)
    {
        HZIncentivizedAd.Show(listener);
    }
}
