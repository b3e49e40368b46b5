/*
 * Keeps the camera at its starting offset from the target plus currentLogoOffset, snapping there
 * on the first frame and easing afterwards.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 currentLogoOffset;

    private Vector3 offset;
    private bool init;

    private void Start()
    {
        offset = target.position - transform.position;
    }

    private void LateUpdate()
    {
        Vector3 toTarget = target.position - transform.position;
        Vector3 pos = transform.position + toTarget - offset + currentLogoOffset;
        if (init)
        {
            // Each frame covers about 8 × frame time of the remaining gap, which is roughly 13% at
            // 60 fps.
            transform.position = Vector3.Lerp(transform.position, pos, Time.smoothDeltaTime*8);
        }
        else
        {
            transform.position = pos;
            init = true;
        }
            
    }
}
