/*
 * Shared base for every device test. The constructor resets the environment and captures console
 * output, and Dispose closes whatever the test opened. The assembly attribute turns off parallel
 * runs because the tests share process-wide state: environment variables, Console.Out, the static
 * flags of the ad and billing stubs, and the popup stack.
 */
using System;
using System.IO;
using System.Reflection;
using Android;
using Rg.Plugins.Popup.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileWrapping.Tests
{
    /// <summary>
    /// A fresh device for each test: an empty data folder, the network on, no account, and what the
    /// device prints captured. Launch and Input run the app as the host does.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        /// <summary>
        /// Emulator.Launch is given the assembly that contains MainActivity.
        /// </summary>
        protected static readonly Assembly AndroidApp = typeof(MobileWrapping.Droid.MainActivity).Assembly;
        protected readonly StringWriter Screen = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected DeviceTest()
        {
            // A new folder name for each test keeps settings and consent stored by other tests out
            // of this one.
            Environment.SetEnvironmentVariable("DEVICE_DATA", Path.Combine(Path.GetTempPath(), "device-test-" + Guid.NewGuid().ToString("N")));
            foreach (var setting in new[] { "DEVICE_NETWORK", "DEVICE_ACCOUNT", "STORE_VERSION" })
                Environment.SetEnvironmentVariable(setting, null);
            // These static stub switches persist between tests, so each one is reset before a test
            // may set it ahead of Launch.
            Android.Gms.Ads.Reward.RewardedVideoAd.CloseEarly = false;
            Android.BillingClient.Api.BillingClient.RefuseConnection = false;
            Android.BillingClient.Api.BillingClient.NextPurchase = null;
            // Output is redirected before Forms.Init, so everything printed from then on is
            // captured in Screen.
            Console.SetOut(Screen);
            Xamarin.Forms.Forms.Init(null, null);
        }

        protected void Launch(bool consent = true)
        {
            // The consent answer is stored before launch so the app starts past the consent page,
            // whether the answer is true or false.
            new Xamarin.UserConsent.UserConsent().IsAccepted = consent;
            Emulator.Launch(AndroidApp);
        }

        protected void Input(string line) => Android.Screen.Input(line);

        /// <summary>
        /// Splitting on text gives one more piece than there are matches. For example, "a x b x"
        /// split on "x" gives 3 pieces, so the count is 2.
        /// </summary>
        protected int Count(string text) => Screen.ToString().Split(text).Length - 1;

        protected string Shown()
        {
            // Clearing first means later Screen.ToString() checks no longer see anything printed
            // before this call.
            Screen.GetStringBuilder().Clear();
            Android.Screen.Print();
            return Screen.ToString();
        }

        public void Dispose()
        {
            // PopAsync is not awaited, so the emulator is pumped after each pop before the count
            // is checked again.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                Emulator.Pump(10);
            }
            while (Emulator.Top != null)
                Emulator.Top.Finish();
            Emulator.Pump(50);
            // The console is restored last so output from the cleanup above still goes to Screen.
            Console.SetOut(console);
        }
    }
}
