/*
 * Wraps the Android rewarded-video SDK behind the shared AdRewarded base. The constructor wires a
 * ListeningReward listener, starts the first load and registers the instance with Bridge. Failed
 * loads are retried up to a fixed limit. ShowAd turns the SDK's callback-driven show/close flow
 * into an awaitable Task<bool> whose result is the AdRewarded flag the listener sets when the user
 * earns the reward.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using Google.Ads.Mediation.Admob;
using Xamarin.UserConsent;

namespace MobileWrapping.Droid
{
    public class AdRewardedDroid : AdRewarded
    {
        public ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;
        
        private readonly UserConsent _userConsent;
        private readonly IRewardedVideoAd _rewardedVideoAd;
        private readonly ListeningReward _adListener;
        /// <summary>
        /// Counts reloads made since the last successful show; ShowAd resets it to zero, but
        /// IsLoaded does not.
        /// </summary>
        private int _loadRepeatCount;
        
        /// <summary>
        /// Set by ListeningReward.OnRewarded, while VideoAdLeft is set by
        /// OnRewardedVideoAdLeftApplication; ShowAd clears both before each show.
        /// </summary>
        public bool AdRewarded { get; internal set; }    
        public bool VideoAdLeft { get; internal set; }
        
        public AdRewardedDroid()
        {
            _rewardedVideoAd = MobileAds.GetRewardedVideoAdInstance(Application.Context);
            _adListener = new ListeningReward(this);
            _rewardedVideoAd.UserId = Constants.AdMobApplicationId;
            _rewardedVideoAd.RewardedVideoAdListener = _adListener;
            _adListener.AdErrorLoad += () =>
            {
                // Caps automatic reloads at two per run of failures. A failure at count 0 reloads
                // and makes it 1, a failure at 1 reloads and makes it 2, and a third failure stops
                // reloading until ShowAd resets the counter.
                if (_loadRepeatCount < 2)
                {
                    _loadRepeatCount++;
                    LoadAd();
                }
            };
            _userConsent = new UserConsent();
            // The listener and retry handler are attached before this first load, so a failure of
            // this load already triggers a retry.
            LoadAd();
            Bridge.AdRewarded = this;
        }

        public void LoadAd()
        {
            var extras = new Bundle();
            // If the user doesn't consent, send another parameter in the Google Mobile Ads request - npa=1
            if (!_userConsent.IsGranted("AdMob"))
            {
                extras.PutString("npa", "1");
            }

            var adapter = new AdMobAdapter();
            var adRequestBuilder = new AdRequest.Builder();
            adRequestBuilder.AddTestDevice("F6FF819FBCDF7F2A58A45C2BDF65B14B");
            // The extras bundle is keyed by the AdMob adapter class, so the SDK applies it to the
            // AdMob request.
            adRequestBuilder.AddNetworkExtrasBundle(adapter.Class, extras);
            
            _rewardedVideoAd.LoadAd(Constants.AdRewardedId, adRequestBuilder.Build());
            Logger.Trace("AdRewardedDroid", "LoadAd");
        }

        public override bool IsLoaded()
        {
            // Every check of a not-yet-loaded ad starts another load, so polling this method keeps
            // requesting ads; the returned value reflects the state at the moment of the check.
            if (!_rewardedVideoAd.IsLoaded)
            {
                LoadAd();
            }
            Logger.Trace("AdRewardedDroid", "IsLoaded = " +  _rewardedVideoAd.IsLoaded);
            return _rewardedVideoAd.IsLoaded;
        }

        public override async Task<bool> ShowAd()
        {
            Logger.Trace("AdRewardedDroid", "ShowAd");
            if (_rewardedVideoAd.IsLoaded)
            {
                _loadRepeatCount = 0;
                Logger.Trace("AdRewardedDroid", "ShowAd IsLoaded = true");
                AdRewarded = false; 
                VideoAdLeft = false;   
                _rewardedVideoAd.Show();
                Logger.Trace("AdRewardedDroid", "ShowAd Show");
                var tcs = new TaskCompletionSource<bool>();
                // Completes the awaited task when the SDK reports the ad closed, then immediately
                // requests the next ad so one can be ready for a later ShowAd.
                ListeningReward.AdClosedEvent onAdClosed = () =>
                {
                    Logger.Trace("AdRewardedDroid", "ShowAd AdClosed");
                    tcs.TrySetResult(true); LoadAd();
                };
                _adListener.AdClosed += onAdClosed;
                Logger.Trace("AdRewardedDroid", "ShowAd Wait");
                await tcs.Task;
                Logger.Trace("AdRewardedDroid", "ShowAd Continue");
                // Unsubscribing after the wait keeps handlers from earlier shows from piling up on
                // the shared listener.
                _adListener.AdClosed -= onAdClosed;
                Logger.Trace("AdRewardedDroid", "ShowAd Return AdRewarded = " + AdRewarded);
                // True only if OnRewarded fired between Show and close; closing the ad early
                // leaves it false.
                return AdRewarded;
            }
            Logger.Trace("AdRewardedDroid", "ShowAd IsLoaded = false");
            return false;
        }

        public override void CloseAd()
        {
        }
    }
}
