// Stand-in for Xam.Plugin.LatestVersion: the installed version is the app's, the store's latest
// version is a device setting (STORE_VERSION; none means the installed one is the latest), and the
// store page opens through an intent.
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersion Current { get; } = new LatestVersion();
    }

    public class LatestVersion
    {
        public string InstalledVersionNumber => Emulator.VersionName;

        public Task<bool> IsUsingLatestVersion()
        {
            var latest = Emulator.Setting("STORE_VERSION");
            return Task.FromResult(latest == null || Version.Parse(InstalledVersionNumber) >= Version.Parse(latest));
        }

        public Task OpenAppInStore()
        {
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Emulator.PackageName)));
            return Task.CompletedTask;
        }
    }
}
