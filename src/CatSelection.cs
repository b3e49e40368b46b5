/*
 * Runs the character-selection screen: a paged scroll of cat buttons, a 3D preview, name and
 * category labels, and one Play/Buy button whose label and action depend on ownership, build
 * flavour and connectivity. Paging goes through scrollLeft/scrollRight into setScrollPage, which
 * recolours the camera, swaps the category label and backgrounds, then animates the ScrollRect
 * with scrollTo. Picking a cat runs selectCat, which records catChange, skinName and hasCharacter.
 * ChangeCat reads those three to select an owned cat, spend coins, grant a social cat or start a
 * store purchase. Store results come back through the Soomla events subscribed in Start, and
 * onMarketPurchase finishes either through ChangeCat or, for purchases begun by BuyCatBanner, by
 * selecting the bought cat directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using SmartLocalization;

public class CatSelection : MonoBehaviour {
	public static CatSelection instance;

	/// <summary>
	/// Coin bonus passed on a character purchase: selectCat sets it to 1000 for cat 26 and 150 for
	/// any other cat, and OnDisable resets it to 150.
	/// </summary>
	[HideInInspector]
	public int buyBonus = 150;

	[Header("Social Network Images")]
	public GameObject BuyWithFacebook;
	public GameObject BuyWithTwitter;
	public GameObject BuyWithInstagram;

	public string packName = "charpack";
	public string doublePricePackName = "charpack_doubleprice";

	/// <summary>
	/// Number of scroll pages: setScrollPage rejects pages outside 0..totalPages-1 and divides by
	/// totalPages-1 to get the scroll position.
	/// </summary>
	public int totalPages;

	public int totalCats;

	public Color rareColor;
	public Color epicColor;
	public Color legendColor;
	public Color olympicsColor;

	public PlayerSkin catPreview;
	public StartGameUIScript startGameUIScript;

	// Private references
	private ScrollRect _scroll;
	/// <summary>
	/// Current page index, changed only after setScrollPage's bounds check passes.
	/// </summary>
	private int _scroll_page = 0;
	private bool _scroll_available = false;
	private Button playOrBuy;
	private Text catName, catCategory;
	/// <summary>
	/// Cat number that ChangeCat acts on, set by selectCat, BuyCatBanner and the coin-pack branch
	/// of onMarketPurchase.
	/// </summary>
	private int catChange;

	public GameObject loadingScreen;

	/// <summary>
	/// Its Camera becomes the HUD canvas camera while this screen is enabled.
	/// </summary>
	[SerializeField]
	private Transform camTarget;

	// Skin Check
	private string skinName;

	[SerializeField]
	private Material grayMat;

	/// <summary>
	/// Info panel that selectCat fills with localized text and animates in or out.
	/// </summary>
	public GameObject catInfoGO;

	private PurchasableVirtualItem pvi;
	public bool openedMenu;

	private int pending_extracoins;
	/// <summary>
	/// True when the cat in catChange is owned, which makes ChangeCat just select it instead of
	/// buying it.
	/// </summary>
	private bool hasCharacter;

	public GameObject noAdsThing;
	public Button leftButton;
	public Button rightButton;

	public GameObject noWifi;

	public GameObject flagGO;
	/// <summary>
	/// Flag shown last, so toggleFlag plays the exit animation only when a flag was actually
	/// showing.
	/// </summary>
	private Texture lastFlagTexture;

	public GameObject olympicsBackground;
	public GameObject halloweenBackground;

	/// <summary>
	/// openedMenu starts false so the first OnEnable, which Unity runs before Start, skips the
	/// branch that uses UI references Start has not looked up yet.
	/// </summary>
	void Awake(){
		instance = this;
		openedMenu = false;
	}

	// Use this for initialization
	void Start () {
		// The Find chains below need the exact hierarchy Canvas/Top/PlayBuy and
		// Canvas/NameLayout/Name and Category; a renamed child makes Find return null and the
		// GetComponent call throw.
		_scroll = GetComponentInChildren<ScrollRect>();
		_scroll_available = true;

		// play or buy button
		playOrBuy = transform.Find("Canvas").Find("Top").Find("PlayBuy").GetComponent<Button>();
		catName = transform.Find("Canvas").Find("NameLayout").Find("Name").GetComponent<Text>();
		catCategory = transform.Find("Canvas").Find("NameLayout").Find("Category").GetComponent<Text>();

		// Page 0 sets the initial button states, colour and labels and scrolls to the left end.
		setScrollPage(0);

		playOrBuy.transform.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("General.Play");

		catPreview.setSkin(DataManager.characterValue);

		if (SaveGameSystem.getNoAds()) {
			noAdsThing.SetActive(false);
		}

		// Syncs Soomla's local inventory so later balance checks and purchases see current state.
		SoomlaStore.RefreshInventory();

		// These handlers are how results of StoreInventory.BuyItem and RestoreTransactions reach
		// this screen.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
	}

	/// <summary>
	/// Turns off the back-to-exit behaviour while this screen is open; OnDisable turns it back on.
	/// </summary>
	void OnEnable() {
		Debug.Log ("CatSelection Enabled");
		DataManager.instance.backToExit = false;
		// The premium build relabels every category banner with its own localization keys.
		if (DataManager.FRENCH_PREMIUM_BUILD) {
			transform.Find ("Canvas").Find ("Bottom").Find ("Rare").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Rare");
			transform.Find ("Canvas").Find ("Bottom").Find ("Rare2").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Rare");
			transform.Find ("Canvas").Find ("Bottom").Find ("Epic").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Epic");
			transform.Find ("Canvas").Find ("Bottom").Find ("Legend").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Legend");
			transform.Find ("Canvas").Find ("Bottom").Find ("Olympics").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Athletes");
			transform.Find ("Canvas").Find ("Bottom").Find ("Epic2").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Epic");
			transform.Find ("Canvas").Find ("Bottom").Find ("Xmas").Find ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Pdd.Xmas");
		}
		// Reselects the currently chosen character so the preview, labels and button match it,
		// then moves the HUD canvas and the 3D logo onto this screen's camera.
		if(openedMenu) {
			CatSelectionData catSelected = CatSelectionData.getCatData(DataManager.characterValue);
			selectCat(catSelected.id, catSelected.name, catSelected.getCategory(), catSelected.skinName);
			Canvas hudCanvas = DataManager.instance._HUDScript.GetComponent<Canvas>();
			hudCanvas.worldCamera = camTarget.GetComponent<Camera>();
			// Plane distance 2 puts the HUD close to this screen's camera; OnDisable restores 15
			// for the main camera.
			hudCanvas.planeDistance = 2;
			Logo3D.instance.mainCamera = transform.Find("Camera").GetComponent<Camera>();
			Logo3D.instance.disable();

			updateCatColors();
		}
	}

	/// <summary>
	/// Undoes OnEnable: hands the HUD canvas and 3D logo back to the main camera and re-enables the
	/// logo.
	/// </summary>
	void OnDisable() {
		Debug.Log ("CatSelection Disabled");
		DataManager.instance.backToExit = true;
		buyBonus = 150;
		Canvas hudCanvas = DataManager.instance._HUDScript.GetComponent<Canvas>();
		hudCanvas.worldCamera = DataManager.instance.mainCamera;
		hudCanvas.planeDistance = 15;
		Logo3D.instance.mainCamera = DataManager.instance.mainCamera;
		Logo3D.instance.enable();
	}

	void Update() {
		// The Escape key, the Android back button, leaves the screen through the start UI script.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			startGameUIScript.SelectCat();
		}
	}

	/// <summary>
	/// A null texture means the selected cat has no flag; the exit clip plays only if a flag was
	/// up, so moving between flagless cats shows no animation.
	/// </summary>
	public void toggleFlag(Texture flagTexture) {
		if(flagTexture == null) {
			if(lastFlagTexture != null) {
				flagGO.GetComponent<Animator>().Play("CatSelectionFlagExit", -1, 0f);
			}
		} else {
			// Writes to sharedMaterial, so every renderer sharing that material gets the new
			// texture too.
			flagGO.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = flagTexture;
			flagGO.GetComponent<Animator>().Play("CatSelectionFlagEnter", -1, 0f);
		}

		lastFlagTexture = flagTexture;
	}

	/// <summary>
	/// Plays the exit clip on this object's own Animator and leaves lastFlagTexture as it is.
	/// </summary>
	public void hideFlag() {
		GetComponent<Animator>().Play("CatSelectionFlagExit", -1, 0f);
	}

	/// <summary>
	/// Ignored until Start has found the ScrollRect; stepping past either end is rejected by
	/// setScrollPage.
	/// </summary>
	public void scrollLeft() {
		if(!_scroll_available) {
			return;
		}

		setScrollPage(_scroll_page - 1);
	}

	public void scrollRight() {
		if(!_scroll_available) {
			return;
		}
		setScrollPage(_scroll_page + 1);
	}

	void setScrollPage(int page) {
		// Out-of-range pages return before any state changes, so the edge buttons are harmless
		// even when interactable.
		if(page < 0 || page >= totalPages) {
			return;
		}

		_scroll_page = page;

		// Each page turns on its single Bottom category label and the matching background, sets
		// the camera colour, and disables the left button on page 0 and the right button on page
		// 7.
		if(_scroll_page == 0) { // rare
			leftButton.interactable = false;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = rareColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 1) { // rare
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = rareColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 2) { // epic
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = epicColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 3) { // legend
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = legendColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 4) { // olympics
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = olympicsColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(true);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 5) { // epic 2
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = epicColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		} else if(_scroll_page == 6) { // halloween
			leftButton.interactable = true;
			rightButton.interactable = true;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = epicColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(true);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(false);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(true);
		} else if(_scroll_page == 7) { // xmas
			leftButton.interactable = true;
			rightButton.interactable = false;
			transform.Find("Camera").GetComponent<Camera>().backgroundColor = epicColor;

			transform.Find("Canvas").Find("Bottom").Find("Rare").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Rare2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Legend").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Olympics").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Epic2").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Halloween").gameObject.SetActive(false);
			transform.Find("Canvas").Find("Bottom").Find("Xmas").gameObject.SetActive(true);

			olympicsBackground.SetActive(false);
			halloweenBackground.SetActive(false);
		}

		// Page index mapped onto the 0..1 normalized scroll range; with totalPages at 8, page 3
		// gives 3/7, about 0.43.
		float _accum = (float)page / (totalPages - 1);
		StartCoroutine("scrollTo", _accum);
	}

	/// <summary>
	/// Eases from the current scroll position to pos over about half a second, because _accum grows
	/// by twice the frame time; SmoothStep clamps its factor, so the last step lands exactly on
	/// pos.
	/// </summary>
	IEnumerator scrollTo(float pos) {
		float _accum = 0f;
		float _start = _scroll.horizontalNormalizedPosition;
		while(true) {
			_accum += Time.deltaTime * 2;
			_scroll.horizontalNormalizedPosition = Mathf.SmoothStep(_start, pos, _accum);
			if(_accum >= 1f) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

    /// <summary>
    /// Updates the preview, labels, Play/Buy button, info panel, flag and bonus for one cat, and
    /// stores catChange, skinName and hasCharacter for ChangeCat. The storeID argument is not read
    /// here.
    /// </summary>
    public void selectCat(int catNumber, string name, string category, string skinType, string storeID = "-") {
		Debug.Log ("CatSelection.selectCat " + catNumber);

		// Everything optional is hidden first; the branches below re-show only what applies to
		// this cat.
		BuyWithFacebook.SetActive (false);
		BuyWithTwitter.SetActive (false);
		BuyWithInstagram.SetActive (false);
        noAdsThing.SetActive(false);

		GetComponent<Animator>().Play("CatSelectionChar", 0, 0f);

		CatSelectionData catData = CatSelectionData.getCatData(catNumber);
		catPreview.setSkin(catNumber);
		catPreview.setBlack(false);

		catName.text = name;
		// Compared in upper case, so any casing of "random" shows the localized label.
		if (name.ToUpper () == "RANDOM") {
			catName.text = LanguageManager.Instance.GetTextValue ("Pdd.Random");
		}

		// Cat 1 shows no category text.
		if (catNumber == 1) {
			catCategory.text = string.Empty;
		} else {
			catCategory.text = category;
		}

		// An owned cat always gets an enabled Play button.
		if(SaveGameSystem.hasCat(catNumber)) {
			playOrBuy.transform.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("General.Play");
			playOrBuy.interactable = true;

			hasCharacter = true;
			catPreview.setBlack(false);
			noAdsThing.SetActive(false);
			noWifi.SetActive(false);
		} else {
			hasCharacter = false;
			noWifi.SetActive(false);

			// The premium build sells by coins, so the label is the coin price followed by " ^"
			// and no ads offer is shown.
			if (DataManager.FRENCH_PREMIUM_BUILD) {
				playOrBuy.transform.GetComponentInChildren<Text>().text = catData.coinsPriceForSpecialStore + " ^";
				noAdsThing.SetActive (false);

			} else {
				// Check if cat is SocialNetwork Character 
				if (catNumber == 2) {
					// Cats 2, 3 and 4 are unlocked through social networks: the matching icon
					// replaces the price text.
					BuyWithFacebook.SetActive (true);
					playOrBuy.transform.GetComponentInChildren<Text>().text = string.Empty;
				}
				else if (catNumber == 3) {
					BuyWithTwitter.SetActive (true);
					playOrBuy.transform.GetComponentInChildren<Text>().text = string.Empty;
				}
				else if (catNumber == 4) {
					BuyWithInstagram.SetActive (true);
					playOrBuy.transform.GetComponentInChildren<Text>().text = string.Empty;
				}
				else {
					// Store cats show their store price, plus the no-ads hint if ads are still on,
					// since any store purchase switches ads off in onMarketPurchase.
					playOrBuy.transform.GetComponentInChildren<Text>().text = CatSelectionData.getCatData(catNumber).price;
					if (!SaveGameSystem.getNoAds()) {
						noAdsThing.SetActive (true);
					}

				}

				// With no network, a store or social cat can't be bought: the button is blanked
				// and disabled and the no-wifi notice shown, overriding the labels set above.
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					playOrBuy.transform.GetComponentInChildren<Text>().text = string.Empty;
					playOrBuy.interactable = false;
					noWifi.SetActive (true);
				}
			}

		}

        // "-" means no info text. Otherwise the value is a localization key, and the premium build
        // skips keys that start with the listed prefix.
        if (catData.infoText != "-"){
            if (DataManager.FRENCH_PREMIUM_BUILD && catData.infoText.StartsWith("Shop.PennyPaws")) {

            } else {
                catInfoGO.SetActive(true);
                Text infoText = catInfoGO.transform.GetComponentInChildren<Text>();
                infoText.text = LanguageManager.Instance.GetTextValue(catData.infoText);
                catInfoGO.GetComponent<Animator>().Play("CatInfoEnter");
            }
        }else{
            // The exit clip plays only when the panel is visible, so switching between cats with
            // no info doesn't replay it.
            if (catInfoGO.activeInHierarchy && catData.infoText == "-")
            {
                catInfoGO.GetComponent<Animator>().Play("CatInfoExit");
            }
        }

		// Cat 26 carries a 1000-coin bonus, every other cat 150; BuyCatBanner and onMarketPurchase
		// read this value.
		if (catNumber == 26)
		{
			buyBonus = 1000;
		}
		else
		{
			buyBonus = 150;
		}

		// ChangeCat acts on these later, when the Play/Buy button is pressed.
		catChange = catNumber;
		skinName = skinType;

		// Shows this cat's flag, or hides the previous one when it has none.
		toggleFlag(catData.flagTexture);

	}

	/// <summary>
	/// Greys out buttons for cats not in the save's unlocked list and restores white for unlocked
	/// ones.
	/// </summary>
	public void updateCatColors() {
		int[] unlockedCats = SaveGameSystem.getUnlockedCats();
		foreach(var catBtn in transform.Find("Canvas").Find("Scroll View").GetComponentsInChildren<Button>()) {
			// Every Button under Scroll View needs a name ending in two digits, as in "Cat07"
			// giving 7, or int.Parse throws.
			int catBtnNumber = int.Parse(catBtn.name.Substring(catBtn.name.Length - 2));
			var block = catBtn.colors;

			if(unlockedCats.Contains(catBtnNumber)) {
				block.normalColor = Color.white;
				block.highlightedColor = Color.white;
				catBtn.gameObject.GetComponent<Image>().material = null;
			} else {
				block.normalColor = new Color(0.2f, 0.2f, 0.2f);
				block.highlightedColor = Color.grey;
				catBtn.gameObject.GetComponent<Image>().material = grayMat;
			}

			// ColorBlock is a struct, so the edited copy has to be written back for the change to
			// apply.
			catBtn.colors = block;
		}
	}

	//change cat button: In Game
	public void ChangeCat () {
		// Branches on the state selectCat left. Owned cats are just selected. The premium build
		// spends coins. Social cats 2 to 4 are granted and their page opened. Store cats already
		// in the Soomla balance are granted, and anything else starts a store purchase.
		Debug.Log ("ChangeCat " + hasCharacter + ", " + catChange + ", " + skinName);

        if (hasCharacter) {
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
        } else if (DataManager.FRENCH_PREMIUM_BUILD) {
            int coinPrice = CatSelectionData.getCatData(catChange).coinsPriceForSpecialStore;

            // Too few coins ends the call silently, before any coins are spent or the banner flag
            // below is cleared.
            if (SaveGameSystem.getCoins() < coinPrice) {
                return;
            }

            // Coins are taken before the character is granted and selected.
            DataManager.instance._HUDScript.Purchase(coinPrice);
            DataManager.instance.BuyCharacter(catChange, 115);
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
        } else if (catChange == 2) {
            // The social cat is granted and selected before the external page opens, so it is
            // unlocked whatever the user does there.
            DataManager.instance.BuyCharacter(catChange, 105);
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
            Application.OpenURL(VeltenixSocial.instance.FacebookUrl);
        } else if (catChange == 3) {
            DataManager.instance.BuyCharacter(catChange, 105);
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
            Application.OpenURL(VeltenixSocial.instance.TwitterUrl);
        } else if (catChange == 4) {
            DataManager.instance.BuyCharacter(catChange, 105);
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
            Application.OpenURL(VeltenixSocial.instance.InstagramUrl);
        } else if (CatSelectionData.CheckBalance(CatSelectionData.getCatData(catChange).storeID)) {
            // A balance already held in the Soomla inventory (for example after RefreshInventory
            // or a restore) unlocks the cat without a new purchase.
            DataManager.instance.BuyCharacter(catChange, 105);
            DataManager.charSkin = skinName;
            DataManager.instance.CharSelection(catChange);
        } else {
            // Starts a store purchase; its result arrives later through onMarketPurchase or the
            // cancel and error handlers.
            StoreInventory.BuyItem(CatSelectionData.getCatData(catChange).storeID);
        }

		// Cleared on every path except the coin shortfall, including right after a purchase
		// request.
		if (BannerManager.renting == true) {
			BannerManager.renting = false;
		}
		
	}

	//Restore Transactions : In Cat Select or main menu
	public void RestoreTransct() {	
		// The loading screen stays up until onRestoreTransactionsFinished hides it.
		SoomlaStore.RestoreTransactions();
		DataManager.instance._HUDScript.loadingPurchaseScreen.SetActive(true);
	}

	/// <summary>
	/// Hides the loading screen and then runs the manual restore step, whether or not anything was
	/// restored.
	/// </summary>
	private void onRestoreTransactionsFinished(bool restored)
	{
		DataManager.instance._HUDScript.loadingPurchaseScreen.SetActive(false);
		CatSelectionData.RestoreManualPurchase();
	}

	/// <summary>
	/// Maps a store item id to a cat number: the one named exception maps to 29, and any other id
	/// is read from its last two characters, so an id ending in "12" gives cat 12.
	/// </summary>
	int CharacterPurchased(string productId){
        if (productId == "char_american")
        {
            return 29;
        }
        return System.Convert.ToInt32(productId.Substring(productId.Length - 2));
	}

	//Purchase Completed or Restore Purchase transactions
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		// Handles each completed store purchase: grants the pack, coins or character, switches ads
		// off, hides the loading screen, then moves to the bought or current cat.
		print("PURCHASEEEEEED WITH onMarketPurchase");
		if (this != instance) return; // only the current screen handles a purchase
        // Purchases within 2 seconds of the last one, counted on the shared DataManager clock, are
        // ignored; one at 10.0 s followed by another at 11.5 s drops the second.
        if (Time.time - DataManager.instance.lastBuyTime < 2) {
            print("ERROR: More than one buy in a row, cancelling");
            return;
        }
        DataManager.instance.lastBuyTime = Time.time;
		// Any purchase turns ads off for good: the flag is saved and the banner destroyed.
		HeyzapAdsManager.instance.adsEnabled = false;

		if (!SaveGameSystem.getNoAds()) {
			SaveGameSystem.setNoAds (true);
			HeyzapAdsManager.instance.DestroyBanner ();
		}

		print(pvi.ItemId);
		int charBought = 0;

		// The character pack and coin packs are recognised by exact id; every other id is treated
		// as a single character.
		if(pvi.ItemId == "charpack"){
			DataManager.instance.BuyLegendaryPack ();
			AnalyticsSystem.PurchasedCharacter("LegendaryPack", "2000");
		}else if (pvi.ItemId == "coinpack1" || pvi.ItemId == "coinpack2" || pvi.ItemId == "coinpack3"){
			DataManager.instance.BuyCoinPack(pvi.ItemId);
			AnalyticsSystem.PurchasedCharacter(pvi.ItemId, "0");

			// A coin pack buys no cat, so the handoff below reselects the current character as
			// already owned.
			CatSelectionData catChanged = CatSelectionData.getCatData(DataManager.characterValue);
			catChange = catChanged.id;
			skinName = catChanged.skinName;
			hasCharacter = true;
		}else{
			charBought = CharacterPurchased (pvi.ItemId);
			print (charBought + " charBought value---------------------------------------------------------------");
			print("Temp vars: " + DataManager.instance.aboutToBuyUsingBanner + ", " + DataManager.instance.aboutToBuyUsingBannerBonus);
			// A purchase started from a banner uses the bonus stored by BuyCatBanner; any other
			// purchase uses the current buyBonus.
			int bonus = DataManager.instance.aboutToBuyUsingBanner ? DataManager.instance.aboutToBuyUsingBannerBonus : buyBonus;
			DataManager.instance.BuyCharacter (charBought, bonus);
            AnalyticsSystem.PurchasedCharacter (CatSelectionData.getCatData(charBought).name, bonus.ToString());
		}

		DataManager.instance._HUDScript.loadingPurchaseScreen.SetActive(false);

		// Banner purchases select charBought directly, which stays 0 for pack purchases; others go
		// through ChangeCat with the state set above.
		if (DataManager.instance.aboutToBuyUsingBanner) {
			DataManager.instance.CharSelection(charBought);
		} else {
			ChangeCat();
		}
		
	}

	//Purchase Cancelled
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
			// A cancelled purchase only hides the loading screen; nothing is granted.
			DataManager.instance._HUDScript.loadingPurchaseScreen.SetActive(false);
	}

	//Google Play Store Error
	public void onUnexpectedStoreError(int errorCode) {
			// A store error only hides the loading screen.
			DataManager.instance._HUDScript.loadingPurchaseScreen.SetActive(false);
	}

	/// <summary>
	/// Collects active objects tagged ShopItem, reads each one's cat number from the last two
	/// characters of its name and its category from its CatSelectionData, and passes both as
	/// index-aligned arrays.
	/// </summary>
	void ArrayOfCharacter () {
		GameObject[] array = GameObject.FindGameObjectsWithTag("ShopItem");
		int[] catIndex = new int[array.Length];
		string[] categories = new string [array.Length];
		for (int i = 0; i < array.Length; i++) {
			// Each tagged object's name must end in two digits, and the object must carry
			// CatSelectionData, or this loop throws.
			catIndex[i] = int.Parse(array[i].name.Substring(array[i].name.Length - 2));

			categories[i] = array[i].GetComponent<CatSelectionData>().getCategory();
		}
		DataManager.instance.CheckCharacters(catIndex, categories);
	}

	//Banner
	#region banner

	public void BuyCatBanner(int catNumb){
		// hasCharacter is set before the purchase, so ChangeCat would treat the cat as owned;
		// onMarketPurchase, however, sends banner purchases straight to CharSelection.
		catChange = catNumb;
		skinName = CatSelectionData.getCatData(catNumb).skinName;
		hasCharacter = true;

		// Records the banner path and the bonus at call time, which onMarketPurchase reads after
		// the store returns.
		DataManager.instance.aboutToBuyUsingBanner = true;
		DataManager.instance.aboutToBuyUsingBannerBonus = buyBonus;
		print("--PRE-- Temp vars: " + DataManager.instance.aboutToBuyUsingBanner + ", " + DataManager.instance.aboutToBuyUsingBannerBonus);
		Debug.Log ("Calling purchase, bonus: " + buyBonus);
		// Starts the store purchase for the cat's store id; completion comes back through
		// onMarketPurchase.
		StoreInventory.BuyItem(CatSelectionData.getCatData(catChange).storeID);
	}

	#endregion
}
