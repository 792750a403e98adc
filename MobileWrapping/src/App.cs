using Plugin.Settings;
using Xamarin.Forms;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;

using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.UserConsent;

namespace MobileWrapping
{
    /// <summary>
    /// Root application. It shows the consent page first unless an answer is already stored, then
    /// swaps in the game web view.
    /// </summary>
    public class App : Application
    {
        HybridWebViewPage WebViewPage;
        public App()
        {
            // The root page of your application
            var userConsent = new UserConsent();
            // Any stored answer, accepted or not, skips the consent page. Only a null answer shows
            // it.
            if (userConsent.IsAccepted != null)
            {
                MainPage = new HybridWebViewPage();
            }
            else
            {
                var userConsentViewPage = new UserConsentViewPage();
                // Runs when the consent page closes and replaces it with the game as the root
                // page.
                userConsentViewPage.OnClose = () =>
                {
                    MainPage = new HybridWebViewPage();
                };
                MainPage = userConsentViewPage;
            }
        }
        protected override void OnStart()
        {
            // One string carries the keys for both platforms. App Center picks the one for the
            // running platform.
            AppCenter.Start("ios={your-ios-app-secret};" +
                  "android={your-android-app-secret};",
                  typeof(Analytics), typeof(Crashes));
            // Continuation of unhandled crash events to the next launch of the Application.
            Crashes.GetLastSessionCrashReportAsync();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
