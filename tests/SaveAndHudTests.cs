/*
 * Checks the save file and cloud save round trip, the HUD coin and score texts, the high score and
 * game over flow, the revive offer, the death picture and scene restarts. Tests write through
 * SaveGameSystem and read the state back either after NewProcess and Load or by passing bytes
 * through GetSaveBinary and SetSaveBinary. Timed behaviour, such as the revive countdown and the
 * lost screen buttons, is checked by running Host for spans just before and just after the
 * expected moment.
 */
using System.IO;
using System.Linq;
using System.Text;
using Fabric;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Xunit;

public class SaveAndHudTests : SceneTest
{
    [Fact]
    public void SaveGame()
    {
        Load();
        string file = Path.Combine(saveFolder, "Main.artiks");
        Assert.True(File.Exists(file));
        SaveGameSystem.setCoins(120);
        SaveGameSystem.setHighscore(33);
        SaveGameSystem.unlockCat(5);
        // Unlocking 5 twice stores it once: the raw list is joined with stars, and 0, 1 and 48 are
        // already there from the start.
        SaveGameSystem.unlockCat(5);
        Assert.Equal("0*1*48*5", SaveGameSystem.getUnlockedCatsRaw());
        Assert.False(SaveGameSystem.hasCat(6));
        byte[] binary = SaveGameSystem.GetSaveBinary();

        NewProcess();
        Load();
        Assert.Equal("120", HudScript.checkpointText.text);
        Assert.Equal(33, SaveGameSystem.getHighscore());
        Assert.True(SaveGameSystem.hasCat(5));

        SaveGameSystem.setCoins(7);
        // An empty byte array leaves the coins at 7; the binary taken earlier brings back 120.
        SaveGameSystem.SetSaveBinary(new byte[0]);
        Assert.Equal(7, SaveGameSystem.getCoins());
        SaveGameSystem.SetSaveBinary(binary);
        Assert.Equal(120, SaveGameSystem.getCoins());
        // Cloud bytes that can't be read keep the local save.
        SaveGameSystem.SetSaveBinary(new byte[] { 1, 2, 3 });
        Assert.Equal(120, SaveGameSystem.getCoins());
        // LoadGame reads the file, so plata of 120 shows the file also kept the local save.
        Assert.Equal(120, SaveGameSystem.LoadGame().plata);
        // DeleteSaveGame reports true and the file is gone afterwards.
        Assert.True(SaveGameSystem.DeleteSaveGame());
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void CloudSyncOfUnlockedCats()
    {
        Load();
        SaveGameSystem.unlockCat(7);
        // WriteUpdatedCats stores the raw unlocked list in the saved game file_total_hits; read
        // back as UTF-8 it gives the same star-joined string.
        Data.WriteUpdatedCats();

        byte[] saved = null;
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        // The callbacks have to run before the call returns, since saved is read straight
        // afterwards.
        client.OpenWithAutomaticConflictResolution("file_total_hits", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) => client.ReadBinaryData(game, (s, data) => saved = data));
        Assert.Equal("0*1*48*7", Encoding.UTF8.GetString(saved));
    }

    [Fact]
    public void Hud()
    {
        Load();
        // AddScore adds 1 coin normally and 2 with character 9: 0 → 1 → 3; Purchase(2) then leaves
        // 1, and Until Reward shows 100 − 1 = 99.
        HudScript.AddScore();
        Assert.Equal("1", HudScript.checkpointText.text);
        DataManager.characterValue = 9;
        HudScript.AddScore();
        Assert.Equal("3", HudScript.checkpointText.text);
        HudScript.Purchase(2);
        Assert.Equal("1", HudScript.checkpointText.text);
        Assert.Equal("99", HudScript.transform.Find("LostScreen/Until Reward/Text").GetComponent<UnityEngine.UI.Text>().text);

        // Unpausing lets the next frame copy posScore 12 into the score text; the new high score
        // text stays hidden until a stored record exists to beat.
        PlayerScript.gamePaused = false;
        PlayerScript.posScore = 12;
        Host.Frame();
        Assert.Equal("12", HudScript.scoreText.text);
        Assert.False(HudScript.newHighScoreText.gameObject.activeSelf);

        BannerManager.instance.showBanner(BannerManager.Type.DailyReward);
        // At game over HighScoreFunc(12) stores 12 as best and total, counts one real play but
        // leaves getTimesPlayed at 0, and reports 12 to the best leaderboard.
        HudScript.HighScoreFunc(12);
        Assert.Equal(12, SaveGameSystem.getHighscore());
        Assert.Equal(12, SaveGameSystem.getTotalScore());
        Assert.Equal(1, PlayerPrefs.GetInt("RealTimesPlayed"));
        Assert.Equal(0, SaveGameSystem.getTimesPlayed());
        Assert.False(HudScript.highscorePopUp.activeSelf);
        Assert.Equal("Best: 12", HudScript.highScoreText.text);
        Assert.Equal(12, PlayGamesPlatform.Instance.scores["leaderboard_best"]);
        Host.Run(0.4f);
        Assert.False(HudScript.lostScreenButtons.activeSelf);
        Host.Run(0.2f);
        Assert.True(HudScript.lostScreenButtons.activeSelf);

        // 13 beats the stored 12, so two frames later the new high score text is shown.
        PlayerScript.posScore = 13;
        Host.Frame();
        Host.Frame();
        Assert.True(HudScript.newHighScoreText.gameObject.activeSelf);
        // Once at game over, once when the run beats the record.
        Assert.Equal(2, EventManager.Instance.posted.Count(e => e == "highscore"));
    }

