/*
 * When enabled in the premium build, waits a quarter second, then fetches the localized tap
 * message, puts a space after each character and writes it to every child Text.
 */
using SmartLocalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PddTapTranslate : MonoBehaviour
{
    void OnEnable()
    {
        if (DataManager.FRENCH_PREMIUM_BUILD)
        {
            Invoke("updateTaps",0.25f);
        }
    }

    private void updateTaps()
    {
        string tapMessage = SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Tap");
        // Capacity is twice the length because each character gains one space; for example, TAP
        // becomes T A P followed by a trailing space.
        StringBuilder output = new StringBuilder(tapMessage.Length * 2);
        foreach (char c in tapMessage)
        {
            output.Append(c);
            output.Append(' ');
        }
        tapMessage = output.ToString();

        foreach (Transform child in transform)
        {
            Text tempText = child.GetComponent<Text>();
            if (tempText != null)
            {
                tempText.text = tapMessage;
            }

        }
    }
}
