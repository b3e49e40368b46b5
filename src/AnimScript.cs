using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lost screen's "until reward" counter.
/// </summary>
public class AnimScript : MonoBehaviour
{
    public static int buttonsShowed = 0;

    void OnEnable()
    {
        CallUntilReward();
    }

    // Monedas que faltan para el siguiente regalo de 100 monedas
    public void CallUntilReward()
    {
        GetComponentInChildren<Text>().text = string.Empty + Mathf.Max(0, 100 - SaveGameSystem.getCoins());
        GetComponent<Animator>().Play("UntilReward", -1, 0f);
    }
}
