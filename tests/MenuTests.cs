/*
 * Drives the start menu scene through the SceneTest helpers. Each test loads the scene, advances
 * frames and time with Host, then asserts on DataManager, HudScript, SaveGameSystem and banner
 * state. Static switches such as DataManager.FRENCH_PREMIUM_BUILD, BannerManager.renting and
 * BannerManager.showShareAPic are assigned before Load, Restart or a new BannerManager, so the
 * point where each is set decides what the code under test sees. Restart and Die chain a reload
 * and a death so the lost screen can be reached several times in one test. Banners builds a fresh
 * manager, so each showBanner result is checked apart from the scene's own manager.
 */
using System.Linq;
using CarrierBilling;
using Fabric;
using Heyzap;
using Soomla.Store;
using UnityEngine;
using Xunit;
using B = BannerManager.Type;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Read through DataManager.instance on every access, so after RestartGame installs a new
    /// DataManager this returns the new scene's start script rather than the old one.
    /// </summary>
    static StartGameUIScript Menu { get { return DataManager.instance._startScript; } }

    [Fact]
    public void SceneStart()
    {
        // Buying char005 before Load lets the test time its delayed effect: hasCat(5) is still
        // false 0.9 s after Load and true by 1.1 s.
        StoreInfo.GetPurchasableItemWithProductId("char005").Give(1);
        Load();
        Assert.True(PlayerScript.gamePaused);
        Assert.Contains("background", EventManager.Instance.posted);
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 22, 29 }, Data.availableCharacters);
        Assert.Contains(Data.surprizeBox, Data.availableCharacters);
        Assert.False(Data.catSelectionPrefab.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("setNotif"));
        Assert.True(SaveGameSystem.hasCat(48));
        Assert.True(HeyzapAdsManager.instance.adsEnabled);
        Assert.False(Menu.rateUsButton.activeSelf || Menu.promoBut.activeSelf || Menu.crossPromoAd.activeSelf);
        Assert.Equal("0", HudScript.checkpointText.text);
        // The Host.Run steps walk a timeline counted from Load: cat 5 arrives between 0.9 and 1.1
        // s, the load screen crossfade target is 1 at 1.45 s and 0 at 1.55 s, the load screen is
        // off by 2.55 s, and the paw is still hidden at 4.55 s but shown at 4.85 s.
        Host.Run(0.9f);
        Assert.False(SaveGameSystem.hasCat(5));
        Host.Run(0.2f);
        Assert.True(SaveGameSystem.hasCat(5));
        Host.Run(0.35f);
        Assert.Equal(1, HudScript.loadScreen.GetComponent<UnityEngine.UI.RawImage>().crossFadeTarget);
        Host.Run(0.1f);
        Assert.Equal(0, HudScript.loadScreen.GetComponent<UnityEngine.UI.RawImage>().crossFadeTarget);
        Host.Run(1);
        Assert.False(HudScript.loadScreen.activeSelf);
        Assert.True(Data.mainCamera.enabled);
        Host.Run(2);
        Assert.False(HudScript.paw.activeSelf);
        Host.Run(0.3f);
        Assert.True(HudScript.paw.activeSelf);

        // Two consumed dailies and three plays are written before the restart so the next launch
        // reads them; with them the rate-us button shows while the promo button and cross promo ad
        // stay hidden.
        SaveGameSystem.setDailysConsumed(2);
        SaveGameSystem.setTimesPlayed(3);
        // Keeps the old DataManager so the loop below can spin frames until the reload has put a
        // new instance in place; asserting earlier would read the old scene.
        DataManager first = Data;
        HudScript.RestartGame();
        Assert.False(Data.mainCamera.enabled);
        while (Data == first) Host.Frame();
        // Set on the new instance before its next frame, which is why the coin text then reads
        // 9999 rather than the saved balance.
        Data.giveTestMoney = true;
        Host.Frame();
        Assert.True(Menu.rateUsButton.activeSelf);
        Assert.True(Menu.crossPromoAd.activeSelf == false && Menu.promoBut.activeSelf == false);
        Assert.Equal("9999", HudScript.checkpointText.text);
        // On this second launch the load screen is active at 0.2 s and its crossfade target is
        // already 0 at 0.3 s.
        Host.Run(0.2f);
        Assert.True(HudScript.loadScreen.activeSelf);
        Host.Run(0.1f);
        Assert.Equal(0, HudScript.loadScreen.GetComponent<UnityEngine.UI.RawImage>().crossFadeTarget);
    }

    [Fact]
    public void SceneStartRules()
    {
        // Set before Load because the scene's start reads it: with the flag the setNotif default
        // becomes 0, which the fallback of 5 in GetInt makes visible, and the wallet starts at
        // 2000 coins.
        DataManager.FRENCH_PREMIUM_BUILD = true;
        Load();
        Assert.Equal(0, PlayerPrefs.GetInt("setNotif", 5));
        Assert.Equal(2000, SaveGameSystem.getCoins());
        // RateBanner, three plays and no-ads are all written before Restart so the reloaded menu
        // sees them: ads are off, promo button and cross promo ad show, and with RateBanner
        // already 1 the rate-us button stays hidden.
        PlayerPrefs.SetInt("RateBanner", 1);
        SaveGameSystem.setTimesPlayed(3);
        SaveGameSystem.setNoAds(true);

        // Cleared before Restart so the reloaded scene runs without the premium flag.
        DataManager.FRENCH_PREMIUM_BUILD = false;
        Restart();
        Assert.False(HeyzapAdsManager.instance.adsEnabled);
        Assert.True(Menu.promoBut.activeSelf && Menu.crossPromoAd.activeSelf);
        Assert.False(Menu.rateUsButton.activeSelf);

        // Without the ads manager the start still restores purchases, which colours the locked cats.
        Application.LoadLevel("main");
        // Cleared right after LoadLevel and before any frame of the new level runs, so the new
        // scene's start code finds no ads manager at all.
        HeyzapAdsManager.instance = null;
        Host.Run(1.1f);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), CatSelectionData.getCatData(6).GetComponent<UnityEngine.UI.Button>().colors.normalColor);
    }

    [Fact]
    public void StartARun()
    {
        Load();
        // Three StartGame calls probe the gate: at 0.6 s, and at 0.8 s with the hidden logo shown,
        // the game stays paused; only at 1.35 s with the paw active does the run begin.
        Host.Run(0.6f);
        Menu.StartGame();
        Assert.True(PlayerScript.gamePaused);
        Host.Run(0.2f);
        Menu.hiddenLogo.gameObject.SetActive(true);
        Menu.StartGame();
        Assert.True(PlayerScript.gamePaused);
        Host.Run(0.55f);
        HudScript.paw.SetActive(true);
        Menu.StartGame();
        Assert.False(PlayerScript.gamePaused);
        Assert.True(Data.playerScript.isPlaying);
        Assert.False(Menu.gameObject.activeSelf || HudScript.paw.activeSelf);
        // The start event has to be the last one posted, so starting the run posts nothing after
        // it.
        Assert.Equal("start", EventManager.Instance.posted.Last());
        Assert.Null(GameObject.Find("SpawnParticle"));
    }

    [Fact]
    public void SurpriseGiftAndPrizeRoom()
    {
        Load();
        SaveGameSystem.setCoins(300);
        // With 300 coins and the box forced to 3, GoToPrizeScreen(true) takes 100 coins, leaving
        // 200, unlocks and selects cat 6, labels it Sphynx and EPIC with the new marker, and
        // removes 6 from availableCharacters.
        Data.surprizeBox = 3;
        Data.GoToPrizeScreen(true);
        Assert.True(Data._prizeCameraPrefab.gameObject.activeSelf && Data.getRewardHud.activeSelf);
        Assert.False(Data.lostScreen.activeSelf || Data.mainCamera.enabled);
        Assert.Equal(200, SaveGameSystem.getCoins());
        Assert.True(SaveGameSystem.hasCat(6));
        Assert.Equal(6, DataManager.characterValue);
        Assert.True(Data._prizeCameraHUD._new.activeSelf);
        Assert.Equal("Sphynx", Data._prizeCameraHUD._PrizeName.text);
        Assert.Equal("EPIC", Data._prizeCameraHUD._PrizeCategory.text);
        Assert.Equal(6, Data._prizeCameraPrefab.character.GetComponent<PlayerSkin>().currentSkin);
        Assert.DoesNotContain(6, Data.availableCharacters);
        Data.GoBackFromPrizeScreen();
        Assert.True(Data.lostScreen.activeSelf && Data.mainCamera.enabled);
        Assert.False(Data._prizeCameraPrefab.gameObject.activeSelf);
        // With false the prize camera shows the current characterValue, so its skin follows the 1
        // set here.
        DataManager.characterValue = 1;
        Data.GoToPrizeScreen(false);
        Assert.Equal(1, Data._prizeCameraPrefab.character.GetComponent<PlayerSkin>().currentSkin);

        // Cat 6 is owned by now, so a box of 6 must yield a different prize and the name changes
        // from Sphynx.
        Data.surprizeBox = 6;
        Data.GetRandomGift();
        Assert.NotEqual("Sphynx", Data._prizeCameraHUD._PrizeName.text);

        // Cat 9 is unlocked first, so when it comes out of the box it is selected but the new
        // marker stays hidden.
        SaveGameSystem.unlockCat(9);
        Data.surprizeBox = 9;
        Data.GetRandomGift();
        Assert.False(Data._prizeCameraHUD._new.activeSelf);
        Assert.Equal(9, DataManager.characterValue);

        // With NotLegendaryCat at 4 the drawn box lands in the legendary category; after setting
        // it to 6, the next draw resets it to 0.
        PlayerPrefs.SetInt("NotLegendaryCat", 4);
        PlayerPrefs.SetInt("lastCat", -1);
        Data.surprizeBox = 5;
        Data.GetRandomGift();
        Assert.Equal(CatSelectionData.CatCategory.CATEGORY_LEGEND, CatSelectionData.getCatData(Data.surprizeBox).category);
        PlayerPrefs.SetInt("NotLegendaryCat", 6);
        Data.GetRandomGift();
        Assert.Equal(0, PlayerPrefs.GetInt("NotLegendaryCat"));

        int coins = SaveGameSystem.getCoins();
        // A successful video reward adds exactly 20 coins: coins before plus 20.
        Data.VideoReward(true);
        Assert.Equal(coins + 20, SaveGameSystem.getCoins());
        // Sampled 20 times in this state, getRandomCharacter must only ever return 0 or 1.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Contains(Data.getRandomCharacter(), new[] { 0, 1 }));
        // Any giftable cat may come out, the last one too.
        Assert.Contains(8, Enumerable.Range(0, 20).Select(i => Data.CheckCharacters(new[] { 7, 8 })));
    }

    /// <summary>
    /// RestartGame reloads the scene; 1.1 s plus one more frame is enough for the new DataManager
    /// to be in place, as the Restart test in SaveAndHudTests checks with NotSame.
    /// </summary>
    static void Restart()
    {
        HudScript.RestartGame();
        Host.Run(1.1f);
        Host.Frame();
    }

    /// <summary>
    /// Needs a running game from Play; StartDeath is then called directly instead of crashing into
    /// an obstacle.
    /// </summary>
    static void Die()
    {
        Play();
        Data.playerScript.StartDeath();
    }

    /// <summary>
    /// Looks the banner up by child name under the lost screen; Transform.Find returns null for an
    /// unknown name, so a misspelt banner throws instead of reading false.
    /// </summary>
    static bool Shown(string banner) { return Data.lostScreen.transform.Find(banner).gameObject.activeSelf; }

    [Fact]
    public void BannersOnTheLostScreen()
    {
        Load();
        // After the first death only DailyReward shows, and the lost screen buttons appear between
        // 0.4 and 0.6 s later.
        Die();
        Assert.True(Shown("DailyReward"));
        Assert.False(Shown("Until Reward") || Shown("BuyBanner"));
        Host.Run(0.4f);
        Assert.False(HudScript.lostScreenButtons.activeSelf);
        Host.Run(0.2f);
        Assert.True(HudScript.lostScreenButtons.activeSelf);

        // With 88 coins, after two more deaths Until Reward reads 100 − 88 = 12, and 0.1 s later
        // one interstitial has been shown.
        SaveGameSystem.setCoins(88);
        Restart();
        Die();
        Restart();
        Die();
        Assert.Equal("12", Data.lostScreen.transform.Find("Until Reward/Text").GetComponent<UnityEngine.UI.Text>().text);
        Host.Run(0.1f);
        Assert.Equal(1, HZInterstitialAd.shown);
    }

    [Fact]
    public void RentACat()
    {
        Load();
        // Renting cat 6 lasts three restarts: each run wears skin 6 and each death shows BuyBanner
        // with BuyNow, BuyNow and then LastChanceToBuy; after the third restart the skin falls
        // back to 1.
        Data.rentACharacter(6);
        foreach (string banner in new[] { "BuyNow", "BuyNow", "LastChanceToBuy" })
        {
            Host.Run(1.1f);
            Host.Frame();
            Assert.Equal(6, Data.playerScript.GetComponentInChildren<PlayerSkin>().currentSkin);
            Die();
            Assert.True(Shown("BuyBanner") && Shown(banner));
            HudScript.RestartGame();
        }
        // After the rent cycle bannerTime is 3, against 1 for the single daily banner case in
        // AfterDeathBanners.
        Assert.Equal(3f, BannerManager.instance.bannerTime());
        Host.Run(1.1f);
        Host.Frame();
        Assert.Equal(1, Data.playerScript.GetComponentInChildren<PlayerSkin>().currentSkin);
    }

    static BannerManager Banners()
    {
        BannerManager banners = new GameObject("Banners").AddComponent<BannerManager>();
        // An empty debugBanners leaves showBanner to its normal rules; AfterDeathBannerRules fills
        // it to force an outcome.
        banners.debugBanners = new B[0];
        return banners;
    }

    [Fact]
    public void AfterDeathBanners()
    {
        Load();
        SaveGameSystem.setCoins(88);
        BannerManager banners = Banners();
        // showBanner returns an index, 0 and 1 here, or -1 when the banner is refused; DailyReward
        // gets 0, UntilReward 1, and ShareAPic is refused without its flag.
        Assert.Equal(0, banners.showBanner(B.DailyReward));
        Assert.Equal(1, banners.showBanner(B.UntilReward));
        Assert.Equal(-1, banners.showBanner(B.ShareAPic));
        Assert.Equal(1f, banners.bannerTime());
        // 87 coins is one short of what Until Reward needs, while 88 is enough.
        SaveGameSystem.setCoins(87);
        Assert.Equal(-1, Banners().showBanner(B.UntilReward));

        // ShareAPic needs the flag and a score of at least 5: 5 gives 0 and 4 gives -1.
        BannerManager.showShareAPic = true;
        PlayerScript.posScore = 5;
        Assert.Equal(0, Banners().showBanner(B.ShareAPic));
        BannerManager.showShareAPic = true;
        PlayerScript.posScore = 4;
        Assert.Equal(-1, Banners().showBanner(B.ShareAPic));

        // Two consumed dailies bring Until Reward back even at 87 coins.
        SaveGameSystem.setDailysConsumed(2);
        Assert.Equal(1, Banners().showBanner(B.UntilReward));
        SaveGameSystem.setDailysConsumed(3);
        SaveGameSystem.setNoMoreRent(true);
        SaveGameSystem.setCoins(0);
        BannerManager.playsThisSession = 1;
        // With these settings DailyReward shows in all ten draws; once the next daily is 20
        // minutes away at least one of ten draws refuses it.
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(0, Banners().showBanner(B.DailyReward)));
        SaveGameSystem.setNextDaily(System.DateTime.Now.AddMinutes(20));
        Assert.Contains(-1, Enumerable.Range(0, 10).Select(i => Banners().showBanner(B.DailyReward)));
    }

    [Fact]
    public void AfterDeathBannerRules()
    {
        Load();
        SaveGameSystem.setCoins(100);
        // While renting only BuyBanner shows, at index 0 with a bannerTime of 1, and the premium
        // flag refuses it as well.
        BannerManager.renting = true;
        BannerManager rent = Banners();
        Assert.Equal(-1, rent.showBanner(B.DailyReward));
        Assert.Equal(-1, rent.showBanner(B.UntilReward));
        Assert.Equal(0, rent.showBanner(B.BuyBanner));
        Assert.Equal(1, rent.bannerTime());
        DataManager.FRENCH_PREMIUM_BUILD = true;
        Assert.Equal(-1, Banners().showBanner(B.BuyBanner));
        // Both switches are reset so the managers built below follow the default rules.
        DataManager.FRENCH_PREMIUM_BUILD = false;
        BannerManager.renting = false;

        BannerManager debug = Banners();
        // The forced list puts MarketBanner at index 1 and leaves playsThisSession at 6.
        debug.debugBanners = new[] { B.MarketBanner, B.RateUs };
        Assert.Equal(1, debug.showBanner(B.MarketBanner));
        Assert.Equal(6, BannerManager.playsThisSession);

        // With cats 2 to 6 owned, every rent candidate must be a cat not yet unlocked.
        foreach (int cat in new[] { 2, 3, 4, 5, 6 }) SaveGameSystem.unlockCat(cat);
        BannerManager chars = Banners();
        chars.showBanner(B.RentCharacter);
        Assert.All(chars.getRentChars(), c => Assert.DoesNotContain(c, SaveGameSystem.getUnlockedCats()));

        // No interstitial while ads are disabled; once enabled again, a DailyReward banner leads
        // to one interstitial 0.1 s later.
        HeyzapAdsManager.instance.adsEnabled = false;
        Host.Run(0.1f);
        Assert.Equal(0, HZInterstitialAd.shown);
        HeyzapAdsManager.instance.adsEnabled = true;
        Banners().showBanner(B.DailyReward);
        Host.Run(0.1f);
        Assert.Equal(1, HZInterstitialAd.shown);
    }

    [Fact]
    public void TryAndBuy()
    {
        // Both flags are set before Load: the try-and-buy button shows and the shop button is
        // hidden.
        DataManager.FRENCH_PREMIUM_BUILD = DataManager.FRENCH_PREMIUM_TRYNBUY = true;
        Load();
        Assert.True(Menu.tryNBuyButton.activeSelf);
        Assert.False(Menu.tryNBuyButtonSMS.activeSelf);
        Assert.False(Find("HUD/CheckpointHolder/Checkpoints/ShopButton").activeSelf);
        Assert.True(TryNBuy.instance.canPlay());
        // canPlay turns false once RealTimesPlayed reaches 3.
        PlayerPrefs.SetInt("RealTimesPlayed", 3);
        Assert.False(TryNBuy.instance.canPlay());
        Host.Run(1);
        // Past the limit StartGame stays paused; the SMS click plus buyLegendary leave three
        // billing requests, none answered, so cat 7 is still locked.
        Menu.StartGame();
        Assert.True(PlayerScript.gamePaused);
        Menu.onTryNBuySMSClick();
        TryNBuy.instance.buyLegendary();
        Assert.Equal(3, BillingClient.requests.Count);
        Host.Frame();
        Assert.True(Menu.tryNBuyButtonSMS.activeSelf);
        Assert.False(SaveGameSystem.hasCat(7));

        // While try-and-buy is active, asking for the coins promo opens the legendary popup
        // instead, without its ribbon or remove-ads button.
        PromoPopups promos = Host.Roots().Single(r => r.name == "PromoPopups").GetComponent<PromoPopups>();
        promos.showCoinsPromo();
        Assert.True(promos.legendaryPromo.gameObject.activeSelf);
        Assert.False(promos.coinsPromo.gameObject.activeSelf);
        Assert.False(promos.transform.Find("Popups/CatsBanner/Image/Ribbon").gameObject.activeSelf);
        Assert.False(promos.transform.Find("Popups/CatsBanner/Image/Bottom Button/Remove Ads").gameObject.activeSelf);

        // Answering the first request with success ends the limit: after the reload the
        // try-and-buy button is gone, the shop button is back and canPlay is true.
        BillingClient.requests[0].callback(true);
        Host.Run(1.1f);
        Host.Frame();
        Assert.False(Menu.tryNBuyButton.activeSelf);
        Assert.True(Find("HUD/CheckpointHolder/Checkpoints/ShopButton").activeSelf);
        Assert.True(TryNBuy.instance.canPlay());
    }

    [Fact]
    public void TryAndBuyHoldsAcrossLaunches()
    {
        DataManager.FRENCH_PREMIUM_BUILD = DataManager.FRENCH_PREMIUM_TRYNBUY = true;
        Load();
        // Three plays in the first process raise no billing request.
        for (int play = 0; play < 3; play++)
        {
            Die();
            Restart();
        }
        Assert.Empty(BillingClient.requests);
        // The flags are set again after NewProcess and before Load; the earlier plays carry over,
        // so the first Play here stays paused and sends one billing request.
        NewProcess();
        DataManager.FRENCH_PREMIUM_BUILD = DataManager.FRENCH_PREMIUM_TRYNBUY = true;
        Load();
        Play();
        Assert.True(PlayerScript.gamePaused);
        Assert.Single(BillingClient.requests);
        Host.Frame();
        Restart();
        Assert.True(Menu.tryNBuyButtonSMS.activeSelf);
    }
}
