/*
 * Declares the contracts between cross-platform code and per-platform services. The enums cover
 * purchase kinds, store errors, consumption and purchase states, and game-center sign-in results.
 * The interfaces cover rating, logging, hardware buttons, push topics, payments, analytics, ads
 * and game-center features. Nothing here holds state or runs logic, and each interface only fixes
 * the shape of its calls. Purchases go through IInAppPayment, which receives an
 * IInAppPaymentVerifyPurchase instance on each PurchaseAsync call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms.Internals;

namespace MobileWrapping
{
    /// <summary>
    /// The caller of PurchaseAsync picks one of these to mark a purchase as a one-off product or a
    /// subscription.
    /// </summary>
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    /// <summary>
    /// Members take int values in declaration order starting at zero, so inserting one in the
    /// middle would renumber every member after it.
    /// </summary>
    public enum PurchaseError
    {
        BillingUnavailable,
        DeveloperError,
        ItemUnavailable,
        GeneralError,
        UserCancelled,
        AppStoreUnavailable,
        PaymentNotAllowed,
        PaymentInvalid,
        InvalidProduct,
        ProductRequestFailed,
        RestoreFailed,
        ServiceUnavailable,
        AlreadyOwned,
        NotOwned,
        FeatureNotSupported,
        ServiceDisconnected,
        ServiceTimeout
    }

    public enum ConsumptionState
    {
        NoYetConsumed,
        Consumed
    }

    /// <summary>
    /// Unspecified is zero, so a field of this type that is never set reads as Unspecified.
    /// </summary>
    public enum PurchaseState
    {
        Unspecified,
        Purchased,
        PaymentPending
    }

    /// <summary>
    /// SighIn resolves to one of these, and None is zero and thus the default value.
    /// </summary>
    public enum GameCenterPlayerSighInStatusEnum
    {
        None,
        Done,
        Error,
        AccountRequired,
        NeedSighIn
    }

    public interface IAppRating
    {
        Task PerformPlatformRateAppAsync(string applicationId);
    }

    public interface IBaseUrl
    {
        string Get();
    }

    public interface ILogger
    {
        void Warning(string tag, string message);
        void Warning(string message);
        void Debug(string message);
        void Debug(string tag, string message);
        void Error(string message);
        void Error(string tag, string message);
        void Fatal(string message);
        void Fatal(string tag, string message);
        void Info(string message);
        void Info(string tag, string message);
        void Trace(string tag, string message);
        void Trace(string message);
    }

    /// <summary>
    /// These are plain settable flags, one per hardware button, with no events attached.
    /// </summary>
    public interface IMobileEvent
    {
        bool BackButton { get; set; }
        bool VolumeUpButton { get; set; }
        bool VolumeDownButton { get; set; }
        bool HomeButton { get; set; }
    }

    public interface IPushNotifications
    {
        void SubscribeTopic(string topic);      
        void UnsubscribeTopic(string topic);
        void ShowToken();
    }

    /// <summary>
    /// Preserve with AllMembers asks the Xamarin linker to keep every member of this interface when
    /// trimming.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IInAppPaymentVerifyPurchase
    {
        /// <summary>
        /// productId and transactionId are optional and default to null.
        /// </summary>
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }

    /// <summary>
    /// The platform store behind CrossInAppPayment. PurchaseAsync returns null or throws
    /// InAppPaymentPurchaseException when nothing is bought.
    /// </summary>
    public interface IInAppPayment : System.IDisposable
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        /// <summary>
        /// The verifier is a per-call argument, so each purchase may pass a different one.
        /// </summary>
        Task<InAppPaymentPurchase> PurchaseAsync(string productId, ItemType itemType, IInAppPaymentVerifyPurchase verifyPurchase);
        Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken);
    }

    public interface IFirebaseAnalytics
    {
        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }

    public interface IFirebaseCrushlytics
    {
        void SendEvent(string eventId, IDictionary<string, string> parameters);
        /// <summary>
        /// Besides the event call it shares with the other analytics sinks, this interface also
        /// accepts exception objects.
        /// </summary>
        void RecordException(System.Exception e);
    }

    public interface IAppsFlyerAnalytics
    {
        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }

    public interface IFacebookServiceSDK
    {
        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }

    public interface IAdInterstitial
    {
        Task ShowAd();
        void CloseAd();
        bool IsLoaded();
    }

    public interface IAdRewarded
    {
        /// <summary>
        /// Unlike IAdInterstitial.ShowAd, this method yields a bool.
        /// </summary>
        Task<bool> ShowAd();
        void CloseAd();
        bool IsLoaded();
    }

    public interface IGameCenter
    {
        void InitGameCenter();
        Task<GameCenterPlayerSighInStatusEnum> SighIn();
        /// <summary>
        /// signIn defaults to true when omitted.
        /// </summary>
        Task<GameCenterPlayer> GetLocalPlayer(bool signIn = true);

        Task<bool> ResetAchievement();
        Task<bool> ShowAchievements();
        Task<GameCenterSubmitAchivmentResult> SubmitAchievement(string identifier, double percentComplete);

        Task<bool> SubmitScore(string identifier, long score);
        Task<bool> ShowLeaderBoard(string identifier);
        Task<List<LeaderBoardScore>> LoadScores(string leaderBoardName);

        Task<AppRatingResult> ShowRateMePopup();
        Task<bool> PerformPlatformRateApp();

        Task<bool> IsPlayerLoggedIn();
        Task<bool> SignOut();
    }
}
