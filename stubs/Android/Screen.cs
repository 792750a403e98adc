// Stand-in for the device's touchscreen and keys: one input line is one thing a user or the network
// does, run on the main thread; afterwards the device prints what the screen shows on top: a popup or
// the page, with its labels, buttons, text boxes, rating bar and web view.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NativeView = Android.Views.View;

namespace Android
{
    public static class Screen
    {
        // index.html sends each message as jsBridge.invokeAction(message).
        const string PageInterface = "jsBridge";
        const string PageMethod = "invokeAction";

        static IReadOnlyList<NativeView> Windows => Emulator.Top?.Window.DecorView.Children ?? new NativeView[0];

        public static void Input(string line)
        {
            Emulator.Post(() =>
            {
                if (line.StartsWith("{"))
                    Send(line);
                else if (line == "back")
                    Emulator.Top?.OnBackPressed();
                else if (line == "tap outside")
                    Windows.Last().PerformClick();
                else if (line.StartsWith("tap "))
                    Tap(line.Substring(4));
                else if (line.StartsWith("stars "))
                    Stars(float.Parse(line.Substring(6), CultureInfo.InvariantCulture));
                else if (line.StartsWith("type "))
                    Type(line.Substring(5));
                else if (line.StartsWith("push "))
                    Firebase.Messaging.FirebaseMessaging.Deliver(line.Substring(5));
                else
                    Emulator.Print("unknown input: " + line);
            });
            Emulator.Pump();
        }

        static void Tap(string text)
        {
            var button = Elements(Windows.Last()).OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (button == null)
                Emulator.Print("nothing to tap: " + text);
            else
                ((IButtonController)button).SendClicked();
        }

        static void Send(string message)
        {
            var page = Natives(Windows.First()).OfType<Android.Webkit.WebView>().FirstOrDefault();
            if (page == null)
                Emulator.Print("no web page on the screen");
            else
                page.CallFromPage(PageInterface, PageMethod, message);
        }

        static void Stars(float stars)
        {
            var bar = Natives(Windows.Last()).OfType<RatingBar>().FirstOrDefault();
            if (bar == null)
                Emulator.Print("no rating bar on the screen");
            else
                bar.SetRatingFromUser(stars);
        }

        static void Type(string text)
        {
            var editor = Elements(Windows.Last()).OfType<Editor>().FirstOrDefault();
            if (editor == null)
            {
                Emulator.Print("no text box on the screen");
                return;
            }
            editor.Text = text;
            ((IEditorController)editor).SendCompleted();
        }

        public static void Print()
        {
            if (Windows.Count == 0)
            {
                Emulator.Print("screen: home (the app is not on screen)");
                return;
            }
            var top = Windows.Last();
            Emulator.Print("screen: " + Renderers(top).First().Element.GetType().Name);
            foreach (var view in Natives(top))
            {
                if (view is RatingBar || view is global::Android.Webkit.WebView)
                    Emulator.Print("  " + view);
                else if (view is IVisualElementRenderer renderer && renderer.Element.IsVisible)
                    Describe(renderer.Element);
            }
        }

        static void Describe(VisualElement element)
        {
            switch (element)
            {
                case Label label:
                    Emulator.Print("  label: " + label.Text);
                    break;
                case Button button:
                    Emulator.Print("  button: " + button.Text);
                    break;
                case Editor editor:
                    Emulator.Print("  text box: " + (editor.Text ?? "(" + editor.Placeholder + ")"));
                    break;
            }
        }

        static IEnumerable<NativeView> Natives(NativeView view) =>
            new[] { view }.Concat(view is global::Android.Views.ViewGroup group ? group.Children.SelectMany(Natives) : new NativeView[0]);

        static IEnumerable<IVisualElementRenderer> Renderers(NativeView view) => Natives(view).OfType<IVisualElementRenderer>();

        static IEnumerable<VisualElement> Elements(NativeView view) => Renderers(view).Select(r => r.Element).Where(e => e.IsVisible && e.IsEnabled);
    }
}
