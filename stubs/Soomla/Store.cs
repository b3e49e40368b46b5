// Stand-in for the Soomla store SDK (billing). Nothing is ever paid here: a purchase request is answered, on a
// later frame as a real store does, by raising OnMarketPurchaseCancelled. The host registers the market's items.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        /// <summary>
        /// Does nothing here, while Soomla's refresh fetches the market's item details.
        /// </summary>
        public static void RefreshInventory() { }

        // Restores nothing: no purchase was ever made.
        public static void RestoreTransactions()
        {
            Host.Later(() => StoreEvents.OnRestoreTransactionsFinished?.Invoke(true));
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<int> OnUnexpectedStoreError;
        public static Action<bool> OnRestoreTransactionsFinished;

        static StoreEvents()
        {
            Host.cleared += () => { OnMarketPurchase = null; OnMarketPurchaseCancelled = null; OnUnexpectedStoreError = null; OnRestoreTransactionsFinished = null; };
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            Debug.Log("Store: buy " + itemId + " (unpaid)");
            PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(itemId);
            // An id never registered through AddMarketItem reaches the handlers as a null item,
            // where Soomla throws for an unknown item.
            Host.Later(() => StoreEvents.OnMarketPurchaseCancelled?.Invoke(item));
        }
    }

    public static class StoreInfo
    {
        static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();

        static StoreInfo() { Host.cleared += items.Clear; }

        /// <summary>Stand-in only: the host registers an item of the market with its price text.</summary>
        public static void AddMarketItem(string productId, string price)
        {
            if (!items.ContainsKey(productId)) items[productId] = new PurchasableVirtualItem(productId, new PurchaseWithMarket(new MarketItem(price)));
        }

        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            return productId != null && items.TryGetValue(productId, out PurchasableVirtualItem item) ? item : null;
        }
    }

    public class PurchasableVirtualItem
    {
        int balance;

        internal PurchasableVirtualItem(string itemId, object purchaseType) { ItemId = itemId; PurchaseType = purchaseType; }

        public string ItemId { get; }
        public object PurchaseType { get; }
        public int GetBalance() { return balance; }
        public void Give(int amount) { balance += amount; }
    }

    public class PurchaseWithMarket
    {
        internal PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
        public MarketItem MarketItem { get; }
    }

    public class MarketItem
    {
        internal MarketItem(string price) { MarketPriceAndCurrency = price; }
        public string MarketPriceAndCurrency { get; }
    }
}
