/*
 * Shows the application version, prefixed with "Version ", in a text field on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogScreen : MonoBehaviour
{

    [SerializeField]
    Text gameVersion;

    void Start()
    {
        gameVersion.text = "Version " + Application.version;
    }

	void Update () 
    {
	
	}
}
