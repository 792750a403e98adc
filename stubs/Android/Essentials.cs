// Stand-in for Xamarin.Essentials on Android: Platform.Init, Connectivity from the device's
// network setting, and Launcher.OpenAsync as an ACTION_VIEW intent.
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        /// <summary>
        /// The body is empty in this stub, so permission results reach no pending request, unlike
        /// Xamarin.Essentials, which completes its Permissions requests here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None come back here, from the device's online setting;
        /// Xamarin.Essentials can also report Local, ConstrainedInternet or Unknown.
        /// </summary>
        public static NetworkAccess NetworkAccess => Emulator.IsOnline ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.AbsoluteUri));
            intent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
