// Stand-in for Rg.Plugins.Popup: popup pages on a stack above the app's page. A pushed page
// appears on the device like any page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;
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

        public IReadOnlyList<PopupPage> PopupStack => stack;

        /// <summary>Runs on the main thread, whichever thread calls it.</summary>
        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            page.Parent = Application.Current;
            stack.Add(page);
            await page.Appear();
        });

        public Task PopAsync(bool animate = true) => OnMainThread(async () =>
        {
            if (stack.Count == 0)
                return;
            var page = stack[stack.Count - 1];
            stack.Remove(page);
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
