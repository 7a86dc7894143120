// Stand-in for the Prime31 Google Play billing plug-in: a local store that answers on a later frame; nothing is paid unless a test marks it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId, orderId, originalJson, signature;
        public override string ToString() =>
            "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", originalJson: " + originalJson + ", signature: " + signature;
    }

    public class GoogleSkuInfo
    {
        public string productId, title, price, description;
        public override string ToString() =>
            "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price + ", description: " + description;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning disable CS0067 // never raised here: billing is supported, queries succeed, purchases await verification
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
#pragma warning restore CS0067

        // A reset ends the process: the handlers of the old engine's objects are no longer subscribed.
        static GoogleIABManager()
        {
            Host.OnReset += () =>
            {
                billingSupportedEvent = null; queryInventorySucceededEvent = null; purchaseCompleteAwaitingVerificationEvent = null;
                purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
            };
        }

        internal static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();
        internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) =>
            queryInventorySucceededEvent?.Invoke(purchases, skus);
        internal static void RaisePurchaseAwaitingVerification(string purchaseData, string signature) =>
            purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, signature);
        internal static void RaisePurchaseFailed(string error, int errorCode) => purchaseFailedEvent?.Invoke(error, errorCode);
        internal static void RaiseConsumeSucceeded(GooglePurchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);
        internal static void RaiseConsumeFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);
    }

    public static class GoogleIAB
    {
        static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
        static readonly HashSet<(string, string)> issued = new HashSet<(string, string)>();
        static int orders;

        static GoogleIAB()
        {
            Host.OnReset += () => { paid.Clear(); owned.Clear(); issued.Clear(); orders = 0; };
        }

        // Only tests call this: the player "pays" for sku, so later purchases of it go through.
        public static void MarkPaidForTest(string sku) => paid.Add(sku);

        internal static bool IsIssued(string purchaseData, string signature) => issued.Contains((purchaseData, signature));

        /// <summary>
        /// publicKey is ignored here, and billingSupportedEvent always follows one frame later; the
        /// plug-in checks for Google Play billing and can raise billingNotSupportedEvent instead.
        /// </summary>
        public static void init(string publicKey)
        {
            Debug.Log("GoogleIAB: init");
            BillingRunner.Later(GoogleIABManager.RaiseBillingSupported);
        }

        public static void queryInventory(string[] skus)
        {
            BillingRunner.Later(() =>
            {
                var purchases = new List<GooglePurchase>();
                var infos = new List<GoogleSkuInfo>();
                foreach (string sku in skus)
                {
                    if (owned.TryGetValue(sku, out GooglePurchase p)) purchases.Add(p);
                    // Every requested sku gets a listing here, titled with its own id and with an
                    // empty price, even if no such product exists; the plug-in returns the store's
                    // listing.
                    infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = "", description = "" });
                }
                GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos);
            });
        }

        public static void purchaseProduct(string sku)
        {
            BillingRunner.Later(() =>
            {
                // Without MarkPaidForTest every purchase fails as user-cancelled in this stub,
                // where the plug-in opens the Google Play purchase flow for the player to pay.
                if (!paid.Contains(sku))
                    GoogleIABManager.RaisePurchaseFailed("Purchase not paid: " + sku + " (response: 1:User Canceled)", 1);
                else if (owned.ContainsKey(sku))
                    GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 7:Item Already Owned)", 7);
                else
                {
                    string orderId = "GPA." + (++orders).ToString("D4");
                    string json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"token." + orderId + "." + sku + "\"}";
                    // The signature is a SHA-256 hash of the JSON and not an RSA signature made by
                    // Google, so only IsIssued can tell whether a receipt came from this stub.
                    string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("stand-in key|" + json)));
                    owned[sku] = new GooglePurchase { productId = sku, orderId = orderId, originalJson = json, signature = signature };
                    issued.Add((json, signature));
                    GoogleIABManager.RaisePurchaseAwaitingVerification(json, signature);
                }
            });
        }

        public static void consumeProduct(string sku)
        {
            BillingRunner.Later(() =>
            {
                if (owned.Remove(sku, out GooglePurchase p)) GoogleIABManager.RaiseConsumeSucceeded(p);
                else GoogleIABManager.RaiseConsumeFailed("Unable to consume " + sku + ": item not owned");
            });
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is IEnumerable items && !(obj is string))
                foreach (object item in items) Debug.Log(item);
            else
                Debug.Log(obj);
        }
    }

    // Hidden runner: answers queued in one frame are delivered in a later frame's Update.
    class BillingRunner : MonoBehaviour
    {
        static BillingRunner current;
        static BillingRunner() { Host.OnReset += () => current = null; }

        readonly Queue<(int frame, Action answer)> queue = new Queue<(int, Action)>();

        internal static void Later(Action answer)
        {
            if (current == null)
            {
                var go = new GameObject("GoogleIAB stand-in");
                DontDestroyOnLoad(go);
                current = go.AddComponent<BillingRunner>();
            }
            current.queue.Enqueue((Time.frameCount, answer));
        }

        void Update()
        {
            while (queue.Count > 0 && queue.Peek().frame < Time.frameCount)
                queue.Dequeue().answer();
        }
    }
}
