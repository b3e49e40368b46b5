using UnityEngine;

/// <summary>
/// The prize room's camera.
/// </summary>
public class PrizeCameraScript : MonoBehaviour
{
    // Tiene el PlayerSkin del cuarto
    public GameObject character;

    public void GoToPriceRoom(bool isAReward)
    {
        if (isAReward)
        {
            DataManager.instance.GetRandomGift();
        }
        else
        {
            character.GetComponent<PlayerSkin>().setSkin(DataManager.characterValue);
        }
    }
}
