/*
 * Shows a coin-shop popup. Each time it is enabled, it fills the pack description and bonus labels
 * from localized format strings, then fills the price labels from the store's market prices if the
 * device has a network connection. The buy buttons start a store purchase by product id and then
 * attach the character-selection script's handler to market purchase events. The close and
 * legendary buttons only raise events, and a parent controller acts on them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Soomla.Store;
using UnityEngine.Events;

public class CoinsPopup : MonoBehaviour {



    public Text pack1Price;
    public Text pack2Price;
    public Text pack3Price;
    public Text legendaryPrice;

    [HideInInspector]
    public UnityEvent eventClose = new UnityEvent();
    [HideInInspector]
    public UnityEvent eventLegendaryRequested = new UnityEvent();


    void Start () {
        updatePrices();
    }

    void OnEnable () {
        // Each pack label formats the same localized template with its own coin count (200, 600 or
        // 1800), so a template of "{0} coins" would show "600 COINS" for pack 2.
        transform.Find("Image").Find("Pack1 Labels").Find("Desc").GetComponent<Text>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CoinsPack.CoinsPack"), 200).ToUpper();
        transform.Find("Image").Find("Pack2 Labels").Find("Desc").GetComponent<Text>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CoinsPack.CoinsPack"), 600).ToUpper();
        transform.Find("Image").Find("Pack3 Labels").Find("Desc").GetComponent<Text>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CoinsPack.CoinsPack"), 1800).ToUpper();

        transform.Find("Image").Find("Pack2 Labels").Find("Discount").GetComponent<Text>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CoinsPack.Bonus"), 150).ToUpper();
        transform.Find("Image").Find("Pack3 Labels").Find("Discount").GetComponent<Text>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CoinsPack.Bonus"), 1000).ToUpper();

        updatePrices();
    }

    void updatePrices() {

        // With no connection the store prices are not read, so the price labels keep whatever text
        // they already had.
        if(Application.internetReachability != NetworkReachability.NotReachable){
            pack1Price.text  = ItemPrice("coinpack1");
            pack2Price.text  = ItemPrice("coinpack2");
            pack3Price.text  = ItemPrice("coinpack3");
            legendaryPrice.text  = ItemPrice("charpack");
        }
    }

    string ItemPrice(string itemID)
    {

        PurchasableVirtualItem p = StoreInfo.GetPurchasableItemWithProductId(itemID);
        // The cast expects the product to be sold through the market; any other purchase type
        // throws InvalidCastException here.
        MarketItem mi = ((PurchaseWithMarket)p.PurchaseType).MarketItem;
        return mi.MarketPriceAndCurrency;
    }

    public void BuyCoinPack1(){
        StoreInventory.BuyItem("coinpack1");
        // The handler is attached after the purchase request, once for each button press.
        StoreEvents.OnMarketPurchase += DataManager.instance._charSelectionScript.onMarketPurchase;
    }
    public void BuyCoinPack2(){
        StoreInventory.BuyItem("coinpack2");
        StoreEvents.OnMarketPurchase += DataManager.instance._charSelectionScript.onMarketPurchase;
    }
    public void BuyCoinPack3(){
        StoreInventory.BuyItem("coinpack3");
        StoreEvents.OnMarketPurchase += DataManager.instance._charSelectionScript.onMarketPurchase;
    }

    public void LegendaryMoreInfo(){
        eventLegendaryRequested.Invoke();
    }

    public void close(){
        eventClose.Invoke();
    }

}
