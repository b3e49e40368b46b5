using UnityEngine;

/// <summary>
/// The player's cat: run state, skin, game over and revive.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static bool gamePaused = true;
    // Puntaje de la partida
    public static int posScore = 0;

    public bool isPlaying = false;
    public bool isAlive = true;

    public HUDScript _HUDScript;

    void Awake()
    {
        posScore = 0;
    }

    public void ChangeCharSkin(int charNumber)
    {
        GetComponentInChildren<PlayerSkin>().setSkin(charNumber);
    }

    // Guarda la skin que usa la partida, la leen los modulos (PrefabSkinScript)
    public void LegendarySkin(string skinName)
    {
        DataManager.charSkin = skinName;
    }

    public void StartDeath()
    {
        isAlive = false;
        isPlaying = false;
        gamePaused = true;
        DataManager.instance.lostScreen.SetActive(true);
        _HUDScript.HighScoreFunc(posScore);
        DeathCapture.instance.capture();
    }

    public void Revive(Vector3 position)
    {
        transform.position = position;
        isAlive = true;
        isPlaying = true;
        gamePaused = false;
    }

    public Transform FindClosestWaypoint()
    {
        Transform closest = null;
        float distance = float.MaxValue;
        foreach (Module mod in ModuleSpawner.instance.nextModules)
        {
            foreach (Transform waypoint in mod.GetComponentInChildren<Waypoints>().transform)
            {
                float d = Vector3.Distance(waypoint.position, transform.position);
                if (d < distance)
                {
                    distance = d;
                    closest = waypoint;
                }
            }
        }
        return closest;
    }
}
