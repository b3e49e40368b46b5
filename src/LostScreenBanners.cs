using UnityEngine;

/// <summary>
/// The banners shown on the lost screen.
/// </summary>
public class LostScreenBanners : MonoBehaviour
{
}
