/*
 * Drives the cat-selection screen, the store and the player skins through the scene host and
 * checks what each action leaves on screen and in the save data. Each test calls Load, some only
 * after setting static values such as DataManager.characterValue or FRENCH_PREMIUM_BUILD first.
 * Store purchases are simulated the way Buy does it: the item is given, then the market-purchase
 * event is raised. Unity messages and waits go through Host, so delayed effects are checked only
 * after Host.Run or Host.Frame. Screen, Field and PlayBuy read the current selection screen
 * through its singleton.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using Spriter2UnityDX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatTests : SceneTest
{
    /// <summary>
    /// Resolved on every use, so each test sees the CatSelection instance that its own Load
    /// produced.
    /// </summary>
    static CatSelection Screen { get { return CatSelection.instance; } }
    /// <summary>
    /// Looks up a Text by its path under the screen's Canvas child: Field("NameLayout/Name") reads
    /// Canvas/NameLayout/Name.
    /// </summary>
    static Text Field(string path) { return Screen.transform.Find("Canvas/" + path).GetComponent<Text>(); }
    /// <summary>
    /// The label of the play-or-buy button. Depending on the cat and the build, the tests find a
    /// price, "Play", a coin cost or an empty string in it.
    /// </summary>
    static Text PlayBuy { get { return Field("Top/PlayBuy/Text"); } }

    /// <summary>
    /// Gives one of the item before raising the purchase event, with an empty payload and no extra
    /// data, so the item already has a balance when the event handlers run.
    /// </summary>
    static void Buy(string id)
    {
        PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(id);
        item.Give(1);
        StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
    }

    /// <summary>
    /// Selecting cat 6 straight from its data entry plays its button animation, takes the price
    /// from the store, and writes the name and that price onto the screen.
    /// </summary>
    [Fact]
    public void Catalogue()
    {
        Load();
        CatSelectionData cat = CatSelectionData.getCatData(6);
        cat.select();
        Assert.Equal("CatSelectionButton", cat.GetComponent<Animator>().played.Last());
        Assert.Equal("$0.99", cat.price);
        Assert.Equal("Sphynx", Field("NameLayout/Name").text);
        Assert.Equal("$0.99", PlayBuy.text);
    }

    /// <summary>
    /// Opening the screen from the start menu hides the menu, the HUD paw and the 3D logo. It shows
    /// Ginger with an empty category and skin 1, and points the HUD canvas at the screen's own
    /// camera.
    /// </summary>
    [Fact]
    public void CatSelectionScreen()
    {
        Load();
        StartGameUIScript menu = Data._startScript;
        menu.SelectCat();
        Assert.True(Screen.gameObject.activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        Assert.False(HudScript.paw.activeSelf);
        Assert.Equal("Ginger", Field("NameLayout/Name").text);
        Assert.Equal("", Field("NameLayout/Category").text);
        Assert.Equal(1, Screen.catPreview.currentSkin);
        Assert.Same(Screen.transform.Find("Camera").GetComponent<Camera>(), HudScript.GetComponent<Canvas>().worldCamera);
        Assert.False(Logo3D.instance.logo.activeSelf);

        // Scrolling left at the start disables the left button. Four steps right reach the
        // olympics page, which recolours the camera background and shows its banner and backdrop.
        // Four more reach the Xmas page, where the right button is disabled.
        Screen.scrollLeft();
        Assert.False(Screen.leftButton.interactable);
        for (int i = 0; i < 4; i++) Screen.scrollRight();
        Assert.Equal(Screen.olympicsColor, Screen.transform.Find("Camera").GetComponent<Camera>().backgroundColor);
        Assert.True(Screen.transform.Find("Canvas/Bottom/Olympics").gameObject.activeSelf);
        Assert.True(Screen.olympicsBackground.activeSelf);
        for (int i = 0; i < 4; i++) Screen.scrollRight();
        Assert.True(Screen.transform.Find("Canvas/Bottom/Xmas").gameObject.activeSelf);
        Assert.False(Screen.transform.Find("Canvas/Bottom/Olympics").gameObject.activeSelf);
        Assert.False(Screen.rightButton.interactable);

        // Each selectCat below hits one case of the label. Cat 48 shows Random and "Play". Cat 5,
        // which has a product id, shows its category and the price text with the no-ads sign. Cat
        // 3 shows the Twitter button and no label. Cat 22 shows its info text. Cat 29 plays the
        // flag animation.
        Screen.selectCat(48, "RANDOM", "RARE", "Default");
        Assert.Equal("Random", Field("NameLayout/Name").text);
        Assert.Equal("Play", PlayBuy.text);
        Screen.selectCat(5, "Siamese", "RARE", "Default", "char005");
        Assert.Equal("RARE", Field("NameLayout/Category").text);
        Assert.Equal("0.99F", PlayBuy.text);
        Assert.True(Screen.noAdsThing.activeSelf);
        Screen.selectCat(3, "Twitter Cat", "RARE", "Default");
        Assert.True(Screen.BuyWithTwitter.activeSelf);
        Assert.Equal("", PlayBuy.text);
        Screen.selectCat(22, "Pixel", "EPIC", "Default");
        Assert.Equal("A cat with a story", Screen.catInfoGO.GetComponentInChildren<Text>().text);
        Screen.selectCat(29, "American", "RARE", "Default");
        Assert.Equal("CatSelectionFlagEnter", Screen.flagGO.GetComponent<Animator>().played.Last());
        // With the host reporting no network, selecting cat 6 leaves the label empty and shows the
        // no-wifi sign.
        Host.internetReachability = NetworkReachability.NotReachable;
        Screen.selectCat(6, "Sphynx", "EPIC", "Default");
        Assert.Equal("", PlayBuy.text);
        Assert.True(Screen.noWifi.activeSelf);

        // After recolouring, Cat01 stays white and Cat06 turns dark grey (0.2, 0.2, 0.2).
        Screen.updateCatColors();
        Button[] cats = Screen.transform.Find("Canvas/Scroll View").GetComponentsInChildren<Button>();
        Assert.Equal(Color.white, cats.Single(b => b.name == "Cat01").colors.normalColor);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), cats.Single(b => b.name == "Cat06").colors.normalColor);

        // Escape goes back to the menu and restores the paw without asking the host to quit. The
        // menu's hidden logo is still off right after and is on only once 1.1 s have run.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(Screen.gameObject.activeSelf);
        Assert.True(menu.gameObject.activeSelf);
        Assert.True(HudScript.paw.activeSelf);
        Assert.Equal(0, Host.quitRequests);
        Assert.False(menu.hiddenLogo.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.True(menu.hiddenLogo.gameObject.activeSelf);
    }

    /// <summary>
    /// Cat 0 is taken at once: ChangeCat sets it as the character value and, after the 1.1 s wait
    /// and a frame, as the player's skin.
    /// </summary>
    [Fact]
    public void ChoosingOrBuyingACat()
    {
        Load();
        Data._startScript.SelectCat();
        CatSelectionData.getCatData(0).select();
        Screen.ChangeCat();
        Host.Run(1.1f);
        Host.Frame();
        Assert.Equal(0, DataManager.characterValue);
        Assert.Equal(0, Data.playerScript.GetComponentInChildren<PlayerSkin>().currentSkin);

        // Choosing cat 2 makes it owned and opens the Facebook URL.
        Data._startScript.SelectCat();
        CatSelectionData.getCatData(2).select();
        Screen.ChangeCat();
        Assert.True(SaveGameSystem.hasCat(2));
        Assert.Equal("https://example.com/facebook", Host.openedUrls.Last());

        // Once the store item char005 has a balance, ChangeCat on cat 5 marks it owned.
        StoreInfo.GetPurchasableItemWithProductId("char005").Give(1);
        CatSelectionData.getCatData(5).select();
        Screen.ChangeCat();
        Assert.True(SaveGameSystem.hasCat(5));

        // With renting set and the loading screen shown, neither ChangeCat on cat 6 nor a banner
        // buy of cat 7 makes a cat owned. After a frame, renting is cleared and the loading screen
        // is hidden.
        BannerManager.renting = true;
        HudScript.loadingPurchaseScreen.SetActive(true);
        CatSelectionData.getCatData(6).select();
        Screen.ChangeCat();
        Screen.BuyCatBanner(7);
        Host.Frame();
        Assert.False(SaveGameSystem.hasCat(6));
        Assert.False(SaveGameSystem.hasCat(7));
        Assert.False(BannerManager.renting);
        Assert.False(HudScript.loadingPurchaseScreen.activeSelf);
    }

    /// <summary>
    /// The flag is set before Load. In this build cat 6 costs 150 coins, shown as "150 ^". With 100
    /// coins ChangeCat buys nothing. With 200 it buys and selects the cat and leaves 200 - 150 =
    /// 50.
    /// </summary>
    [Fact]
    public void PremiumBuildBuysCatsWithCoins()
    {
        DataManager.FRENCH_PREMIUM_BUILD = true;
        Load();
        SaveGameSystem.setCoins(100);
        CatSelectionData.getCatData(6).select();
        Assert.Equal("150 ^", PlayBuy.text);
        Screen.ChangeCat();
        Assert.False(SaveGameSystem.hasCat(6));
        SaveGameSystem.setCoins(200);
        Screen.ChangeCat();
        Assert.True(SaveGameSystem.hasCat(6));
        Assert.Equal(50, SaveGameSystem.getCoins());
        Assert.Equal(6, DataManager.characterValue);
    }

    /// <summary>
    /// The pack gives cats 7 and 8, 2000 coins and no-ads, and turns ads off.
    /// </summary>
    [Fact]
    public void StoreResultsAndRestore()
    {
        Load();
        Data._startScript.SelectCat();
        Host.Run(2.1f);
        Buy("charpack");
        Assert.True(SaveGameSystem.hasCat(7) && SaveGameSystem.hasCat(8));
        Assert.Equal(2000, SaveGameSystem.getCoins());
        Assert.True(SaveGameSystem.getNoAds());
        Assert.False(HeyzapAdsManager.instance.adsEnabled);
        // Bought straight after the pack, with no wait and no reopening of the screen, the coin
        // pack leaves 2000. Buying the pack again after both does not add its coins twice either.
        Buy("coinpack1");
        Assert.Equal(2000, SaveGameSystem.getCoins());
        Host.Run(2.1f);
        Data._startScript.SelectCat();
        Buy("charpack");
        Assert.Equal(2000, SaveGameSystem.getCoins());

        Host.Run(2.1f);
        Data._startScript.SelectCat();
        // After the wait and reopening the screen, the coin pack adds 201: 2000 becomes 2201.
        Buy("coinpack1");
        Assert.Equal(2201, SaveGameSystem.getCoins());

        Host.Run(2.1f);
        Data._startScript.SelectCat();
        // Buying char006 while cat 6 is selected both makes it owned and selects it.
        CatSelectionData.getCatData(6).select();
        Buy("char006");
        Assert.True(SaveGameSystem.hasCat(6));
        Assert.Equal(6, DataManager.characterValue);

        // A cancelled purchase and a store error (code 3) each hide the loading screen.
        HudScript.loadingPurchaseScreen.SetActive(true);
        StoreEvents.OnMarketPurchaseCancelled(null);
        Assert.False(HudScript.loadingPurchaseScreen.activeSelf);
        HudScript.loadingPurchaseScreen.SetActive(true);
        StoreEvents.OnUnexpectedStoreError(3);
        Assert.False(HudScript.loadingPurchaseScreen.activeSelf);
    }

    /// <summary>
    /// A banner buy of cat 9 followed by the store purchase selects cat 9. After the wait and a
    /// frame, its skin is on the player, without the selection screen ever being opened.
    /// </summary>
    [Fact]
    public void BannerPurchasePlaysAtOnce()
    {
        Load();
        Host.Run(2.1f);
        Screen.BuyCatBanner(9);
        Buy("char009");
        Host.Run(1.1f);
        Host.Frame();
        Assert.True(SaveGameSystem.hasCat(9));
        Assert.Equal(9, DataManager.characterValue);
        Assert.Equal(9, Data.playerScript.GetComponentInChildren<PlayerSkin>().currentSkin);
    }

    /// <summary>
    /// Restoring with char005 and char029 in the store shows the loading screen until the next
    /// frame. Then cats 5 and 29 are owned and cat 7 is not.
    /// </summary>
    [Fact]
    public void Restore()
    {
        Load();
        StoreInfo.GetPurchasableItemWithProductId("char005").Give(1);
        StoreInfo.GetPurchasableItemWithProductId("char029").Give(1);
        Screen.RestoreTransct();
        Assert.True(HudScript.loadingPurchaseScreen.activeSelf);
        Host.Frame();
        Assert.False(HudScript.loadingPurchaseScreen.activeSelf);
        Assert.True(SaveGameSystem.hasCat(5));
        Assert.True(SaveGameSystem.hasCat(29));
        Assert.False(SaveGameSystem.hasCat(7));
        Assert.Equal(1, StoreInfo.GetPurchasableItemWithProductId("char_american").GetBalance());
        // A second restore leaves the char_american balance at 1, so it is not given twice.
        Screen.RestoreTransct();
        Host.Frame();
        Assert.Equal(1, StoreInfo.GetPurchasableItemWithProductId("char_american").GetBalance());

        // The pack is restored by hand: cats 7 and 8 become owned and the legendaryPackExchanged
        // pref is set to 1.
        StoreInfo.GetPurchasableItemWithProductId("charpack").Give(1);
        CatSelectionData.RestoreManualPurchase();
        Assert.True(SaveGameSystem.hasCat(7) && SaveGameSystem.hasCat(8));
        Assert.Equal(1, PlayerPrefs.GetInt("legendaryPackExchanged"));
    }

    /// <summary>
    /// Character value 48 is the cat shown as Random, so the test accepts skin 0 or 1. The skin
    /// object is mirrored in x (scale -1, 1, 1) and uses Spriter z ordering.
    /// </summary>
    [Fact]
    public void PlayerSkin()
    {
        DataManager.characterValue = 48;
        Load();
        PlayerSkin skin = Data.playerScript.GetComponentInChildren<PlayerSkin>();
        Assert.Contains(skin.currentSkin, new[] { 0, 1 });
        Assert.Equal(new Vector3(-1, 1, 1), skin.skin.transform.localScale);
        Assert.True(skin.skin.GetComponent<EntityRenderer>().ApplySpriterZOrder);

        // Skin 7 sets the Olympics skin name, and after the swap a single Character child remains
        // under the skin holder.
        Data.playerScript.ChangeCharSkin(7);
        Assert.Equal("Olympics", DataManager.charSkin);
        Assert.Single(skin.transform.Cast<Transform>(), t => t.name.StartsWith("Character"));
        // Skin 22 draws at sorting order 13, and setBlack switches the renderer colour between the
        // two values checked.
        Data.playerScript.ChangeCharSkin(22);
        Assert.Equal(13, skin.skin.GetComponentInChildren<SpriteRenderer>().sortingOrder);
        skin.setBlack(true);
        Assert.Equal(new Color(0, 0, 0, 255), skin.skin.GetComponent<EntityRenderer>().Color);
        skin.setBlack(false);
        Assert.Equal(new Color(255, 255, 255, 255), skin.skin.GetComponent<EntityRenderer>().Color);

        // The prize camera's character takes skin 48 directly, and its skin's forward is (0, 0,
        // -1).
        Data._prizeCameraPrefab.gameObject.SetActive(true);
        PlayerSkin room = Data._prizeCameraPrefab.character.GetComponent<PlayerSkin>();
        room.setSkin(48);
        Assert.Equal(48, room.currentSkin);
        Assert.Equal(new Vector3(0, 0, -1), room.skin.transform.forward);
    }

    /// <summary>
    /// With cat 7, the Olympics skin, loaded, a skinnable module hides its Mesh and adds a
    /// MeshOlympics copy.
    /// </summary>
    [Fact]
    public void ModuleSkins()
    {
        DataManager.characterValue = 7;
        Load();
        Host.Frame();
        Module module = ModuleSpawner.instance.nextModules.First(m => m.GetComponent<PrefabSkinScript>() != null);
        Assert.False(module.transform.Find("Mesh").gameObject.activeSelf);
        Assert.NotNull(module.transform.Find("MeshOlympics(Clone)"));

        // SkinMesh follows DataManager.charSkin. Halloween hides a re-enabled Mesh and adds a
        // Halloween copy. Going back to Default still leaves exactly one MeshHalloween child.
        DataManager.charSkin = "Halloween";
        module.transform.Find("Mesh").gameObject.SetActive(true);
        module.GetComponent<PrefabSkinScript>().SkinMesh();
        Assert.False(module.transform.Find("Mesh").gameObject.activeSelf);
        Assert.NotNull(module.transform.Find("MeshHalloween(Clone)"));
        DataManager.charSkin = "Default";
        module.GetComponent<PrefabSkinScript>().SkinMesh();
        Assert.Single(module.transform.Cast<Transform>(), t => t.name.StartsWith("MeshHalloween"));
    }
}
