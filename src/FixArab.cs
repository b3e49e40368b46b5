using ArabicSupport;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shapes the attached Text once when Arabic is the loaded language.
/// </summary>
public class FixArab : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Both Start and OnEnable call Fix; the flag makes every call after the first do nothing.
        Fix();
	}

    // Called when the Text component's object is enabled
    void OnEnable()
    {
        Fix();
    }

    // Method called to reorder the Arabic text of the Text component
    void Fix()
    {        
        // Verify if loaded language is Arabic
        if(!fixedArab &&  LanguageManager.Instance.LoadedLanguage == "ar")
        {
            Debug.Log("ARAB on " + gameObject.name);

            // Reorder the Arabic text, for the UI to interpret it correctly
            GetComponent<Text>().text = ArabicFixer.Fix(GetComponent<Text>().text);
            // Text assigned after this point is never reshaped by this component.
            fixedArab = true;
        }
    }

    bool fixedArab = false;
}
