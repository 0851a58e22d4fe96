// Stand-in for the OpenIAB Unity plugin's OnePF.Purchase (the plugin is not available here).
using System;

namespace OnePF
{
    public class Purchase
    {
        public string ItemType { get; private set; }
        public string OrderId { get; private set; }
        public string Sku { get; private set; }
        public long PurchaseTime { get; private set; }
        public string DeveloperPayload { get; private set; }
        public string Token { get; private set; }
        public string Signature { get; private set; }
        public string Receipt { get; private set; }
        public string AppstoreName { get; private set; }

        /// <summary>An iOS purchase is proven by its receipt, which also serves as its signature.</summary>
        public static Purchase CreateForIOS(string sku, string receipt)
        {
            return new Purchase { ItemType = "inapp", Sku = sku, Receipt = receipt, Signature = receipt, AppstoreName = "appstore" };
        }

        internal static Purchase Create(string sku, string payload, string store, string receipt)
        {
            string id = Guid.NewGuid().ToString("N");
            return new Purchase { ItemType = "inapp", OrderId = id, Sku = sku, DeveloperPayload = payload, Token = id, Signature = receipt, Receipt = receipt, AppstoreName = store, PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        }

        public override string ToString() { return "Purchase sku=" + Sku + " order=" + OrderId; }
    }
}
