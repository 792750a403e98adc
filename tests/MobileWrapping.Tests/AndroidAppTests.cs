/*
 * Runs the whole Android app on the emulator. Each test launches the app assembly and feeds it
 * host input: taps, the back key, or JSON messages as the web page would send them. It then checks
 * what was printed. Shown() clears the capture and prints only the current screen.
 * Screen.ToString() keeps everything printed since the test began.
 */
using Android;
using Xunit;

namespace MobileWrapping.Tests
{
    public class AndroidAppTests : DeviceTest
    {
        [Fact]
        public void FirstLaunchAsksConsentAndTheNextGoesToTheGame()
        {
            Emulator.Launch(AndroidApp);
            Assert.Contains("screen: UserConsentViewPage", Shown());
            Input("tap Accept");
            Assert.Contains("web view: file:///android_asset/index.html", Shown());
            // The second launch opens the game page straight away only because the Accept answer
            // stored by the first launch is still in this test's data folder.
            Emulator.Top.Finish();

            Emulator.Launch(AndroidApp);
            Assert.Contains("screen: HybridWebViewPage", Shown());
        }

        [Fact]
        public void PageMessageIsAnsweredInTheWebView()
        {
            Launch();
            Input("{\"action\":\"getPlatform\",\"id\":1}");
            // The reply calls a function named after the action and echoes the request id, so the
            // page can match it to its request.
            Assert.Contains("web view evaluates: __invokeMobileWrappingActionCallback_getPlatform({id:1,status:'done',data:{runtimePlatform:1}});", Screen.ToString());
        }

        [Fact]
        public void ExternalLinkStartsAViewIntent()
        {
            Launch();
            Input("{\"action\":\"openExternalLink\",\"id\":3,\"data\":{\"url\":\"https://example.com/page\"}}");
            Assert.Contains("intent android.intent.action.VIEW https://example.com/page", Screen.ToString());
        }

        [Fact]
        public void BackKeyGoesToThePageWhileHandlingIsOn()
        {
            Launch();
            // With data true, back becomes a backButton event evaluated in the web view and the
            // activity stays open. After data false, the same key finishes it, so Top becomes
            // null.
            Input("{\"action\":\"backButton\",\"id\":2,\"data\":true}");
            Input("back");
            Assert.Contains("web view evaluates: this.__invokeMobileWrappingCallback_event.mobileEvent('backButton');", Screen.ToString());
            Assert.NotNull(Emulator.Top);

            Input("{\"action\":\"backButton\",\"id\":4,\"data\":false}");
            Input("back");
            Assert.Null(Emulator.Top);
        }

        [Fact]
        public void MessageThatIsNotJsonLeavesTheAppRunning()
        {
            Launch();
            Input("{not json");
            Input("{\"action\":\"getPlatform\",\"id\":5}");
            // The broken message is reported to AppCenter as an error. The next message, id 5, is
            // still answered.
            Assert.Contains("AppCenter error: JsonReaderException", Screen.ToString());
            Assert.Contains("getPlatform({id:5,", Screen.ToString());
        }
    }
}
