/*
 * NPC variant whose reset hides all three mesh sets and shows the one matching the selected
 * character's skin name, in the standing pose. When the player passes, it plays the animation on
 * that set's Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC_Pajarito : NPC {
    private GameObject activeMeshes;

    public override void onPlayerPass()
    {
        activeMeshes.GetComponent<Animator>().Play("pajarito");
    }

    public override void reset()
    {
        // All sets are hidden first, so a pooled copy reused after a skin change shows only the
        // current set.
        transform.Find("Meshes").gameObject.SetActive(false);
        transform.Find("Meshes_Tucancito").gameObject.SetActive(false);
        transform.Find("Meshes_Murcielaguito").gameObject.SetActive(false);
        if (CatSelectionData.getCatData(DataManager.characterValue).skinName == "Olympics") {
            activeMeshes = transform.Find("Meshes_Tucancito").gameObject;
        } else if (CatSelectionData.getCatData(DataManager.characterValue).skinName == "Halloween") {
            activeMeshes = transform.Find("Meshes_Murcielaguito").gameObject;
        } else {
            activeMeshes = transform.Find("Meshes").gameObject;
        }
        activeMeshes.SetActive(true);
        activeMeshes.transform.Find("Pajarito_flying_wings_up").gameObject.SetActive(false);
        activeMeshes.transform.Find("Pajarito_flying_wings_down").gameObject.SetActive(false);
        activeMeshes.transform.Find("Pajarito_stand").gameObject.SetActive(true);
    }
}
