/*
 * Runs one pooled track module. On wake it finds its exit trigger and works out its far corner.
 * Each time the spawner reuses it, reset clears that corner and places a random set of pooled
 * coins. After the player trips the despawn trigger, despawn checks once a second until the corner
 * has moved past the right edge of the main camera's view. It then deactivates the module, returns
 * its coins and asks ModuleSpawner to add a new module.
 */
using System.Collections.Generic;
using UnityEngine;

public class Module : MonoBehaviour {
    /// <summary>
    /// Coins taken from CoinPooling for the current placement; releaseCoins deactivates them and
    /// empties the list.
    /// </summary>
    private List<GameObject> coinsUsed;

    private Transform triggerExit;
    private Vector3 extremeCorner;

    void Awake()
    {
        coinsUsed = new List<GameObject>();

        foreach(Transform child in transform)
        {
            if(child.tag == "TriggerExit")
            {
                triggerExit = child;
                break;
            }
        }

        getExtremeCorner();
    }

    public Vector3 getStartPosition()
    {
        return transform.position;
    }

    public Vector3 getFinishPosition()
    {
        return transform.Find("SpawnPoint").position;
    }
    
    void despawn() {
        if (!PlayerScript.gamePaused)
        {
            // Keeps retrying every second while the game is paused or the corner is still on
            // screen.
            if (isXVisible(getExtremeCorner(), DataManager.instance.mainCamera))
            {
                Invoke("despawn", 1.0f);
            }
            else {
                gameObject.SetActive(false);
                releaseCoins();
                ModuleSpawner.instance.Invoke("newModule", 0.1f);
            }
        }
        else {
            Invoke("despawn", 1.0f);
        }
    }

    static private bool isXVisible(Vector3 position, Camera camera)
    {
        // Only the horizontal screen coordinate is tested. For example, with a camera 1080 pixels
        // wide, a corner at x 1200 counts as not visible, so the module despawns.
        float screenSpacePosition = camera.WorldToScreenPoint(position).x;
        return screenSpacePosition <= camera.pixelWidth;
    }

    Vector3 getExtremeCorner()
    {
        // Vector3.zero means the corner has not been worked out yet. reset sets it back to zero so
        // the next call uses the first MeshRenderer found in the children.
        if (extremeCorner == Vector3.zero)
        {
            Bounds b = GetComponentInChildren<MeshRenderer>().bounds;

            // Takes the bounds' maximum x, maximum y and minimum z.
            extremeCorner = new Vector3(b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z - b.extents.z);
        }
        return extremeCorner;
    }

    // Devuelve al pool las monedas del modulo (despawn y reset)
    public void releaseCoins()
    {
        foreach (GameObject go in coinsUsed)
        {
            go.SetActive(false);
        }
        coinsUsed.Clear();
    }

    public void reset()
    {
        extremeCorner = Vector3.zero;
        ChooseCoins();
    }



    private void ChooseCoins()
    {
        Transform coinsLevel = transform.Find("Coins");
        if (coinsLevel.childCount == 0) return;
        int randomChild = Random.Range(0, coinsLevel.childCount);


        foreach (Transform child in coinsLevel)
        {
            // Coin groups are matched by name against the random index, so they must be named 0,
            // 1, 2 and so on. If no group has that name, no coins are placed.
            if (child.name == randomChild.ToString())
            {
                foreach (Transform grandChild in child)
                {
                    GameObject coin = CoinPooling.instance.getCoin();
                    coin.transform.position = new Vector3(grandChild.position.x, 0.1f, grandChild.position.z);
                    coin.SetActive(true);
                    coinsUsed.Add(coin);

                }
            }


        }
    }
}
