/*
 * Feedback popup page that reports how it was dismissed to a shared AppRatingResult. Close,
 * cancel, back button and background tap each call Close on that result before the page is popped
 * or the base handler runs. The OK path instead runs a background task that marks the result as
 * rated, closes it, writes the typed message to the console and then asks the platform to start
 * its app-rating flow, while the popup is popped at once. The typed text reaches _message only
 * through the editor's Completed event.
 */
using System;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileWrapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPopup : PopupPage
    {
        /// <summary>
        /// Supplied by the caller through the constructor; every dismissal path reports to it
        /// through Close, and only the OK path sets IsRated first.
        /// </summary>
        AppRatingResult _appRatingResult;
        /// <summary>
        /// Holds the editor text as of its last Completed event; stays null if that event never
        /// fires, and null is then what SupportApplication prints.
        /// </summary>
        string _message;

        public FeedbackPopup(AppRatingResult appRatingResult)
        {
            _appRatingResult = appRatingResult;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        void OnClose(object sender, EventArgs e)
        {
            _appRatingResult.Close();
            PopupNavigation.Instance.PopAsync(true);
        }

        #region Animation callback
        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
        }
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }
        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }
        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationBeginAsync()
        {
            return base.OnAppearingAnimationBeginAsync();
        }
        protected override System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            return base.OnAppearingAnimationEndAsync();
        }
        protected override System.Threading.Tasks.Task OnDisappearingAnimationBeginAsync()
        {
            return base.OnDisappearingAnimationBeginAsync();
        }
        protected override System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            return base.OnDisappearingAnimationEndAsync();
        }
        #endregion

        // ### Method for supporting closing popup when tapping background or pressing hardware back button
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            _appRatingResult.Close();
            // Close is reported before the base result is returned, so the result object hears of
            // the close whatever the base handler decides about the page.
            return base.OnBackButtonPressed();
        }

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup page when a background of the popup page is clicked
            _appRatingResult.Close();
            // Same order as the back button: the result is closed first, then the base handler
            // decides whether a background tap dismisses the page.
            return base.OnBackgroundClicked();
        }

        void OnEditorCompleted(object sender, EventArgs args)
        {
            _message = ((Editor)sender).Text;
        }

        void OnButtonCancelClicked(object sender, EventArgs args)
        {
            _appRatingResult.Close();
            PopupNavigation.Instance.PopAsync(true);
        }

        void OnButtonOkClicked(object sender, EventArgs args)
        {
            // FeedbackSend runs on a thread-pool task that is not awaited, so the popup is popped
            // immediately and the rating steps complete after it has gone.
            Task.Run(() => FeedbackSend());
            PopupNavigation.Instance.PopAsync(true);
        }

        private async Task FeedbackSend()
        {
            // IsRated is set before Close, so the result is already marked rated at the moment it
            // is closed.
            _appRatingResult.IsRated = true;
            _appRatingResult.Close();
            // Each step is awaited in turn, so the message is written out before the platform
            // rating request starts.
            await SupportApplication();
            await Bridge.GameCenter.PerformPlatformRateApp();
    }

        Task SupportApplication()
        {
            // Prints the captured editor text; the completed task lets FeedbackSend await this
            // step like an asynchronous one.
            Console.WriteLine(_message);
            return Task.FromResult(0);
        }
    }
}
