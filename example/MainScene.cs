/*
 * Register files the scene's Build method under the name "main", adds a price for each store id,
 * and files one mesh prefab per skin under Resources. Build then makes the roots: managers,
 * cameras, cat selection, loading screen, menu, HUD, player, prize room, level and death capture.
 * Every object comes from Child, Label or Button, so each sits at its parent's origin and carries
 * only the components it names. Build's order matters because later builders read DataManager
 * fields that earlier steps set: mainCamera, catSelectionPrefab and _charSelectionScript. Objects
 * that start hidden go through Inactive, which returns the same object so the call can wrap a
 * creation inline.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Fabric;
using Soomla.Store;
using Spriter2UnityDX;

/// <summary>
/// Builds the scene "main" in code, as the engine would load it from the scene file: every object the
/// scripts find or are given, wired through their public and serialized fields. The host activates the roots
/// together, in the order they are made (DataManager's first).
/// </summary>
public static class MainScene
{
    // The market's items: every store id of the catalogue, the packs and the coin packs.
    static readonly string[] storeIds = { "char002", "char003", "char004", "char005", "char006", "char007", "char008", "char009", "char022", "char029", "charpack", "charpack_doubleprice", "coinpack1", "coinpack2", "coinpack3", "char_american" };

    /// <summary>Registers the scene "main" and what the store and Resources hold.</summary>
    public static void Register()
    {
        // Build runs when "main" is loaded, which Program does with Application.LoadLevel, so
        // Register has to be called before that.
        Host.Scene("main", Build);
        // Prices follow from the id. For a coin pack, id[8] is the digit after "coinpack",
        // doubled: coinpack1 gives "$2.99", coinpack2 "$4.99" and coinpack3 "$6.99".
        // charpack_doubleprice gives "$19.99", charpack "$9.99", and every other id, including
        // char_american, "$0.99".
        foreach (string id in storeIds) StoreInfo.AddMarketItem(id, id.StartsWith("coinpack") ? "$" + (id[8] - '0') * 2 + ".99" : id == "charpack_doubleprice" ? "$19.99" : id == "charpack" ? "$9.99" : "$0.99");
        // The module mesh of each skin the catalogue names (blank placeholders).
        foreach (string skin in new[] { "Olympics", "Halloween", "Monopoly" })
        {
            // Each skin gets a prefab with a MeshRenderer, filed under a path built from the skin
            // name, e.g. Skin/Halloween/Modules/MeshHalloween. These three names are the skins
            // other than "Default" that Cat assigns to the catalogue.
            GameObject skinMesh = Host.Prefab("Mesh" + skin);
            skinMesh.AddComponent<MeshRenderer>();
            Host.Resource("Skin/" + skin + "/Modules/Mesh" + skin, skinMesh);
        }
    }

    /// <summary>A new object under parent (a root when parent is null) with the given components.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        // In Unity, setting transform.parent keeps the world position, so localPosition is reset
        // afterwards to put the child at its parent's origin. With a null parent the object stays
        // a root at world zero.
        go.transform.localPosition = Vector3.zero;
        foreach (Type c in components) go.AddComponent(c);
        return go;
    }

    /// <summary>
    /// GetComponent shorthand. It yields null when the object lacks T, so each call here relies on
    /// Child having added that component.
    /// </summary>
    static T C<T>(GameObject go) { return go.GetComponent<T>(); }

    /// <summary>
    /// Deactivates the object and hands the same object back, so a creation can be wrapped inline,
    /// as in Inactive(Child(hud, "Paw")).
    /// </summary>
    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Makes a child holding a Text and sets its text, which is empty unless given. Callers get the
    /// Text component, not the GameObject.
    /// </summary>
    static Text Label(GameObject parent, string name, string text = "")
    {
        Text t = C<Text>(Child(parent, name, typeof(Text)));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each button gets a Button, an Image and a child label named "Text". The lost screen's
    /// PlayAgain setup later finds that label by this name.
    /// </summary>
    static GameObject Button(GameObject parent, string name)
    {
        GameObject b = Child(parent, name, typeof(Button), typeof(Image));
        Label(b, "Text");
        return b;
    }

    public static void Build()
    {
        // Managers
        GameObject managers = Child(null, "DataManager", typeof(DataManager), typeof(HeyzapAdsManager), typeof(TryNBuy), typeof(VeltenixSocial), typeof(BannerManager));
        // The first root carries DataManager. The builders below fill its fields and some read
        // them back, so the order of the calls in Build matters.
        DataManager data = C<DataManager>(managers);
        data.totalCats = 50;
        // An empty array: no banner types are set here for debugging.
        C<BannerManager>(managers).debugBanners = new BannerManager.Type[0];
        VeltenixSocial social = C<VeltenixSocial>(managers);
        social.FacebookUrl = "https://example.com/facebook";
        social.TwitterUrl = "https://example.com/twitter";
        social.InstagramUrl = "https://example.com/instagram";
        social.leaderboards = new[] { "leaderboard_best", "leaderboard_total" };
        // Eleven ids, "achievement_0" to "achievement_10", are filled by index in the loop below.
        social.achievements = new string[11];
        for (int i = 0; i < 11; i++) social.achievements[i] = "achievement_" + i;
        data._veltenixSocialScript = social;

        Child(null, "SaveGameSystem", typeof(SaveGameSystem));

        GameObject audio = Child(null, "Audio");
        Child(audio, "Mixer", typeof(GroupComponent));

        // Cameras, light, background
        GameObject mainCamera = Child(null, "Main Camera", typeof(Camera), typeof(Animator), typeof(CameraFollow));
        // Unity's Camera.main looks for the MainCamera tag. data.mainCamera is also set directly,
        // and BuildHud later hands it to Logo3D.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 5, -10);
        data.mainCamera = C<Camera>(mainCamera);

        GameObject light = Child(null, "Light", typeof(UNOShaderData));
        C<UNOShaderData>(light).UNOShaderShadowColor = new Color(0.2f, 0.2f, 0.3f);
        C<UNOShaderData>(light).UNOShaderLightmapOpacity = 0.5f;

        GameObject background = Child(null, "CatsDontSwimBackground", typeof(SpriteRenderer), typeof(BackGroundScript));
        C<BackGroundScript>(background).color = new[] { new Color(0.3f, 0.7f, 0.9f), new Color(0.4f, 0.8f, 0.5f) };

        // Must run before BuildStartMenu, which reads data._charSelectionScript and
        // data.catSelectionPrefab set in here.
        BuildCatSelection(data);
        // The loading screen starts before the HUD, which may fade it out at once.
        GameObject loading = Child(null, "LoadingScreen", typeof(RawImage), typeof(CanvasRenderer), typeof(LoadingScreenScript), typeof(Logo3D), typeof(Animator));
        GameObject startMenu = Child(null, "StartMenu", typeof(Canvas), typeof(StartGameUIScript));
        GameObject hud = Child(null, "HUD", typeof(Canvas), typeof(HUDScript));
        // Player: it starts after the menu has listed the cats, which a RANDOM cat draws from.
        GameObject player = Child(null, "Player", typeof(PlayerScript), typeof(Collider));
        player.tag = "Player";
        Child(player, "Skin", typeof(PlayerSkin));
        GameObject trail = Child(player, "Trail", typeof(TrailRenderer), typeof(TrailRendererLayerSort));
        // TrailRendererLayerSort gets the TrailRenderer that sits on its own object.
        C<TrailRendererLayerSort>(trail).trail = C<TrailRenderer>(trail);
        data.playerScript = C<PlayerScript>(player);
        // The camera follows the same Player object that data.playerScript points to.
        C<CameraFollow>(mainCamera).target = player.transform;

        // BuildHud reads data.mainCamera, set above, for the logo, and takes the loading root as
        // the HUD's loadScreen.
        BuildHud(data, hud, loading);
        BuildStartMenu(data, startMenu);

        // Prize room
        GameObject prizeCamera = Inactive(Child(null, "PrizeCamera", typeof(Camera), typeof(PrizeCameraScript)));
        // The prize camera root starts inactive. Its Character child sits 3 units ahead on local
        // z, and that child's PlayerSkin is told to look at this camera.
        C<PrizeCameraScript>(prizeCamera).character = Child(prizeCamera, "Character", typeof(PlayerSkin));
        C<PrizeCameraScript>(prizeCamera).character.transform.localPosition = new Vector3(0, 0, 3);
        C<PlayerSkin>(C<PrizeCameraScript>(prizeCamera).character).lookAtCamera = C<Camera>(prizeCamera);
        data._prizeCameraPrefab = C<PrizeCameraScript>(prizeCamera);

        BuildLevel();
        BuildDeathCapture(background);
    }

    static void BuildCatSelection(DataManager data)
    {
        // The root carries CatSelection and an Animator, and it is stored on data twice: as the
        // script and as the object that the start menu later receives.
        GameObject root = Child(null, "CatSelection", typeof(CatSelection), typeof(Animator));
        CatSelection cs = C<CatSelection>(root);
        data._charSelectionScript = cs;
        data.catSelectionPrefab = root;
        // Eight pages, as many as the page labels made under Bottom below. totalCats is 50, as on
        // DataManager, while the catalogue below builds 13 cats.
        cs.totalPages = 8;
        cs.totalCats = 50;
        cs.rareColor = new Color(0.2f, 0.6f, 1f);
        cs.epicColor = new Color(0.6f, 0.2f, 1f);
        cs.legendColor = new Color(1f, 0.8f, 0.1f);
        cs.olympicsColor = new Color(0.1f, 0.8f, 0.3f);
        GameObject camera = Child(root, "Camera", typeof(Camera));
        // camTarget and grayMat are filled by field name through Host.Set instead of by direct
        // assignment.
        Host.Set(cs, "camTarget", camera.transform);
        Host.Set(cs, "grayMat", new Material());
        GameObject preview = Child(root, "Preview");
        cs.catPreview = C<PlayerSkin>(Child(preview, "Skin", typeof(PlayerSkin)));
        cs.flagGO = Child(root, "Flag", typeof(MeshRenderer), typeof(Animator));
        cs.olympicsBackground = Child(root, "OlympicsBackground");
        cs.halloweenBackground = Child(root, "HalloweenBackground");

        GameObject canvas = Child(root, "Canvas", typeof(Canvas));
        Button(Child(canvas, "Top"), "PlayBuy");
        GameObject nameLayout = Child(canvas, "NameLayout");
        Label(nameLayout, "Name");
        Label(nameLayout, "Category");
        GameObject bottom = Child(canvas, "Bottom");
        // Each page gets an entry under Bottom holding a "Text" label in capitals, e.g. "Rare2"
        // shows "RARE2".
        foreach (string page in new[] { "Rare", "Rare2", "Epic", "Legend", "Olympics", "Epic2", "Xmas", "Halloween" })
            Label(Child(bottom, page), "Text", page.ToUpper());
        // The share buttons and NoWifi start hidden, while NoAds starts visible.
        cs.BuyWithFacebook = Inactive(Child(canvas, "BuyWithFacebook"));
        cs.BuyWithTwitter = Inactive(Child(canvas, "BuyWithTwitter"));
        cs.BuyWithInstagram = Inactive(Child(canvas, "BuyWithInstagram"));
        cs.noAdsThing = Child(canvas, "NoAds");
        cs.noWifi = Inactive(Child(canvas, "NoWifi"));
        cs.leftButton = C<Button>(Button(canvas, "Left"));
        cs.rightButton = C<Button>(Button(canvas, "Right"));
        // The cat info panel starts hidden and carries an Animator and its own Text label.
        cs.catInfoGO = Inactive(Child(canvas, "CatInfo", typeof(Animator)));
        Label(cs.catInfoGO, "Text");

        // The catalogue: cats tagged "ShopItem", named after their two-digit id.
        GameObject scroll = Child(canvas, "Scroll View", typeof(UndraggableScrollRect));
        // Ids run 0 to 9, then 22, 29 and 48. Only giftable cats get a store id, so Tabby, Ginger
        // and RANDOM get "-".
        Cat(scroll, 0, "Tabby", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", false);
        Cat(scroll, 1, "Ginger", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", false);
        Cat(scroll, 2, "Facebook Cat", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", true);
        Cat(scroll, 3, "Twitter Cat", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", true);
        Cat(scroll, 4, "Instagram Cat", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", true);
        Cat(scroll, 5, "Siamese", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", true);
        Cat(scroll, 6, "Sphynx", CatSelectionData.CatCategory.CATEGORY_EPIC, "Default", true);
        // Cat returns the CatSelectionData so single cats can set one extra field on the same
        // line. The Athlete and Pumpkin cats get a skin color, cat 22 an info key, and cat 29 a
        // 1x1 RGB24 flag texture.
        Cat(scroll, 7, "Athlete", CatSelectionData.CatCategory.CATEGORY_LEGEND, "Olympics", true).skinColor = new Color(0.9f, 0.8f, 0.2f);
        Cat(scroll, 8, "Pumpkin", CatSelectionData.CatCategory.CATEGORY_LEGEND, "Halloween", true).skinColor = new Color(0.9f, 0.5f, 0.1f);
        Cat(scroll, 9, "Tycoon", CatSelectionData.CatCategory.CATEGORY_RARE, "Monopoly", true);
        Cat(scroll, 22, "Pixel", CatSelectionData.CatCategory.CATEGORY_EPIC, "Default", true).infoText = "Shop.CatInfo";
        Cat(scroll, 29, "American", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", true).flagTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
        Cat(scroll, 48, "RANDOM", CatSelectionData.CatCategory.CATEGORY_RARE, "Default", false);
    }

    /// <summary>
    /// Each cat is a ShopItem button named "Cat" plus its two-digit id, e.g. Cat07 or Cat48. It
    /// also gets its own prefab named "Character" plus the same digits, holding a Body sprite and
    /// an EntityRenderer.
    /// </summary>
    static CatSelectionData Cat(GameObject scroll, int id, string name, CatSelectionData.CatCategory category, string skin, bool giftable)
    {
        GameObject item = Child(scroll, "Cat" + id.ToString("00"), typeof(Button), typeof(Image), typeof(Animator), typeof(CatSelectionData));
        item.tag = "ShopItem";
        CatSelectionData cat = C<CatSelectionData>(item);
        cat.id = id;
        cat.name = name;
        cat.category = category;
        cat.skinName = skin;
        cat.canBeGift = giftable;
        // The id is padded to two digits, so id 7 gives "char007" and id 22 gives "char022", the
        // same form as the char entries in storeIds.
        cat.storeID = giftable ? "char0" + id.ToString("00") : "-";
        GameObject character = Host.Prefab("Character" + id.ToString("00"));
        Child(character, "Body", typeof(SpriteRenderer));
        character.AddComponent<EntityRenderer>();
        cat.characterPrefab = character;
        return cat;
    }

    static void BuildHud(DataManager data, GameObject hud, GameObject loading)
    {
        HUDScript h = C<HUDScript>(hud);
        data._HUDScript = h;
        // checkpointText holds the label named Coins and carries a CounterScript. Program prints
        // this label as the coin count.
        h.checkpointText = Label(hud, "Coins");
        h.checkpointText.gameObject.AddComponent<CounterScript>();
        h.scoreText = Label(hud, "Score");
        h.highScoreText = Label(hud, "HighScore");
        h.newHighScoreText = Label(hud, "NewHighScore", "NEW RECORD");
        // Label returns a Text, so the new-record label is hidden through its gameObject instead
        // of through Inactive.
        h.newHighScoreText.gameObject.SetActive(false);
        h.highScoreCongrat = Label(hud, "Congrats");
        h.highScoreCongrat.gameObject.AddComponent<Animator>();
        h.paw = Inactive(Child(hud, "Paw"));
        h.highscorePopUp = Inactive(Child(hud, "HighscorePopUp"));
        h.loadingPurchaseScreen = Inactive(Child(hud, "LoadingPurchase"));
        // Flash is created inactive and is not stored on any field here.
        Inactive(Child(hud, "Flash", typeof(Animator), typeof(FlashScreen)));

        GameObject checkpoints = Child(Child(hud, "CheckpointHolder", typeof(RectTransform), typeof(DevicePositionOffset)), "Checkpoints");
        // The nested Child call puts Checkpoints under CheckpointHolder, so the holder's
        // DevicePositionOffset is reached through checkpoints' parent.
        C<DevicePositionOffset>(checkpoints.transform.parent.gameObject).offsetCase = OffsetCase.TopAndBottom;
        Child(checkpoints, "Image Shop", typeof(Image));
        Button(checkpoints, "ShopButton");

        // Lost screen
        GameObject lost = Inactive(Child(hud, "LostScreen", typeof(LostScreenBanners)));
        // The lost screen starts hidden and is stored twice: as an object and as its
        // LostScreenBanners. Its button group also starts hidden.
        data.lostScreen = lost;
        data._banners = C<LostScreenBanners>(lost);
        GameObject buttons = Inactive(Child(lost, "LostScreenButons"));
        h.lostScreenButtons = buttons;
        foreach (string b in new[] { "Leaderboard", "Share", "Options", "Mute" }) Button(buttons, b);
        // The label is found by the name "Text" that Button gives it. The prize HUD later finds
        // PlayAgain itself by name under lost.
        C<Text>(Button(lost, "PlayAgain").transform.Find("Text").gameObject).text = "PLAY";
        GameObject untilReward = Child(lost, "Until Reward", typeof(AnimScript), typeof(Animator));
        Label(untilReward, "Text");
        // One banner per type, in the enum's order; "Until Reward" is UntilReward's.
        data._banners.banners = Enum.GetNames(typeof(BannerManager.Type)).Select(b => b == "UntilReward" ? untilReward : Inactive(Child(lost, b))).ToArray();

        // Options menu: one button per option
        GameObject options = Child(lost, "OptionsMenu");
        // Enum.GetValues yields each option, so the menu gets one button per value, named after it
        // (e.g. "RestorePurchases"), with ClickedOpt pointing at the button's own Image.
        foreach (ClickedOpt.Options o in Enum.GetValues(typeof(ClickedOpt.Options)))
        {
            GameObject b = Child(options, o.ToString(), typeof(Button), typeof(Image), typeof(ClickedOpt));
            C<ClickedOpt>(b).OptionsType = o;
            C<ClickedOpt>(b).imagenDelBoton = C<Image>(b);
            // Index 0 is "on" and index 1 is "off", the order in which ClickedOpt reads them.
            C<ClickedOpt>(b).onOff = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
            // Mute shows "on" and Notifications "off" until ClickedOpt.Start finds otherwise.
            if (o == ClickedOpt.Options.Mute || o == ClickedOpt.Options.Notifications) C<Image>(b).sprite = C<ClickedOpt>(b).onOff[o == ClickedOpt.Options.Mute ? 0 : 1];
        }

        // Prize HUD
        GameObject reward = Inactive(Child(hud, "Get Reward", typeof(PrizeScreenHUDScript)));
        // The prize HUD starts hidden and is stored twice: as the object and as its
        // PrizeScreenHUDScript.
        data.getRewardHud = reward;
        PrizeScreenHUDScript prize = C<PrizeScreenHUDScript>(reward);
        data._prizeCameraHUD = prize;
        C<BackgroundRandomColorScript>(Child(reward, "Background", typeof(Image), typeof(BackgroundRandomColorScript))).coloresDeLoadingScreen = new[] { new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f) };
        GameObject claimed = Child(reward, "Character Claimed");
        Button(claimed, "Share").AddComponent<TwitterImplementation>();
        prize._CharacterClaimedButtons = claimed;
        prize._GoBackButton = Button(reward, "GoBack");
        prize._BuyCatButton = Button(reward, "BuyCat");
        prize._BuyAgainButton = Button(reward, "BuyAgain");
        // This works only because PlayAgain was made under lost earlier in this method.
        prize._PlayAgainButton = lost.transform.Find("PlayAgain").gameObject;
        prize._new = Child(reward, "New");
        prize._GiftCash = Inactive(Child(reward, "GiftCash"));
        LocalizedVariableText cash = Label(prize._GiftCash, "Amount").gameObject.AddComponent<LocalizedVariableText>();
        // The GiftCash amount is a localized text with key "Reward.Cash" and variable "20",
        // flagged as set through setByInspector.
        cash.setByInspector = true;
        cash.textKey = "Reward.Cash";
        cash.customVariable = "20";
        prize._PrizeName = Label(reward, "PrizeName");
        prize._PrizeCategory = Label(reward, "PrizeCategory");

        // Revive offer
        GameObject revive = Inactive(Child(hud, "Revive", typeof(ReviveScript)));
        // The revive offer starts hidden. The coin button's Price label is localized with key
        // "Revive.Coins"; the video button has only its Text label.
        data._reviveHud = revive;
        ReviveScript rs = C<ReviveScript>(revive);
        rs.timer = Label(revive, "Timer");
        rs.coinReviveGO = Button(revive, "CoinRevive");
        rs.coinReviveTxt = Label(rs.coinReviveGO, "Price");
        rs.coinReviveTxt.gameObject.AddComponent<LocalizedVariableText>().textKey = "Revive.Coins";
        rs.videoReviveGO = Button(revive, "VideoRevive");

        GameObject goBack = Button(hud, "Back");
        GameObject reminder = Inactive(Child(hud, "ReminderPopup", typeof(Animator), typeof(ReminderPopupScript)));
        // The reminder popup's go-back button is the HUD's Back button made just above.
        C<ReminderPopupScript>(reminder).goBackButton = goBack;

        // Loading screen with the 3D logo and its camera
        h.loadScreen = loading;
        LoadingScreenScript ls = C<LoadingScreenScript>(loading);
        ls.coloresDeLoadingScreen = new[] { new Color(0.9f, 0.4f, 0.2f), new Color(0.2f, 0.4f, 0.9f) };
        // The loading root carries both LoadingScreenScript and Logo3D, so logo3D points at the
        // same object.
        ls.logo3D = loading;
        Logo3D logo = C<Logo3D>(loading);
        logo.mainCamera = data.mainCamera;
        logo.logoCamera = C<Camera>(Child(loading, "LogoCamera", typeof(Camera)));
        // The logo camera starts disabled and sits 3 units back on local z. The Logo's ART_lookat
        // turns it toward that camera.
        logo.logoCamera.enabled = false;
        logo.logo = Child(loading, "Logo", typeof(ART_lookat));
        C<ART_lookat>(logo.logo).target = logo.logoCamera.transform;
        logo.logoCamera.transform.localPosition = new Vector3(0, 0, -3);
    }

    static void BuildStartMenu(DataManager data, GameObject menu)
    {
        StartGameUIScript s = C<StartGameUIScript>(menu);
        data._startScript = s;
        // Relies on BuildCatSelection having run: the start script is handed to CatSelection and
        // gets the cat selection root as catSelection.
        data._charSelectionScript.startGameUIScript = s;
        s.catSelection = data.catSelectionPrefab;
        s.hiddenLogo = C<HiddenLogo>(Child(menu, "HiddenLogo", typeof(HiddenLogo)));
        s.rateUsButton = Button(menu, "RateUs");
        s.rateUsButton.AddComponent<FlashButton>().color2 = new Color(1, 0.9f, 0.3f);
        s.crossPromoAd = Child(menu, "CrossPromo");
        s.promoBut = Button(menu, "Promo");
        s.tryNBuyButton = Button(menu, "TryNBuy");
        s.tryNBuyButtonSMS = Button(menu, "TryNBuySMS");
        Child(menu, "Buttons", typeof(RectTransform), typeof(UIBannerOfsset));
        Label(menu, "Title", "CATS").gameObject.AddComponent<FixArab>();
        GameObject tap = Child(menu, "Tap", typeof(PddTapTranslate));
        Label(tap, "Tap1");
        Label(tap, "Tap2");
        Child(menu, "Links", typeof(MediaLinks));
        Child(menu, "ShopTest", typeof(SoomlaShopTest));
        Child(menu, "Tutorial", typeof(turnoff));
        // LogScreen's gameVersion is set by field name to the VersionText label, which is a
        // sibling under the menu, not a child of Version.
        Host.Set(C<LogScreen>(Child(menu, "Version", typeof(LogScreen))), "gameVersion", Label(menu, "VersionText"));

        // Promo popups
        GameObject promos = Child(null, "PromoPopups", typeof(PromoPopups));
        PromoPopups p = C<PromoPopups>(promos);
        p.hiddenLogo = s.hiddenLogo.gameObject;
        p.clickBlocker = Child(promos, "ClickBlocker");
        GameObject popups = Child(promos, "Popups");
        GameObject cats = Child(popups, "CatsBanner", typeof(PromoBanner));
        // The same CatsBanner serves as the start script's catsBanner and, through its
        // PromoBanner, as legendaryPromo.
        s.catsBanner = cats;
        p.legendaryPromo = C<PromoBanner>(cats);
        GameObject image = Child(cats, "Image");
        Child(image, "Ribbon");
        GameObject bottomButton = Child(image, "Bottom Button");
        Child(bottomButton, "+");
        Child(bottomButton, "Remove Ads");
        p.legendaryPromo.currentPrice = Label(image, "Price");
        p.legendaryPromo.doublePrice = Label(image, "DoublePrice");
        GameObject coins = Child(popups, "CoinsBanner", typeof(CoinsPopup));
        CoinsPopup cp = C<CoinsPopup>(coins);
        p.coinsPromo = cp;
        GameObject coinsImage = Child(coins, "Image");
        Text[] prices = new Text[3];
        // Three groups, Pack1 Labels to Pack3 Labels. Only packs 2 and 3 get a Discount label.
        // Each Price is kept at index i - 1 and then assigned to pack1Price through pack3Price.
        for (int i = 1; i <= 3; i++)
        {
            GameObject labels = Child(coinsImage, "Pack" + i + " Labels");
            Label(labels, "Desc");
            if (i > 1) Label(labels, "Discount");
            prices[i - 1] = Label(labels, "Price");
        }
        cp.pack1Price = prices[0];
        cp.pack2Price = prices[1];
        cp.pack3Price = prices[2];
        cp.legendaryPrice = Label(coinsImage, "LegendaryPrice");
        p.flipper = C<PopupFlipper>(Child(popups, "Flipper", typeof(PopupFlipper), typeof(Animator)));
    }

    static void BuildLevel()
    {
        GameObject coin = Host.Prefab("Coin");
        // Program counts coins by this Coin tag. CoinScript's coin is the prefab's mesh child, and
        // CoinPooling is given this prefab.
        coin.tag = "Coin";
        coin.AddComponent<Collider>();
        coin.AddComponent<CoinScript>().coin = Child(coin, "Coin Mesh", typeof(MeshRenderer));
        C<CoinPooling>(Child(null, "CoinPooling", typeof(CoinPooling))).coinPrefab = coin;

        // One root carries both NPCSpawner and ModuleSpawner.
        GameObject spawnerObject = Child(null, "ModuleSpawner", typeof(NPCSpawner), typeof(ModuleSpawner));
        NPCSpawner npcs = C<NPCSpawner>(spawnerObject);
        npcs.moduleSpawnProbability = 0.5f;
        npcs.npcs = new NPC[] { Frog(), Bird() };
        ModuleSpawner spawner = C<ModuleSpawner>(spawnerObject);
        // Modules 1 to 29, named as ModuleSpawner looks them up: the first two are the easy ones.
        GameObject[] modules = new GameObject[29];
        string[] kinds = { "Rocks", "Logs", "Falls" };
        for (int n = 1; n <= 29; n++)
            modules[n - 1] = Module(Host.Prefab("M_" + n + (n == 24 ? " " : "_") + kinds[(n - 1) % 3]), n % 3 != 0);
        // The first tier, with playCount 3, holds M_1_Rocks and M_2_Logs; the second, with
        // playCount 10, holds the other 27.
        spawner.difficulties = new[]
        {
            new ModuleSpawner.Modules2D { playCount = 3, modules = modules.Take(2).ToArray() },
            new ModuleSpawner.Modules2D { playCount = 10, modules = modules.Skip(2).ToArray() }
        };

        // The start module goes through Module without skins, so it has the full module layout
        // plus SpawnParticle, Butterfly and LongStart.
        GameObject start = Module(Child(null, "StartModule", typeof(StartModuleScript)), false);
        spawner.startModule = C<Module>(start);
        Child(start, "SpawnParticle");
        BackAndForth butterfly = C<BackAndForth>(Child(start, "Butterfly", typeof(BackAndForth)));
        butterfly.isFixed = false;
        // Chained assignment: both ranges become 1 and both speeds 0.5.
        butterfly.xRange = butterfly.yRange = 1;
        butterfly.xSpeed = butterfly.ySpeed = 0.5f;
        GameObject longStart = Child(start, "LongStart", typeof(LongStartScript));
        LongStartScript lss = C<LongStartScript>(longStart);
        lss.alfa = Child(longStart, "Alfa");
        lss.beta = Child(longStart, "Beta");
        // Alfa stays at LongStart's origin, and Beta sits 5 units along -x.
        lss.beta.transform.localPosition = new Vector3(-5, 0, 0);
        Host.Set(C<StartModuleScript>(start), "longStart", longStart);
        Host.Set(C<StartModuleScript>(start), "tutorialStart", Host.Prefab("TutorialStart"));
        // The tutorial module is a plain root built by Module, also without skins.
        spawner.tutorialModule = C<Module>(Module(Child(null, "TutorialModule"), false));

        // The river level's pool and its first spawner
        GameObject pool = Child(null, "RiverPool", typeof(PoolingScript));
        PoolingScript ps = C<PoolingScript>(pool);
        // Four river segments, two last segments and one pause segment, each built by River.
        ps.riversPrefab = new[] { River("River_1"), River("River_2"), River("River_3"), River("River_4") };
        ps.lastSegment = new[] { River("Last_1"), River("Last_2") };
        ps.prefabPause = River("Nexus");
        // With four segments the bag holds three and one move reaches the end: three segments, the pause, then
        // the last segments.
        ps.bolsaDePooling = 4;
        ps.poolPositionTransition = 4;
        ps.changeEveryXModule = 2;
        ps.specialPrefabPlace = 3;
        GameObject riverStart = Child(null, "RiverStart");
        // Like each River segment, the start has its spawn point at x -10 and a Spawner with a
        // MeshRenderer.
        Child(riverStart, "SpawnPoint").transform.localPosition = new Vector3(-10, 0, 0);
        Child(riverStart, "Spawner", typeof(SpawnerScript), typeof(MeshRenderer));
    }

    // A module 10 long along -x: mesh, spawn point, two coin groups, despawn trigger, waypoints, stones.
    static GameObject Module(GameObject m, bool skinnable)
    {
        // Skinnable modules get a mesh tagged MeshSkin and a PrefabSkinScript; every other child
        // is the same for all modules.
        m.AddComponent<Module>();
        GameObject mesh = Child(m, "Mesh", typeof(MeshRenderer));
        mesh.transform.localPosition = new Vector3(-5, 0, 0);
        // Centred at x -5 and 10 wide, the mesh spans x 0 to -10 and ends at the spawn point.
        mesh.transform.localScale = new Vector3(10, 1, 4);
        if (skinnable)
        {
            mesh.tag = "MeshSkin";
            m.AddComponent<PrefabSkinScript>();
        }
        Child(m, "SpawnPoint").transform.localPosition = new Vector3(-10, 0, 0);
        GameObject coins = Child(m, "Coins");
        for (int g = 0; g < 2; g++)
        {
            GameObject group = Child(coins, g.ToString());
            // Group 0 is at z -0.5 and group 1 at z 0.5, each with points at x -2, -5 and -8,
            // which gives six coin points.
            for (int i = 0; i < 3; i++) Child(group, "Point" + i).transform.localPosition = new Vector3(-2 - 3 * i, 0, g - 0.5f);
        }
        GameObject trigger = Child(m, "Trigger", typeof(Collider), typeof(ModuleDespawnTrigger));
        // The despawn trigger is tagged TriggerExit.
        trigger.tag = "TriggerExit";
        GameObject waypoints = Child(m, "Waypoints", typeof(Waypoints));
        // Three waypoints, at x -1, -5 and -9.
        for (int i = 0; i < 3; i++) Child(waypoints, "Waypoint" + i).transform.localPosition = new Vector3(-1 - 4 * i, 0, 0);
        Inactive(Child(m, "Checkpoint"));
        GameObject stone = Child(m, "Stone", typeof(DeathScript), typeof(Collider));
        // The stone sits at (-6, 0, 1) and is 2 wide. The waterfall that follows stays at the
        // module's origin and is flagged isWaterFall.
        stone.transform.localPosition = new Vector3(-6, 0, 1);
        stone.transform.localScale = new Vector3(2, 1, 1);
        GameObject fall = Child(m, "Waterfall", typeof(DeathScript), typeof(Collider));
        C<DeathScript>(fall).isWaterFall = true;
        return m;
    }

    static NPC Frog()
    {
        GameObject frog = Host.Prefab("NPC_Rana");
        frog.AddComponent<Collider>();
        // The frog's Animator and NPC_Rana_Particle sit on the Meshes child, beside its two poses.
        // The NPC_Rana on the root is what enters npcs.
        GameObject meshes = Child(frog, "Meshes", typeof(Animator), typeof(NPC_Rana_Particle));
        Child(meshes, "Rana_jump");
        Child(meshes, "Rana_stand");
        Child(frog, "Particle", typeof(ParticleSystem));
        return frog.AddComponent<NPC_Rana>();
    }

    static NPC Bird()
    {
        GameObject bird = Host.Prefab("NPC_Pajarito");
        bird.AddComponent<Collider>();
        // Three mesh sets, each with an Animator and the same three poses, so nine pose children
        // in all.
        foreach (string m in new[] { "Meshes", "Meshes_Tucancito", "Meshes_Murcielaguito" })
        {
            GameObject meshes = Child(bird, m, typeof(Animator));
            foreach (string pose in new[] { "Pajarito_flying_wings_up", "Pajarito_flying_wings_down", "Pajarito_stand" }) Child(meshes, pose);
        }
        return bird.AddComponent<NPC_Pajarito>();
    }

    static GameObject River(string name)
    {
        // Each segment ends at a spawn point at x -10, like the modules.
        GameObject river = Host.Prefab(name);
        Child(river, "SpawnPoint").transform.localPosition = new Vector3(-10, 0, 0);
        Child(river, "Spawner", typeof(SpawnerScript), typeof(MeshRenderer));
        return river;
    }

    static void BuildDeathCapture(GameObject background)
    {
        GameObject root = Child(null, "DeathCapture", typeof(Camera), typeof(DeathCapture));
        Camera capture = C<Camera>(root);
        // The capture camera starts disabled and renders into a 350x350 texture with a 24-bit
        // depth buffer.
        capture.enabled = false;
        capture.targetTexture = new RenderTexture(350, 350, 24);
        Inactive(Child(root, "Clouds"));
        DeathCapture dc = C<DeathCapture>(root);
        dc.textureBorder = new Texture2D(578, 575, TextureFormat.RGBA32, false);
        Color[] border = new Color[578 * 575];
        // The border holds 578 × 575 = 332,350 pixels, each set to white before SetPixels.
        for (int i = 0; i < border.Length; i++) border[i] = new Color(1, 1, 1);
        dc.textureBorder.SetPixels(border);
        GameObject scoreCamera = Child(root, "ScoreCamera", typeof(Camera));
        dc.scoreCamera = C<Camera>(scoreCamera);
        dc.scoreCamera.enabled = false;
        // The score camera is also disabled and renders into a 180x72 texture over a dark
        // background.
        dc.scoreCamera.targetTexture = new RenderTexture(180, 72, 24);
        dc.scoreCamera.backgroundColor = new Color(0.1f, 0.1f, 0.1f);
        // The score canvas starts inactive; its Layout holds a Score label and a hidden Top.
        GameObject layout = Child(Inactive(Child(scoreCamera, "Canvas", typeof(Canvas))), "Layout");
        Label(layout, "Score");
        Inactive(Child(layout, "Top"));
    }
}
