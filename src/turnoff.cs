/*
 * Deactivates its own game object when doit is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class turnoff : MonoBehaviour {

	public void doit () {
		gameObject.SetActive (false);
	}

}
