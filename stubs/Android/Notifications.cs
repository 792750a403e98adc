// Stand-in for Android 12's services, notifications, pending intents and bitmaps, AndroidX's
// NotificationCompat and java.net's HTTP connection: channels and posted notifications are printed (id,
// channel, title, text, the tap intent's extras, the picture's size); bitmaps are PNG images; the URL
// connection makes a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.App
{
    public class Service : Context { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public enum NotificationImportance { Default = 3 }

    public class NotificationChannel
    {
        /// <summary>
        /// The importance is dropped here; Android keeps it on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
        public string Description { get; set; }
    }

    public class Notification
    {
        internal string ChannelId, Title, Text;
        internal PendingIntent ContentIntent;
        internal Bitmap Picture;
    }

    public class NotificationManager
    {
        public static NotificationManager FromContext(Context context) => new NotificationManager();

        public void CreateNotificationChannel(NotificationChannel channel) =>
            Emulator.Print($"notification channel: {channel.Id} ({channel.Name}): {channel.Description}");

        public void Notify(int id, Notification notification) =>
            Emulator.Print($"notification {id} on {notification.ChannelId}: {notification.Title} / {notification.Text}" +
                (notification.ContentIntent == null ? "" : "; tap: " + notification.ContentIntent.Intent) +
                (notification.Picture == null ? "" : $"; picture {notification.Picture.Width}x{notification.Picture.Height}"));
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x8000000, Immutable = 0x4000000, Mutable = 0x2000000 }

    public class PendingIntent
    {
        internal Intent Intent;

        // The system keeps them until they are sent; no input on this device taps a notification.
        static readonly Dictionary<string, PendingIntent> waiting = new Dictionary<string, PendingIntent>();

        /// <summary>
        /// From Android 12 one of Immutable or Mutable must be given. An intent that differs only in
        /// its extras, under the same request code, gets the pending intent already made, with its old
        /// extras unless UpdateCurrent puts the new ones in.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S && (flags & (PendingIntentFlags.Immutable | PendingIntentFlags.Mutable)) == 0)
                throw new ArgumentException("Targeting S+ (version 31 and above) requires that one of FLAG_IMMUTABLE or FLAG_MUTABLE be specified when creating a PendingIntent.");
            // Android's Intent.filterEquals also compares type and categories, which this key
            // leaves out, and OneShot is ignored here.
            var key = $"{requestCode} {intent.Component} {intent.Action} {intent.Data}";
            if (!waiting.TryGetValue(key, out var pending))
                waiting[key] = pending = new PendingIntent { Intent = intent };
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                pending.Intent = intent;
            return pending;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources { }
}

namespace Android.OS
{
    public enum BuildVersionCodes { O = 26, S = 31 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at S here; Android reports the version the device runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.S;
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>Reads a PNG image's size; anything else cannot be decoded, and gives null.</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            // Only the size in a PNG header is read, no pixels; Android's decoder also takes JPEG,
            // WebP and other formats.
            var header = new byte[24];
            var read = 0;
            while (read < header.Length && stream.Read(header, read, header.Length - read) is var n && n > 0)
                read += n;
            if (read < header.Length || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                return null;
            int Int(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
            return new Bitmap(Int(16), Int(20));
        }

        /// <summary>A drawable of the app: its id names a field of the app's Resource.Drawable.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources resources, int id)
        {
            // An id that no field holds makes First throw here, where Android's decodeResource
            // gives null.
            var name = Emulator.App.GetTypes().Where(t => t.Name == "Drawable" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields()).First(f => (int)f.GetValue(null) == id).Name;
            using (var stream = File.OpenRead(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", name + ".png")))
                return DecodeStream(stream);
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public class Style { internal Bitmap Picture; }

        public class BigPictureStyle : Style
        {
            public BigPictureStyle BigPicture(Bitmap picture) { Picture = picture; return this; }
            public BigPictureStyle SetSummaryText(string text) => this;
        }

        public class Builder
        {
            readonly Notification notification = new Notification();
            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }
            /// <summary>
            /// Ignored, so a notification without a small icon still prints here; Android refuses
            /// to post one.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style) { notification.Picture = style.Picture; return this; }
            public Notification Build() => notification;
        }
    }
}

namespace Java.Net
{
    public class URL
    {
        readonly string spec;
        public URL(string spec) { this.spec = spec; }
        public URLConnection OpenConnection() => new HttpURLConnection(new Uri(spec));
    }

    public class URLConnection : Java.Lang.Object { }

    public class HttpURLConnection : URLConnection
    {
        readonly Uri uri;
        HttpResponseMessage response;
        internal HttpURLConnection(Uri uri) { this.uri = uri; }
        public bool DoInput { get; set; }
        /// <summary>
        /// A status outside 2xx throws here at Connect; Java's connect does not, and reading the
        /// input stream of a 4xx or 5xx reply throws instead.
        /// </summary>
        public void Connect() => response = new HttpClient().GetAsync(uri).Result.EnsureSuccessStatusCode();
        public Stream InputStream => response.Content.ReadAsStream();
        public void Disconnect() => response?.Dispose();
    }
}
