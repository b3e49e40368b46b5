/*
 * On the first play ever, destroys the long start object and creates the tutorial start prefab at
 * this object's position; otherwise nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartModuleScript : MonoBehaviour {

    [SerializeField]
    private GameObject longStart;
    [SerializeField]
    private GameObject tutorialStart;

    void Start()
    {
        if(SaveGameSystem.getTimesPlayed() == 0)
        {
            TutorialStart();
        }
    }

    void Update()
    {
    }

    void TutorialStart()
    {
        Destroy(longStart);
        Instantiate(tutorialStart, this.transform.position, Quaternion.identity);
    }
}
