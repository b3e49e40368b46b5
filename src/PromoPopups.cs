/*
 * Controls a promo overlay that holds a legendary pack banner and a coins popup, showing one at a
 * time behind a click blocker. Start wires the children's close events and the flipper's mid-flip
 * event to this controller, then hides everything, which also disables the overlay itself.
 * Enabling and disabling the overlay switch DataManager's backToExit flag. A flip swaps to the
 * legendary banner at its midpoint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Soomla.Store;

public class PromoPopups : MonoBehaviour{
    
    public GameObject hiddenLogo;
	public GameObject clickBlocker;
	public PromoBanner legendaryPromo;
	public CoinsPopup coinsPromo;
	public PopupFlipper flipper;

	void Start () {
		legendaryPromo.eventClose.AddListener(hide);
		coinsPromo.eventClose.AddListener(hide);
		coinsPromo.eventLegendaryRequested.AddListener(showLegendaryPromo);
		flipper.eventEndFlip.AddListener(onFlipEnd);
		flipper.eventMidFlip.AddListener(onFlipMid);
		// Hiding deactivates this object, so OnDisable sets backToExit to true before any popup is
		// shown.
		hide();
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
            hide();
        }
	}
	
	void OnEnable(){
		DataManager.instance.backToExit = false;
        hiddenLogo.SetActive(false);

        // In French premium try-and-buy builds, the banner's ribbon, plus sign and remove-ads
        // button parts are turned off each time the overlay is enabled.
        if(DataManager.FRENCH_PREMIUM_BUILD && DataManager.FRENCH_PREMIUM_TRYNBUY){
            transform.Find("Popups").Find("CatsBanner").Find("Image").Find("Ribbon").gameObject.SetActive(false);
            transform.Find("Popups").Find("CatsBanner").Find("Image").Find("Bottom Button").Find("+").gameObject.SetActive(false);
            transform.Find("Popups").Find("CatsBanner").Find("Image").Find("Bottom Button").Find("Remove Ads").gameObject.SetActive(false);
        }
    }

    void OnDisable(){
    	DataManager.instance.backToExit = true;
    }

    void onFlipEnd(){
    }

    void onFlipMid(){
    	showLegendaryPromo();
    }
    
	public void showLegendaryPromo(){
		clickBlocker.SetActive(true);
		legendaryPromo.gameObject.SetActive(true);
		coinsPromo.gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	public void showCoinsPromo(){
        // These builds never show the coins popup; the request shows the legendary banner instead.
        if(DataManager.FRENCH_PREMIUM_BUILD && DataManager.FRENCH_PREMIUM_TRYNBUY){
            showLegendaryPromo();
            return;
        }

		clickBlocker.SetActive(true);
		legendaryPromo.gameObject.SetActive(false);
		coinsPromo.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

    public void hide(){
    	clickBlocker.SetActive(false);
    	legendaryPromo.gameObject.SetActive(false);
    	coinsPromo.gameObject.SetActive(false);
    	gameObject.SetActive(false);
    }

    public void flip(){
    	flipper.flip();
    }
    
}
