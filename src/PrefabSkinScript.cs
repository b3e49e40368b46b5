/*
 * Replaces a module's tagged skin mesh with a prefab for the current skin, loaded from Resources;
 * the listed skins keep the existing mesh.
 */
using UnityEngine;

public class PrefabSkinScript : MonoBehaviour {
    GameObject[] skin;
    GameObject mesh;

    void Start() {
        SkinMesh();

    }

    public void SkinMesh() {
        string currentChar = DataManager.charSkin;

        if (currentChar == "Default" || currentChar == "Poop" || currentChar == "Unicorn") return;
        
        foreach (Transform child in transform) {
            if (child.tag == "MeshSkin") {
                mesh = child.gameObject;
                break;
            }
        }

        string prefabName = mesh.name;
        try {

            // The path is Skin, then the skin, then Modules, then the mesh name followed by the
            // skin. If nothing loads, Instantiate throws on null and the catch only logs a
            // message.
            GameObject go = Instantiate(Resources.Load("Skin/" + currentChar + "/Modules/" + prefabName + currentChar, typeof(GameObject)), mesh.transform.position, Quaternion.identity) as GameObject;

            go.transform.parent = transform;
            mesh.SetActive(false);
        } catch {
            print("This character's skin wasn't found");
        }
    }
}
