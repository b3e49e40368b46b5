/*
 * Spawns river platforms from PoolingScript's shared pools at its parent's SpawnPoint, the first
 * time it becomes visible after being enabled. While gotToEnd is set, picks come from a window of
 * rivers starting at poolPos, and the window moves after enough placements. Once the window runs
 * past the end, picks come from LastSegmentList. When the generated count reaches specialPlace,
 * prefabStop is placed there instead. DestroyModule schedules the parent's deactivation after a
 * delay that gets shorter with each call.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour {


    /// <summary>
    /// Shared by all instances: true while platforms come from rivers, false once the
    /// LastSegmentList stage begins.
    /// </summary>
    public static bool gotToEnd =true;
    private Vector3 spawnPos;
    /// <summary>
    /// Limits each enable to one follow-on spawn, even if the object becomes visible several times.
    /// </summary>
    private bool sawIt = false;
    /// <summary>
    /// When set, Destroy removes this object instead of deactivating the parent module.
    /// </summary>
    public static bool mustDie = false;
    private float destroyTime = 6f;

    void OnEnable()
    {
        foreach (Transform child in transform.parent)
        {
            if (child.name == "SpawnPoint")
            {
                spawnPos = child.transform.position;
            }
        }
        sawIt = false;
    }

    private void OnBecameVisible()
    {
        GenerateLevel();
    }

    void GenerateLevel()
    {
        if (!sawIt && HUDScript.platformsGenerated != PoolingScript.specialPlace)
        {
            if (gotToEnd)
            {
                for (int i = 0; i < PoolingScript.rivers.Count; i++)
                {
                    int[] arrayB = { UnityEngine.Random.Range(0, PoolingScript.poolingBag), UnityEngine.Random.Range(PoolingScript.arrLength, PoolingScript.arrLength + PoolingScript.poolingBag) };
                    
                    // Picks within the window starting at poolPos; for example, poolPos 10 and
                    // poolingBag 4 give indices 10 to 13.
                    int randomNumber = UnityEngine.Random.Range(0, PoolingScript.poolingBag);
                    randomNumber += PoolingScript.poolPos;


                    // An index past the end of rivers is replaced by one of the poolingBag indices
                    // that end at arrLength - 2.
                    if (randomNumber > PoolingScript.rivers.Count - 1)
                    {
                        randomNumber = PoolingScript.arrLength - PoolingScript.poolingBag - 1 + UnityEngine.Random.Range(0, PoolingScript.poolingBag)  ;
                        
                    }
                    // Skips platforms that are in use or share this parent's name. It makes at
                    // most rivers.Count random tries and stops after the first placement.
                    if (!PoolingScript.rivers[randomNumber].activeInHierarchy && transform.parent.name != PoolingScript.rivers[randomNumber].name)
                    {
                        PoolingScript.rivers[randomNumber].transform.position = spawnPos;
                        PoolingScript.rivers[randomNumber].SetActive(true);
                        HUDScript.platformsGenerated++;
                        PoolingScript.platformChange++;
                        // Example: with moduleTransition 3, the fourth placement since the last
                        // shift moves the window by positionTrans, as long as the current window
                        // still fits inside rivers.
                        if (PoolingScript.platformChange > PoolingScript.moduleTransition)
                        {

                            if (PoolingScript.poolPos + PoolingScript.poolingBag < PoolingScript.rivers.Count)
                            {
                                PoolingScript.poolPos += PoolingScript.positionTrans;
                                print("cambio posicion de pool a: " + PoolingScript.poolPos);
                                PoolingScript.platformChange = 0;

                                if (PoolingScript.poolPos >= PoolingScript.rivers.Count)
                                {
                                    gotToEnd = false;
                                    print("Empezados los modulos end");
                                }
                                
                            }
                            else if (PoolingScript.poolPos >= PoolingScript.rivers.Count)
                            {
                                print("LLEGO AL LIMITE");
                                gotToEnd = false;
                            }
                        }
                        break;
                    }
                }
            }
            else if (!gotToEnd)
            {
                for (int i = 0; i < PoolingScript.LastSegmentList.Count; i++)
                {
                    int randomNumber = UnityEngine.Random.Range(0, PoolingScript.LastSegmentList.Count);
                    if (!PoolingScript.LastSegmentList[randomNumber].activeInHierarchy && transform.parent.name != PoolingScript.LastSegmentList[randomNumber].name)
                    { 
                        PoolingScript.LastSegmentList[randomNumber].transform.position = spawnPos;
                        PoolingScript.LastSegmentList[randomNumber].SetActive(true);
                        break;
                    }
                }
            }
            // Set even when every try failed, so this module never retries a spawn.
            sawIt = true;
        }
        else if(HUDScript.platformsGenerated == PoolingScript.specialPlace && !sawIt)
        {
            Debug.Log(HUDScript.platformsGenerated + " platformsGenerated! Generando el nexo");
            Instantiate(PoolingScript.prefabStop, spawnPos, Quaternion.identity);
            sawIt = true;
            HUDScript.platformsGenerated++;
        }
    }

    /// <summary>
    /// Called by name from DestroyModule; deactivating the parent lets the pool pick that module
    /// again.
    /// </summary>
    void Destroy()
    {
        if (!mustDie)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else if (mustDie)
        {
            Destroy(gameObject);
        }
    }

    void OnDisable()
    {
        // Drops any pending Destroy when this object is disabled.
        CancelInvoke();
    }

    public void DestroyModule()
    {
        if (!PlayerScript.gamePaused)
        {
            // Each call lowers the delay by 0.05 seconds while it is at least 1, so it falls from
            // 6 to just under 1. Calls made while paused schedule nothing.
            if (destroyTime >= 1)
            {
                destroyTime -= 0.05f;

            }
            Invoke("Destroy", destroyTime);
        }
    }
}