    [Fact]
    public void HighScoreRules()
    {
        Load();
        // Three calls give a total of 10 + 4 + 20 = 34 and three real plays, while getTimesPlayed
        // counts 2, the calls made after tutorialCompleted.
        HudScript.HighScoreFunc(10);
        Data.tutorialCompleted = true;
        // A score under the best keeps the Best text at 10 with no popup; 20 shows the popup and
        // hides the Best text.
        HudScript.HighScoreFunc(4);
        Assert.True(HudScript.highScoreText.gameObject.activeSelf);
        Assert.Equal("Best: 10", HudScript.highScoreText.text);
        Assert.False(HudScript.highscorePopUp.activeSelf);
        HudScript.HighScoreFunc(20);
        Assert.True(HudScript.highscorePopUp.activeSelf);
        Assert.False(HudScript.highScoreText.gameObject.activeSelf);
        Assert.Equal(2, SaveGameSystem.getTimesPlayed());
        Assert.Equal(3, PlayerPrefs.GetInt("RealTimesPlayed"));
        Assert.Equal(34, PlayGamesPlatform.Instance.scores["leaderboard_total"]);
        Assert.Equal(20, PlayGamesPlatform.Instance.scores["leaderboard_best"]);
    }

    [Fact]
    public void GameOverAndRevive()
    {
        Load();
        Play();
        PlayerScript.posScore = 9;
        // StartDeath shows the lost screen and saves 9 as the best at once; the score camera is on
        // for that frame and off after the next.
        Data.playerScript.StartDeath();
        Assert.True(Data.lostScreen.activeSelf);
        Assert.Equal(9, SaveGameSystem.getHighscore());
        Assert.True(DeathCapture.instance.scoreCamera.enabled);
        Host.Frame();
        Assert.False(DeathCapture.instance.scoreCamera.enabled);
        Assert.False(Data.playerScript.isAlive);
    }

    [Fact]
    public void ReviveOffer()
    {
        Load();
        SaveGameSystem.setCoins(30);
        Play();
        Collider stone = ModuleSpawner.instance.nextModules[0].transform.Find("Stone").GetComponent<Collider>();
        Host.Send(Data.playerScript.gameObject, "OnTriggerEnter", stone);
        ReviveScript revive = Data._reviveHud.GetComponent<ReviveScript>();
        Host.Frame();
        Assert.True(revive.coinReviveGO.activeSelf);
        Assert.False(revive.videoReviveGO.activeSelf);
        Assert.Equal("Revive for 25 coins", revive.coinReviveTxt.text);
        // Paying takes 25 of the 30 coins, leaving 5, and the next revive doubles to 50.
        revive.PayToRevive();
        Assert.Equal(5, SaveGameSystem.getCoins());
        Assert.False(Data._reviveHud.activeSelf || Data.lostScreen.activeSelf);
        Assert.Equal(50, revive.CoinsToRevive());
        // Revived at the closest waypoint, the cat waits for a tap.
        Assert.True(Data.playerScript.isAlive && PlayerScript.gamePaused && HudScript.paw.activeSelf);
        Host.Run(1);
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
        Assert.False(PlayerScript.gamePaused || HudScript.paw.activeSelf);
        Assert.Equal(new Vector3(-11, 0, 0), Data.playerScript.transform.position);

        // A second crash counts down again, and the offer runs out.
        Host.Send(Data.playerScript.gameObject, "OnTriggerEnter", stone);
        // 11 s covers the countdown, which ReviveOfferEndsTheRun places between 10 and 11 s.
        Host.Run(11);
        Assert.True(Data.lostScreen.activeSelf);
    }

