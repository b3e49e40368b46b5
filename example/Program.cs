using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the scene "main" on the given save folder, shows the menu, presses Play, taps three
/// times and prints what a player would see.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Directory.CreateDirectory(Host.persistentDataPath);
        bool earlierSave = File.Exists(Path.Combine(Host.persistentDataPath, "Main.artiks"));
        MainScene.Register();
        Application.LoadLevel("main");
        Host.Run(3);
        DataManager.instance._startScript.StartGame();
        // Three taps, a second apart: the cat jumps to the next waypoint and scores each time.
        for (int tap = 0; tap < 3; tap++)
        {
            Host.Press(KeyCode.Mouse0);
            Host.Run(1);
        }

        HUDScript hud = DataManager.instance._HUDScript;
        Console.WriteLine();
        Console.WriteLine("Coins: " + hud.checkpointText.text);
        Console.WriteLine("Score: " + hud.scoreText.text + (PlayerScript.gamePaused ? " (paused)" : " (playing)"));
        Console.WriteLine("Cat: " + CatSelectionData.getCatData(DataManager.characterValue).name + " at x " + DataManager.instance.playerScript.transform.position.x);
        Console.WriteLine("Active modules:");
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        foreach (Module m in ModuleSpawner.instance.nextModules)
        {
            float start = m.getStartPosition().x, end = m.getFinishPosition().x;
            int count = coins.Count(c => c.transform.position.x <= start && c.transform.position.x > end);
            Console.WriteLine("  " + m.name + " at x " + start + ", " + count + " coins");
        }
        Console.WriteLine("Unlocked cats: " + string.Join(", ", SaveGameSystem.getUnlockedCats()));
        Console.WriteLine("Save file: " + Path.Combine(Application.persistentDataPath, "Main.artiks") + (earlierSave ? " (loaded from an earlier run)" : " (new)"));
    }
}
