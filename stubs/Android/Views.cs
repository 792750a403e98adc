// Stand-in for Android's views: a window's decor view holds what the device shows; the widgets the app
// creates (RatingBar, WebView) keep their state and report user changes as Android does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public Context Context { get; }
        public View(Context context) { Context = context; }
        public event EventHandler Click;
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public IReadOnlyList<View> Children => children;
        /// <summary>
        /// Adds a child even when it already has a parent, where Android's ViewGroup throws
        /// IllegalStateException.
        /// </summary>
        public void AddView(View child) => children.Add(child);
        public void AddView(View child, int index) => children.Insert(index, child);
        public void RemoveView(View child) => children.Remove(child);
    }
}

namespace Android.Widget
{
    public class RatingBar : Android.Views.View
    {
        public RatingBar(Context context) : base(context) { }
        public bool IsIndicator { get; set; }
        public int NumStars { get; set; } = 5;
        public float StepSize { get; set; } = 0.5f;
        float rating;
        public float Rating { get => rating; set => SetRating(value); }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        /// <summary>The user sets stars; an indicator bar takes no input.</summary>
        public void SetRatingFromUser(float value)
        {
            if (!IsIndicator)
                SetRating(value);
        }

        void SetRating(float value)
        {
            value = Math.Clamp((float)Math.Round(value / StepSize) * StepSize, 0, NumStars);
            if (value == rating)
                return;
            rating = value;
            RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(value));
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(float rating) { Rating = rating; }
            public float Rating { get; }
        }

        public override string ToString() => $"rating bar: {Rating} of {NumStars} stars";
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>
    /// Loads the app's assets; it runs no script itself: what the page would send comes from the
    /// device's input, and each script the app evaluates is printed.
    /// </summary>
    public class WebView : Android.Views.View
    {
        const string AssetPrefix = "file:///android_asset/";
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Page { get; private set; }

        /// <summary>
        /// The object can be called from the page at once here, while on Android it appears only
        /// after the page next loads.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => interfaces[name] = obj;

        public void LoadUrl(string url)
        {
            Url = url;
            var path = url.StartsWith(AssetPrefix) ? Path.Combine(AppContext.BaseDirectory, "Assets", url.Substring(AssetPrefix.Length)) : null;
            Page = path != null && File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Emulator.Print("web view evaluates: " + script);
            // The callback always gets null here, while Android passes the script's result as a
            // JSON string.
            Emulator.Post(() => resultCallback?.OnReceiveValue(null));
        }

        /// <summary>
        /// The page calls name.method(argument) on an interface the app added; as on Android, the
        /// call comes on a thread of its own.
        /// </summary>
        public void CallFromPage(string name, string method, string argument)
        {
            var target = interfaces[name];
            var member = target.GetType().GetMethods().First(m => m.GetCustomAttribute<JavascriptInterfaceAttribute>() != null &&
                m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == method);
            // Runs whether or not Settings.JavaScriptEnabled is set, unlike Android, where a page
            // without JavaScript makes no such calls.
            System.Threading.Tasks.Task.Run(() => member.Invoke(target, new object[] { argument })).Wait();
        }

        public override string ToString() => Page == null
            ? "web view: error page: " + Url + " could not be loaded (net::ERR_FILE_NOT_FOUND)"
            : "web view: " + Url + (interfaces.Count == 0 ? "" : " (interfaces: " + string.Join(", ", interfaces.Keys) + ")");
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