    [Fact]
    public void ReviveOfferEndsTheRun()
    {
        Load();
        ReviveScript revive = Data._reviveHud.GetComponent<ReviveScript>();
        Data._reviveHud.SetActive(true);
        Host.Frame();
        // With no coins the coin revive stays hidden; the countdown closes the offer and opens the
        // lost screen between 10 and 11 s.
        Assert.False(revive.coinReviveGO.activeSelf);
        Host.Run(10);
        Assert.True(Data._reviveHud.activeSelf);
        Host.Run(1);
        Assert.False(Data._reviveHud.activeSelf);
        Assert.True(Data.lostScreen.activeSelf);

        Data.lostScreen.SetActive(false);
        Data._reviveHud.SetActive(true);
        // Escape on the revive HUD goes straight to the lost screen.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Data.lostScreen.activeSelf);

        Data.lostScreen.SetActive(false);
        // 25 coins matches the first revive price, so the coin option shows; VideoRevive still
        // ends at the lost screen within a frame here.
        SaveGameSystem.setCoins(25);
        Data._reviveHud.SetActive(true);
        Assert.True(revive.coinReviveGO.activeSelf);
        revive.VideoRevive();
        Host.Frame();
        Assert.True(Data.lostScreen.activeSelf);
        Assert.False(Data._reviveHud.activeSelf);
    }

    [Fact]
    public void DeathPicture()
    {
        Load();
        PlayerScript.posScore = 5;
        DeathCapture.instance.capture();
        Host.Frame();
        Texture2D picture = DeathCapture.instance.getTexture();
        // The picture is 578 by 575; GetPixels runs row by row from the bottom, so px[y * 578 + x]
        // is column x of row y. The checks place the background at and above row 225 left of
        // column 375, white border pixels at row 224, column 375 and row 502, and the score camera
        // colour in the top right from row 503.
        Assert.Equal(578, picture.width);
        Assert.Equal(575, picture.height);
        Color[] px = picture.GetPixels();
        Color background = GameObject.Find("CatsDontSwimBackground").GetComponent<SpriteRenderer>().color;
        Color border = new Color(1, 1, 1), score = DeathCapture.instance.scoreCamera.backgroundColor;
        Assert.Equal(background, px[225 * 578 + 25]);
        Assert.Equal(background, px[574 * 578 + 374]);
        Assert.Equal(score, px[503 * 578 + 398]);
        Assert.Equal(score, px[574 * 578 + 577]);
        Assert.Equal(border, px[224 * 578 + 25]);
        Assert.Equal(border, px[502 * 578 + 398]);
        Assert.Equal(border, px[400 * 578 + 375]);
        Transform layout = DeathCapture.instance.scoreCamera.transform.Find("Canvas/Layout");
        Assert.Equal("5", layout.Find("Score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(layout.Find("Top").gameObject.activeSelf);

        // Top shows for a score of 5 after Load and is hidden once the stored best of 6 is above
        // the score.
        SaveGameSystem.setHighscore(6);
        DeathCapture.instance.capture();
        Assert.False(layout.Find("Top").gameObject.activeSelf);
    }

    [Fact]
    public void Restart()
    {
        Load();
        SaveGameSystem.setCoins(42);
        // The SaveGameSystem object survives the reload and only one carries that component
        // afterwards, while DataManager is replaced and the coins carry over.
        GameObject save = GameObject.Find("SaveGameSystem");
        DataManager before = Data;
        HudScript.RestartGame();
        Host.Run(1.1f);
        Host.Frame();
        Assert.NotSame(before, Data);
        Assert.Same(save, GameObject.Find("SaveGameSystem"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.GetComponent<SaveGameSystem>() != null);
        Assert.Equal("42", HudScript.checkpointText.text);

        PlayerPrefs.SetInt("mute", 0);
        // DeleteAll clears PlayerPrefs keys and removes the save file.
        HudScript.DeleteAll();
        Assert.False(PlayerPrefs.HasKey("mute"));
        Assert.False(File.Exists(Path.Combine(saveFolder, "Main.artiks")));
    }

    [Fact]
    public void SaveOfAnotherVersionIsWiped()
    {
        Load();
        SaveGameSystem.setCoins(42);
        // A save stamped 0.5 is wiped on the next launch: coins read 0, and the DataManager seen
        // at 1.1 s stays the same for 3 more seconds, so no further reload follows.
        SaveGameSystem.setGameVer(0.5f);
        NewProcess();
        Load();
        Host.Run(1.1f);
        Host.Frame();
        Assert.Equal(0, SaveGameSystem.getCoins());
        Assert.Equal("0", HudScript.checkpointText.text);
        DataManager reloaded = Data;
        Host.Run(3);
        Assert.Same(reloaded, Data);
    }
}
