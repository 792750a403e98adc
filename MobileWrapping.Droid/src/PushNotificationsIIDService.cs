/*
 * An Android service that receives Firebase token refreshes through OnNewToken and writes each new
 * token to the log under the push-notification tag.
 */
using Android.App;
using Firebase.Messaging;

namespace MobileWrapping.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class PushNotificationsIIDService : FirebaseMessagingService
    {
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;

        public override void OnNewToken(string s)
        {
            Logger.Trace(PushNotifications.TAG, "Refreshed token: " + s);
            SendRegistrationToServer(s);
        }

        void SendRegistrationToServer(string token)
        {
        }
    }
}
