// Stand-in for the Play Billing library. The store offers any product id; it connects, and the
// billing flow answers that the user cancelled: nothing is paid. Only a test's own call may make it
// refuse the connection or return a purchase (purchased or pending).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;

namespace Android.BillingClient.Api
{
    public enum PurchaseState { UnspecifiedState = 0, Purchased = 1, Pending = 2 }

    public enum BillingResponseCode
    {
        ServiceTimeout = -3, FeatureNotSupported = -2, ServiceDisconnected = -1, Ok = 0, UserCancelled = 1, ServiceUnavailable = 2,
        BillingUnavailable = 3, ItemUnavailable = 4, DeveloperError = 5, Error = 6, ItemAlreadyOwned = 7, ItemNotOwned = 8
    }

    public class BillingResult
    {
        internal BillingResult(BillingResponseCode code) { ResponseCode = code; }
        public BillingResponseCode ResponseCode { get; }
        public string DebugMessage => ResponseCode.ToString();
    }

    public class Purchase
    {
        public string OrderId { get; internal set; }
        public string Sku { get; internal set; }
        public string PurchaseToken { get; internal set; }
        public string DeveloperPayload { get; internal set; }
        public string OriginalJson { get; internal set; }
        public string Signature { get; internal set; }
        public long PurchaseTime { get; internal set; }
        public PurchaseState PurchaseState { get; internal set; }
        public bool IsAutoRenewing { get; internal set; }
        public bool IsAcknowledged { get; internal set; }
    }

    public interface IPurchasesUpdatedListener
    {
        void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases);
    }

    public interface IBillingClientStateListener
    {
        void OnBillingSetupFinished(BillingResult result);
        void OnBillingServiceDisconnected();
    }

    public class SkuDetails
    {
        internal SkuDetails(string sku) { Sku = sku; }
        public string Sku { get; }
    }

    public class SkuDetailsParams
    {
        internal IList<string> Skus;
        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            readonly SkuDetailsParams value = new SkuDetailsParams();
            public Builder SetSkusList(IList<string> skus) { value.Skus = skus; return this; }
            public Builder SetType(string type) => this;
            public SkuDetailsParams Build() => value;
        }
    }

    public class QuerySkuDetailsResult
    {
        internal QuerySkuDetailsResult(IList<SkuDetails> skuDetails) { SkuDetails = skuDetails; }
        public IList<SkuDetails> SkuDetails { get; }
    }

    public class BillingFlowParams
    {
        internal SkuDetails SkuDetails;
        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            readonly BillingFlowParams value = new BillingFlowParams();
            public Builder SetSkuDetails(SkuDetails skuDetails) { value.SkuDetails = skuDetails; return this; }
            public BillingFlowParams Build() => value;
        }
    }

    public class ConsumeParams
    {
        internal string PurchaseToken;
        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            readonly ConsumeParams value = new ConsumeParams();
            public Builder SetPurchaseToken(string token) { value.PurchaseToken = token; return this; }
            public ConsumeParams Build() => value;
        }
    }

    public class ConsumeResult
    {
        internal ConsumeResult(BillingResult result) { BillingResult = result; }
        public BillingResult BillingResult { get; }
    }

    public class BillingClient
    {
        /// <summary>For a test's own use: the next connection is refused.</summary>
        public static bool RefuseConnection { get; set; }
        /// <summary>For a test's own use: the next billing flow returns a purchase in this state.</summary>
        public static PurchaseState? NextPurchase { get; set; }

        public static class SkuType
        {
            public const string Inapp = "inapp";
            public const string Subs = "subs";
        }

        IPurchasesUpdatedListener listener;

        public static Builder NewBuilder(Context context) => new Builder();

        public class Builder
        {
            readonly BillingClient client = new BillingClient();
            public Builder SetListener(IPurchasesUpdatedListener listener) { client.listener = listener; return this; }
            /// <summary>
            /// This call does nothing here, but Play Billing's Build throws unless pending
            /// purchases were enabled, so code that relies on this stub may skip a call that the
            /// library requires.
            /// </summary>
            public Builder EnablePendingPurchases() => this;
            public BillingClient Build() => client;
        }

        public void StartConnection(IBillingClientStateListener listener)
        {
            var code = RefuseConnection ? BillingResponseCode.BillingUnavailable : BillingResponseCode.Ok;
            RefuseConnection = false;
            Emulator.Print("billing: connection " + code);
            Emulator.Post(() => listener.OnBillingSetupFinished(new BillingResult(code)));
        }

        public void EndConnection() => Emulator.Print("billing: disconnected");

        /// <summary>
        /// Every requested id comes back as a product, whatever type was set; the Play store
        /// returns details only for the products it has configured for the app.
        /// </summary>
        public Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams query) => Task.FromResult(
            new QuerySkuDetailsResult(query.Skus.Select(s => new SkuDetails(s)).ToList()));

        public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams flow)
        {
            Emulator.Print("billing flow: " + flow.SkuDetails.Sku);
            var state = NextPurchase;
            NextPurchase = null;
            Emulator.Post(() =>
            {
                if (state == null)
                {
                    listener.OnPurchasesUpdated(new BillingResult(BillingResponseCode.UserCancelled), null);
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                listener.OnPurchasesUpdated(new BillingResult(BillingResponseCode.Ok), new List<Purchase> { new Purchase
                {
                    // The purchase is thinner than a real one: Signature is empty and OriginalJson
                    // holds only productId, where the store signs the JSON and fills in the order,
                    // token, time and state.
                    OrderId = "GPA." + token.Substring(0, 8), Sku = flow.SkuDetails.Sku, PurchaseToken = token, PurchaseState = state.Value,
                    PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), OriginalJson = "{\"productId\":\"" + flow.SkuDetails.Sku + "\"}", Signature = ""
                } });
            });
            return new BillingResult(BillingResponseCode.Ok);
        }

        public Task<ConsumeResult> ConsumeAsync(ConsumeParams consume)
        {
            Emulator.Print("billing: consumed " + consume.PurchaseToken);
            // The stub answers Ok for any token, even one that no purchase gave; the store checks
            // the token before it consumes anything.
            return Task.FromResult(new ConsumeResult(new BillingResult(BillingResponseCode.Ok)));
        }
    }
}
