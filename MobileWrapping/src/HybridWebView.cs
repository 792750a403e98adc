/*
 * Web view that carries strings from the page into the app and sends script back into the page.
 * Each entry point turns its input into a script through MobileEvent.PrepareEvent or
 * Bridge.Action, then runs it: on Android through the EvaluateJavascript delegate, on iOS through
 * the built-in EvaluateJavaScriptAsync, and on other platforms not at all. Cleanup sets a flag
 * that drops any result arriving after it. Failures while running the script are logged and sent
 * to both crash services instead of leaving the async void methods.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Microsoft.AppCenter.Crashes;

namespace MobileWrapping
{
    public class HybridWebView : WebView
    {
        internal static string TAG = "HybridWebView";
        public static ILogger Logger { get; set; } = MobileWrapping.Logger.Instance;
        public static IFirebaseCrushlytics FirebaseCrushlytics { get; set; } = DependencyService.Get<IFirebaseCrushlytics>();
        /// <summary>
        /// OneWayToSource binding: a value set on this view flows out to a bound source, not in
        /// from it. The delegate is only invoked on Android, so it must be assigned there before
        /// any message arrives.
        /// </summary>
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(propertyName: "EvaluateJavascript", returnType: typeof(Func<string, Task<string>>), declaringType: typeof(HybridWebView), defaultValue: default(Func<string, Task<string>>), defaultBindingMode: BindingMode.OneWayToSource);
        public Func<string, Task<string>> EvaluateJavascript { get => (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); set => SetValue(EvaluateJavascriptProperty, value); }

        public static readonly BindableProperty UriProperty = BindableProperty.Create(
                    propertyName: "Uri",
                    returnType: typeof(string),
                    declaringType: typeof(HybridWebView),
                    defaultValue: default(string));

        public string Uri { get => (string)GetValue(UriProperty); set => SetValue(UriProperty, value); }

        /// <summary>
        /// Set only by Cleanup and never reset; checked after each awaited preparation step so that
        /// late results are not evaluated into the view.
        /// </summary>
        bool _disposed;

        public void Cleanup()
        {
            _disposed = true;
        }

        public async void InvokeActionMobileEvent(string data)
        {
            if (data == null)
                return;

            // The disposed check follows this await, so an event prepared while Cleanup ran is
            // dropped rather than evaluated.
            var pair = await MobileEvent.PrepareEvent(data);

            if (_disposed) 
                return;

            try
            {
                if (Device.RuntimePlatform == Device.Android)
                    await EvaluateJavascript.Invoke(pair);
                else if (Device.RuntimePlatform == Device.iOS)
                    await EvaluateJavaScriptAsync(pair);
            }
            catch (Exception exception)
            {
                // Errors stop here after going to the logger, Crashlytics and App Center, since an
                // async void method has no caller to rethrow to.
                Logger.Error(TAG, "MobileEvent: " + exception.Message);
                FirebaseCrushlytics.RecordException(exception);
                Crashes.TrackError(exception);
            }
        }

        public async void InvokeAction(string data)
        {
            if (data == null)
                return;

            try
            {
                // Unlike the event path, the bridge call sits inside the try, so its failures are
                // reported as well.
                string message = await Bridge.Action(data);

                if (_disposed)
                    return;

                if (Device.RuntimePlatform == Device.Android)
                    await EvaluateJavascript.Invoke(message);
                else if (Device.RuntimePlatform == Device.iOS)
                    await EvaluateJavaScriptAsync(message);
            }
            catch (Exception exception)
            {
                Logger.Error(TAG, "InvokeAction: " + exception.Message);
                FirebaseCrushlytics.RecordException(exception);
                Crashes.TrackError(exception);
            }
        }
    }
}
