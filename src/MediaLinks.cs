/*
 * Exposes Application.OpenURL as a public method taking the URL to open.
 */
using UnityEngine;

public class MediaLinks : MonoBehaviour
{
    public void LoadUrl(string url)
    {
        Application.OpenURL(url);
    }
}
