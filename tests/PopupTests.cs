/*
 * Covers the lost screen's option buttons, the promo popups and coin packs, the reminder popup,
 * localized texts and a set of small UI handlers. Each test loads the scene, then drives buttons
 * and key presses through Host and checks sprite names, PlayerPrefs keys, opened URLs, console
 * output and the lists that Host, AndroidNativePopups and NotificationCenter record. Option,
 * Promos and Label look objects up by path or root name on every call, so a changed scene layout
 * makes them throw.
 */
using System;
using System.Linq;
using LocalNotifications;
using SmartLocalization;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : SceneTest
{
    /// <summary>
    /// The enum value's ToString gives the child name under OptionsMenu, so a renamed enum member
    /// no longer finds its button.
    /// </summary>
    static ClickedOpt Option(ClickedOpt.Options o) { return DataManager.instance.lostScreen.transform.Find("OptionsMenu/" + o).GetComponent<ClickedOpt>(); }
    /// <summary>
    /// Single throws if no root, or more than one, is named PromoPopups.
    /// </summary>
    static PromoPopups Promos { get { return Host.Roots().Single(r => r.name == "PromoPopups").GetComponent<PromoPopups>(); } }
    static Text Label(Component root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

    [Fact]
    public void Options()
    {
        // mute 0 written before Load makes the mute button start with the off sprite.
        PlayerPrefs.SetInt("mute", 0);
        Load();
        Data.lostScreen.SetActive(true);
        Host.Frame();
        Assert.Equal("off", Option(ClickedOpt.Options.Mute).imagenDelBoton.sprite.name);
        ClickedOpt notifications = Option(ClickedOpt.Options.Notifications);
        Assert.Equal("on", notifications.imagenDelBoton.sprite.name);
        // Each press toggles setNotif and the sprite; the first press from on writes 0 and shows
        // off.
        notifications.PressedButton();
        Assert.Equal(0, PlayerPrefs.GetInt("setNotif"));
        Assert.Equal("off", notifications.imagenDelBoton.sprite.name);
        notifications.PressedButton();
        Assert.Equal("on", notifications.imagenDelBoton.sprite.name);

        // The restore purchases loading screen shows at once and is hidden again by the next
        // frame.
        Option(ClickedOpt.Options.RestorePurchases).PressedButton();
        Assert.True(HudScript.loadingPurchaseScreen.activeSelf);
        Host.Frame();
        Assert.False(HudScript.loadingPurchaseScreen.activeSelf);
        Option(ClickedOpt.Options.Facebook).PressedButton();
        Option(ClickedOpt.Options.Twitter).PressedButton();
        Assert.Equal(new[] { "https://example.com/facebook", "https://example.com/twitter" }, Host.openedUrls);
        Option(ClickedOpt.Options.Achievments).PressedButton();
        Assert.Contains("achievements UI", console.ToString());
    }

    [Fact]
    public void PromoPopupsAndCoinPacks()
    {
        Load();
        PromoPopups promos = Promos;
        Assert.False(promos.gameObject.activeSelf);
        promos.showCoinsPromo();
        Assert.True(promos.clickBlocker.activeSelf && promos.coinsPromo.gameObject.activeSelf);
        // backToExit stays false while the promo is open.
        Assert.False(promos.legendaryPromo.gameObject.activeSelf || Data.backToExit);
        CoinsPopup coins = promos.coinsPromo;
        Assert.Equal(new[] { "200 COINS", "600 COINS", "1800 COINS", "+150 BONUS", "+1000 BONUS" },
            new[] { "Pack1 Labels/Desc", "Pack2 Labels/Desc", "Pack3 Labels/Desc", "Pack2 Labels/Discount", "Pack3 Labels/Discount" }.Select(p => Label(coins, "Image/" + p).text));
        Assert.Equal(new[] { "$2.99", "$4.99", "$6.99", "$9.99" }, new[] { coins.pack1Price, coins.pack2Price, coins.pack3Price, coins.legendaryPrice }.Select(t => t.text));
        // Escape closes the promo and its click blocker without raising a native quit popup.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(promos.gameObject.activeSelf || promos.clickBlocker.activeSelf);
        Assert.Empty(AndroidNativePopups.shown);

        // Offline, showing the promo leaves the price text as it was, and buying coin pack 2 logs
        // the store purchase without adding any coins.
        Host.internetReachability = NetworkReachability.NotReachable;
        coins.pack1Price.text = "old";
        promos.showCoinsPromo();
        Assert.Equal("old", coins.pack1Price.text);
        Host.Run(2);
        coins.BuyCoinPack2();
        Host.Frame();
        Assert.Contains("Store: buy coinpack2", console.ToString());
        Assert.Equal(0, SaveGameSystem.getCoins());
        // More info swaps the coins popup for the legendary one.
        coins.LegendaryMoreInfo();
        Assert.True(promos.legendaryPromo.gameObject.activeSelf);
        Assert.False(coins.gameObject.activeSelf);
        Assert.Equal("$19.99", promos.legendaryPromo.doublePrice.text);
        promos.legendaryPromo.packBuy();
        Assert.Contains("Store: buy charpack", console.ToString());
        promos.legendaryPromo.close();
        Assert.False(promos.gameObject.activeSelf);

        promos.showCoinsPromo();
        // flip only plays the PromoFlip animation; the popups swap when onMidFlip is called.
        promos.flip();
        Assert.Equal("PromoFlip", promos.flipper.GetComponent<Animator>().played.Last());
        promos.flipper.onMidFlip();
        Assert.True(promos.legendaryPromo.gameObject.activeSelf);
        Assert.False(promos.coinsPromo.gameObject.activeSelf);
    }

    [Fact]
    public void ReminderPopup()
    {
        Load();
        GameObject popup = HudScript.transform.Find("ReminderPopup").gameObject;
        Button back = popup.GetComponent<ReminderPopupScript>().goBackButton.GetComponent<Button>();
        popup.SetActive(true);
        // The back button stays disabled until Remind is called.
        Assert.False(back.interactable);
        // Remind(false) writes setNotif 0 and schedules nothing; the fallback of 5 in GetInt shows
        // the key was really written.
        popup.GetComponent<ReminderPopupScript>().Remind(false);
        Assert.Equal(0, PlayerPrefs.GetInt("setNotif", 5));
        Assert.Empty(NotificationCenter.scheduled);
        Assert.True(back.interactable);

        // Remind(true) schedules one notification about six minutes ahead and plays the exit
        // animation; the popup is still alive at 1.9 s and destroyed by 2.1 s.
        popup.GetComponent<ReminderPopupScript>().Remind(true);
        Assert.Equal(1, PlayerPrefs.GetInt("setNotif"));
        Assert.InRange((NotificationCenter.scheduled.Single().date - DateTime.Now).TotalMinutes, 5.9, 6);
        Assert.Equal("ReminderPopupExit", popup.GetComponent<Animator>().played.Last());
        Host.Run(1.9f);
        Assert.True(popup.activeSelf);
        Host.Run(0.2f);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null's plain
        // reference check would miss.
        Assert.True(popup == null);
    }

    [Fact]
    public void LocalizedTexts()
    {
        DataManager.FRENCH_PREMIUM_BUILD = true;
        Load();
        // Activating the reward HUD and the gift cash fills the variable text with +20 coins.
        LocalizedVariableText cash = Data._prizeCameraHUD._GiftCash.GetComponentInChildren<LocalizedVariableText>();
        Data.getRewardHud.SetActive(true);
        Data._prizeCameraHUD._GiftCash.SetActive(true);
        Assert.Equal("+20 coins", cash.GetComponent<Text>().text);

        Host.Run(0.3f);
        GameObject tap = GameObject.Find("Tap");
        Assert.Equal("T A P ", tap.transform.Find("Tap1").GetComponent<Text>().text);
        Assert.Equal("T A P ", tap.transform.Find("Tap2").GetComponent<Text>().text);

        Text title = GameObject.Find("Title").GetComponent<Text>();
        // Toggling the title off and on makes it refresh its text: CATS under the default
        // language, STAC after switching to ar, and still STAC after a second toggle.
        title.gameObject.SetActive(false);
        title.gameObject.SetActive(true);
        Assert.Equal("CATS", title.text);
        LanguageManager.Instance.LoadedLanguage = "ar";
        title.gameObject.SetActive(false);
        title.gameObject.SetActive(true);
        Assert.Equal("STAC", title.text);
        title.gameObject.SetActive(false);
        title.gameObject.SetActive(true);
        Assert.Equal("STAC", title.text);
    }

    [Fact]
    public void TapIsLeftAloneOutsideThePremiumBuild()
    {
        // Without the premium flag the Tap text is still empty after 0.5 s, unlike the spaced text
        // in LocalizedTexts.
        Load();
        Host.Run(0.5f);
        Assert.Equal("", GameObject.Find("Tap").transform.Find("Tap1").GetComponent<Text>().text);
    }

    [Fact]
    public void SmallHandlers()
    {
        Load();
        StartGameUIScript menu = Data._startScript;
        GameObject.Find("Links").GetComponent<MediaLinks>().LoadUrl("https://example.com/page");
        menu.rateUsButton.SetActive(true);
        // OpenRate opens a second URL after LoadUrl's, writes RateBanner 1 and hides the rate
        // button.
        menu.OpenRate();
        Assert.Equal(2, Host.openedUrls.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("RateBanner"));
        Assert.False(menu.rateUsButton.activeSelf);
        GameObject.Find("Tutorial").GetComponent<turnoff>().doit();
        Assert.Null(GameObject.Find("Tutorial"));
        Assert.Equal("Version 1.0", GameObject.Find("VersionText").GetComponent<Text>().text);
        GameObject.Find("ShopTest").GetComponent<SoomlaShopTest>().buyCat();
        Assert.Contains("Store: buy char002", console.ToString());

        // Two Escape presses 0.5 s apart: the first shows the press-again prompt, the second sends
        // one quit request.
        Host.Run(1.1f);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Press again to quit", AndroidNativePopups.shown.Single());
        Host.Run(0.5f);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1, Host.quitRequests);
        Host.Run(1.1f);
        // With the legendary promo and the revive HUD open, Escape adds no new prompt, so shown
        // keeps its single entry.
        Promos.showLegendaryPromo();
        Data._reviveHud.SetActive(true);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Single(AndroidNativePopups.shown);

        menu.hiddenLogo.gameObject.SetActive(false);
        menu.EnableHiddenLogo();
        Assert.True(menu.hiddenLogo.gameObject.activeSelf);
        // With the premium flag EnableHiddenLogo leaves the logo hidden.
        DataManager.FRENCH_PREMIUM_BUILD = true;
        menu.hiddenLogo.gameObject.SetActive(false);
        menu.EnableHiddenLogo();
        Assert.False(menu.hiddenLogo.gameObject.activeSelf);
    }
}
