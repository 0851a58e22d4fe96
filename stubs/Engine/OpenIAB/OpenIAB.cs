// Stand-in for the OpenIAB Unity plugin's billing (OpenIAB, OpenIABEventManager, Options; the plugin and stores are not available here).
// No store takes money here: every purchase fails as not paid, unless a test calls OpenIAB.TestPaysNextPurchase first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_SKIP = 1 }

    public class Options
    {
        public string[] prefferedStoreNames = new string[0];
        public OptionsVerifyMode verifyMode;
    }

    public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

    public static class OpenIABEventManager
    {
        /// <summary>Billing is always supported here, so this never fires.</summary>
        public static event Action<string> billingNotSupportedEvent { add { } remove { } }
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;

        internal static void Purchased(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
        internal static void PurchaseFailed(int code, string e) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, e); }
    }

    public static class OpenIAB
    {
        public const int USER_CANCELLED = -1005;
        static bool ready;
        static readonly Dictionary<string, string> paidByTest = new Dictionary<string, string>();

        /// <summary>For tests only: the next purchase of this sku is paid, with this receipt. No start, setting or host command calls it.</summary>
        public static void TestPaysNextPurchase(string sku, string receipt) { paidByTest[sku] = receipt; }

        public static void init(Options options) { ready = true; }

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
            var purchase = Purchase.Create(sku, receipt);
            Debug.Log("OpenIAB: " + purchase);
            OpenIABEventManager.Purchased(purchase);
        }

        /// <summary>No store keeps the purchase here, so there is nothing to consume.</summary>
        public static void consumeProduct(Purchase purchase) { }
    }
}
