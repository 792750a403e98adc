using System.Threading.Tasks;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MobileWrapping.HybridWebView), typeof(MobileWrapping.Droid.HybridWebViewRenderer))]
namespace MobileWrapping.Droid
{
    /// <summary>
    /// Shows HybridWebView's asset page in an Android WebView with JavaScript on. The page sends its
    /// messages through the "jsBridge" interface, and replies are evaluated in the same view.
    /// </summary>
    class HybridWebViewRenderer : ViewRenderer<HybridWebView, Android.Webkit.WebView>
    {
        const string JavascriptInterfaceName = "jsBridge";
        private readonly Context _context;

        public HybridWebViewRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);

            e.OldElement?.Cleanup();
            if (e.NewElement == null)
                return;

            var webView = new Android.Webkit.WebView(_context);
            webView.Settings.JavaScriptEnabled = true;
            webView.AddJavascriptInterface(new JavascriptBridge(this), JavascriptInterfaceName);
            webView.LoadUrl("file:///android_asset/" + Element.Uri);
            Element.EvaluateJavascript = script =>
            {
                var result = new JavascriptResult();
                webView.EvaluateJavascript(script, result);
                return result.Task;
            };
            SetNativeControl(webView);
        }

        class JavascriptBridge : Java.Lang.Object
        {
            readonly HybridWebViewRenderer _renderer;

            public JavascriptBridge(HybridWebViewRenderer renderer)
            {
                _renderer = renderer;
            }

            // The page calls this on the web view's own thread; the element is used on the main thread.
            [JavascriptInterface]
            [Export("invokeAction")]
            public void InvokeAction(string data)
            {
                Device.BeginInvokeOnMainThread(() => _renderer.Element.InvokeAction(data));
            }
        }

        class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            readonly TaskCompletionSource<string> _result = new TaskCompletionSource<string>();

            public Task<string> Task => _result.Task;

            public void OnReceiveValue(Java.Lang.Object value)
            {
                _result.TrySetResult(value?.ToString());
            }
        }
    }
}
