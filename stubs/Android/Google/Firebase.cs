// Stand-in for Firebase Cloud Messaging and Google Play services' availability check: a token per
// install kept in the data folder, topic subscriptions printed, and messages that arrive from the
// device (the host's `push JSON`) handed to the app's service for com.google.firebase.MESSAGING_EVENT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using System.Text.Json;

namespace Firebase
{
    public class FirebaseApp { }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token
        {
            get
            {
                var path = Path.Combine(Emulator.DataFolder, "firebase-token.txt");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                // The token is written once per data folder and then kept; FCM can replace a
                // token, which this getter never does.
                return File.ReadAllText(path);
            }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public void SubscribeToTopic(string topic) => Emulator.Print("firebase: subscribed to topic " + topic);

        public void UnsubscribeFromTopic(string topic) => Emulator.Print("firebase: unsubscribed from topic " + topic);

        /// <summary>A message arrives: the app's messaging service gets it on a thread of its own.</summary>
        public static void Deliver(string json)
        {
            var service = Emulator.App.GetTypes().First(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) &&
                t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            var message = new RemoteMessage(JsonDocument.Parse(json).RootElement);
            System.Threading.Tasks.Task.Run(() => ((FirebaseMessagingService)Activator.CreateInstance(service)).OnMessageReceived(message)).Wait();
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }

    public class RemoteMessage
    {
        readonly Notification notification;

        internal RemoteMessage(JsonElement json)
        {
            string Text(string name) => json.TryGetProperty(name, out var value) ? value.GetString() : null;
            From = Text("from");
            Data = json.TryGetProperty("data", out var data) ? data.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetString()) : new Dictionary<string, string>();
            if (Text("title") != null || Text("body") != null)
                notification = new Notification { Title = Text("title"), Body = Text("body") };
        }

        public string From { get; }
        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => notification;

        public class Notification
        {
            public string Title { get; internal set; }
            public string Body { get; internal set; }
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    /// <summary>This device has Google Play services.</summary>
    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        /// <summary>
        /// Success comes back whatever the device, whereas Google Play services reports a missing,
        /// outdated or disabled install.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;
        /// <summary>
        /// Every code other than Success is named SERVICE_MISSING here; the real GetErrorString
        /// names each code.
        /// </summary>
        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
    }
}
