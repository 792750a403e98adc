// Stand-in for Mono.Android's application model: contexts, intents, bundles and activities. The
// device (Emulator) runs an activity of the app that an intent names and prints any other intent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public void PutString(string key, string value) => Values[key] = value;
        public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;
        public override string ToString() => string.Join(", ", Values.Select(p => p.Key + "=" + p.Value));
    }

    public class PersistableBundle : Bundle { }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        /// <summary>
        /// Only the notification service exists in this stub; any other name gives null, where
        /// Android returns the named system service.
        /// </summary>
        public object GetSystemService(string name) => name == NotificationService ? new Android.App.NotificationManager() : null;

        public virtual void StartActivity(Intent intent) => Emulator.StartActivity(intent);
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, IncludeStoppedPackages = 0x20 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public Type Component { get; }
        public ActivityFlags Flags { get; set; }
        /// <summary>
        /// Always a bundle in this stub, while Android's Extras is null for an intent with no
        /// extras.
        /// </summary>
        public Android.OS.Bundle Extras { get; } = new Android.OS.Bundle();

        public Intent(string action, Android.Net.Uri data) { Action = action; Data = data; }
        public Intent(Context context, Type type) { Component = type; }

        /// <summary>Set on an intent for another app's activity that answers with a result (null: cancelled).</summary>
        internal Func<Intent> Answer { get; set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string key, string value) { Extras.PutString(key, value); return this; }

        public override string ToString() =>
            "intent " + (Component?.FullName ?? Action) + (Data == null ? "" : " " + Data) +
            (Extras.Values.Count == 0 ? "" : " extras {" + Extras + "}");
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public class Application : Context
    {
        /// <summary>The application context, which the device creates when the app starts.</summary>
        public static Context Context { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        /// <summary>
        /// Empty in this stub, while Android's version calls OnCreate(Bundle).
        /// </summary>
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

        public void StartActivityForResult(Intent intent, int requestCode) => Emulator.StartActivityForResult(this, intent, requestCode);

        public void Finish()
        {
            // Destroys the activity at once, inside this call, where Android's finish only
            // schedules onPause, onStop and onDestroy for later.
            Emulator.Finish(this);
        }

        internal void Create(Bundle bundle) { OnCreate(bundle); OnStart(); OnResume(); }
        internal void Pause() { OnPause(); OnStop(); }
        internal void Resume() { OnStart(); OnResume(); }
        internal void Destroy() { OnPause(); OnStop(); OnDestroy(); }
        internal void Result(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { Fullscreen = 0x400 }

    public class Window
    {
        /// <summary>What the window shows, bottom to top.</summary>
        public ViewGroup DecorView { get; } = new ViewGroup(null);

        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }
}
