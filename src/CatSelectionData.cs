using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One catalogue entry per cat. Each instance registers itself in the static catData table under
/// its own id when it wakes.
/// </summary>
public class CatSelectionData : MonoBehaviour
{
    public enum CatCategory
    {
        CATEGORY_RARE,
        CATEGORY_EPIC,
        CATEGORY_LEGEND
    }

    [HideInInspector]
	public static CatSelectionData[] catData;       // All cat objects
    public string name;                             // Cat name
    public string skinName = "Default";             // If cat is legend, skin name must be the pack name. Example: "Navidad", "Olympics", "Halloween"
    public string storeID = "-";                    // Store ID
    public string infoText = "-";                   // Cat info
    public string price = "0.99F";                  // Cat price
    public int coinsPriceForSpecialStore = 150;     // Cat price for rarer cats with coins option
	public int id;                                  // Unique ID for each cat
    public Color skinColor;                         // If cat is legend, we can force background color
    public bool canBeGift = true;                   // Some cats cannot be offered
    public GameObject characterPrefab;              // Cat model
    Soomla.Store.PurchasableVirtualItem pvi;        // (Soomla) Purchaseable virtual item
    public Texture flagTexture;                     // Flag Texture
    public CatCategory category;                    // Cat category: RARE, EPIC, LEGEND
    CatSelection catSelectionScript;                // Reference for catSelection.cs component

    // Called when component is instantiated for first time
    void Awake()
    {
        // Obtain cat data reference from Datamanager
        if (catData == null)
            catData = new CatSelectionData[64];

        catSelectionScript = DataManager.instance._charSelectionScript;

		// Entries are stored by id, so each id must be unique and between 0 and 63. A duplicate id
		// replaces the earlier entry, and a larger id throws IndexOutOfRangeException.
		catData[id] = this;
    }

    /// <summary>
    /// Method to obtain purchaseable virtual items
    /// </summary>
    /// <returns>Pricing for the cat located in the market(if possible)</returns>
    string CharPrice(string itemID)
    {
		// The premium build never queries the store and always shows "0".
		if (DataManager.FRENCH_PREMIUM_BUILD)
			return "0";

        pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(storeID);
        // The cast requires a market-purchased item; any other purchase type throws
        // InvalidCastException here.
        Soomla.Store.MarketItem mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
        print(pvi.GetBalance() + " balance");
        return mi.MarketPriceAndCurrency;
	}

    /// <summary>
    /// Method to determine cat category format text
    /// </summary>
	public string getCategory()
	{
		// In the premium build, legend cats are labelled by skinName. It must match "Olympics",
		// "Halloween" or "Navidad" exactly, otherwise the generic legend text is used.
		if (DataManager.FRENCH_PREMIUM_BUILD)
		{
			// French strings
			if (category == CatCategory.CATEGORY_RARE)
				return SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Rare");
			else if (category == CatCategory.CATEGORY_EPIC)
				return SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Epic");
			else if (category == CatCategory.CATEGORY_LEGEND) {
				// Different French string depending on skin type
				if (skinName == "Olympics")
					// Premium Olympic cat (France strings)
					return SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Athletes");
				else if (skinName == "Halloween")
					// Premium Halloween cat (France strings)
					return "HALLOWEEN";
				else if (skinName == "Navidad")
					// Premium Xmax cat (France strings)
					return SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Xmas");
				else
					return SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.Legend");
			}
			return string.Empty;
		}
		else
		{
			if (category == CatCategory.CATEGORY_RARE)
				return "RARE";
			else if (category == CatCategory.CATEGORY_EPIC)
				return "EPIC";
            else if (category == CatCategory.CATEGORY_LEGEND)
                return "LEGEND";
            // Reached only for a value outside the three enum members.
            return string.Empty;
		}
	}

	/// <summary>
    /// This callback is called when pressing purchase(with market or coins) button
    /// </summary>
	public void select()
	{
        // Replays the button animation from time zero on layer 0, so every tap restarts it.
        GetComponent<Animator>().Play("CatSelectionButton", 0, 0);

        // "-" marks a cat with no store item; its price keeps the Inspector value.
        if (storeID != "-")
            price = CharPrice(storeID);

		catSelectionScript.selectCat(id, name, getCategory(), skinName, storeID);	// Redirect callback to script
        print(storeID);
	}

