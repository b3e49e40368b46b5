/*
 * Places at most one pooled NPC on a newly added module. With chance moduleSpawnProbability, it
 * picks a random qualifying DeathScript child and takes an NPC of a random kind from its pool. The
 * NPC is set just above that child, turned around if a forward raycast hits nothing, reset and
 * then activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCSpawner : MonoBehaviour {
    private const int POOL_SIZE = 3;

    [Range(0, 1)]
    [Tooltip("Probabilidad de 0 a 1 de que aparezca un NPC. Maximo 1 por modulo.")]
    public float moduleSpawnProbability;

    public NPC[] npcs;

    private List<List<GameObject>> npcPool;

    void Start()
    {
        npcPool = new List<List<GameObject>>(npcs.Length);
        for (int i = 0; i < npcs.Length; i++)
        {
            npcPool.Add(new List<GameObject>(POOL_SIZE));
            for(int j = 0; j < POOL_SIZE; j++)
            {
                npcPool[i].Add(Instantiate(npcs[i].gameObject));
                npcPool[i][j].name = npcs[i].name;
                npcPool[i][j].SetActive(false);
            }
        }
    }

    public void spawnInModule(GameObject module)
    {
        List<DeathScript> candidates = new List<DeathScript>();
        foreach(Transform child in module.transform)
        {
            DeathScript dscript = child.GetComponent<DeathScript>();
            if(dscript != null)
            {
                // Only non-waterfall hazards that are at least as wide in x as they are deep in z
                // qualify; if none do, no NPC appears.
                if (!dscript.isWaterFall && child.localScale.x >= child.localScale.z)
                {
                    candidates.Add(dscript);
                }
            }

        }

        if(candidates.Count == 0)
        {
            return;
        }

        Transform target = candidates[Random.Range(0, candidates.Count)].transform;
        GameObject go = getNPC();

        go.transform.position = new Vector3(target.position.x, target.position.y + 0.1f, target.position.z);
        go.transform.localRotation = Quaternion.identity;
        
        Vector3 pos = go.transform.position;
        // Mask that selects only the Default layer.
        int layerMask = 1 << LayerMask.NameToLayer("Default");
        // Casts 17 units forward from the hazard's height, including triggers. With no hit, the
        // NPC turns 180 degrees to face the other way.
        bool wasHit = Physics.Raycast(new Vector3(pos.x, pos.y - 0.1f, pos.z), go.transform.forward, 17, layerMask, QueryTriggerInteraction.Collide);
        if (!wasHit)
        {
            go.transform.Rotate(new Vector3(0, 180, 0));
        }

        go.GetComponent<NPC>().reset();

        go.SetActive(true);

    }

    public void onModuleAdded(GameObject module)
    {
        // Float Random.Range includes both ends, so a chance of 1 always spawns, and 0 spawns only
        // on an exact roll of 0.
        if(Random.Range(0.0f, 1.0f) <= moduleSpawnProbability)
        {
            spawnInModule(module);
        }
    }

    GameObject getNPC()
    {
        int itemKind = Random.Range(0, npcPool.Count);

        // The chosen kind's pool grows by one copy when all of its copies are active.
        foreach (GameObject respawn in npcPool[itemKind])
        {
            if (!respawn.activeInHierarchy)
            {
                return respawn;
            }
        }

        Debug.Log("Warning: NPC pool resized.");

        GameObject newRespawn = Instantiate(npcs[itemKind].gameObject);
        newRespawn.SetActive(false);
        npcPool[itemKind].Add(newRespawn);

        return newRespawn;
    }

}
