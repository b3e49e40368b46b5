/*
 * Recolors a UI Image whenever the object is enabled, either randomly or from the list, and lets
 * callers apply a skin color directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Fabric;

public class BackgroundRandomColorScript : MonoBehaviour
{
    Image background;
    [Tooltip("Permitir que el color de la loading screen se genere al azar, en caso de no elegir los colores que puede tener en la variable coloresDeLoadingScreen")]
    public bool allowRandomColor;
    [Tooltip("Elige uno de los colores al azar de la lista y hace que la loading screen tenga dicho color")]
    public Color[] coloresDeLoadingScreen;

    Color colorDeFondo = Color.red;

    // Use this for initialization
    void Start ()
    {
        background = GetComponent<Image>();		
	}

    private void OnEnable()
    {
        // A random color is always drawn first and is replaced from the list unless
        // allowRandomColor is set.
        colorDeFondo = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

        if (allowRandomColor == false)
        {
            colorDeFondo = coloresDeLoadingScreen[Random.Range(0, coloresDeLoadingScreen.Length)];
        }

        // OnEnable runs before Start on first activation, so the Image is fetched here rather than
        // read from the cached field.
        GetComponent<Image>().color = colorDeFondo;

        
    }

    // Callback to apply color to this gameObject
    public void skinBackgroundColor(Color col)
    {
        colorDeFondo = col;
        GetComponent<Image>().color = colorDeFondo;
    }


}
