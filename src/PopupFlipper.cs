/*
 * Restarts the PromoFlip animation on request and passes mid-flip and end-of-flip calls on to
 * listeners through two events.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupFlipper : MonoBehaviour {

    [HideInInspector]
    public UnityEvent eventMidFlip = new UnityEvent();
    [HideInInspector]
    public UnityEvent eventEndFlip = new UnityEvent();

	public void onMidFlip(){
		eventMidFlip.Invoke();
	}

	public void onFlipEnd(){
		eventEndFlip.Invoke();
	}

	public void flip(){
		GetComponent<Animator>().Play("PromoFlip",-1,0.0f);
	}
}
