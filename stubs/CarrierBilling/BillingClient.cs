// Stand-in for the carrier billing behind try-and-buy: nothing is ever paid here. Each request is refused on a
// later frame, as a real billing would answer; the request keeps the caller's callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CarrierBilling
{
    public static class BillingClient
    {
        public class Request { public string product; public bool sms; public Action<bool> callback; }

        public static readonly List<Request> requests = new List<Request>();

        static BillingClient() { Host.cleared += requests.Clear; }

        public static void RequestPurchase(string product, bool sms, Action<bool> callback)
        {
            Debug.Log("Billing: " + product + (sms ? " by SMS" : "") + " (unpaid)");
            requests.Add(new Request { product = product, sms = sms, callback = callback });
            Host.Later(() => callback(false));
        }
    }
}
