/*
 * Shows a popup asking the user to update the app, and reports an analytics event carrying the
 * installed version number when it appears and when either answer button is pressed. Both buttons
 * close the popup and then run the caller's callback. Callers assign OnAccept and OnDecline before
 * showing the page, and may leave either one null.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileWrapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionUpgrade : PopupPage
    {
        /// <summary>
        /// Runs after the popup close is requested on accept. It may be null, since it is invoked
        /// with ?.Invoke.
        /// </summary>
        public Action OnAccept;
        public Action OnDecline;

        public VersionUpgrade()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Runs on every appearance, so showing the popup again logs another show event.
            Bridge.TrackEvent("Request_Update_Version_Show", new System.Collections.Generic.Dictionary<string, string>() 
            { 
                { "Installed" , Plugin.LatestVersion.CrossLatestVersion.Current.InstalledVersionNumber } 
            });
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Closes the popup without logging an event and without invoking either callback.
        /// </summary>
        void OnClose(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync(animate: true);
        }

        /// <summary>
        /// These overrides only pass through to the base page and add no behaviour of their own.
        /// </summary>
        protected override void OnAppearingAnimationBegin() { base.OnAppearingAnimationBegin(); }

        protected override void OnAppearingAnimationEnd() { base.OnAppearingAnimationEnd(); }

        protected override void OnDisappearingAnimationBegin() { base.OnDisappearingAnimationBegin(); }

        protected override void OnDisappearingAnimationEnd() { base.OnDisappearingAnimationEnd(); }

        protected override System.Threading.Tasks.Task OnAppearingAnimationBeginAsync() { return base.OnAppearingAnimationBeginAsync(); }

        protected override System.Threading.Tasks.Task OnAppearingAnimationEndAsync() { return base.OnAppearingAnimationEndAsync(); }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationBeginAsync(){ return base.OnDisappearingAnimationBeginAsync(); }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationEndAsync() { return base.OnDisappearingAnimationEndAsync(); }

        protected override bool OnBackButtonPressed() { return base.OnBackButtonPressed(); }

        protected override bool OnBackgroundClicked() { return base.OnBackgroundClicked(); }

        void OnButtonNoClicked(object sender, EventArgs args)
        {
            Bridge.TrackEvent("Request_Update_Version_Decline", new System.Collections.Generic.Dictionary<string, string>()
            {
                { "Installed" , Plugin.LatestVersion.CrossLatestVersion.Current.InstalledVersionNumber }
            });

            // PopAsync is not awaited, so OnDecline runs while the closing animation may still be
            // playing.
            PopupNavigation.Instance.PopAsync(animate: true);
            OnDecline?.Invoke();
        }

        void OnButtonYesClicked(object sender, EventArgs args)
        {
            Bridge.TrackEvent("Request_Update_Version_Accept", new System.Collections.Generic.Dictionary<string, string>()
            {
                { "Installed" , Plugin.LatestVersion.CrossLatestVersion.Current.InstalledVersionNumber }
            });

            // The store launch is queued on the thread pool and not awaited, so the popup closes
            // and OnAccept runs without waiting for the store to open.
            System.Threading.Tasks.Task.Run(() => Plugin.LatestVersion.CrossLatestVersion.Current.OpenAppInStore());
            PopupNavigation.Instance.PopAsync(animate: true);
            OnAccept?.Invoke();
        }
    }
}
