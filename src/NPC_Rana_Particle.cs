/*
 * Plays the first ParticleSystem found under this object's parent when playParticle is called.
 */
using UnityEngine;

public class NPC_Rana_Particle : MonoBehaviour {

    public void playParticle()
    {
        transform.parent.GetComponentInChildren<ParticleSystem>().Play();
    }

}
