/*
 * Shows the legendary character pack offer with its current price and double price, both read by
 * product id from the store's market data. Buying either starts a store purchase or, in French
 * premium try-and-buy builds, hands the purchase to TryNBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Soomla.Store;
using UnityEngine.Events;

public class PromoBanner : MonoBehaviour {




    public Text currentPrice;
    public Text doublePrice;

    [HideInInspector]
    public UnityEvent eventClose = new UnityEvent();



    void Start () {
        // Prices are filled in Start and again on each enable, but only when the device reports a
        // network connection.
        if(Application.internetReachability != NetworkReachability.NotReachable){
            currentPrice.text  = CharPrice(DataManager.instance._charSelectionScript.packName);
            doublePrice.text  = CharPrice(DataManager.instance._charSelectionScript.doublePricePackName);
        }
    }

    void OnEnable () {
        if(Application.internetReachability != NetworkReachability.NotReachable){
            currentPrice.text  = CharPrice(DataManager.instance._charSelectionScript.packName);
            doublePrice.text  = CharPrice(DataManager.instance._charSelectionScript.doublePricePackName);
        }
    }

    string CharPrice(string itemID)
    {

        PurchasableVirtualItem p = StoreInfo.GetPurchasableItemWithProductId(itemID);
        // Expects a market purchase type; any other type throws InvalidCastException.
        MarketItem mi = ((PurchaseWithMarket)p.PurchaseType).MarketItem;
        return mi.MarketPriceAndCurrency;
    }

    public void packBuy(){
        if(DataManager.FRENCH_PREMIUM_BUILD && DataManager.FRENCH_PREMIUM_TRYNBUY){
            TryNBuy.instance.buyLegendary();
        }else{
            StoreInventory.BuyItem(DataManager.instance._charSelectionScript.packName);
            // The handler is attached after each buy request in the store branch.
            StoreEvents.OnMarketPurchase += DataManager.instance._charSelectionScript.onMarketPurchase;
        }
    }

    public void close(){
        eventClose.Invoke();
    }

}
