using UnityEngine;
using UnityEngine.Events;
using CarrierBilling;

/// <summary>
/// Try-and-buy of the premium build: a number of free plays, then the full game is sold through the carrier
/// billing.
/// </summary>
public class TryNBuy : MonoBehaviour
{
    public static TryNBuy instance;

    // Partidas gratis antes de tener que comprar el juego
    public int freePlays = 3;

    public UnityEvent eventGamePurchased = new UnityEvent();
    public UnityEvent eventPurchaseFailed = new UnityEvent();

    // Dura mientras dure el proceso, a traves de las recargas de la escena
    private static bool purchaseFailed = false;

    void Awake()
    {
        instance = this;
    }

    public bool canPlay()
    {
        if (!(DataManager.FRENCH_PREMIUM_BUILD && DataManager.FRENCH_PREMIUM_TRYNBUY))
        {
            return true;
        }
        if (PlayerPrefs.GetInt("TryNBuyUnlocked", 0) == 1)
        {
            return true;
        }
        return PlayerPrefs.GetInt("RealTimesPlayed", 0) < freePlays;
    }

    public bool needSMSButton()
    {
        return purchaseFailed;
    }

    public void tryNBuy()
    {
        BillingClient.RequestPurchase("fullgame", false, onPurchaseAnswer);
    }

    public void tryNBuySMS()
    {
        BillingClient.RequestPurchase("fullgame", true, onPurchaseAnswer);
    }

    public void buyLegendary()
    {
        if (PlayerPrefs.GetInt("TryNBuyUnlocked", 0) == 1)
        {
            DataManager.instance.BuyLegendaryPack();
        }
        else
        {
            tryNBuy();
        }
    }

    void onPurchaseAnswer(bool paid)
    {
        if (paid)
        {
            PlayerPrefs.SetInt("TryNBuyUnlocked", 1);
            eventGamePurchased.Invoke();
        }
        else
        {
            purchaseFailed = true;
            eventPurchaseFailed.Invoke();
        }
    }
}
