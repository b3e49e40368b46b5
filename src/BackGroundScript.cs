/*
 * Colors the background sprite once at start: legend cats use their skinColor, and other cats get
 * a random color from the list and turn the sprite to face the camera. It also sets the audio
 * mixer volume from the saved mute flag.
 */
using UnityEngine;

public class BackGroundScript : MonoBehaviour
{
    private Transform _tran;
    private SpriteRenderer spriter;

    [Tooltip("Elige uno de los colores al azar de la lista y hace que el fondo tenga dicho color")]
    public Color[] color;
    private Color backgroundColor;

    private float tim;

    void Start()
    {
        _tran = transform;
        CatSelectionData catData = CatSelectionData.getCatData(DataManager.characterValue);
        spriter = GetComponent<SpriteRenderer>();

        if (catData.category == CatSelectionData.CatCategory.CATEGORY_LEGEND)
            colorChange(catData.skinColor);
        else
        {
            backgroundColor = color[Random.Range(0, color.Length)];
            _tran.LookAt(Camera.main.transform.position, Vector3.up);
        }

        spriter.color = backgroundColor;
        GameObject.Find("Audio").transform.Find("Mixer").GetComponent<Fabric.GroupComponent>().Volume = PlayerPrefs.GetInt("mute", 1);
        
    }

    // Method to apply color to background
    public void colorChange(Color newColor)
    {
        // Only stores the color; the sprite receives it in Start, so calls after Start leave the
        // sprite unchanged.
        backgroundColor = newColor;
    }
        

}
