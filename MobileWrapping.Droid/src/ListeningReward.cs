/*
 * Receives rewarded-video SDK callbacks for one AdRewardedDroid and logs each one before passing
 * it on. The reward and left-application callbacks set flags directly on the owner. The load,
 * close, open and load-failure callbacks are raised as events, which the owner subscribes to for
 * retrying loads and completing ShowAd.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;

namespace MobileWrapping.Droid
{
	internal class ListeningReward : AdListener, IRewardedVideoAdListener
	{
		public ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;

		/// <summary>
		/// The owner whose AdRewarded and VideoAdLeft flags this listener writes; it is set once in
		/// the constructor.
		/// </summary>
		private AdRewardedDroid _adRewarded;
		
		public ListeningReward(AdRewardedDroid adRewarded)
		{
			_adRewarded = adRewarded;
		}
		
		public delegate void AdLoadedEvent();
		public event AdLoadedEvent AdLoaded;
		
		public delegate void AdClosedEvent();
		public event AdClosedEvent AdClosed;
		
		public delegate void AdOpenedEvent();
		public event AdOpenedEvent AdOpened;
		
		public delegate void AdErrorLoadEvent();
		public event AdErrorLoadEvent AdErrorLoad;
		
		public void OnRewarded(IRewardItem reward)
		{
			Logger.Trace("RewardListening", "OnRewarded");
			_adRewarded.AdRewarded = true;
		}

		public void OnRewardedVideoAdClosed()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoAdClosed");
			AdClosed?.Invoke();
		}

		/// <summary>
		/// The error code is only logged; subscribers receive no argument and handle every failure
		/// alike.
		/// </summary>
		public void OnRewardedVideoAdFailedToLoad(int errorCode)
		{
			Logger.Trace("RewardListening", $"OnRewardedVideoAdFailedToLoad errorCode = {errorCode}");
			AdErrorLoad?.Invoke();
		}

		public void OnRewardedVideoAdLeftApplication()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoAdLeftApplication");
			_adRewarded.VideoAdLeft = true;
		}

		public void OnRewardedVideoAdLoaded()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoAdLoaded");
			AdLoaded?.Invoke();
		}

		public void OnRewardedVideoAdOpened()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoAdOpened");
			AdOpened?.Invoke();
		}

		/// <summary>
		/// Completion and start are only traced; whether the user is rewarded depends on OnRewarded
		/// alone.
		/// </summary>
		public void OnRewardedVideoCompleted()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoCompleted");
		}

		public void OnRewardedVideoStarted()
		{
			Logger.Trace("RewardListening", "OnRewardedVideoStarted");
		}
	}
}
