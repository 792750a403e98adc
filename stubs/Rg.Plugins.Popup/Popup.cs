// Stand-in for Rg.Plugins.Popup: popup pages on a stack above the app's page. A pushed page
// appears on the device like any page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android.AppCompat;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using View = Android.Views.View;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;

        /// <summary>The back key goes to the top popup, which closes unless it takes the key; with none open the handler runs.</summary>
        public static bool SendBackPressed(System.Action backPressedHandler = null)
        {
            var stack = Services.PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!stack[stack.Count - 1].SendBackButtonPressed())
                Services.PopupNavigation.Instance.PopAsync();
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        protected virtual void OnAppearingAnimationBegin() { }
        protected virtual void OnAppearingAnimationEnd() { }
        protected virtual void OnDisappearingAnimationBegin() { }
        protected virtual void OnDisappearingAnimationEnd() { }
        protected virtual Task OnAppearingAnimationBeginAsync() => Task.CompletedTask;
        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;
        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;
        protected virtual Task OnDisappearingAnimationEndAsync() => Task.CompletedTask;

        /// <summary>False lets the back key close the popup.</summary>
        protected override bool OnBackButtonPressed() => false;

        /// <summary>True closes the popup.</summary>
        protected virtual bool OnBackgroundClicked() => true;

        /// <summary>A tap on the background around the popup.</summary>
        public void SendBackgroundClick()
        {
            if (OnBackgroundClicked())
                Services.PopupNavigation.Instance.PopAsync();
        }

        internal async Task Appear()
        {
            await OnAppearingAnimationBeginAsync();
            OnAppearingAnimationBegin();
            SendAppearing();
            OnAppearingAnimationEnd();
            await OnAppearingAnimationEndAsync();
        }

        internal async Task Disappear()
        {
            await OnDisappearingAnimationBeginAsync();
            OnDisappearingAnimationBegin();
            SendDisappearing();
            OnDisappearingAnimationEnd();
            await OnDisappearingAnimationEndAsync();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();
        readonly Dictionary<PopupPage, View> views = new Dictionary<PopupPage, View>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        /// <summary>Runs on the main thread, whichever thread calls it.</summary>
        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            page.Parent = Xamarin.Forms.Application.Current;
            stack.Add(page);
            // On the device the popup covers the activity's window; a tap on its backdrop reaches the page.
            if (Popup.Context is Activity activity)
            {
                var backdrop = new ViewGroup(activity);
                backdrop.AddView(Platform.CreateRendererWithContext(page, activity).View);
                backdrop.Click += (s, e) => page.SendBackgroundClick();
                activity.Window.DecorView.AddView(backdrop);
                views[page] = backdrop;
            }
            await page.Appear();
        });

        public Task PopAsync(bool animate = true) => OnMainThread(async () =>
        {
            if (stack.Count == 0)
                return;
            var page = stack[stack.Count - 1];
            stack.Remove(page);
            if (views.Remove(page, out var backdrop))
                ((Activity)Popup.Context).Window.DecorView.RemoveView(backdrop);
            await page.Disappear();
            page.Parent = null;
        });

        static Task OnMainThread(System.Func<Task> action)
        {
            if (!Device.IsInvokeRequired)
                return action();
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () => { await action(); done.SetResult(true); });
            return done.Task;
        }
    }
}
