/*
 * Builds and feeds the endless chain of modules. Start pools six copies of every module prefab for
 * each difficulty tier. It then removes the tutorial module, queues the saved highscore as a score
 * to show, and lays down the first modules. Each later newModule call, made by a Module after it
 * despawns, picks a module of a different kind from the current tier and attaches it to the
 * previous module's SpawnPoint. It also moves to the next tier after playCount spawns and lets
 * NPCSpawner decorate the module. reset deactivates every pooled module and starts again from tier
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;


public class ModuleSpawner : MonoBehaviour {
    private const int COUNT_PER_ITEM = 6;

    public bool testModules = false;
    int lastTestModule = 0;

    public static ModuleSpawner instance;

    [System.Serializable]
    public struct Modules2D {
        /// <summary>
        /// Number of modules spawned from this tier before moving to the next; the last tier never
        /// advances.
        /// </summary>
        public int playCount;
        public GameObject[] modules;
    }

    public Modules2D[] difficulties;
    public Module startModule;
    public Module tutorialModule;
    /// <summary>
    /// Indexed as [tier][module kind][copy]. Each inner list starts with COUNT_PER_ITEM inactive
    /// copies and grows when all of them are in use.
    /// </summary>
    private List<List<GameObject>>[] pooledModules;
    private GameObject lastModule;

    private int current_difficulty;
    private int spawned_in_difficulty;

    /// <summary>
    /// Kind of the previous module in the current tier, so the next random pick differs from it; -1
    /// means any kind may follow.
    /// </summary>
    private int last_module_type = -1;

    /// <summary>
    /// Modules already placed that the player has not yet entered; ModuleDespawnTrigger removes
    /// each one as the player enters it.
    /// </summary>
    public List<Module> nextModules = new List<Module>();

	void Start () {
        instance = this;

        pooledModules = new List<List<GameObject>>[difficulties.Length];
        for (int i = 0; i < difficulties.Length; i++) {
            pooledModules[i] = new List<List<GameObject>>(difficulties[i].modules.Length);
            for(int j = 0; j < difficulties[i].modules.Length; j++) {
                List<GameObject> list = new List<GameObject>(COUNT_PER_ITEM);
                for(int k = 0; k < COUNT_PER_ITEM; k++) {
                    GameObject currentModule = Instantiate(difficulties[i].modules[j]);
                    // The copy takes the prefab name without the (Clone) suffix Unity adds, so
                    // test mode can match modules by name prefix.
                    currentModule.name = difficulties[i].modules[j].name;

                    currentModule.SetActive(false);
                    list.Add(currentModule);
                }
                pooledModules[i].Add(list);
            }
        }
        // Passing false always destroys the tutorial module, so the regular start module is used.
        TutorialStart(false);
        Waypoints.scoresToShow.Add(SaveGameSystem.getHighscore());
        startLevel();
    }

    private void TutorialStart(bool on) {
        if (SaveGameSystem.getTimesPlayed() == 0 && on) {
            Destroy(startModule.gameObject);
            tutorialModule.gameObject.SetActive(true);
            startModule = tutorialModule;
        } else {
            Destroy(tutorialModule.gameObject);
        }
    }

    public void newModule() {
        GameObject module = getModule();
        insertModule(module);
    }

    private GameObject getModule() {
        // Test mode ignores difficulty and takes modules by a running number matched against name
        // prefixes; it returns null when no name matches.
        if (testModules) {
            lastTestModule = lastTestModule + 1;
            GameObject mod = null;

            print("Attempting to spawn module number " + lastTestModule);
            foreach (List<List<GameObject>> difficulty in pooledModules) {
                foreach (List<GameObject> gos in difficulty) {
                    foreach (GameObject go in gos) {
                        if (lastTestModule == 24 && go.name.StartsWith("M_24 ") || go.name.StartsWith("M_" + lastTestModule + "_") ) {
                            print("Found!");
                            mod = go;
                        }
                        if (mod != null) {
                            break;
                        }
                    }

                    if (mod != null) {
                        break;
                    }
                }

                if (mod != null) {
                    break;
                }
            }
            return mod;
        }

        List<List<GameObject>> currentDifficulty = pooledModules[current_difficulty];

        int moduleKind = last_module_type;

        // With a single kind, the no-repeat loop below would never end, so kind 0 is taken
        // directly.
        if (currentDifficulty.Count == 1) {
            moduleKind = 0;
        } else {
            while (moduleKind == last_module_type) {
                moduleKind = Random.Range(0, currentDifficulty.Count);
            }
        }

        last_module_type = moduleKind;


        // Reuses the first inactive copy. A new copy is made and added to the pool only when every
        // copy is active.
        foreach (GameObject respawn in currentDifficulty[moduleKind]) {
            if (!respawn.activeInHierarchy) {
                return respawn;
            }
        }

        Debug.Log("Warning: Checkpoint pool resized.");

        GameObject newRespawn = Instantiate(difficulties[current_difficulty].modules[moduleKind]);
        newRespawn.SetActive(false);
        pooledModules[current_difficulty][moduleKind].Add(newRespawn);

        return newRespawn;
    }

    private void insertModule(GameObject module, bool first = false) {
        if (!first) {
            // Each module starts at the previous module's SpawnPoint, which keeps the chain
            // continuous; the first one goes after the start module.
            module.transform.position = lastModule.GetComponent<Module>().getFinishPosition();
        } else {
            module.transform.position = startModule.getFinishPosition();
        }
        module.transform.rotation = Quaternion.identity;
        module.SetActive(true);
        module.GetComponent<Module>().reset();
        lastModule = module;

        spawned_in_difficulty++;
        // Example: with playCount 5, the fifth spawn in tier 0 moves to tier 1 and sets
        // last_module_type to -1, so any kind may follow.
        if (current_difficulty < difficulties.Length - 1 && spawned_in_difficulty >= difficulties[current_difficulty].playCount) {
            last_module_type = -1;
            spawned_in_difficulty = 0;
            current_difficulty++;
        }

        nextModules.Add(module.GetComponent<Module>());
        GetComponent<NPCSpawner>().onModuleAdded(module);
    }

    public void removeNextModule(Module modulo) {
        nextModules.Remove(modulo);
    }

    public void reset() {
        foreach (List<List<GameObject>> difficulty in pooledModules) {
            foreach (List<GameObject> gos in difficulty) {
                foreach (GameObject go in gos) {
                    // Cancels pending despawn calls so a module deactivated here does not despawn
                    // later and request an extra module.
                    go.GetComponent<Module>().CancelInvoke();
                    go.GetComponent<Module>().releaseCoins();
                    go.SetActive(false);
                }
            }
        }
        // Also cancels any newModule calls that despawning modules have already scheduled on the
        // spawner.
        CancelInvoke();
        nextModules.Clear();

        startLevel();
    }

    private void startLevel() {
        current_difficulty = 0;
        spawned_in_difficulty = 0;

        if (testModules) {
            insertModule(getModule(), true);
            // Test mode lays down 29 modules in order; normal play lays down seven.
            for (int i = 0; i < 28; i++) { 
                insertModule(getModule());
            }
        } else {
            insertModule(getModule(), true);
            insertModule(getModule());
            insertModule(getModule());
            insertModule(getModule());
            insertModule(getModule());
            insertModule(getModule());
            insertModule(getModule());
        }
    }

}
