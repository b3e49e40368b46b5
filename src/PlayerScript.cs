using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's cat: run state, skin, the run's taps and collisions, game over and revive.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static bool gamePaused = true;
    // Puntaje de la partida
    public static int posScore = 0;

    public bool isPlaying = false;
    public bool isAlive = true;

    void Awake()
    {
        posScore = 0;
    }

    void Update()
    {
        if (!isPlaying || !Input.GetMouseButtonDown(0))
        {
            return;
        }
        if (gamePaused)
        {
            // Despues de revivir, el toque reanuda la partida
            gamePaused = false;
            DataManager.instance._HUDScript.paw.SetActive(false);
            return;
        }
        // Salta al siguiente waypoint delante del gato (hacia -x), un punto por waypoint
        Transform next = null;
        foreach (Transform waypoint in AllWaypoints())
        {
            if (waypoint.position.x < transform.position.x && (next == null || waypoint.position.x > next.position.x))
            {
                next = waypoint;
            }
        }
        if (next != null)
        {
            transform.position = next.position;
            posScore++;
            DataManager.instance.tutorialCompleted = true;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<CoinScript>() != null)
        {
            DataManager.instance._HUDScript.AddScore();
        }
        else if (col.GetComponent<DeathScript>() != null && isAlive && isPlaying)
        {
            // El choque: se ofrece revivir, ReviveScript revive o termina la partida
            Stop();
            DataManager.instance._HUDScript.transform.Find("Flash").gameObject.SetActive(true);
            DataManager.instance._reviveHud.SetActive(true);
        }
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

    void Stop()
    {
        isAlive = false;
        isPlaying = false;
        gamePaused = true;
    }

    public void StartDeath()
    {
        Stop();
        DataManager.instance.lostScreen.SetActive(true);
        DataManager.instance._HUDScript.HighScoreFunc(posScore);
        DeathCapture.instance.capture();
    }

    // Vivo y jugando, pero en pausa: la pata espera un toque
    public void Revive(Vector3 position)
    {
        transform.position = position;
        isAlive = true;
        isPlaying = true;
    }

    public Transform FindClosestWaypoint()
    {
        Transform closest = null;
        float distance = float.MaxValue;
        foreach (Transform waypoint in AllWaypoints())
        {
            float d = Vector3.Distance(waypoint.position, transform.position);
            if (d < distance)
            {
                distance = d;
                closest = waypoint;
            }
        }
        return closest;
    }

    // Los waypoints de los siguientes modulos
    IEnumerable<Transform> AllWaypoints()
    {
        foreach (Module mod in ModuleSpawner.instance.nextModules)
        {
            foreach (Transform waypoint in mod.GetComponentInChildren<Waypoints>().transform)
            {
                yield return waypoint;
            }
        }
    }
}
