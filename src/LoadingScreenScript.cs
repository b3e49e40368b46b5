/*
 * Full-screen colored RawImage that fades out after a scene loads and fades back in before a
 * restart. The color lives in the static colorDeBanner, so it carries across reloads; it is only
 * picked while it still equals Color(0,0,0,0), either at random or from coloresDeLoadingScreen.
 * Start waits 1.5 s on the first load of the session (the static inited flag) and 0.25 s
 * afterwards before fadeIn. fadeIn fades alpha to 0 over 0.8 s, and kill deactivates the object 1
 * s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenScript : MonoBehaviour
{
    public static Color colorDeBanner;
    RawImage image;
    public static bool inited = false;

    [Tooltip("Elige uno de los colores al azar de la lista y hace que la loading screen tenga dicho color")]
    public Color[] coloresDeLoadingScreen;
     [Tooltip("Permitir que el color de la loading screen se genere al azar, en caso de no elegir los colores que puede tener en la variable coloresDeLoadingScreen")]
    public bool allowRandomColor;
    public GameObject logo3D;

    void Start()
    {
        image = GetComponent<RawImage>();
        if (colorDeBanner == new Color(0, 0, 0, 0))
        {
            if (allowRandomColor)
            {
                colorDeBanner = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            }
            else
            {
                colorDeBanner = coloresDeLoadingScreen[Random.Range(0, coloresDeLoadingScreen.Length)];
            }
        }
        image.color = colorDeBanner;
        if (!inited)
        {
            Invoke("fadeIn", 1.5f);
            inited = true;
        }
        else
        {
            Invoke("fadeIn", 0.25f);
        }
    }

    void fadeIn()
    {
        DataManager.instance.mainCamera.GetComponent<Animator>().Play("3DLogo_mainCamera");
        GetComponent<CanvasRenderer>().SetAlpha(1);
        image.CrossFadeAlpha(0, 0.8f, true);
        gameObject.SetActive(true);
        Invoke("kill", 1);
    }

    public void fadeGameOut()
    {
        logo3D.GetComponent<Logo3D>().animAndCenter();
        // Alpha starts at 0 so CrossFadeAlpha fades in from invisible. With allowRandomColor, the
        // new color also becomes the one the next scene starts with.
        GetComponent<CanvasRenderer>().SetAlpha(0);
        if (allowRandomColor)
        {
            colorDeBanner = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            image.color = colorDeBanner;
        }
        image.CrossFadeAlpha(1, 0.8f, true);

    }

    void kill()
    {
        DataManager.instance.aboutToBuyUsingBanner = false;
        logo3D.GetComponent<Logo3D>().switchCameras(true);
        gameObject.SetActive(false);
    }
}
