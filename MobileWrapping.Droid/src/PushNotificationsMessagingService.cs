/*
 * Receives Firebase messages and turns each one into a system notification that opens
 * MainActivity. The title and body come from the notification payload, then from the data keys
 * "title" and "body", and then from fixed text. Every data pair is copied into the tap intent as
 * an extra. An "ImageUrl" data entry adds a downloaded big picture. The channel and notification
 * ID come from the PushNotifications statics, so each new notification replaces the one shown
 * before it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using Firebase.Messaging;
using Java.Net;

namespace MobileWrapping.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushNotificationsMessagingService : FirebaseMessagingService
    {
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;

        public override void OnMessageReceived(RemoteMessage message)
        {
            Logger.Trace(PushNotifications.TAG, $"From: {message.From}");

            // Data-only messages have no notification part, so both values are empty and the data
            // fallbacks below apply.
            string messageBody = message.GetNotification() == null ? string.Empty : message.GetNotification().Body;
            string messageTitle = message.GetNotification() == null ? string.Empty : message.GetNotification().Title;
            Logger.Trace(PushNotifications.TAG, $"Notification Message Body: {messageBody}");
            SendNotification(messageTitle, messageBody, message.Data);
        }

        void SendNotification(string title, string messageBody, IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop brings an existing MainActivity to the front and closes any activities
            // above it.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.IncludeStoppedPackages);
            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
                Logger.Trace(PushNotifications.TAG, $"{key}: {data[key]}");
            }

            // For example, an empty payload title with data {"title":"Sale"} gives "Sale"; with no
            // such key it gives "Message".
            if (string.IsNullOrEmpty(title))
                title = data.ContainsKey("title") ? data["title"] : "Message";

            if(string.IsNullOrEmpty(messageBody))
                messageBody = data.ContainsKey("body") ? data["body"] : "Notification";

            Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.icon);
            // OneShot lets the tap intent fire only once; UpdateCurrent puts this message's extras into a
            // pending intent still waiting from an earlier one; Android 12 asks for Immutable.
            var pendingIntent = PendingIntent.GetActivity(this, PushNotifications.NotificationID, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notificationBuilder = new NotificationCompat.Builder(this, PushNotifications.ChannelID)
                                      .SetSmallIcon(Resource.Drawable.icon)
                                      .SetContentTitle(title)
                                      .SetContentText(messageBody)
                                      .SetAutoCancel(true)
                                      .SetLargeIcon(bitmap)
                                      .SetContentIntent(pendingIntent);

            // The picture is downloaded and decoded before Notify, so the notification appears
            // only after the fetch finishes; one that cannot be fetched leaves it without a picture.
            if (data.ContainsKey("ImageUrl"))
            {
                HttpURLConnection connection = null;
                try
                {
                    connection = (HttpURLConnection)new URL(data["ImageUrl"]).OpenConnection();
                    connection.DoInput = true;
                    connection.Connect();
                    Bitmap imageBitmap;
                    // DecodeStream returns null instead of throwing for data it cannot decode, so
                    // the style is then set with no picture.
                    using (var stream = connection.InputStream)
                        imageBitmap = BitmapFactory.DecodeStream(stream);

                    var bigPictureStyle = new NotificationCompat.BigPictureStyle()
                                        .BigPicture(imageBitmap)
                                        .SetSummaryText(messageBody);

                    notificationBuilder.SetStyle(bigPictureStyle);
                }
                catch (Exception e)
                {
                    Logger.Warning(PushNotifications.TAG, $"Notification picture not loaded: {e.Message}");
                }
                finally
                {
                    // The connection is null when building the URL or opening the connection
                    // threw, hence the null checks.
                    connection?.Disconnect();
                    connection?.Dispose();
                }
            }

            var notificationManager = NotificationManager.FromContext(this);
            // Using the same ID each time replaces the notification already shown instead of
            // adding another.
            notificationManager.Notify(PushNotifications.NotificationID, notificationBuilder.Build());
        }
    }
}
