using System;
using Android.BillingClient.Api;

namespace MobileWrapping.Droid
{
    /// <summary>
    /// Methods converts the types of the versions (Android, iOS)
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Convert IAP purchase payment to MobileWrapping shared class
        /// </summary>
        /// <param name="purchase"></param>
        /// <returns></returns>
        public static InAppPaymentPurchase ToIABPurchase(this Purchase purchase) =>
            new InAppPaymentPurchase
            {
                AutoRenewing = purchase.IsAutoRenewing,
                ConsumptionState = ConsumptionState.NoYetConsumed,
                Id = purchase.OrderId,
                IsAcknowledged = purchase.IsAcknowledged,
                Payload = purchase.DeveloperPayload,
                ProductId = purchase.Sku,
                PurchaseToken = purchase.PurchaseToken,
                TransactionDateUtc = DateTimeOffset.FromUnixTimeMilliseconds(purchase.PurchaseTime).DateTime,
                State = purchase.PurchaseState == Android.BillingClient.Api.PurchaseState.Purchased ? PurchaseState.Purchased :
                        (purchase.PurchaseState == Android.BillingClient.Api.PurchaseState.Pending ? PurchaseState.PaymentPending :
                        PurchaseState.Unspecified)
            };
    }
}
