/*
 * Sets a UI element's anchored Y on enable from the saved no-ads flag: TopAndBottom gives 90
 * without ads or 190 with them, Bottom gives -90 or 0, and extraHeight is added to both. With ads
 * and extraHeight 10, that is 200 or 10.
 */
using UnityEngine;

public class DevicePositionOffset : MonoBehaviour
{
    public OffsetCase offsetCase;

    [Tooltip("Extra height to add in all cases")]
    public float extraHeight;

    void OnEnable()
    {
        if (offsetCase == OffsetCase.TopAndBottom)
        {
            changePosY(SaveGameSystem.getNoAds());
        }
        else if (offsetCase == OffsetCase.Bottom)
        {
            changeBottom(SaveGameSystem.getNoAds());
        }
    }


    void changePosY(bool noads)
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, (noads ? 90 : 190) + extraHeight);
    }

    void changeBottom(bool noads)
    {
        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, (noads ? -90 : 0 ) + extraHeight);
    }
}
