/*
 * Shows a popup asking the user to rate the app and records the choice in an AppRatingResult that
 * the caller passes in. The Never and Later buttons set a flag on that result, call its Close, and
 * pop the popup. Picking stars, through the OK button or a rating change, stores the rating as an
 * int and then branches. A rating above 3 marks the result as rated and runs the platform rate
 * prompt. A lower rating pushes a FeedbackPopup that gets the same result object.
 */
using static MobileWrapping.Bridge;
using MobileWrapping.Resx;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileWrapping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateMePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Every exit path writes to this shared instance and then calls its Close; FeedbackPopup
        /// also receives it.
        /// </summary>
        AppRatingResult _appRatingResult;

        public RateMePopup(AppRatingResult appRatingResult)
        {
            _appRatingResult = appRatingResult;
            InitializeComponent();
        }

        /// <summary>
        /// This override and the animation overrides below only forward to the base class and add
        /// no behaviour.
        /// </summary>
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
            PopupNavigation.Instance.PopAsync();
            // Close runs here with none of IsNever, IsLater or IsRated set, so a plain close
            // records no choice.
            _appRatingResult.Close();
        }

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

        /// <summary>
        /// A back press or background tap also calls Close without setting any flag, then keeps the
        /// base return value.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            _appRatingResult.Close();
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            _appRatingResult.Close();
            return base.OnBackgroundClicked();
        }

        void OnButtonNeverClicked(object sender, EventArgs args)
        {
            // The flag is set before Close so that the value is already there when Close runs.
            _appRatingResult.IsNever = true;
            _appRatingResult.Close();
            PopupNavigation.Instance.PopAsync();
        }

        void OnButtonLaterClicked(object sender, EventArgs args)
        {
            _appRatingResult.IsLater = true;
            _appRatingResult.Close();
            PopupNavigation.Instance.PopAsync();
        }

        void OnButtonOkClicked(object sender, EventArgs args)
        {
            // The cast truncates toward zero, so 3.5 stars is stored as 3. CheckAppCountAndRate
            // tests the float, though, and 3.5 > 3 sends it to the store prompt.
            _appRatingResult.Rating = (int)customRatingBar.Rating;
            // CheckAppCountAndRate is posted to the main thread, so the popup is popped first
            // without waiting for the store prompt.
            Device.BeginInvokeOnMainThread(async () => await CheckAppCountAndRate());
            PopupNavigation.Instance.PopAsync();
        }

        void OnRatingUpdated(object sender, float e)
        {
            // Writing the event value back into the bar matters because CheckAppCountAndRate reads
            // customRatingBar.Rating rather than the event argument.
            customRatingBar.Rating = e;
            _appRatingResult.Rating = (int)customRatingBar.Rating;
            Device.BeginInvokeOnMainThread(async () => await CheckAppCountAndRate());
            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Four or five stars go to the platform store prompt; one to three open the feedback
        /// popup.
        /// </summary>
        async Task CheckAppCountAndRate()
        {
            // Exactly 3 fails this test and goes to feedback; only ratings above 3 reach the
            // store.
            if (customRatingBar.Rating > 3)
            {
                await RateApplication();
            }
            else
            {
                await FeedbackApplication();
            }
        }

        async Task RateApplication()
        {
            // IsRated and Close are done before the platform prompt is awaited.
            _appRatingResult.IsRated = true;
            _appRatingResult.Close();
            await GameCenter.PerformPlatformRateApp();
        }

        async Task FeedbackApplication()
        {
            // The feedback popup shares this result instance, and this method does not call Close
            // itself.
            FeedbackPopup feedback = new FeedbackPopup(_appRatingResult);
            await PopupNavigation.Instance.PushAsync(feedback);
        }
    }
}
