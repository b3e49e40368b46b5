/*
 * Central scene controller for the cat game: on Start it wires the HUD, player, prize-room and
 * social scripts, then handles first-launch setup, ad state and the Android back button. It also
 * routes character selection, renting and purchases into SaveGameSystem. The gift flow runs
 * CheckCharacters to build the giftable pool and tier lists and pre-draw surprizeBox, then
 * GetRandomGift awards that cat and pre-draws the next one through the weighted SurpriseBox. Coin
 * and in-app rewards go through BuyCharacter and BuyCatIAP, where bonus thresholds decide which
 * path applies. WriteUpdatedCats chains Google Play saved-game read and write callbacks to upload
 * the unlocked cat list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Heyzap;
using System;
using TheNextFlow.UnityPlugins;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using System.Xml.Serialization;
using UnityEngine.Advertisements;


public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Build switches: the premium build skips notifications on first launch and hides video
    /// revives, and without try-and-buy it also starts with 2000 coins.
    /// </summary>
    public static bool FRENCH_PREMIUM_BUILD = false;
    public static bool FRENCH_PREMIUM_TRYNBUY = false;

    /// <summary>
    /// Set in Awake; ReviveScript and other scripts reach this component through it.
    /// </summary>
    public static DataManager instance;

    [Space(5)]
    [Header("Testing Money")]

    public bool giveTestMoney;


    [Header("Scripts")]
    [Space(5)]
    //Scripts de la escena:
    public HUDScript _HUDScript;
    public PlayerScript playerScript;
    public CatSelection _charSelectionScript;

    public PrizeCameraScript _prizeCameraPrefab;
    public PrizeScreenHUDScript _prizeCameraHUD;

    public VeltenixSocial _veltenixSocialScript;
    public StartGameUIScript _startScript;
    public LostScreenBanners _banners;

    [Header("GameObjects")]
    [Space(5)]
    //GameObjects de la escena:
    public GameObject lostScreen;
    //GameObjects del prize screen
    GameObject goBackButton;
    GameObject buyCharButton;
    GameObject charClaimedButton;
    GameObject buyAgainButton;

    public GameObject getRewardHud;
    public GameObject _reviveHud;

    public GameObject audioMixer;

    public GameObject catSelectionPrefab;


    [Space(5)]
    [Header("Prize Screen")]
    //Prefabs
    public Camera mainCamera;
    public GameObject mainLight;
    List<string> chatMenuList = new List<string>();
    [HideInInspector]
    public bool tutorialCompleted = false;

    GameObject playAgainBut;
    GameObject prizeCamera;

    /// <summary>
    /// Nine slots that LegendaryPack fills and BuyLegendaryPack buys together.
    /// </summary>
    int[] characterPack = new int[9];

    //Array con los personajes que se pueden obtener, con una iriginal suva hemos creiddo un array:
    [HideInInspector]
    public int[] availableCharacters;

    //Personajes ya comprados:
    [HideInInspector]
    public int[] purchasedChars;

    /// <summary>
    /// The next cat a gift will award, drawn ahead of time by CheckCharacters or by the end of
    /// GetRandomGift.
    /// </summary>
    [HideInInspector]
    public int surprizeBox;

    /// <summary>
    /// Relative weights for SurpriseBox: with 5, 3 and 2, a roll of 1..10 gives legendary on 1–2,
    /// epic on 3–5 and rare on 6–10.
    /// </summary>
    [Header("Azar de personajes")]
    [SerializeField, Range(1, 10)]

    [Space(5)]
    private int rareChance = 5;
    [Range(1, 10)]
    [SerializeField]
    private int epicChance = 3;
    [Range(0, 10)]
    [SerializeField]
    private int legendaryChance = 2;
	
    public static int interstitialsAvoided = 0;
    int characterToGive = 0;
    /// <summary>
    /// Static so the pre-rent cat survives scene reloads; rentACharacter stores it and stopRenting
    /// restores it.
    /// </summary>
    static int originalChar = 0;

    //Listas para obtener los personajes segun su tier*
    List<int> legendChars = new List<int>();
    List<int> rareChars = new List<int>();
    List<int> epicChars = new List<int>();

	public int totalCats = 32;
    /// <summary>
    /// The last awarded cat, where -1 means none yet; GetRandomGift redraws until the next prize
    /// differs from it.
    /// </summary>
    private int previousSurpriseBox = -1;

    /// <summary>
    /// The selected cat id, static so it carries across restarts; Start derives charSkin from it.
    /// </summary>
    public static int characterValue = 1;
    public static string charSkin = "Default";

    bool listChecked = false;

    public static bool watchedVideo = false;


    /// <summary>
    /// ReviveScript clears this while its prompt is shown, so Escape closes the prompt instead of
    /// arming the quit toast.
    /// </summary>
    [HideInInspector]
    public bool backToExit = true;

    public bool aboutToBuyUsingBanner = false;
    public int aboutToBuyUsingBannerBonus = 0;
	
	public float lastBuyTime = 0;

    /// <summary>
    /// Publishes the singleton before any Start runs and caps the frame rate at 60.
    /// </summary>
    void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// Delays the HUD restart by 0.15 s through Invoke and counts the play in BannerManager's
    /// session counter.
    /// </summary>
    public void SafeRestart()
    {
        _HUDScript.Invoke("RestartGameAfterFade", 0.15f);
        BannerManager.playsThisSession++;
    }


    //este start configura las variables necesarias al iniciar la escena para que funcione el script.
    void Start()
    {
        goBackButton = _prizeCameraHUD._GoBackButton;
        buyCharButton = _prizeCameraHUD._BuyCatButton;
        charClaimedButton = _prizeCameraHUD._CharacterClaimedButtons;
        buyAgainButton = _prizeCameraHUD._BuyAgainButton;
        playAgainBut = _prizeCameraHUD._PlayAgainButton;


        prizeCamera = _prizeCameraPrefab.gameObject;


        // Any recorded play means the tutorial was already seen.
        if (SaveGameSystem.getTimesPlayed() != 0)
        {
            tutorialCompleted = true;
        }

        // First launch only: the flag set right after this block keeps it from running again
        // unless PlayerPrefs are cleared.
        if (PlayerPrefs.GetInt("alreadyPlayed", 0) == 0)
        {
            if (FRENCH_PREMIUM_BUILD)
            {
                PushNotificationSystem.SetNotifications(false, "setNotif");
                if (FRENCH_PREMIUM_TRYNBUY == false)
                {
                    SaveGameSystem.setCoins(2000);
                }
            }
            else
            {

                PushNotificationSystem.SetNotifications(true, "setNotif");
            }
        }
        PlayerPrefs.SetInt("alreadyPlayed", 1);


        // The ad manager may be absent; when it is present, its enabled state follows the saved
        // no-ads purchase.
        if (HeyzapAdsManager.instance != null)
        {
            if (SaveGameSystem.getNoAds())
            {
                HeyzapAdsManager.instance.adsEnabled = false;
                HeyzapAdsManager.instance.DestroyBanner();
            }
            else
            {
                HeyzapAdsManager.instance.adsEnabled = true;
				HeyzapAdsManager.instance.LoadBannerAd ();
            }
        }



        //Unlock random character
        SaveGameSystem.unlockCat(48);

        charSkin = CatSelectionData.getCatData(characterValue).skinName;


        print("NO ADS: " + SaveGameSystem.getNoAds());
        print("ADS ENABLED: " + (HeyzapAdsManager.instance != null && HeyzapAdsManager.instance.adsEnabled));

        // Restoring manual purchases is deferred one second, and afterwards CatSelection refreshes
        // its cat colors.
        Invoke("tryRestorePurchases", 1);
    }
    void tryRestorePurchases()
    {
        CatSelectionData.RestoreManualPurchase();

        CatSelection.instance.updateCatColors();
    }


    float lastBackPress = 0;
    /// <summary>
    /// Android back button: a second Escape within one second of the first quits; otherwise a
    /// localized toast is shown and the time is noted. Example: presses at 5.2 s and 5.9 s quit,
    /// while presses at 5.2 s and 6.4 s only show the toast twice.
    /// </summary>
    void Update()
    {
        if (backToExit && Input.GetKeyDown(KeyCode.Escape))
        {
            if (Time.time - lastBackPress < 1)
            {
                Application.Quit();
            }
            else
            {

                AndroidNativePopups.OpenToast(SmartLocalization.LanguageManager.Instance.GetTextValue("Pdd.PressToQuit"), AndroidNativePopups.ToastDuration.LENGTH_SHORT);
                lastBackPress = Time.time;
            }
        }
    }


    //Da la funcion para que cuando el usuario seleccione
    //un personaje se inicie el juego autimaticamente
    public void CharSelection(int charNumber)
    {
        // Stores the choice, reskins the player and restarts at once.
        characterValue = charNumber;
        playerScript.ChangeCharSkin(characterValue);
        _HUDScript.RestartGame();
    }
    /// <summary>
    /// Unlocks a cat and settles payment by bonusCash: under 100 (the default 0) passes 100 to
    /// _HUDScript.Purchase, over 110 goes to BuyCatIAP, and 100 to 110 does neither. The player
    /// switches to the cat only if it was not owned before.
    /// </summary>
    public void BuyCharacter(int charNumber, int bonusCash = 0)
    {
        bool alreadyOwned = false;
        if (SaveGameSystem.hasCat(charNumber))
        {
            alreadyOwned = true;
        }

        print("bonusCash " + bonusCash);

        // Must come after the ownership check above, because unlockCat makes hasCat true.
        SaveGameSystem.unlockCat(charNumber);

        if (bonusCash < 100)
        {
            _HUDScript.Purchase(100);
        }
        else if (bonusCash > 110)
        {
            BuyCatIAP(bonusCash);
        }

        if (alreadyOwned == false)
        {
            characterValue = charNumber;
            playerScript.ChangeCharSkin(characterValue);
        }

        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
        }
    }


    //Dando funcionalidad a nuestro array de cats
    public int CheckCharacters(int[] totalChar, string[] charCategory = null)
    {
        // Rebuilds the giftable pool from totalChar and picks surprizeBox: weighted by tier
        // through SurpriseBox when charCategory is given, uniform otherwise, and left unchanged
        // once the pool is empty. The tier lists are appended to on each call and are not cleared
        // here.
        listChecked = false;
        //Creamos un array que nos ira diciendo cuales personajes esta guardando el jugador
        string preArr = SaveGameSystem.getUnlockedCatsRaw();
        int charNumber = 0;

        if (preArr != string.Empty)
        {
            // Unlocked ids are stored as one '*'-separated string, as unlockCat appends them; for
            // example "0*5*12" parses to 0, 5 and 12.
            string[] unlockedCharacters = preArr.Split("*".ToCharArray());
            purchasedChars = new int[unlockedCharacters.Length];//ponemos este array como el de personajes comprados
            for (int a = 0; a < unlockedCharacters.Length; a++)
            {
                int value = int.Parse(unlockedCharacters[a]);
                //Si el player ya compro este personajes lo agregamos a nuestra lista de personajes que ya compro
                if (!purchasedChars.Contains(value))
                {
                    // A value already present is skipped, which leaves that slot at 0.
                    purchasedChars[a] = value;
                }
            }


            //Variable auxiliar que nos indica cuales personajes no se pueden regalar
            int charactersNotAvailable = 0;
            // The first pass counts non-giftable cats only so availableCharacters can be sized
            // exactly.
            foreach (var cat in totalChar)
            {
                if (!CatSelectionData.getCatData(cat).canBeGift)
                {
                    charactersNotAvailable++;
                }
            }



            //obtenemos el array de personajes que pueden ser otorgados como regalo
            availableCharacters = new int[totalChar.Length - charactersNotAvailable];

            charNumber = purchasedChars.Length;


            int i = 0;
            // The second pass fills availableCharacters with giftable cats, owned or not, and
            // sorts them into the tier lists; other categories go only into the pool.
            foreach (var cat in totalChar)
            {
                var data = CatSelectionData.getCatData(cat);
                if (data.canBeGift)
                {
                    switch (data.category)
                    {
                        case CatSelectionData.CatCategory.CATEGORY_RARE:
                            rareChars.Add(cat);
                            break;
                        case CatSelectionData.CatCategory.CATEGORY_EPIC:
                            epicChars.Add(cat);
                            break;
                        case CatSelectionData.CatCategory.CATEGORY_LEGEND:
                            legendChars.Add(cat);
                            break;

                    }

                    availableCharacters[i] = cat;
                    i++;
                }
            }


            // With an empty pool gameEnd is true, and surprizeBox keeps its last value.
            if (charCategory != null && !gameEnd())
            {
                surprizeBox = SurpriseBox();
            }
            else if (!gameEnd())
            {
                surprizeBox = availableCharacters[UnityEngine.Random.Range(0, availableCharacters.Length)];
            }
        }
        else
        {
            // No unlocked cats are recorded, so the draw comes from totalChar starting at index 1,
            // and the first entry is never chosen.
            surprizeBox = totalChar[UnityEngine.Random.Range(1, totalChar.Length)];
        }


        //ACA ARMAMOS EL PACK LEGENDARIO
        LegendaryPack(totalChar);

        return surprizeBox;
    }

    //Gets a random unlocked cat
    public int getRandomCharacter()
    {
        // Draws uniformly from purchasedChars, so CheckCharacters must have filled it first; the
        // cat named RANDOM is excluded.
        List<int> catList = new List<int>();

        foreach (int currentCatIndex in purchasedChars)
        {
            //Dont give Random cat back
            if (CatSelectionData.getCatData(currentCatIndex).name != "RANDOM")
            {
                catList.Add(currentCatIndex);
            }
        }



        int randomOutput = UnityEngine.Random.Range(0, catList.Count);

        return catList[randomOutput];
    }

    public bool gameEnd()
    {
        // True once GetRandomGift has removed every giftable cat from availableCharacters.
        if (availableCharacters.Length == 0) { return true; }
        return false;
    }

    //Este método nos da el numero random entre los que ocupamos para llamar al void
    int SurpriseBox()
    {
        // Rolls from 1 to the sum of the weights inclusive, because the int maximum of
        // Random.Range is exclusive.
        int result = UnityEngine.Random.Range(1, rareChance + epicChance + legendaryChance + 1);

        int index = 0;

        // Legendary is chosen on a low enough roll while legendary cats remain, when
        // getDailysConsumed returns 1, or when the NotLegendaryCat counter stands at 5 while
        // legendary cats remain; GetRandomGift maintains that counter.
        if (result <= legendaryChance && legendChars.Count != 0 && legendChars != null || SaveGameSystem.getDailysConsumed() == 1 || (PlayerPrefs.GetInt("NotLegendaryCat") == 5 && PlayerPrefs.GetInt("NotLegendaryCat") != 0  && legendChars.Count != 0 && legendChars != null))
        {
            index = legendChars[UnityEngine.Random.Range(0, legendChars.Count)];
            print("TOCO LEGENDARIO");
        }
        else if (result <= legendaryChance + epicChance && epicChars.Count != 0)
        {
            index = epicChars[UnityEngine.Random.Range(0, epicChars.Count)];
        }
        else if (result > legendaryChance + epicChance && rareChars.Count != 0)
        {
            index = rareChars[UnityEngine.Random.Range(0, rareChars.Count)];
        }
        else if (!gameEnd())
        {
            // Fallback when the rolled tier has no cats: any giftable cat. If the pool is empty
            // too, index stays 0.
            index = availableCharacters[UnityEngine.Random.Range(0, availableCharacters.Length)];
        }
        // A repeat of the last stored cat is redrawn once from the whole pool, and the redraw can
        // still match.
        if (index == PlayerPrefs.GetInt("lastCat"))
        {
            index = availableCharacters[UnityEngine.Random.Range(0, availableCharacters.Length)];
        }
        // Kept across sessions in PlayerPrefs.
        PlayerPrefs.SetInt("lastCat", index);

        return index;
    }


    //Con este método se otorga el gato
    public void GetRandomGift()
    {
        // Ids 2, 3 and 4 are shifted up by 3 before awarding, so a draw of 3 awards cat 6.
        if (surprizeBox == 2 || surprizeBox == 3 || surprizeBox == 4)

        {
            surprizeBox = surprizeBox + 3;

        }

        // Redraws until the prize differs from the previous award; each redraw also overwrites
        // lastCat.
        while (surprizeBox == previousSurpriseBox)
        {
            surprizeBox = SurpriseBox();


        }

        print("You received: " + CatSelectionData.getCatData(surprizeBox).name);
        //Para identificar rapidamente los personajes, aqui podemos calsificarlos como legendarios, raros o epicos
        var catData = CatSelectionData.getCatData(surprizeBox);


        // The _new marker shows only if the cat was not owned, so this check must come before
        // BuyCharacter, which unlocks it.
        if (SaveGameSystem.hasCat(surprizeBox))
        {
            _prizeCameraHUD._new.SetActive(false);
        }
        else
        {
            _prizeCameraHUD._new.SetActive(true);
        }

        // The default bonusCash of 0 takes the Purchase(100) branch of BuyCharacter.
        BuyCharacter(surprizeBox);

        characterValue = surprizeBox;

        _prizeCameraHUD._PrizeName.text = catData.name;
        _prizeCameraHUD._PrizeCategory.text = catData.getCategory();

        // Counter that rises by one per gift until it reaches 6, where it stays until a legendary
        // award resets it to 0. Example: after the fifth gift it reads 5, so the SurpriseBox draw
        // at the end of this method forces a legendary, and the next gift lifts it to 6.
        if (PlayerPrefs.GetInt("NotLegendaryCat") != 6)
        {
            PlayerPrefs.SetInt("NotLegendaryCat", PlayerPrefs.GetInt("NotLegendaryCat") + 1);
        }
        else if (CatSelectionData.getCatData(surprizeBox).category == CatSelectionData.CatCategory.CATEGORY_LEGEND)
        {
            PlayerPrefs.SetInt("NotLegendaryCat", 0);
        }

        _prizeCameraPrefab.character.GetComponent<PlayerSkin>().setSkin(surprizeBox);

        // Removes the awarded cat from the pool so that gameEnd eventually becomes true.
        availableCharacters = availableCharacters.Where(val => val != surprizeBox).ToArray();

        AnalyticsSystem.BoughCharacter(CatSelectionData.getCatData(surprizeBox).name, SaveGameSystem.getUnlockedCats().Length);

        // Pre-draws the next prize right away, so surprizeBox already holds it for the next call.
        previousSurpriseBox = surprizeBox;
        surprizeBox = SurpriseBox();

        _veltenixSocialScript.ReportProgress(10, 1);

        // More than 11 unlocked cats also reports 100 on the same progress id 10.
        if (SaveGameSystem.getUnlockedCats().Length > 11)
        {
            _veltenixSocialScript.ReportProgress(10, 100);
        }
    }


    //Este método nos da lo de watch video antes de iniciar la compra
    public void VideoReward(bool wasWatched)
    {
        // Records the outcome in a static field; a completed video passes -20 to Purchase, the
        // same negative form BuyCatIAP uses to give coins.
        watchedVideo = wasWatched;
        if (wasWatched == true)
        {
            _HUDScript.Purchase(-20);
        }
    }

    //Alquilar un gato
    public void rentACharacter(int characterID)
    {
        // Saves the current cat in originalChar before CharSelection overwrites characterValue, so
        // stopRenting can restore it.
        BannerManager.instance.startRent();

        originalChar = characterValue;
        CharSelection(characterID);
    }

    public void stopRenting()
    {
        // If no rent has started since launch, originalChar is still 0.
        characterValue = originalChar;
        playerScript.ChangeCharSkin(originalChar);
    }
    //Este metodo lo que hace es que cuando pierde el jugador le manda a la room de el prize
    public void GoToPrizeScreen(bool isAReward)
    {
        // Swaps to the prize camera and HUD; GoBackFromPrizeScreen reverses these toggles.
        prizeCamera.SetActive(true);
        lostScreen.SetActive(false);
        playAgainBut.SetActive(false);
        mainCamera.enabled = false;
        getRewardHud.SetActive(true);
        _HUDScript.newHighScoreText.gameObject.SetActive(false);

        prizeCamera.GetComponent<PrizeCameraScript>().GoToPriceRoom(isAReward);
    }

    //Este metodo es para que cuando desde el prize room le demos la funcionalidad de poder regresar a la pantalla de lost nuevamente
    public void GoBackFromPrizeScreen()
    {
        // Mirror of GoToPrizeScreen that also hides the gift cash display, restores the score
        // texts and stops the tree music event.
        lostScreen.SetActive(true);
        prizeCamera.SetActive(false);
        getRewardHud.SetActive(false);
        mainCamera.enabled = true;
        playAgainBut.SetActive(true);
        _prizeCameraHUD._GiftCash.SetActive(false);

        _HUDScript.scoreText.enabled = true;
        _HUDScript.highScoreText.gameObject.SetActive(true);
        _HUDScript.highScoreText.enabled = true;
        Fabric.EventManager.Instance.PostEvent("stop_tree_music");
    }

    public void DesactivateNormalBanners()
    {
    }

    /// <summary>
    /// Any real-money purchase removes ads for good through setNoAds. Coins are granted only above
    /// 200: the legendary pack's per-cat calls with 150 grant none, while 201 grants 201.
    /// </summary>
    void BuyCatIAP(int bonus)
    {
        print("BuyCatIAP "+ bonus);

        HeyzapAdsManager.instance.DestroyBanner();
        HeyzapAdsManager.instance.adsEnabled = false;

        // Skips the save that setNoAds performs when the flag is already set.
        if (SaveGameSystem.getNoAds() == false)
        {
            SaveGameSystem.setNoAds(true);
        }

        if (bonus > 200)
        {
            _HUDScript.Purchase(-bonus); //Da la moneda
        }
    }


    static Action<SavedGameRequestStatus, ISavedGameMetadata> sg;

    /// <summary>
    /// Opens the named cloud save from cache or network and resolves conflicts by keeping the copy
    /// with the longest playtime; the callback receives the metadata.
    /// </summary>
    public void ReadSavedGame(string filename, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        print(savedGameClient);
        savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, callback);
    }

    public void WriteSavedGame(ISavedGameMetadata game, byte[] savedData, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {

        // Adds one minute to the stored playtime, so this commit outranks older copies under the
        // longest-playtime strategy used in ReadSavedGame.
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedPlayedTime(System.TimeSpan.FromMinutes(game.TotalTimePlayed.TotalMinutes + 1))
            .WithUpdatedDescription("Saved at: " + DateTime.Now);
        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, callback);

    }

    /// <summary>
    /// Uploads the local unlocked-cat string in three steps: read the metadata, read the binary,
    /// then commit the new bytes. The old contents are decoded only for logging.
    /// </summary>
    public void WriteUpdatedCats()
    {

        // readCallback fills this before the binary read starts, and readBinaryCallback captures
        // it for the commit.
        ISavedGameMetadata currentGame = null;


        Action<SavedGameRequestStatus, ISavedGameMetadata> writeCallback = (SavedGameRequestStatus status, ISavedGameMetadata game) =>
        {
            Debug.Log("(Lollygagger) Saved Game Write: " + status);
        };

        Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (SavedGameRequestStatus status, byte[] data) =>
        {
            Debug.Log("(Lollygagger) Saved Game Binary Read: " + status);
            if (status == SavedGameRequestStatus.Success)
            {


                string txt = string.Empty;
                // A decode failure only loses the log line; the write below still runs.
                try
                {
                    txt = System.Text.Encoding.UTF8.GetString(data);
                }
                catch (System.Exception ex)
                {
                    Debug.Log("(Lollygagger) Saved Game Write: convert exception");
                    Debug.Log(ex);
                }


                string unlocked = SaveGameSystem.getUnlockedCatsRaw();
                byte[] newData = System.Text.Encoding.UTF8.GetBytes(unlocked);

                Debug.Log("(Lollygagger) Old Cats: " + txt);
                Debug.Log("(Lollygagger) New Cats: " + unlocked);

                WriteSavedGame(currentGame, newData, writeCallback);
            }
        };

        Action<SavedGameRequestStatus, ISavedGameMetadata> readCallback = (SavedGameRequestStatus status, ISavedGameMetadata game) =>
        {
            Debug.Log("(Lollygagger) Saved Game Read: " + status);
            if (status == SavedGameRequestStatus.Success)
            {
                currentGame = game;
                GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);


            }
        };

        Debug.Log("(Lollygagger) Saved Game: Reading");
        // Starts the chain; nothing is written unless both reads succeed.
        ReadSavedGame("file_total_hits", readCallback);
    }

    /// <summary>
    /// Fills characterPack in allChars order with legendary cats whose id is at most 31, plus cat
    /// 12 whatever its category.
    /// </summary>
    void LegendaryPack(int[] allChars)
    {
        int i = 0;
        foreach (var cat in allChars)
        {
            var data = CatSelectionData.getCatData(cat);
            if (data.category == CatSelectionData.CatCategory.CATEGORY_LEGEND && cat <= 31)
            {

                characterPack[i] = cat;
                i++;
            }
            else if (cat == 12)
            {

                characterPack[i] = cat;
                i++;
            }
        }
    }

    /// <summary>
    /// One-time bundle guarded by a PlayerPrefs flag: each pack cat goes through BuyCharacter with
    /// 150, which reaches BuyCatIAP without coins, then 2000 coins are granted and the flag is set.
    /// </summary>
    public void BuyLegendaryPack()
    {
        int alreadyExchanged = PlayerPrefs.GetInt("legendaryPackExchanged", 0);
        if (alreadyExchanged == 1)
        {
            return;
        }
        foreach (var cat in characterPack)
        {
            BuyCharacter(cat, 150);
        }
        BuyCatIAP(2000);
        PlayerPrefs.SetInt("legendaryPackExchanged", 1);


    }
    /// <summary>
    /// Maps store pack ids to coin amounts, and unknown ids do nothing; coinpack1 uses 201 to clear
    /// the coin threshold of 200 in BuyCatIAP.
    /// </summary>
    public void BuyCoinPack(string packId)
    {
        if (packId == "coinpack1")
        {
            BuyCatIAP(201);
        }
        else if (packId == "coinpack2")
        {
            BuyCatIAP(1000);
        }
        else if (packId == "coinpack3")
        {
            BuyCatIAP(2500);
        }
    }
}
