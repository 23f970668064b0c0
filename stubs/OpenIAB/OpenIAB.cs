// Stand-in for the OnePF OpenIAB billing plugin (headless vendor stand-in; see README). Billing
// answers unpaid: init reports billing not supported, queries and purchases fail. A test may set
// OpenIAB.TestBillingSupported before init to get a working local store. Every answer is raised as
// an OpenIABEventManager event on the next frame, as the plugin's native messages arrive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace OnePF
{
    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
    }

    public class SkuDetails
    {
        public string Sku { get; private set; }
        public string Price { get; private set; }
        public string CurrencyCode { get; private set; }

        public SkuDetails(string sku, string price, string currencyCode)
        {
            Sku = sku;
            Price = price;
            CurrencyCode = currencyCode;
        }
    }

    public class Purchase
    {
        public string Sku { get; private set; }
        public string OriginalJson { get; private set; }
        public string Signature { get; private set; }
        public string Token { get; private set; }

        // A purchase made now: its receipt JSON, a token and the receipt's SHA-256 as signature.
        internal Purchase(string sku, int orderNumber)
        {
            Sku = sku;
            Token = Guid.NewGuid().ToString("N");
            OriginalJson = new JsonObject
            {
                ["orderId"] = "GPA.0000-" + orderNumber.ToString("D4"),
                ["productId"] = sku,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = Token
            }.ToJsonString();
            // This signature is only a SHA-256 hash of the receipt, unlike Google Play, which
            // signs receipts with the app's RSA key, so a check against that public key would
            // fail.
            Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(OriginalJson)));
        }

        public override string ToString()
        {
            return "Purchase " + Sku + " " + Token;
        }
    }

    public class Inventory
    {
        private readonly List<SkuDetails> _skus;
        private readonly List<Purchase> _purchases;

        internal Inventory(List<SkuDetails> skus, List<Purchase> purchases)
        {
            _skus = skus;
            _purchases = purchases;
        }

        public List<Purchase> GetAllPurchases()
        {
            return _purchases;
        }

        public List<SkuDetails> GetAllAvailableSkus()
        {
            return _skus;
        }

        public SkuDetails GetSkuDetails(string sku)
        {
            return _skus.Find(d => d.Sku == sku);
        }
    }

    public static class OpenIAB
    {
        // Stand-in-only: when true at init, billing is supported and the local store sells the mapped skus.
        public static bool TestBillingSupported;

        private static readonly List<string> _mappedSkus = new List<string>();
        private static readonly List<Purchase> _owned = new List<Purchase>();
        private static bool _billingSupported;
        private static int _orders;

        /// <summary>
        /// storeName and storeSku are ignored here, so each sku is sold and reported under the
        /// game's own name; in OpenIAB, mapSku maps the sku to that store's own product id.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
            if (!_mappedSkus.Contains(sku))
            {
                _mappedSkus.Add(sku);
            }
        }

        /// <summary>
        /// The options are not read here, unlike OpenIAB, which uses their store keys and search
        /// strategy when it binds to a store.
        /// </summary>
        public static void init(Options options)
        {
            _billingSupported = TestBillingSupported;
            if (_billingSupported)
            {
                OpenIABEventManager.PostBillingSupported();
            }
            else
            {
                OpenIABEventManager.PostBillingNotSupported("Billing service unavailable on device.");
            }
        }

        // Prices are $0.99, $1.99, ... in the order the skus were mapped.
        public static void queryInventory(string[] skus)
        {
            if (!_billingSupported)
            {
                OpenIABEventManager.PostQueryInventoryFailed("Billing is not set up.");
                return;
            }
            List<SkuDetails> details = new List<SkuDetails>();
            foreach (string sku in skus)
            {
                int i = _mappedSkus.IndexOf(sku);
                if (i >= 0)
                {
                    details.Add(new SkuDetails(sku, "$" + (i + 0.99).ToString("0.00", CultureInfo.InvariantCulture), "USD"));
                }
            }
            OpenIABEventManager.PostQueryInventorySucceeded(new Inventory(details, new List<Purchase>(_owned)));
        }

        public static void purchaseProduct(string sku)
        {
            if (!_billingSupported)
            {
                OpenIABEventManager.PostPurchaseFailed(3, "Billing service unavailable on device.");
            }
            else if (!_mappedSkus.Contains(sku))
            {
                OpenIABEventManager.PostPurchaseFailed(4, "Requested item is not available for purchase: " + sku);
            }
            else
            {
                Purchase purchase = new Purchase(sku, ++_orders);
                _owned.Add(purchase);
                OpenIABEventManager.PostPurchaseSucceeded(purchase);
            }
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (!_billingSupported || purchase == null || !_owned.Remove(purchase))
            {
                OpenIABEventManager.PostConsumePurchaseFailed("Item not owned.");
                return;
            }
            OpenIABEventManager.PostConsumePurchaseSucceeded(purchase);
        }
    }
}
