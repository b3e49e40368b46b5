using UnityEngine;

/// <summary>
/// The menu's logo: no run starts while it is still revealing itself.
/// </summary>
public class HiddenLogo : MonoBehaviour
{
    // Segundos que tarda el logo en aparecer
    public float revealTime = 0.5f;

    private float enabledTime;

    void OnEnable()
    {
        enabledTime = Time.time;
    }

    public bool canStart()
    {
        return Time.time - enabledTime >= revealTime;
    }
}
