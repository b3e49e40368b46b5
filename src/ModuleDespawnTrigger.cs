/*
 * Sits on a module's child as a trigger. When an object tagged Player enters, it schedules the
 * parent Module's despawn one second later and removes that module from ModuleSpawner's list of
 * upcoming modules.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ModuleDespawnTrigger : MonoBehaviour {
    private const float DESPAWN_DELAY = 1.0f;

    private Module module;

    void Start()
    {
        module = transform.parent.GetComponent<Module>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            module.Invoke("despawn", DESPAWN_DELAY);
            ModuleSpawner.instance.removeNextModule(module);
        }
    }

    private void CheckScoresSpawned() {
        List<int> scoresToRemove = new List<int>();

        float posMin = PlayerScript.posScore;

        // Each score is checked against the upcoming modules in order, and each module's waypoint
        // score widens a running range. A score strictly inside a range is shown on that module,
        // at its offset from the range start. Scores are removed after the loop so the list is not
        // changed while it is being enumerated.
        foreach(int score in Waypoints.scoresToShow) {
            foreach(Module mod in ModuleSpawner.instance.nextModules) {
                Waypoints waypoints = mod.GetComponentInChildren<Waypoints>();
                float posMax = posMin + waypoints.score();
                if (score > posMin && score < posMax) {
                    waypoints.ShowCheckpoint(score - posMin);
                    scoresToRemove.Add(score);
                    break;
                } else {
                    posMin = posMax;
                }
            }
        }

        foreach(int score in scoresToRemove) {
            Waypoints.scoresToShow.Remove(score);
        }
    }
}
