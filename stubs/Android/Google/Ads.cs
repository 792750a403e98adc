// Stand-in for Google Mobile Ads (AdMob) with rewarded video: each request is printed with its ad
// unit and npa extra; a test ad loads later on the main thread, and Show posts the ad's events after
// it returns, as the SDK does. Offline, a load fails with the network error. Only a test's own call
// may make an ad close before its reward.
using System;
using Android;
using Android.Content;
using Android.Gms.Ads.Reward;
using Android.OS;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationId) => Emulator.Print("ads initialized: " + applicationId);

        public static IRewardedVideoAd GetRewardedVideoAdInstance(Context context) => new RewardedVideoAd();
    }

    public class AdListener : Java.Lang.Object { }

    public class AdRequest
    {
        public const int ErrorCodeNetworkError = 2;

        internal Bundle NetworkExtras { get; private set; }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddNetworkExtrasBundle(Java.Lang.Class adapter, Bundle extras) { request.NetworkExtras = extras; return this; }
            public AdRequest Build() => request;
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public interface IRewardItem { }

    public interface IRewardedVideoAdListener
    {
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
        void OnRewardedVideoAdFailedToLoad(int errorCode);
        void OnRewardedVideoAdLeftApplication();
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoAdOpened();
        void OnRewardedVideoCompleted();
        void OnRewardedVideoStarted();
    }

    public interface IRewardedVideoAd
    {
        string UserId { get; set; }
        IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        bool IsLoaded { get; }
        void LoadAd(string adUnitId, AdRequest request);
        void Show();
    }

    public class RewardedVideoAd : IRewardedVideoAd
    {
        /// <summary>For a test's own use: the next ads close before their reward.</summary>
        public static bool CloseEarly { get; set; }

        public string UserId { get; set; }
        public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(string adUnitId, AdRequest request)
        {
            Emulator.Print("ad request: " + adUnitId + " npa=" + (request.NetworkExtras?.GetString("npa") ?? "none"));
            Emulator.Post(() =>
            {
                if (!Emulator.IsOnline)
                {
                    RewardedVideoAdListener?.OnRewardedVideoAdFailedToLoad(AdRequest.ErrorCodeNetworkError);
                    return;
                }
                IsLoaded = true;
                RewardedVideoAdListener?.OnRewardedVideoAdLoaded();
            });
        }

        public void Show()
        {
            if (!IsLoaded)
                return;
            IsLoaded = false;
            Emulator.Print("ad shown: rewarded video");
            var listener = RewardedVideoAdListener;
            Emulator.Post(() =>
            {
                listener.OnRewardedVideoAdOpened();
                listener.OnRewardedVideoStarted();
                if (!CloseEarly)
                {
                    listener.OnRewardedVideoCompleted();
                    listener.OnRewarded(new RewardItem());
                }
                listener.OnRewardedVideoAdClosed();
            });
        }

        class RewardItem : IRewardItem { }
    }
}

namespace Google.Ads.Mediation.Admob
{
    public class AdMobAdapter : Java.Lang.Object { }
}
