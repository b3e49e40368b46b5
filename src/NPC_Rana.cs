/*
 * NPC variant that stores the Animator on its Meshes child, plays its animation when the player
 * passes, and on reset shows the standing mesh and hides the jumping one.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC_Rana : NPC {

    private Animator animator;

    private void Awake() {
        animator = transform.Find("Meshes").GetComponent<Animator>();
    }

    public override void onPlayerPass()
    {
        animator.Play("rana");
    }

    public override void reset()
    {
        transform.Find("Meshes").Find("Rana_jump").gameObject.SetActive(false);
        transform.Find("Meshes").Find("Rana_stand").gameObject.SetActive(true);
    }
}
