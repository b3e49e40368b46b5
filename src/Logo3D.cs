/*
 * Awake keeps this as the static instance; enable and disable show or hide the logo, switchCameras
 * turns on either the main camera or the logo camera, never both, and animAndCenter plays the
 * centering animation, then renders through the logo camera.
 */
using UnityEngine;

/// <summary>
/// The 3D logo with its own camera.
/// </summary>
public class Logo3D : MonoBehaviour
{
    public static Logo3D instance;

    public Camera mainCamera;
    public Camera logoCamera;
    public GameObject logo;

    void Awake()
    {
        instance = this;
    }

    public void disable()
    {
        logo.SetActive(false);
    }

    public void enable()
    {
        logo.SetActive(true);
    }

    public void switchCameras(bool value)
    {
        mainCamera.enabled = value;
        logoCamera.enabled = !value;
    }

    public void animAndCenter()
    {
        GetComponent<Animator>().Play("3DLogo_center");
        switchCameras(false);
    }
}
