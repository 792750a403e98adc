// Stand-in for the Android device itself: its settings (environment variables that the README names),
// what it shows and what leaves the app (printed to standard output), and the main thread's message
// queue, which the device pumps.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android
{
    public static class Emulator
    {
        /// <summary>A device setting, or null when it is not set.</summary>
        public static string Setting(string name)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>The app's data folder (DEVICE_DATA).</summary>
        public static string DataFolder
        {
            get
            {
                var folder = Setting("DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "android-device-data");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>DEVICE_NETWORK=off takes the device offline.</summary>
        public static bool IsOnline => Setting("DEVICE_NETWORK") != "off";

        /// <summary>The installed app's package name and version, from its manifest.</summary>
        public static string PackageName { get; private set; }
        public static string VersionName { get; private set; }

        public static void Print(string line) => Console.WriteLine(line);

        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static readonly SynchronizationContext MainThread = new MainThreadContext();

        public static bool IsMainThread => SynchronizationContext.Current == MainThread;

        public static void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Runs the main thread's messages until none has come for quietMs and the thread pool has no
        /// queued work. An exception that a message throws is not caught, as an uncaught one ends an
        /// Android app.
        /// </summary>
        public static void Pump(int quietMs = 200)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(MainThread);
            try
            {
                // Work that the app queued on the thread pool may still post to the main thread.
                while (queue.TryTake(out var action, quietMs) || ThreadPool.PendingWorkItemCount > 0)
                    action?.Invoke();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static readonly List<Activity> activities = new List<Activity>();

        /// <summary>The activity on the screen, or null once the app has left it.</summary>
        public static Activity Top => activities.LastOrDefault();

        /// <summary>As on Android, every assembly that the app ships is loaded.</summary>
        public static Assembly[] AppAssemblies()
        {
            foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try { Assembly.Load(AssemblyName.GetAssemblyName(path)); }
                catch (BadImageFormatException) { }
                catch (FileLoadException) { }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>The installed app's code.</summary>
        public static Assembly App { get; private set; }

        /// <summary>Starts the app as the launcher does: its MainLauncher activity.</summary>
        public static void Launch(Assembly app)
        {
            App = app;
            var manifest = System.Xml.Linq.XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            PackageName = (string)manifest.Attribute("package");
            VersionName = (string)manifest.Attribute(System.Xml.Linq.XNamespace.Get("http://schemas.android.com/apk/res/android") + "versionName");
            Application.Context = new Application();
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(new Intent(Application.Context, launcher));
            Pump();
        }

        /// <summary>An intent for an activity of the app runs it; any other intent leaves the app.</summary>
        public static void StartActivity(Intent intent)
        {
            if (intent.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component))
            {
                Print(intent.ToString());
                return;
            }
            Post(() =>
            {
                var previous = Top;
                previous?.Pause();
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                activities.Add(activity);
                activity.Create(null);
                if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    previous.Finish();
            });
        }

        /// <summary>
        /// Another app's activity that answers gives its result to the activity that asked, after
        /// the call returns; one that does not answer is printed.
        /// </summary>
        public static void StartActivityForResult(Activity activity, Intent intent, int requestCode)
        {
            if (intent.Answer == null)
            {
                StartActivity(intent);
                return;
            }
            Post(() =>
            {
                var data = intent.Answer();
                activity.Result(requestCode, data == null ? Result.Canceled : Result.Ok, data);
            });
        }

        internal static void Finish(Activity activity)
        {
            var wasTop = activity == Top;
            activities.Remove(activity);
            activity.Destroy();
            if (wasTop && Top != null)
                Top.Resume();
            else if (Top == null)
                Print("the app has left the screen");
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Emulator.Post(() => d(state));
        }
    }
}
