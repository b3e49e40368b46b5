/*
 * Checks the level and the objects placed along the run: the module queue and pool, coins, NPCs,
 * river segments, the start module, and the camera, HUD and background helpers. Tests load the
 * scene, one through Application.LoadLevel, sometimes after setting static values first. They then
 * step time with Host.Run and Host.Frame, or send OnTriggerEnter and OnBecameVisible with
 * Host.Send. The layout runs along -x in steps of 10, so module i in the queue starts at x = -10 *
 * (i + 1).
 */
using System.Linq;
using Fabric;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// The player's collider, sent as the other collider in trigger messages. The Coins test sends
    /// a different collider to show that only this one counts.
    /// </summary>
    static Collider PlayerCollider { get { return DataManager.instance.playerScript.GetComponent<Collider>(); } }

    [Fact]
    public void Level()
    {
        // Load queues seven active modules starting at -10 to -70. Only the first three come from
        // the M_1_ or M_2_ groups, and no module repeats the one before it; the check skips the
        // step from index 2 to 3.
        Load();
        var modules = ModuleSpawner.instance.nextModules;
        Assert.Equal(7, modules.Count);
        for (int i = 0; i < 7; i++)
        {
            Assert.True(modules[i].gameObject.activeInHierarchy);
            Assert.Equal(new Vector3(-10 * (i + 1), 0, 0), modules[i].getStartPosition());
            Assert.Equal(i < 3, modules[i].name.StartsWith("M_1_") || modules[i].name.StartsWith("M_2_"));
            if (i > 0 && i != 3) Assert.NotEqual(modules[i - 1].name, modules[i].name);
        }
        // 21 coins in all. Those with x in the first module's span (-20, -10] share one z, and
        // every coin sits at y = 0.1.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        Assert.Equal(21, coins.Length);
        Module first = modules[0];
        GameObject[] firstCoins = coins.Where(c => c.transform.position.x <= -10 && c.transform.position.x > -20).ToArray();
        Assert.Single(firstCoins.Select(c => c.transform.position.z).Distinct());
        Assert.All(coins, c => Assert.Equal(0.1f, c.transform.position.y));

        // Entering the first module's trigger takes it off the queue, 7 to 6. It is still active 3
        // s later and is hidden only after the player has moved to x = -40 and 2.5 s more have
        // run. Then its coins are gone, and the queue is back to 7 with the new module at -80,
        // right after the last start of -70.
        Play();
        Host.Send(first.transform.Find("Trigger").gameObject, "OnTriggerEnter", PlayerCollider);
        Assert.Equal(6, modules.Count);
        Host.Run(3);
        Assert.True(first.gameObject.activeSelf);
        Data.playerScript.transform.position = new Vector3(-40, 0, 0);
        Host.Run(2.5f);
        Assert.False(first.gameObject.activeSelf);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Coin"), c => c.transform.position.x <= -10 && c.transform.position.x > -20);
        Assert.Equal(7, modules.Count);
        Assert.Equal(new Vector3(-80, 0, 0), modules[6].getStartPosition());
    }

    [Fact]
    public void LevelPoolTestModulesAndReset()
    {
        // testModules is set before the first frame, so the spawner queues modules 1 to 29 in
        // order. Each number is read from the second part of the name split at underscores and
        // spaces: a name like M_12_A gives 12.
        Application.LoadLevel("main");
        ModuleSpawner spawner = GameObject.Find("ModuleSpawner").GetComponent<ModuleSpawner>();
        spawner.testModules = true;
        Host.Frame();
        Assert.Equal(Enumerable.Range(1, 29), spawner.nextModules.Select(m => int.Parse(m.name.Split('_', ' ')[1])));

        spawner.testModules = false;
        Host.Send(spawner.nextModules[0].transform.Find("Trigger").gameObject, "OnTriggerEnter", PlayerCollider);
        spawner.reset();
        // The despawn queued before the reset does not run, and the coins of the modules left behind are freed.
        PlayerScript.gamePaused = false;
        // Even with player and camera moved to x = -500 and 1.5 s run, the active modules start at
        // -10, -20 and so on to -70, and 21 coins exist, as after a fresh load.
        Data.playerScript.transform.position = Data.mainCamera.transform.position = new Vector3(-500, 0, 0);
        Host.Run(1.5f);
        Assert.Equal(Enumerable.Range(1, 7).Select(i => -10f * i), spawner.nextModules.Where(m => m.gameObject.activeSelf).Select(m => m.getStartPosition().x));
        Assert.Equal(21, GameObject.FindGameObjectsWithTag("Coin").Length);
    }

    [Fact]
    public void Coins()
    {
        Load();
        // getCoin hands out an inactive pooled coin, and once that coin is active, a different
        // one.
        GameObject coin = CoinPooling.instance.getCoin();
        Assert.False(coin.activeSelf);
        coin.SetActive(true);
        Assert.NotSame(coin, CoinPooling.instance.getCoin());

        // A collider that is not the player's does not collect the coin: the mesh stays and no
        // get_coin is posted. The player's collider posts get_coin at once. The mesh is still
        // shown 0.05 s later and hidden by 0.15 s. Turning the coin off and on shows the mesh
        // again, so a pooled coin comes back whole.
        GameObject mesh = coin.GetComponent<CoinScript>().coin;
        Host.Send(coin, "OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Host.Run(0.2f);
        Assert.True(mesh.activeSelf);
        Assert.DoesNotContain("get_coin", EventManager.Instance.posted);
        Host.Send(coin, "OnTriggerEnter", PlayerCollider);
        Assert.Contains("get_coin", EventManager.Instance.posted);
        Host.Run(0.05f);
        Assert.True(mesh.activeSelf);
        Host.Run(0.1f);
        Assert.False(mesh.activeSelf);
        coin.SetActive(false);
        coin.SetActive(true);
        Assert.True(mesh.activeSelf);
    }

    [Fact]
    public void Npcs()
    {
        // With spawn probability 1 and six more modules, an NPC stands on the last module's stone,
        // 0.1 above its position.
        DataManager.characterValue = 7;
        Load();
        NPCSpawner spawner = ModuleSpawner.instance.GetComponent<NPCSpawner>();
        spawner.moduleSpawnProbability = 1;
        for (int i = 0; i < 6; i++) ModuleSpawner.instance.newModule();
        Module last = ModuleSpawner.instance.nextModules.Last();
        GameObject[] npcs = Host.Roots().Where(go => go.activeSelf && go.GetComponent<NPC>() != null).ToArray();
        Vector3 stone = last.transform.Find("Stone").position;
        Assert.Contains(new Vector3(stone.x, stone.y + 0.1f, stone.z), npcs.Select(n => n.transform.position));
        GameObject frog = npcs.First(n => n.name == "NPC_Rana"), bird = npcs.First(n => n.name == "NPC_Pajarito");

        // Touching the frog plays its rana animation and shows its standing mesh, and its
        // particles play on request. The bird shows Pajarito_stand under the Tucancito meshes and
        // plays pajarito. Both are hidden 5.1 s later.
        Host.Send(frog, "OnTriggerEnter", PlayerCollider);
        Assert.Equal("rana", frog.transform.Find("Meshes").GetComponent<Animator>().played.Last());
        Assert.True(frog.transform.Find("Meshes/Rana_stand").gameObject.activeSelf);
        frog.transform.Find("Meshes").GetComponent<NPC_Rana_Particle>().playParticle();
        Assert.True(frog.GetComponentInChildren<ParticleSystem>().isPlaying);
        Host.Send(bird, "OnTriggerEnter", PlayerCollider);
        Assert.True(bird.transform.Find("Meshes_Tucancito/Pajarito_stand").gameObject.activeSelf);
        Assert.Equal("pajarito", bird.transform.Find("Meshes_Tucancito").GetComponent<Animator>().played.Last());
        Host.Run(5.1f);
        Assert.False(frog.activeSelf);
        Assert.False(bird.activeSelf);

        // With character 8, reset swaps the bird to its Murcielaguito meshes, so its look follows
        // the current character value.
        DataManager.characterValue = 8;
        bird.GetComponent<NPC>().reset();
        Assert.True(bird.transform.Find("Meshes_Murcielaguito").gameObject.activeSelf);
        Assert.False(bird.transform.Find("Meshes_Tucancito").gameObject.activeSelf);

        // A stone stretched to z scale 2 gets no new NPC from spawnInModule: the count of active
        // NPCs stays the same.
        int active = Host.Roots().Count(go => go.activeSelf && go.GetComponent<NPC>() != null);
        last.transform.Find("Stone").localScale = new Vector3(1, 1, 2);
        spawner.spawnInModule(last.gameObject);
        Assert.Equal(active, Host.Roots().Count(go => go.activeSelf && go.GetComponent<NPC>() != null));
    }

    [Fact]
    public void RiverSpawner()
    {
        // Four river segments and two last segments are pooled, all inactive until used.
        Load();
        Assert.Equal(new[] { "River_1(Clone)", "River_2(Clone)", "River_3(Clone)", "River_4(Clone)" }, PoolingScript.rivers.Select(r => r.name));
        Assert.Equal(2, PoolingScript.LastSegmentList.Count);
        Assert.All(PoolingScript.rivers, r => Assert.False(r.activeSelf));

        Play();

        // The run: each spawner seen places the next segment, and the segment behind is given back.
        GameObject spawner = GameObject.Find("RiverStart").transform.Find("Spawner").gameObject;
        // Three rounds, at x = -10, -20 and -30. The spawner is made visible twice, yet only one
        // segment appears at that x, since Single would fail on two. The object holding the
        // spawner is still active 5.9 s after DestroyModule and hidden at 6 s.
        for (int x = -10; x >= -30; x -= 10)
        {
            Host.Send(spawner, "OnBecameVisible");
            Host.Send(spawner, "OnBecameVisible");
            GameObject river = PoolingScript.rivers.Single(r => r.activeSelf && r.transform.position.x == x);
            spawner.GetComponent<SpawnerScript>().DestroyModule();
            Host.Run(5.9f);
            Assert.True(spawner.transform.parent.gameObject.activeSelf);
            Host.Run(0.1f);
            Assert.False(spawner.transform.parent.gameObject.activeSelf);
            spawner = river.transform.Find("Spawner").gameObject;
        }
        // Three segments count as three platforms. The next spawner places a Nexus at -40, whose
        // own spawner places the last segment at -50.
        Assert.Equal(3, HUDScript.platformsGenerated);
        Host.Send(spawner, "OnBecameVisible");
        spawner = GameObject.Find("Nexus(Clone)").transform.Find("Spawner").gameObject;
        Assert.Equal(new Vector3(-40, 0, 0), spawner.transform.parent.position);
        Host.Send(spawner, "OnBecameVisible");
        Assert.Equal(new Vector3(-50, 0, 0), PoolingScript.LastSegmentList.Single(r => r.activeSelf).transform.position);

        // With mustDie set, the spawner compares equal to null 6 s after DestroyModule, as a
        // destroyed Unity object does.
        SpawnerScript.mustDie = true;
        spawner.GetComponent<SpawnerScript>().DestroyModule();
        Host.Run(6);
        Assert.True(spawner == null);
    }

    [Fact]
    public void StartModule()
    {
        // The first play uses the tutorial start and has no LongStart. Setting times played to 1
        // and starting a new process switches to LongStart.
        Load();
        Assert.NotNull(GameObject.Find("TutorialStart(Clone)"));
        Assert.Null(GameObject.Find("LongStart"));
        SaveGameSystem.setTimesPlayed(1);

        NewProcess();
        Load();
        Assert.Null(GameObject.Find("TutorialStart(Clone)"));
        // Alfa moves along x: it is near -3 after 1 s and between -0.2 and 0 after 1.7 s, and it
        // stays where it is once StartGame is called.
        Transform alfa = GameObject.Find("LongStart").transform.Find("Alfa");
        Host.Run(1);
        Assert.InRange(alfa.position.x, -3.1f, -2.9f);
        Host.Run(0.7f);
        Assert.InRange(alfa.position.x, -0.2f, 0);
        Host.Run(0.5f);
        Data._startScript.StartGame();
        float stopped = alfa.position.x;
        Host.Run(0.5f);
        Assert.Equal(stopped, alfa.position.x);
    }

    [Fact]
    public void VisualHelpers()
    {
        PlayerPrefs.SetInt("mute", 0);
        Host.screenHeight = 400;
        Load();
        Transform camera = Data.mainCamera.transform, player = Data.playerScript.transform;
        // The camera starts at (0, 5, -10). In one frame it follows a player moved to x = -10 only
        // part of the way, ending between -1.5 and -1.2.
        Assert.Equal(new Vector3(0, 5, -10), camera.position);
        player.position = new Vector3(-10, 0, 0);
        Host.Frame();
        Assert.InRange(camera.position.x, -1.5f, -1.2f);

        // The butterfly swings within x = -1 to 1 and holds still once isFixed is set.
        Transform butterfly = GameObject.Find("Butterfly").transform;
        Host.Run(0.5f);
        Assert.InRange(butterfly.position.x, -1, 1);
        Assert.NotEqual(0, butterfly.position.x);
        butterfly.GetComponent<BackAndForth>().isFixed = true;
        float x = butterfly.position.x;
        Host.Run(0.2f);
        Assert.Equal(x, butterfly.position.x);

        Transform logo = Logo3D.instance.logo.transform;
        Assert.Equal(new Vector3(0, 0, -1), logo.forward);

        // The player's trail draws at order -10 on the Background layer, and the global lightmap
        // opacity is 0.5.
        Assert.Equal(-10, player.Find("Trail").GetComponent<TrailRenderer>().sortingOrder);
        Assert.Equal("Background", player.Find("Trail").GetComponent<TrailRenderer>().sortingLayerName);
        Assert.Equal(0.5f, Shader.GetGlobalFloat("_UNOShaderLightmapOpacity"));
        // With a 400 px screen height, the start-menu buttons sit at y = 32 and the checkpoint
        // holder at 190. A new offset case is applied only when the holder is enabled again, hence
        // the off-and-on, which moves it to 0.
        Assert.Equal(32, GameObject.Find("StartMenu").transform.Find("Buttons").GetComponent<RectTransform>().anchoredPosition.y);
        GameObject holder = Find("HUD/CheckpointHolder");
        Assert.Equal(190, holder.GetComponent<RectTransform>().anchoredPosition.y);
        holder.GetComponent<DevicePositionOffset>().offsetCase = OffsetCase.Bottom;
        holder.SetActive(false);
        holder.SetActive(true);
        Assert.Equal(0, holder.GetComponent<RectTransform>().anchoredPosition.y);

        // The background colour is one of its script's colours, and with the mute pref at 0 the
        // mixer group's volume is 0.
        GameObject background = GameObject.Find("CatsDontSwimBackground");
        Assert.Contains(background.GetComponent<SpriteRenderer>().color, background.GetComponent<BackGroundScript>().color);
        Assert.Equal(0, GameObject.Find("Audio").transform.Find("Mixer").GetComponent<GroupComponent>().Volume);

        // Enabling the flash plays FlashScreen, and it hides itself within 0.85 s.
        GameObject flash = Find("HUD/Flash");
        flash.SetActive(true);
        Assert.Equal("FlashScreen", flash.GetComponent<Animator>().played.Last());
        Host.Run(0.85f);
        Assert.False(flash.activeSelf);

        // While active, the rate button cycles its normal colour: color2 at 0.55 s, the original
        // again at 0.95 s. Once inactive, a colour set by hand stays untouched through a second of
        // run time.
        GameObject rate = Data._startScript.rateUsButton;
        Color normal = rate.GetComponent<Button>().colors.normalColor;
        rate.SetActive(true);
        Host.Run(0.55f);
        Assert.Equal(rate.GetComponent<FlashButton>().color2, rate.GetComponent<Button>().colors.normalColor);
        Host.Run(0.4f);
        Assert.Equal(normal, rate.GetComponent<Button>().colors.normalColor);
        rate.SetActive(false);
        rate.GetComponent<Button>().colors = new ColorBlock { normalColor = normal };
        Host.Run(1);
        Assert.Equal(normal, rate.GetComponent<Button>().colors.normalColor);

        // The reward background picks its colour from its script's list.
        Data.getRewardHud.SetActive(true);
        GameObject reward = Data.getRewardHud.transform.Find("Background").gameObject;
        Assert.Contains(reward.GetComponent<Image>().color, reward.GetComponent<BackgroundRandomColorScript>().coloresDeLoadingScreen);

        // The loading screen's colour list includes the banner colour. Its image was asked to fade
        // to alpha 0, and it starts hidden.
        LoadingScreenScript loading = HudScript.loadScreen.GetComponent<LoadingScreenScript>();
        Assert.Contains(LoadingScreenScript.colorDeBanner, loading.coloresDeLoadingScreen);
        Assert.Equal(0, loading.GetComponent<RawImage>().crossFadeTarget);
        Assert.False(loading.gameObject.activeSelf);
    }

    /// <summary>
    /// With cat 7 selected, the background takes that cat's skin colour.
    /// </summary>
    [Fact]
    public void LegendBackground()
    {
        DataManager.characterValue = 7;
        Load();
        Assert.Equal(CatSelectionData.getCatData(7).skinColor, GameObject.Find("CatsDontSwimBackground").GetComponent<SpriteRenderer>().color);
    }
}
