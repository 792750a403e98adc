// Stand-in for Xamarin.Forms.Platform.Android's start-up: Forms.Init gives Xamarin.Forms the device's
// platform services (runtime platform "Android", the main thread's queue, the loaded assemblies for
// DependencyService) and the system resources that Application asks for.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            // The idiom is always Phone in this stub, whereas Xamarin.Forms on Android chooses
            // Phone or Tablet from the screen's size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Emulator.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// This is always Light here, while Xamarin.Forms reads the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Emulator.Post(action);
        public Assembly[] GetAssemblies() => Emulator.AppAssemblies();
        /// <summary>
        /// Xamarin.Forms gets a working ticker here that drives its animations; this stub throws
        /// instead, so any animation fails.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException("This device runs no animations.");
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, _ => 14 };
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Xamarin.Forms returns the app's isolated storage here; this stub throws.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.Finish();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Emulator.Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }
    }
}
