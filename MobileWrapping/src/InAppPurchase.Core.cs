/*
 * Runs one store purchase through CrossInAppPayment and returns whether it succeeded. PurchaseItem
 * connects, buys a subscription or in-app item, and, outside iOS, consumes a Purchased item so it
 * can be bought again. Store exceptions are logged and turned into false, and the payment service
 * is disconnected in a finally block on every path after the connection attempt.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.Purchase))]
namespace MobileWrapping
{
    /// <summary>
    /// Plain result holder whose fields start as empty strings and the "WrapperPayment" payload
    /// until a caller sets them.
    /// </summary>
    public class InAppPaymentResult
    {
        public string ProductId = "";
        public string OriginalPrice = "";
        public string Payload = "WrapperPayment";
    }

    class Purchase
    {
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;
        /// <summary>
        /// Only the exact string "subscription" selects ItemType.Subscription; any other value,
        /// including null, buys an in-app item.
        /// </summary>
        public static async Task<bool> PurchaseItem(string productId, string payload, string itemType="purchase")
        {
            string tag = "Purchase";
            // Outside the try, so a NotImplementedException from Current when no implementation is
            // registered propagates to the caller and no disconnect is attempted.
            var payment = CrossInAppPayment.Current;

            try
            {
                try
                {
                    var connected = await payment.ConnectAsync();

                    if (!connected)
                    {
                        Logger.Trace(tag, $"Payment service not connected; productId = {productId}; payload = {payload}");
                        return false;
                    }

                    var verifyPurchase = DependencyService.Get<IInAppPaymentVerifyPurchase>();

                    InAppPaymentPurchase purchase;
                    if (itemType == "subscription")
                        purchase = await payment.PurchaseAsync(productId, ItemType.Subscription, verifyPurchase);
                    else
                        purchase = await payment.PurchaseAsync(productId, ItemType.InAppPurchase, verifyPurchase);

                    // A null purchase is treated as not bought and returns false.
                    if (purchase == null)
                    {
                        Logger.Trace(tag, $"Purchase has not been made; productId = {productId}; payload = {payload}");
                        return false;
                    }
                    else if (purchase.State == PurchaseState.Purchased)
                    {
                        Logger.Trace(tag, $"Purchase state is: {purchase.State}; productId = {productId}; payload = {payload}");
                        // On iOS a Purchased item returns true without being consumed.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            return true;
                        }
                        // The consumption result is only logged; the method returns true whether
                        // or not consumption succeeded.
                        var consumedPurchase = await payment.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);

                        if (consumedPurchase)
                        {
                            Logger.Trace(tag, $"Consumed Item: {consumedPurchase}. Purchase state is: {purchase.State}. productId = {productId}; payload = {payload}");
                        }
                    }
                    // Reached also when the state is not Purchased, so such purchases return true
                    // without consumption.
                    return true;
                }
                catch (InAppPaymentPurchaseException purchaseEx)
                {

                    Logger.Trace(tag, $"Error: {purchaseEx}; productId = {productId}; payload = {payload}");
                    System.Console.WriteLine("Error: " + purchaseEx);
                }
                catch (Exception ex)
                {
                    Logger.Trace(tag, $"Issue connecting: {ex}; productId = {productId}; payload = {payload}");
                    System.Console.WriteLine("Issue connecting: " + ex);
                }
            }
            finally
            {
                Logger.Trace(tag, $"Disconnect from payment service; productId = {productId}; payload = {payload}");
                // Runs on every exit from the inner block, including the early returns above,
                // before the result reaches the caller.
                await payment.DisconnectAsync();
            }

            return false;
        }
    }
}
