/*
 * ConnectAsync has to run first, as every other call uses the billing client it builds and
 * registers this object with, for both purchase updates and connection state. PurchaseAsync looks
 * up the product, launches the billing flow on the current activity, waits for OnPurchasesUpdated
 * to fill _purchased, optionally verifies the purchase and converts it. Each pending operation is
 * one TaskCompletionSource field, replaced by every new call and completed by the matching
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.Droid.InAppPaymentImplementation))]
namespace MobileWrapping.Droid
{
    /// <summary>
    /// IInAppPayment over Play Billing. The billing client's callbacks complete the tasks that
    /// ConnectAsync and PurchaseAsync wait on.
    /// </summary>
    public class InAppPaymentImplementation : Java.Lang.Object, IInAppPayment, IPurchasesUpdatedListener, IBillingClientStateListener
    {
        BillingClient _billingClient;
        TaskCompletionSource<bool> _connected;
        TaskCompletionSource<(BillingResult Result, IList<Purchase> Purchases)> _purchased;

        public Task<bool> ConnectAsync()
        {
            // Created before StartConnection so that the setup callback finds it.
            _connected = new TaskCompletionSource<bool>();
            _billingClient = BillingClient.NewBuilder(Android.App.Application.Context).SetListener(this).EnablePendingPurchases().Build();
            _billingClient.StartConnection(this);
            return _connected.Task;
        }

        /// <summary>
        /// Any response code other than Ok reports the connection as failed.
        /// </summary>
        public void OnBillingSetupFinished(BillingResult result) => _connected?.TrySetResult(result.ResponseCode == BillingResponseCode.Ok);

        /// <summary>
        /// A disconnect after setup has finished leaves the result as it was, since TrySetResult
        /// only sets an uncompleted task.
        /// </summary>
        public void OnBillingServiceDisconnected() => _connected?.TrySetResult(false);

        public Task DisconnectAsync()
        {
            _billingClient?.EndConnection();
            _billingClient = null;
            return Task.CompletedTask;
        }

        public async Task<InAppPaymentPurchase> PurchaseAsync(string productId, ItemType itemType, IInAppPaymentVerifyPurchase verifyPurchase)
        {
            // Subscription maps to Subs; every other ItemType is queried as a one-time product.
            var skuType = itemType == ItemType.Subscription ? BillingClient.SkuType.Subs : BillingClient.SkuType.Inapp;
            var skus = await _billingClient.QuerySkuDetailsAsync(SkuDetailsParams.NewBuilder().SetSkusList(new List<string> { productId }).SetType(skuType).Build());
            // A null or empty detail list ends the purchase with InvalidProduct; only the first
            // detail is used.
            var sku = skus.SkuDetails?.FirstOrDefault() ?? throw new InAppPaymentPurchaseException(PurchaseError.InvalidProduct);

            _purchased = new TaskCompletionSource<(BillingResult, IList<Purchase>)>();
            var flow = _billingClient.LaunchBillingFlow(Platform.CurrentActivity, BillingFlowParams.NewBuilder().SetSkuDetails(sku).Build());
            // When launching fails, the launch result is used with no purchases, so the check
            // below throws with the launch's code; otherwise this waits for OnPurchasesUpdated.
            var (result, purchases) = flow.ResponseCode == BillingResponseCode.Ok ? await _purchased.Task : (flow, null);
            if (result.ResponseCode != BillingResponseCode.Ok)
                throw new InAppPaymentPurchaseException(ToPurchaseError(result.ResponseCode), result.DebugMessage);

            // First throws when no purchase in the update carries this productId.
            var purchase = purchases.First(p => p.Sku == productId);
            // A null verifier skips verification; a false answer ends the purchase with
            // GeneralError.
            if (verifyPurchase != null && !await verifyPurchase.VerifyPurchase(purchase.OriginalJson, purchase.Signature, productId, purchase.OrderId))
                throw new InAppPaymentPurchaseException(PurchaseError.GeneralError, "Purchase verification failed");
            return purchase.ToIABPurchase();
        }

        public void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases) => _purchased?.TrySetResult((result, purchases));

        public async Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
        {
            var consumed = await _billingClient.ConsumeAsync(ConsumeParams.NewBuilder().SetPurchaseToken(purchaseToken).Build());
            return consumed.BillingResult.ResponseCode == BillingResponseCode.Ok;
        }

        /// <summary>
        /// Disposing ends the billing connection, whichever value disposing has.
        /// </summary>
        protected override void Dispose(bool disposing) => DisconnectAsync();

        static PurchaseError ToPurchaseError(BillingResponseCode code)
        {
            // Codes not listed, such as Error, become GeneralError.
            switch (code)
            {
                case BillingResponseCode.UserCancelled: return PurchaseError.UserCancelled;
                case BillingResponseCode.ServiceUnavailable: return PurchaseError.ServiceUnavailable;
                case BillingResponseCode.BillingUnavailable: return PurchaseError.BillingUnavailable;
                case BillingResponseCode.ItemUnavailable: return PurchaseError.ItemUnavailable;
                case BillingResponseCode.DeveloperError: return PurchaseError.DeveloperError;
                case BillingResponseCode.ItemAlreadyOwned: return PurchaseError.AlreadyOwned;
                case BillingResponseCode.ItemNotOwned: return PurchaseError.NotOwned;
                case BillingResponseCode.ServiceDisconnected: return PurchaseError.ServiceDisconnected;
                case BillingResponseCode.FeatureNotSupported: return PurchaseError.FeatureNotSupported;
                case BillingResponseCode.ServiceTimeout: return PurchaseError.ServiceTimeout;
                default: return PurchaseError.GeneralError;
            }
        }
    }
}
