// Stand-in for the OpenIAB Unity plugin's OnePF.Purchase (the plugin is not available here).
using System;

namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; private set; }
        public string Token { get; private set; }
        public string Signature { get; private set; }

        /// <summary>An iOS purchase is proven by its receipt, which also serves as its signature.</summary>
        public static Purchase CreateForIOS(string sku, string receipt)
        {
            return new Purchase { Sku = sku, Signature = receipt };
        }

        internal static Purchase Create(string sku, string receipt)
        {
            return new Purchase { Sku = sku, Token = Guid.NewGuid().ToString("N"), Signature = receipt };
        }

        public override string ToString() { return "Purchase sku=" + Sku; }
    }
}
