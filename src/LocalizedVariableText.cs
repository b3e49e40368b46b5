/*
 * Fills a placeholder in a localized string: the text for textKey is fetched and the part from the
 * first '(' to the first ')' is replaced by a given value. With setByInspector, OnEnable writes
 * the result into the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedVariableText : MonoBehaviour
{
    public bool setByInspector;
    public string textKey = string.Empty;
    public string customVariable = string.Empty;

    private string localizedText = string.Empty;

    public string setVariableAndReturn(string variableString)
    {
        localizedText = SmartLocalization.LanguageManager.Instance.GetTextValue(textKey);
        // For the text "Get (x) coins" and the value "5", the result is "Get 5 coins". The text
        // must contain '(' before ')'.
        localizedText = localizedText.Substring(0, localizedText.IndexOf('(')) + variableString + localizedText.Substring(localizedText.IndexOf(')') + 1, localizedText.Length - localizedText.IndexOf(')') - 1);

        return localizedText;
    }

    public string setKeyAndVariable(string key, string variable)
    {
        textKey = key;
        return setVariableAndReturn(variable);
    }

    void OnEnable()
    {
        if (setByInspector)
        {
            GetComponent<Text>().text = setKeyAndVariable(textKey, customVariable);
        }
    }
}
