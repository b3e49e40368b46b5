using UnityEngine;

/// <summary>
/// The banners shown on the lost screen: when it shows, BannerManager decides which.
/// </summary>
public class LostScreenBanners : MonoBehaviour
{
    // Un banner por cada BannerManager.Type, en el orden del enum
    public GameObject[] banners;

    void OnEnable()
    {
        foreach (BannerManager.Type type in System.Enum.GetValues(typeof(BannerManager.Type)))
        {
            banners[(int)type].SetActive(BannerManager.instance.showBanner(type) >= 0);
        }
    }
}
