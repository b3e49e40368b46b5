using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds no fields; only provides tweet as a button callback target.
/// </summary>
public class TwitterImplementation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}

    // Method called when the share twitter button is pressed
    public void tweet()
	{
	}
}
