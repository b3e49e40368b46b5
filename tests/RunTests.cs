/*
 * Plays runs of the cat game: Tap presses the primary mouse button and advances a frame, Touch
 * sends OnTriggerEnter to the cat as if it had hit a collider, and Stone picks the obstacle in the
 * second upcoming module. Run checks movement, scoring, a coin pickup and a crash leading to the
 * revive offer and lost screen; RunRules checks that a tap before Play leaves the cat paused at
 * the origin, and that the crash flash is gone a second later and a second stone touch doesn't
 * bring it back.
 */
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
    static Transform Cat { get { return DataManager.instance.playerScript.transform; } }

    static void Tap()
    {
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
    }

    static void Touch(GameObject other)
    {
        Host.Send(Cat.gameObject, "OnTriggerEnter", other.GetComponent<Collider>());
    }

    static GameObject Stone { get { return ModuleSpawner.instance.nextModules[1].transform.Find("Stone").gameObject; } }

    [Fact]
    public void Run()
    {
        Load();
        Play();
        Tap();
        Assert.Equal(new Vector3(-11, 0, 0), Cat.position);
        Tap();
        Assert.Equal(new Vector3(-15, 0, 0), Cat.position);
        Host.Frame();
        Assert.Equal("2", HudScript.scoreText.text);

        Touch(GameObject.FindGameObjectsWithTag("Coin")[0]);
        Assert.Equal("1", HudScript.checkpointText.text);

        Touch(Stone);
        Assert.True(Find("HUD/Flash").activeSelf);
        Assert.True(Data._reviveHud.activeSelf);
        Host.Frame();
        Data._reviveHud.GetComponent<ReviveScript>().CloseRevive();
        Assert.True(Data.lostScreen.activeSelf);
        Assert.Equal(1, SaveGameSystem.getTimesPlayed());
        Assert.Equal(2, SaveGameSystem.getHighscore());
    }

    [Fact]
    public void RunRules()
    {
        Load();
        Host.Run(1);
        Tap();
        Assert.Equal(Vector3.zero, Cat.position);
        Assert.True(PlayerScript.gamePaused);

        Play();
        Touch(Stone);
        Host.Run(1);
        Assert.False(Find("HUD/Flash").activeSelf);
        Touch(Stone);
        Assert.False(Find("HUD/Flash").activeSelf);
    }
}
