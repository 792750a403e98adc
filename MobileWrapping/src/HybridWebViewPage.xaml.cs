/*
 * Code-behind for the page that hosts the XAML hybridWebView. On construction it resolves the ad
 * services, initialises the game centre, records a WebView_Show event with the installed version,
 * restores the persisted update-prompt time and starts a version check. If the app is outdated and
 * the prompt is not snoozed, a VersionUpgrade popup is pushed; declining it stores a new prompt
 * time in settings so later launches respect it. The hardware back button is forwarded to the web
 * content whenever MobileEvent.BackButton is set.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;
using Plugin.LatestVersion;

namespace MobileWrapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridWebViewPage : ContentPage
    {
        /// <summary>
        /// Static and settable, so these three services are shared by every instance of the page
        /// and can be swapped before one is created.
        /// </summary>
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;
        public static IMobileEvent MobileEvent { get; set; } = MobileWrapping.MobileEvent.Instance;
        public static IFirebaseCrushlytics FirebaseCrushlytics { get; set; } = DependencyService.Get<IFirebaseCrushlytics>();
        private IAdInterstitial _adInterstitial = null;
        private IAdRewarded _adRewarded = null;

        /// <summary>
        /// UTC time used to decide whether the update prompt is snoozed; loaded from settings in
        /// the constructor and rewritten when the user declines.
        /// </summary>
        private DateTime _versionAcceptSheduleTime;

        ISettings Settings => CrossSettings.Current;

        public WebView HybridWebView()
        {
            return hybridWebView;
        }
        public HybridWebViewPage() 
	    {
            InitializeComponent();
            

            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            _adInterstitial = DependencyService.Get<IAdInterstitial>();
            _adRewarded = DependencyService.Get<IAdRewarded>();

            Bridge.GameCenter.InitGameCenter();

            Bridge.TrackEvent("WebView_Show", new Dictionary<string, string> { { "GameVersion", CrossLatestVersion.Current.InstalledVersionNumber } });

            // The default of one day ago means that on first launch the hour check in CheckVersion
            // passes and the prompt can show.
            _versionAcceptSheduleTime = Settings.GetValueOrDefault("VersionUpgrade.VersionAcceptSheduleTime", DateTime.Now.ToUniversalTime().AddDays(-1), null);

            CheckVersion();
        }
        /// <summary>
        /// async void runs fire-and-forget from the constructor, so both stages catch their own
        /// exceptions rather than letting them escape.
        /// </summary>
        async void CheckVersion()
        {
            // Starts as true so a failed version lookup falls through without showing the popup.
            var isLatest = true;
            try
            {
                isLatest = await CrossLatestVersion.Current.IsUsingLatestVersion();
            }
            catch(Exception e)
            {
                FirebaseCrushlytics.RecordException(e);
                Crashes.TrackError(e);
            }

            if (!isLatest)
            {
                // After a decline at 10:00 UTC the stored time is 11:00; at 11:30 the difference
                // is 0.5 h and the prompt is skipped, at 12:30 it is 1.5 h and the prompt shows
                // again.
                if (DateTime.Now.ToUniversalTime().Subtract(_versionAcceptSheduleTime).TotalHours < 1)
                    return;

                try
                {
                    Bridge.TrackEvent("Request_Update_Version", new Dictionary<string, string> { { "Installed", CrossLatestVersion.Current.InstalledVersionNumber } });
                    var page = new VersionUpgrade();
                    page.OnAccept = () =>
                    {

                    };
                    page.OnDecline = () =>
                    {
                        // Stored in settings as well as the field so the snooze survives a restart
                        // of the app.
                        _versionAcceptSheduleTime = DateTime.Now.ToUniversalTime().AddHours(1);
                        Settings.AddOrUpdateValue("VersionUpgrade.VersionAcceptSheduleTime", _versionAcceptSheduleTime);
                    };
                    await PopupNavigation.Instance.PushAsync(page);
                }
                catch (Exception e)
                {
                    FirebaseCrushlytics.RecordException(e);
                    Crashes.TrackError(e);
                }
            }

        }

        private async void Test1Click(object sender, EventArgs e)
        {

            Bridge.GameCenter.SighIn();

        }

        private async void Button_Standard_Clicked(object sender, EventArgs e)
        {
        }

        private async void Button_Custom_Clicked(object sender, EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
         
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press handled, so the page stays open and the web
            // content decides what to do with the backButton action.
            if (MobileEvent.BackButton)
            {
                hybridWebView.InvokeActionMobileEvent("backButton");
                return true;
            }
            else return base.OnBackButtonPressed();
        }

    }
}
