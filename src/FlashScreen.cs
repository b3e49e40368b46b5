/*
 * Plays the FlashScreen animation whenever enabled and deactivates the object 0.8 seconds later.
 */
using UnityEngine;

public class FlashScreen : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Animator>().Play("FlashScreen");
        Invoke("Destroy",0.8f);
    }

    void Destroy()
    {
        gameObject.SetActive(false);
    }
}
