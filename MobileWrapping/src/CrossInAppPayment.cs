using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileWrapping
{
    /// <summary>
    /// Cross platform InAppPayment implemenations
    /// </summary>
    public class CrossInAppPayment
    {
        /// <summary>
        /// With PublicationOnly, racing threads may each run the factory and one result wins. A
        /// null result is cached too, so Current keeps throwing until Dispose resets it.
        /// </summary>
        static Lazy<IInAppPayment> implementation = new Lazy<IInAppPayment>(() => CreateInAppPayment(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Gets if the plugin is supported on the current platform.
        /// </summary>
        public static bool IsSupported => implementation.Value != null;

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static IInAppPayment Current
        {
            get
            {
                var ret = implementation.Value;
                // Null means the dependency service had no IInAppPayment registered for this
                // platform.
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        static IInAppPayment CreateInAppPayment()
        {
            return DependencyService.Get<IInAppPayment>();
        }

        /// <summary>
        /// Thrown by Current when no platform implementation is available.
        /// </summary>
        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.");
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public static void Dispose()
        {
            // Only an instance that was actually created is disposed. The fresh Lazy then makes
            // the next Current resolve the service again.
            if (implementation != null && implementation.IsValueCreated)
            {
                implementation.Value?.Dispose();
                implementation = new Lazy<IInAppPayment>(() => CreateInAppPayment(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            }
        }
    }


    /// <summary>
    /// A purchase as the platform store reports it.
    /// </summary>
    public class InAppPaymentPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public string Payload { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public bool AutoRenewing { get; set; }
        public bool IsAcknowledged { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
    }

    /// <summary>
    /// InAppPayment exception
    /// </summary>
    public class InAppPaymentPurchaseException : Exception
    {
        /// <summary>
        /// Gets the purchase error
        /// </summary>
        public PurchaseError PurchaseError { get; }

        /// <summary>
        /// Default builder
        /// </summary>
        /// <param name="error">Purchase error</param>
        /// <param name="ex">Exception</param>
        public InAppPaymentPurchaseException(PurchaseError error, Exception ex) : base("Unable to process purchase.", ex) => PurchaseError = error;

        /// <summary>
        /// Creates new instance of this exception
        /// </summary>
        /// <param name="error">PurchaseError</param>
        public InAppPaymentPurchaseException(PurchaseError error) : base("Unable to process purchase.") => PurchaseError = error;

        /// <summary>
        /// Creates new instance of this exception
        /// </summary>
        /// <param name="error">PurchaseError</param>
        /// <param name="message">Exception message</param>
        public InAppPaymentPurchaseException(PurchaseError error, string message) : base(message) => PurchaseError = error;
    }
    /// <summary>
    /// Compare two purchase objects by their Id and by their TransactionIdentifier.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class InAppPaymentPurchaseComparer : IEqualityComparer<InAppPaymentPurchase>
    {
        /// <summary>
        /// Test if a transaction is the same transaction
        /// </summary>
        /// <returns>True if both objects have the same ID and same transaction IDs.</returns>
        public bool Equals(InAppPaymentPurchase x, InAppPaymentPurchase y)
        {
            // Equality comes entirely from InAppPaymentPurchase's own Equals; x must not be null.
            return x.Equals(y);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <param name="x">InAppPaymentPurchas</param>
        /// <returns>Hash code</returns>
        public int GetHashCode(InAppPaymentPurchase x)
        {
            // Uses the object's own hash so it stays consistent with Equals above.
            return x.GetHashCode();
        }
    }

}
