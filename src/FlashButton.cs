/*
 * Makes a Button blink between its own colors and color2 while active. Start saves the button's
 * ColorBlock and a copy whose normal, highlighted and pressed colors are color2. OnEnable runs
 * callColor every 0.4 s after 0.5 s, swapping blocks by comparing the current normal color;
 * OnDisable stops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashButton : MonoBehaviour
{
    public Color color2;
    ColorBlock normalCb, flashCb;
    Button button;

    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();
        normalCb = button.colors;
        flashCb = normalCb;
        flashCb.normalColor = color2;
        flashCb.highlightedColor = color2;
        flashCb.pressedColor = color2;

    }


    void callColor()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (button.colors.normalColor == normalCb.normalColor)
        {
            button.colors = flashCb;
        }
        else
        {
            button.colors = normalCb;
        }
    }
    void OnEnable()
    {
        if (gameObject.activeInHierarchy)
        {
            InvokeRepeating("callColor", 0.5f, 0.4f);
        }
    }
    void OnDisable()
    {
        CancelInvoke("callColor");
    }

}
