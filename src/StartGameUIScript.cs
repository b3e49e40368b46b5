/*
 * Runs the title screen before a run. Start pauses the game, starts the background sound and
 * schedules InitializeGame after 0.7 seconds. It also registers the characters in the scene and
 * decides which promo, rating and try-and-buy buttons show, based on build flags, play counts and
 * stored preferences. StartGame works only after that initialization and once hiddenLogo allows
 * it. It then either unpauses the game and hides this screen, or opens the try-and-buy flow when
 * TryNBuy does not allow play. SelectCat switches between this screen and the character selection
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGameUIScript : MonoBehaviour {

    public GameObject catSelection;
    public GameObject AdsManager;
    /// <summary>
    /// Set only in InitializeGame, so StartGame does nothing during the first 0.7 seconds.
    /// </summary>
    private bool gameInit = false;
    public GameObject rateUsButton;
    public GameObject crossPromoAd;
    public HiddenLogo hiddenLogo;
    public GameObject promoBut;
    public GameObject catsBanner;
    public GameObject tryNBuyButton;
    public GameObject tryNBuyButtonSMS;
    public GameObject tryNBuyPaywall;

    void Start()
    {
        PlayerScript.gamePaused = true;
        Fabric.EventManager.Instance.PostEvent("background");
        Invoke("InitializeGame", 0.7f);
        ArrayOfCharacter();
        // Hidden by default; only the rating branch below shows it.
        rateUsButton.SetActive(false);
        if (DataManager.FRENCH_PREMIUM_BUILD)
        {
            crossPromoAd.SetActive(false);
            rateUsButton.SetActive(false);
            promoBut.SetActive(false);
        }
        else if (SaveGameSystem.getDailysConsumed() > 1 && PlayerPrefs.GetInt("RateBanner") == 0)
        {
            crossPromoAd.SetActive(false);
            rateUsButton.SetActive(true);
            promoBut.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("RateBanner") == 1)
        {
            // Cross promotion needs more than two games played.
            crossPromoAd.SetActive(SaveGameSystem.getTimesPlayed() > 2);
            rateUsButton.SetActive(false);
            promoBut.SetActive(true);
        }
        else
        {
            crossPromoAd.SetActive(SaveGameSystem.getTimesPlayed() > 2);
            rateUsButton.SetActive(false);
            promoBut.SetActive(false);
        }
        
        // TryNBuy
        if (!DataManager.FRENCH_PREMIUM_BUILD || !DataManager.FRENCH_PREMIUM_TRYNBUY)
        {
            tryNBuyButton.SetActive(false);
            tryNBuyButtonSMS.SetActive(false);
        }
        else if (DataManager.FRENCH_PREMIUM_TRYNBUY)
        {
            // A purchase restarts the game; a failed purchase checks the SMS button again.
            TryNBuy.instance.eventGamePurchased.AddListener(onGamePurchased);
            TryNBuy.instance.eventPurchaseFailed.AddListener(onPurchaseFailed);
            if (PlayerPrefs.GetInt("TryNBuyUnlocked", 0) == 0)
            {
                tryNBuyButton.SetActive(true);
                tryNBuyButtonSMS.SetActive(TryNBuy.instance.needSMSButton());
            }
            else
            {
                tryNBuyButton.SetActive(false);
                tryNBuyButtonSMS.SetActive(false);
            }
        }
        tryNBuyButton.transform.Find("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("TryNBuy.FullGame").ToUpper();
    }

    /// <summary>
    /// Initializes the game after 0.7s.
    /// </summary>
    private void InitializeGame()
    {
        gameInit = true;        
        // The paw is scheduled to appear four seconds after initialization.
        DataManager.instance._HUDScript.Invoke("activatePaw", 4.0F);
        tryNBuyButton.transform.Find("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("TryNBuy.FullGame").ToUpper();
    }

    /// <summary>
    /// Use this function for selecting and opening your cat UI.
    /// You may use this function on the click of a button for selecting your cat.
    /// </summary>
    public void SelectCat()
    {
        if (catSelection.activeInHierarchy)
        {
            // Closing the selection panel brings hiddenLogo back after one second, but only
            // outside the premium build.
            Invoke("EnableHiddenLogo", 1f);
            catSelection.GetComponent<CatSelection>().openedMenu = false;
            catSelection.SetActive(false);            
            gameObject.SetActive(true);
            DataManager.instance._HUDScript.paw.SetActive(true);
        }
        else
        {
            hiddenLogo.gameObject.SetActive(false);
            catSelection.GetComponent<CatSelection>().openedMenu = true;
            catSelection.SetActive(true);            
            gameObject.SetActive(false);
            DataManager.instance._HUDScript.paw.SetActive(false);
        }
    }

    /// <summary>
    /// This function is to start the game after playing.
    /// You may link this function to a button for starting your game.
    /// </summary>
    public void StartGame()
    {
        if(gameInit && hiddenLogo.canStart())
        {
            if (TryNBuy.instance.canPlay())
            {
                hiddenLogo.gameObject.SetActive(false);
                Fabric.EventManager.Instance.PostEvent("start");
                PlayerScript.gamePaused = false;
                DataManager.instance.playerScript.isPlaying = true;
                Time.timeScale = 1;
                DataManager.instance._HUDScript.paw.SetActive(false);
                gameObject.SetActive(false);

                // Removes the object named SpawnParticle as the run begins.
                Destroy(GameObject.Find("SpawnParticle"));
                DataManager.watchedVideo = false;
            }
            else
            {
                TryNBuy.instance.tryNBuy();
            }
        }        
    }

    void ArrayOfCharacter()
    {
        GameObject[] itemSelection = GameObject.FindGameObjectsWithTag("ShopItem");
        int[] charIds = new int[itemSelection.Length];
        string[] charCategory = new string[itemSelection.Length];

        for (int i = 0; i < itemSelection.Length; i++)
        {
            string itemName = itemSelection[i].name;
            // Each shop item's id is the last two characters of its name; for example, a name
            // ending in 07 gives 7, and non-digit endings make int.Parse throw.
            charIds[i] = int.Parse(itemName.Substring(itemName.Length - 2));
            charCategory[i] = itemSelection[i].GetComponent<CatSelectionData>().getCategory();
        }
        DataManager.instance.CheckCharacters(charIds, charCategory);
        // The panel is hidden only after its items are read, because FindGameObjectsWithTag skips
        // inactive objects.
        catSelection.SetActive(false);
    }

    public void OpenRate()
    {
        // Storing 1 hides the rating button on later starts and switches to the branch that shows
        // promoBut.
        PlayerPrefs.SetInt("RateBanner", 1);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.WelraTro.SplashyCats");
        rateUsButton.SetActive(false);
    }

    public void EnableHiddenLogo()
    {
        if(!DataManager.FRENCH_PREMIUM_BUILD)
        {
            hiddenLogo.gameObject.SetActive(true);
        }
    }

    public void onTryNBuyClick()
    {
        TryNBuy.instance.tryNBuy();
    }

    public void onTryNBuySMSClick()
    {
        TryNBuy.instance.tryNBuySMS();
    }

    public void onGamePurchased()
    {
        DataManager.instance._HUDScript.RestartGame();
    }

    public void onPurchaseFailed()
    {
        tryNBuyButtonSMS.SetActive(TryNBuy.instance.needSMSButton());
    }
}
