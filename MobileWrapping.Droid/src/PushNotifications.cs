/*
 * Reads a comma-separated push configuration string and, when it is valid, sets up Firebase Cloud
 * Messaging for the app. The constructor splits the string into five fields and stores them in
 * static properties, using defaults for empty fields. It then checks Play Services, creates the
 * notification channel, logs the token and subscribes to the topic.
 * PushNotificationsMessagingService later reads the static ChannelID and NotificationID when it
 * posts, so these stay unset if the constructor returns early.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Firebase.Iid;
using Firebase.Messaging;
using System;

namespace MobileWrapping.Droid
{
    /// <summary>
    /// Class to work with FCM notifications on Android
    /// </summary>
    class PushNotifications : IPushNotifications
    {
        internal static readonly string TAG = "FirebasePushNotifications";
        public static string ChannelID { get; set; }
        public static string ChannelName { get; set; }
        public static string ChannelDescription { get; set; }
        public static int NotificationID { get; set; }
        public static string Topic { get; set; }
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;

        public PushNotifications()
        {
            string notificationPreferences = Constants.PushNotifications;
            // A configuration that still contains this marker is treated as not filled in; nothing
            // is set up and the statics stay at their defaults.
            if (notificationPreferences.Contains("${pushNotifications"))
            {
                Logger.Warning(TAG, "Push Notifications not initialized: config not valid. Please check parameters in gamecfg.json"
                    + " (mobile -> xamarin -> pushNotifications section)");
                return;
            }

            // Split keeps empty entries, so "a,b,,7,news" gives channel "a", name "b", the default
            // description, ID 7 and topic "news". Any other field count, such as a name that
            // itself contains a comma, is rejected.
            var preferences = notificationPreferences.Split(',');
            if (preferences.Length == 5)
            {
                ChannelID = preferences[0] == string.Empty ? "channel_for_notifications" : preferences[0];
                ChannelName = preferences[1] == string.Empty ? "Game notifications" : preferences[1];
                ChannelDescription = preferences[2] == string.Empty ? "Firebase Cloud Messages appear in this channel" : preferences[2];
                // This parse runs before the try block, so a non-numeric ID throws out of the
                // constructor instead of being logged.
                NotificationID = preferences[3] == string.Empty ? 100 : int.Parse(preferences[3]);
                Topic = preferences[4] == string.Empty ? "reminder" : preferences[4];
            }
            else
            {
                Logger.Warning(TAG, "Push Notifications not initialized: config not valid. Please check parameters in gamecfg.json\n"
                    + "(mobile -> xamarin -> pushNotifications section:\n"
                    + "\"pushNotifications\": {\n"
                    + "\"android\": {\n"
                    + "\"enabled\": true,\n"
                    + "\"channel_id\": \"channel_for_notifications\",\n"
                    + "\"channel_name\": \"Game notifications\",\n"
                    + "\"channel_description\": \"Firebase Cloud Messages appear in this channel\",\n"
                    + "\"notification_id\": \"100\",\n"
                    + "\"topic\": \"reminder\"\n"
                    + "},\n");
                return;
            }

            // If one step throws, the steps after it are skipped and only the message is logged.
            try
            {
                // The result is only logged; the remaining steps run either way.
                IsPlayServicesAvailable();
                CreateNotificationChannel();
                ShowToken();
                SubscribeTopic(Topic);
            }
            catch (Exception ex)
            {
                Logger.Error(TAG, $"Error in register app for remote notifications. {ex.Message}");
            }
        }

        /// <summary>
        /// Shows the token in the log
        /// </summary>
        public void ShowToken() => Logger.Trace(TAG, "InstanceID token: " + FirebaseInstanceId.Instance.Token);

        /// <summary>
        /// Subscribe a topic
        /// </summary>
        /// <param name="topic">a topic to subscribe to it</param>
        public void SubscribeTopic(string topic)
        {
            FirebaseMessaging.Instance.SubscribeToTopic(topic);
            Logger.Trace(TAG, $"Subscribed to remote notifications topic {topic}");
        }

        /// <summary>
        /// Unsubscribe the topic
        /// </summary>
        /// <param name="topic">a topic to unsubscribe from</param>
        public void UnsubscribeTopic(string topic)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
            Logger.Trace(TAG, $"Unsubscribed from remote notifications topic {topic}");
        }

        /// <summary>
        /// Check google play service is installed
        /// </summary>
        /// <returns>is play services available</returns>
        public static bool IsPlayServicesAvailable()
        {
            string msg;
            var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Application.Context);
            if (resultCode != ConnectionResult.Success)
            {
                // For errors the user can resolve, Play Services supplies the text; for any other
                // error a fixed message is logged.
                msg = GoogleApiAvailability.Instance.IsUserResolvableError(resultCode) ?
                                  GoogleApiAvailability.Instance.GetErrorString(resultCode) : "This device is not supported";

                Logger.Trace(TAG, msg);
                return false;
            }
            else
            {
                msg = "Google Play Services is available.";
                Logger.Trace(TAG, msg);
                return true;
            }
        }

        /// <summary>
        /// Create a notification channel
        /// </summary>
        public static void CreateNotificationChannel()
        {
            // Notification channels exist only from Android 8.0 (API 26); older versions post
            // without one.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            // Creating a channel whose ID already exists does not add a second channel, so running
            // this again is harmless.
            var channel = new NotificationChannel(ChannelID, ChannelName, NotificationImportance.Default)
            {
                Description = ChannelDescription
            };

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);

        }
    }
}
