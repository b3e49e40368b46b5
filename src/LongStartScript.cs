/*
 * Loops alfa toward beta's starting position while the game is paused, and jumps alfa back to its
 * own start whenever it reaches beta's x.
 */
using UnityEngine;
using UnityEngine.UI;

public class LongStartScript : MonoBehaviour
{

    [Tooltip("GameObject que se mueve hacia beta")]
    public GameObject alfa;
    [Tooltip("Destino de alfa")]
    public GameObject beta;
    [Tooltip("Velocidad de movimiento")]
    [Range(0, 10)]
    public float speed = 3;

    Vector3 betaStart;
    Vector3 alfaStart;

    bool playAnim;

    // Use this for initialization
    void Start()
    {
        alfaStart = alfa.transform.position;
        betaStart = beta.transform.position;
        playAnim = true;
    }

    // Update is called once per frame
    void Update()
    {
        // At speed 3 and 60 fps, step is 0.05 units per frame.
        float step = speed * Time.deltaTime;
        if (!PlayerScript.gamePaused)
        {
            // Once the game is unpaused, playAnim stays false for good, because only Start sets it
            // true.
            playAnim = false;
        }

        if (playAnim)
        {
            alfa.transform.position = Vector3.MoveTowards(alfa.transform.position, betaStart, step);
        }
        if (alfa.transform.position.x <= beta.transform.position.x)
        {
            alfa.transform.position = alfaStart;
        }
    }

}
