using UnityEngine;

/// <summary>
/// Turns this object toward target every frame.
/// </summary>
public class ART_lookat : MonoBehaviour
{
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        // Called each frame, so facing keeps up as either object moves.
        transform.LookAt(target);
    }
}
