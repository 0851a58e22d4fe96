// Stand-in for the OpenIAB Unity plugin's billing (OpenIAB, OpenIABEventManager, Options, Inventory; the plugin and stores are not available here).
// No store takes money here: every purchase fails as not paid, unless a test calls OpenIAB.TestPaysNextPurchase first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING = 0, VERIFY_SKIP = 1, VERIFY_ONLY_KNOWN = 2 }

    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public string[] prefferedStoreNames = new string[0];
        public OptionsVerifyMode verifyMode;
    }

    public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play", STORE_AMAZON = "com.amazon.apps"; }
    public static class OpenIAB_iOS { public const string STORE = "appstore"; }

    public class Inventory
    {
        readonly List<Purchase> purchases;
        internal Inventory(List<Purchase> purchases) { this.purchases = purchases; }
        public List<Purchase> GetAllPurchases() { return purchases.ToList(); }
        public Purchase GetPurchase(string sku) { return purchases.FirstOrDefault(p => p.Sku == sku); }
        public bool HasPurchase(string sku) { return GetPurchase(sku) != null; }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void BillingNotSupported(string e) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(e); }
        internal static void InventoryQueried(Inventory i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
        internal static void InventoryFailed(string e) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(e); }
        internal static void Purchased(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
        internal static void PurchaseFailed(int code, string e) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, e); }
        internal static void Consumed(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
        internal static void ConsumeFailed(string e) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }
    }

    public static class OpenIAB
    {
        public const int USER_CANCELLED = -1005;
        static bool ready;
        static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
        static readonly List<Purchase> owned = new List<Purchase>();
        static readonly Dictionary<string, string> paidByTest = new Dictionary<string, string>();

        /// <summary>For tests only: the next purchase of this sku is paid, with this receipt. No start, setting or host command calls it.</summary>
        public static void TestPaysNextPurchase(string sku, string receipt) { paidByTest[sku] = receipt; }

        public static void init(Options options)
        {
            ready = true;
            OpenIABEventManager.BillingSupported();
        }

        public static void mapSku(string sku, string storeName, string storeSku) { storeSkus[storeName + "/" + sku] = storeSku; }

        public static void queryInventory() { queryInventory(null); }

        public static void queryInventory(string[] skus)
        {
            if (!ready) { OpenIABEventManager.InventoryFailed("Billing is not initialized"); return; }
            OpenIABEventManager.InventoryQueried(new Inventory(owned.Where(p => skus == null || skus.Contains(p.Sku)).ToList()));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (!ready) { OpenIABEventManager.PurchaseFailed(-1, "Billing is not initialized"); return; }
            string receipt;
            if (!paidByTest.Remove(sku, out receipt))
            {
                Debug.Log("OpenIAB: purchase of " + sku + " not paid");
                OpenIABEventManager.PurchaseFailed(USER_CANCELLED, "User cancelled: the purchase of " + sku + " was not paid");
                return;
            }
            var purchase = Purchase.Create(sku, developerPayload, "stand-in", receipt);
            owned.Add(purchase);
            Debug.Log("OpenIAB: " + purchase);
            OpenIABEventManager.Purchased(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            Purchase own = owned.FirstOrDefault(p => p.Sku == purchase.Sku && p.Token == purchase.Token);
            if (own == null) { OpenIABEventManager.ConsumeFailed("Item not owned: " + purchase.Sku); return; }
            owned.Remove(own);
            OpenIABEventManager.Consumed(own);
        }
    }
}
