/*
 * Builds the visible character model as a child of this object from the CatSelectionData catalog.
 * Start shrinks this object to 0.3 of its scale and applies DataManager.characterValue. setSkin
 * destroys any previous skin, instantiates the chosen prefab, sets its draw order, parents and
 * orients it, and records currentSkin. setBlack tints the skin's EntityRenderer black or white.
 */
using UnityEngine;
using Spriter2UnityDX;

public class PlayerSkin : MonoBehaviour
{
    public int defaultSkinID;
    public Camera lookAtCamera;
    [HideInInspector]
    public GameObject skin;
    [HideInInspector]
    public int currentSkin;
    // Use this for initialization
    void Start ()
    {
        transform.localScale = Vector3.Scale(transform.localScale,new Vector3(.3f,.3f,.3f));
        setSkin(DataManager.characterValue);
    }
	
    public void setSkin(int skinID)
    {
        if (skin != null)
        {
            Destroy(skin);
        }

        // The "RANDOM" entry resolves to a real random character only under an object named
        // "Player"; its skin name also goes to DataManager.charSkin. currentSkin then holds the
        // resolved ID.
        if (transform.parent.name == "Player" && CatSelectionData.getCatData(skinID).name == "RANDOM")
        {
            int newSkinID = DataManager.instance.getRandomCharacter();
            skin = Instantiate(CatSelectionData.getCatData(newSkinID).characterPrefab);
            DataManager.charSkin = CatSelectionData.getCatData(newSkinID).skinName;
            skinID = newSkinID;
        }
        else
        {
            skin = Instantiate(CatSelectionData.getCatData(skinID).characterPrefab);
        }
        if (skinID != 22)
        {
            skin.GetComponent<EntityRenderer>().ApplySpriterZOrder = true;
            skin.GetComponent<EntityRenderer>().SortingOrder = 0;
        }
        else
        {
            // Skin ID 22 keeps its own sprite ordering, with every sorting order raised by 13,
            // instead of the EntityRenderer setup.
            SpriteRenderer[] render = skin.transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer r in render)
            {
                r.sortingOrder = r.sortingOrder + 13;
            }
        }
        skin.transform.parent = transform;
        skin.transform.localPosition = Vector3.zero;
        if (lookAtCamera != null)
        {
            skin.transform.LookAt(lookAtCamera.transform);
        }
        else
        {
            skin.transform.localRotation = Quaternion.identity;
        }
        // An X scale of -1 mirrors the model horizontally.
        skin.transform.localScale = new Vector3(-1, 1, 1);
        currentSkin = skinID;
        // Errors are swallowed, so a skin with no PlayerScript above it still finishes setup.
        try
        {
            GetComponentInParent<PlayerScript>().LegendarySkin(CatSelectionData.getCatData(currentSkin).skinName);
        }
        catch
        {

        }
        
    }

    public void setBlack(bool black)
    {
        if(black)
        {
            skin.GetComponent<EntityRenderer>().Color = new Color(0,0,0,255);
        }
        else
        {
            skin.GetComponent<EntityRenderer>().Color = new Color(255, 255, 255, 255);
        }
    }
}
