/*
 * Enabling the holder reactivates its coin child; a trigger from an object tagged "Player" posts
 * the "get_coin" event and hides the coin 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using Fabric;

public class CoinScript : MonoBehaviour
{
    public GameObject coin;
    public ParticleSystem effect;

	// Use this for initialization
	void OnEnable ()
    {
        coin.SetActive(true);
	}
	

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            EventManager.Instance.PostEvent("get_coin");
            StartCoroutine(KillCoin());
                
        }
    }

    IEnumerator KillCoin()
    {
        yield return new WaitForSeconds(0.1f);
        coin.SetActive(false);
    }
}
