/*
 * Moves this UI element up once at start by an offset that depends on screen height: 32 up to 400
 * pixels, 50 up to 720, and 90 above that, so a 1080-pixel screen adds 90 to y.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIBannerOfsset : MonoBehaviour {

	private Vector3 originalPosition;
	private float bannerOffset = 32.0f;

	// Use this for initialization
	void Start () {
		
		if(Screen.height <= 400){
			bannerOffset = 32.0f;
		}else if(Screen.height <= 720){
			bannerOffset = 50.0f;
		}else if(Screen.height > 720){
			bannerOffset = 90.0f;
		}

		originalPosition = GetComponent<RectTransform>().anchoredPosition;
		GetComponent<RectTransform>().anchoredPosition = new Vector3(originalPosition.x,originalPosition.y+bannerOffset,originalPosition.z);
	}
}
