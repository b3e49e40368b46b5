/*
 * Runs the in-game HUD and the end-of-run flow on top of SaveGameSystem: coin total, live score,
 * run and highscore recording, and scene restart. Start resets the static platform counter and
 * caches the saved highscore, which Update and HighScoreFunc compare against. It wipes all saves
 * when the stored game version differs, and in the premium build it hides the leaderboard, share,
 * options and shop buttons. Coin changes made here go through SaveGameSystem and are followed by
 * UpdateHUD, so the counter text matches the saved value.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Fabric;

public class HUDScript : MonoBehaviour
{
    public Text checkpointText;
    public Text scoreText;
    public Text highScoreText;

    public Text newHighScoreText;
    public Text highScoreCongrat;

    public GameObject loadScreen;
    public GameObject lostScreenButtons;
    public GameObject AdsManager;

    public GameObject paw;

    public GameObject highscorePopUp;

    public GameObject loadingPurchaseScreen;

    int highscore;
    public static int platformsGenerated = 0;
    void Start()
    {
        scoreText.text = string.Empty;
        // When the DataManager flag is set, the saved coin total is overwritten with 9999 before
        // it is first shown.
        if(DataManager.instance.giveTestMoney)
        {
            SaveGameSystem.setCoins(9999);
        }
        checkpointText.text = string.Empty + SaveGameSystem.getCoins();
        platformsGenerated = 0;

        // The load screen starts visible; its LoadingScreenScript fades it out and deactivates it
        // on its own.
        loadScreen.SetActive(true);
        highscore = SaveGameSystem.getHighscore();


        // Runs after highscore is cached; on a version mismatch, DeleteAll clears the saves and
        // reloads the scene.
        CheckSavedVersion(SaveGameSystem.getGameVer());

        if(DataManager.FRENCH_PREMIUM_BUILD)
        {
            // Each button is hidden by disabling its Button and Image and deactivating its
            // children; the button object itself stays active.
            Transform leaderboardButon = transform.Find("LostScreen").Find("LostScreenButons").Find("Leaderboard");
            leaderboardButon.GetComponent<Button>().enabled = false;
            leaderboardButon.GetComponent<Image>().enabled = false;
            for (int i = 0; i < leaderboardButon.childCount; i++)
                leaderboardButon.GetChild(i).gameObject.SetActive(false);

            Transform shareButon = transform.Find("LostScreen").Find("LostScreenButons").Find("Share");
            shareButon.GetComponent<Button>().enabled = false;
            shareButon.GetComponent<Image>().enabled = false;
            for (int i = 0; i < shareButon.childCount; i++)
                shareButon.GetChild(i).gameObject.SetActive(false);

            Transform optionsButon = transform.Find("LostScreen").Find("LostScreenButons").Find("Options");
            optionsButon.GetComponent<Button>().enabled = false;
            optionsButon.GetComponent<Image>().enabled = false;
            for (int i = 0; i < optionsButon.childCount; i++)
                optionsButon.GetChild(i).gameObject.SetActive(false);

            // The mute button gets the opposite treatment: the object, its Button, Image and
            // children are all switched on.
            Transform muteButon = transform.Find("LostScreen").Find("LostScreenButons").Find("Mute");
            muteButon.gameObject.SetActive(true);
            muteButon.GetComponent<Button>().enabled = true;
            muteButon.GetComponent<Image>().enabled = true;
            for (int i = 0; i < muteButon.childCount; i++)
                muteButon.GetChild(i).gameObject.SetActive(true);

            Transform shareRewardButon = transform.Find("Get Reward").Find("Character Claimed").Find("Share");
            shareRewardButon.GetComponent<Button>().enabled = false;
            shareRewardButon.GetComponent<Image>().enabled = false;
            for (int i = 0; i < shareRewardButon.childCount; i++)
                shareRewardButon.GetChild(i).gameObject.SetActive(false);

            transform.Find("CheckpointHolder").Find("Checkpoints").Find("Image Shop").gameObject.SetActive(false);
            transform.Find("CheckpointHolder").Find("Checkpoints").Find("ShopButton").gameObject.SetActive(false);

            // The shop entries come back only in the try-and-buy variant, once "TryNBuyUnlocked"
            // is saved as 1 and "legendaryPackExchanged" is still 0.
            if (DataManager.FRENCH_PREMIUM_TRYNBUY && PlayerPrefs.GetInt("TryNBuyUnlocked", 0) == 1 && PlayerPrefs.GetInt("legendaryPackExchanged",0) == 0)
            {
                transform.Find("CheckpointHolder").Find("Checkpoints").Find("Image Shop").gameObject.SetActive(true);
                transform.Find("CheckpointHolder").Find("Checkpoints").Find("ShopButton").gameObject.SetActive(true);
            }
        }
    }

    public void AddScore()
    {
        // The character whose skin name matches this literal earns 2 coins per call instead of 1.
        if (CatSelectionData.getCatData(DataManager.characterValue).skinName == "Monopoly")
        {
            SaveGameSystem.setCoins(SaveGameSystem.getCoins() + 2);
        }
        else
        {
            SaveGameSystem.setCoins(SaveGameSystem.getCoins() + 1);
        }
        UpdateHUD();
    }

    public void Purchase(int price)
    {
        SaveGameSystem.setCoins(SaveGameSystem.getCoins() - price);
        UpdateHUD();
        if(!DataManager.instance.gameEnd())//to hide it after reward clicked 
            transform.Find("LostScreen").Find("Until Reward").GetComponent<AnimScript>().CallUntilReward();
    }

    public void RestartGame()
    {
        // Static counters and timeScale survive a scene load, so they are reset here. The scene
        // loads 1 s later in RestartGameAfterFade, after the 0.8 s fade started below has had time
        // to finish.
        AnimScript.buttonsShowed = 0;
        Time.timeScale = 1;
        Invoke("RestartGameAfterFade", 1f);
        loadScreen.SetActive(true);
        loadScreen.GetComponent<LoadingScreenScript>().fadeGameOut();
        Destroy(GameObject.Find("GoBack"));
        
    }

    void RestartGameAfterFade()
    {
        Destroy(GameObject.Find("Audio"));
        Application.LoadLevel("main");
    }

    public void UpdateHUD()
    {
        checkpointText.text = string.Empty + SaveGameSystem.getCoins();
    }

    public void DeleteAll()
    {
        // Both PlayerPrefs and the save game are cleared, then the scene restarts so every script
        // reads fresh defaults.
        PlayerPrefs.DeleteAll();
        SaveGameSystem.DeleteSaveGame();
        UpdateHUD();
        RestartGame();
    }

    void Update()
    {
        // While paused the score text freezes, but the record check below still runs every frame.
        int score = PlayerScript.posScore;
        if (!PlayerScript.gamePaused)
        {
            scoreText.text = string.Empty + score;
        }

        // Skipped while highscore is 0, so a first run never shows the record banner; the event is
        // posted once, when the record banner first shows.
        if (score > highscore && highscore != 0 && !newHighScoreText.gameObject.activeSelf)
        {
            newHighScoreText.gameObject.SetActive(true);
            EventManager.Instance.PostEvent("highscore");
            
        }
    }

    /// <summary>
    /// Takes the final score of a run. TimesPlayed counts only once the tutorial is completed,
    /// while RealTimesPlayed counts every call. The lost-screen buttons appear after the banner's
    /// time, and the running total score is saved and reported under id 1. Example: cached
    /// highscore 120 and score 150 shows the popup, stores and reports 150 under id 0, and hides
    /// the plain highscore line; score 100 instead shows the line with 120.
    /// </summary>
    public void HighScoreFunc(int score)
    {
        if(DataManager.instance.tutorialCompleted)
        {
            SaveGameSystem.setTimesPlayed(SaveGameSystem.getTimesPlayed() + 1);
        }
        PlayerPrefs.SetInt("RealTimesPlayed", PlayerPrefs.GetInt("RealTimesPlayed", 0) + 1);
        Invoke("activateLostScreenButtons",BannerManager.instance.bannerTime());
        SaveGameSystem.setTotalScore(SaveGameSystem.getTotalScore() + score);
        DataManager.instance._veltenixSocialScript.ReportScore(1, SaveGameSystem.getTotalScore());
        if (score > highscore)
        {
            // A first record, when the previous highscore is 0, skips the popup, matching the rule
            // in Update.
            if(highscore > 0)
            {
                highscorePopUp.SetActive(true);
            }
            highscore = score;
            DataManager.instance._veltenixSocialScript.ReportScore(0, score);
            SaveGameSystem.setHighscore(score);
            //Analytics
            AnalyticsSystem.NewHighscore(highscore);
            EventManager.Instance.PostEvent("highscore");
            highScoreCongrat.gameObject.GetComponent<Animator>().Play("NewHighscroreAnim");

            highScoreText.gameObject.SetActive(false);
        }
        else
        {
            highScoreText.gameObject.SetActive(true);
        }
        // The label is set in both branches, so it holds the current record even while hidden.
        highScoreText.text = LanguageManager.Instance.GetTextValue("Hud.HighScore") + " " + highscore;
    }

    void activateLostScreenButtons()
    {
        lostScreenButtons.SetActive(true);
    }

    public void activatePaw()
    {
        // The paw appears only while paused with a living player, and only when neither the
        // character selection nor the cats banner is on screen.
        if (PlayerScript.gamePaused && DataManager.instance.playerScript.isAlive && !DataManager.instance.catSelectionPrefab.activeInHierarchy && !DataManager.instance._startScript.catsBanner.activeInHierarchy)
        {
            paw.SetActive(true);
        }
    }

    void CheckSavedVersion(float gameVersion)
    {
        // A new SavedData carries the default gameVer of the running build, so any other stored
        // value means the save came from another build.
        SavedData data = new SavedData();

        if(data.gameVer != gameVersion)
        {
            DeleteAll();
        }
    }

}
