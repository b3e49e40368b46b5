/*
 * Reuses coin objects instead of instantiating one per spawn. Start fills the static pool with
 * poolStartSize inactive copies of coinPrefab. getCoin returns the first inactive one, and when
 * all are in use it grows the pool by one and logs a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPooling : MonoBehaviour
{
    public int poolStartSize = 15;
    public static CoinPooling instance;
    public GameObject coinPrefab;
    static List<GameObject> coinPool;
    

	// Use this for initialization
	void Start ()
    {
        if (instance == null)
        {
            instance = this;
            coinPool = new List<GameObject>(poolStartSize);
        }
        coinPool.Clear();
        for (int i = 0; i < poolStartSize; i++)
        {
            GameObject newCoin = Instantiate(coinPrefab);
            newCoin.SetActive(false);
            coinPool.Add(newCoin);
        }
	}

    public GameObject getCoin()
    {
        foreach (GameObject coin in coinPool)
        {
            if (!coin.activeInHierarchy)
            {
                // The coin is returned still inactive; it counts as taken only once the caller
                // activates it.
                return coin;
            }
        }

        GameObject newCoin = Instantiate(coinPrefab);
        newCoin.SetActive(false);
        coinPool.Add(newCoin);
        Debug.LogWarning("Coin pool resized: " + coinPool.Count);
        return newCoin;
    }
}