    /// <summary>
    /// Returns the data of the cat with the given id, or null if the id is out of range
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public static CatSelectionData getCatData(int id)
	{
		// The bound is totalCats, not the table size. An in-range id whose entry has not woken yet
		// still gives null.
		if (id < 0 || id >= DataManager.instance.totalCats)
			return null;
		else
			return catData[id];
	}

    /// <summary>
    /// Method to search for purchased items, if any then is restored
    /// </summary>
    public static void RestoreManualPurchase()
    {
        // Makes the no-ads step run at most once in the loop, however many owned cats are found.
        bool bannerEnabled = true;

        // Iterate through the list of available characters for the player
        foreach (int i in DataManager.instance.availableCharacters)
        {
            // Get store id of cat
            string itemID = getCatData(i).storeID;

            // Verifies if the cat has been purchased
            Soomla.Store.PurchasableVirtualItem pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(itemID);
            // Only a balance of exactly 1 counts as owned here.
            if (pvi.GetBalance() == 1)
            {
                // Buys the character by Unlocking their status and save data
                DataManager.instance.BuyCharacter(i, 115);

                if (bannerEnabled)
                {
                    // Banner and ad changes happen only if ads were still on.
                    if (!SaveGameSystem.getNoAds())
                    {
                        SaveGameSystem.setNoAds(true);
                        HeyzapAdsManager.instance.adsEnabled = false;
                        HeyzapAdsManager.instance.DestroyBanner();
                    }
                    bannerEnabled = false;
                }
            }
        }

        // Pack restoration
        // Verifies if the premium pack has been purchased
        Soomla.Store.PurchasableVirtualItem pviPack = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(DataManager.instance._charSelectionScript.packName);
        // The pack also unlocks no-ads, independent of the per-cat loop above.
        if (pviPack.GetBalance() == 1)
        {
            DataManager.instance.BuyLegendaryPack();

            if (!SaveGameSystem.getNoAds())
            {
                SaveGameSystem.setNoAds(true);
                HeyzapAdsManager.instance.adsEnabled = false;
                HeyzapAdsManager.instance.DestroyBanner();
            }
        }

        // Americat Force restoration
        // Verifies if Americat is owned
        Soomla.Store.PurchasableVirtualItem pviAmericat = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("char029");

        // American Cat rewading
        // Force restore because default Soomla.Store.StoreEvent doesn't have a single win callback AND
        // Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished is starting prior store data initialization.
        if (pviAmericat.GetBalance() >= 1 || pviPack.GetBalance() >= 1)
        {
            // Verifies if the character is not owned
            Soomla.Store.PurchasableVirtualItem pviCu = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("char_american");
            // Giving only at balance 0 keeps repeated restores from stacking copies. Id 29 is the
            // catalogue entry unlocked alongside it.
            if (pviCu.GetBalance() == 0)
            {
                // Unlock AmeriCat for the player and save data
                pviCu.Give(1);
                DataManager.instance.BuyCharacter(29, 115);
            }

            // Logged whenever either item is owned, even if the cat was already unlocked.
            Debug.Log("Force-unlocking Americat!");
        }
    }

    /// <summary>
    /// Static state charge/purchase price check
    /// </summary>
    /// <returns></returns>
    public static string CharStaticPrice(string itemID)
    {
        // Same lookup as CharPrice but without the premium-build shortcut, so it always needs a
        // market item.
        Soomla.Store.PurchasableVirtualItem pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(itemID);
        Soomla.Store.MarketItem mi = ((Soomla.Store.PurchaseWithMarket)pvi.PurchaseType).MarketItem;
        print(pvi.GetBalance() + " balance");
        return mi.MarketPriceAndCurrency;
	}

    /// <summary>
    /// Purchase product verification
    /// </summary>
    /// <returns></returns>
    public static bool CheckBalance(string itemID)
    {
        Soomla.Store.PurchasableVirtualItem pvi = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(itemID);
        // A balance above 1 returns false.
        if (pvi.GetBalance() == 1)
            return true;
        else
            return false;
    }
}
