/*
 * Constants supplies per-platform configuration strings, chosen from Device.RuntimePlatform each
 * time a property is read; nothing is cached. Android and iOS each return a value. Any other
 * platform throws InvalidOperationException at read time, so code running there must not touch
 * these properties. Several properties return the same value on both platforms. Some values pack
 * several comma-separated fields into one string for the reader to split.
 */
using System;
using Xamarin.Forms;

namespace MobileWrapping
{
    public static class Constants
    {
        /// <summary>
        /// PackageId returns the same identifier on Android and iOS.
        /// </summary>
        public static string PackageId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "com.torrarex.torrarex-bubble-shooter";
                    case Device.iOS:
                        return "com.torrarex.torrarex-bubble-shooter";
                }
                throw new InvalidOperationException("Invalid platform");
            }
        }
        /// <summary>
        /// Bugfender key, identical for both platforms.
        /// </summary>
        public static string BugfenderId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-bugfender-app-key}";
                    case Device.iOS:
                        return "{your-bugfender-app-key}";
                }
                throw new InvalidOperationException("Invalid platform");
            }

        }

        /// <summary>
        /// The iOS value holds two comma-separated parts while the Android value holds one, so a
        /// reader splitting on commas must handle both counts.
        /// </summary>
        public static string AppsFlyer
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-appsflyer-dev-key}";
                    case Device.iOS:
                        return "{your-appsflyer-dev-key},{your-apple-app-id}";
                }
                throw new InvalidOperationException("Invalid platform");
            }

        }
        /// <summary>
        /// The Android value has five comma-separated fields; the iOS value is only the last of
        /// them.
        /// </summary>
        public static string PushNotifications
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "bubble_shooter_notification_channel,Bubble Shooter Notifications,Firebase Cloud Messages appear in this channel,100,reminder";
                    case Device.iOS:
                        return "reminder";
                }
                throw new InvalidOperationException("Invalid platform");
            }

        }
        /// <summary>
        /// AdMob application id, with a different value per platform.
        /// </summary>
        public static string AdMobApplicationId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-admob-android-app-id}";
                    case Device.iOS:
                        return "{your-admob-ios-app-id}";
                }
                throw new InvalidOperationException("Invalid platform");
            }
        }
        /// <summary>
        /// The ad unit ids here and in the next two properties differ per platform; the ad services
        /// read them to pick which unit to load.
        /// </summary>
        public static string AdUnitId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-admob-android-ad-unit-id}";
                    case Device.iOS:
                        return "{your-admob-ios-ad-unit-id}";
                }
                throw new InvalidOperationException("Invalid platform");
            }
        }
        public static string AdInterstitialId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-admob-android-interstitial-id}";
                    case Device.iOS:
                        return "{your-admob-ios-interstitial-id}";
                }
                throw new InvalidOperationException("Invalid platform");
            }
        }
        public static string AdRewardedId
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return "{your-admob-android-rewarded-id}";
                    case Device.iOS:
                        return "{your-admob-ios-rewarded-id}";
                }
                throw new InvalidOperationException("Invalid platform");
            }
        }
    }
}
