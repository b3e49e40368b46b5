/*
 * Base behaviour for pooled NPCs: any trigger contact schedules deactivation after timeToDie
 * seconds, and contact by the Player first calls onPlayerPass, which subclasses override along
 * with reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC : MonoBehaviour {

    [Range(0.1f, 30)]
    [Tooltip("Seconds until the NPC despawns")]
    public float timeToDie = 5.0f;

    public virtual void reset()
    {

    }

    public virtual void onPlayerPass()
    {

    }

    public void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            onPlayerPass();
        }

        Invoke("kill", timeToDie);
    }

    private void kill()
    {
        gameObject.SetActive(false);
    }

}
