/*
 * Tests the shared app code without launching an activity. App picks its first page from the
 * stored consent answer. Bridge.Action turns one JSON message into the JavaScript string the web
 * view would evaluate, which is __invokeMobileWrappingActionCallback_ plus the action name, called
 * with id, status and data. Status is done, unknown or error.
 */
using System.Threading.Tasks;
using Xamarin.UserConsent;
using Xunit;

namespace MobileWrapping.Tests
{
    public class AppTests : DeviceTest
    {
        [Fact]
        public void ConsentPageShowsUntilAnAnswerIsStored()
        {
            var app = new App();
            var consent = Assert.IsType<UserConsentViewPage>(app.MainPage);
            // Closing the consent page must switch MainPage to the game page on the same App
            // instance.
            consent.OnClose();
            Assert.IsType<HybridWebViewPage>(app.MainPage);

            // Any stored answer skips the consent page on the next App, even a decline. A decline
            // leaves AdMob not granted.
            new UserConsent().IsAccepted = false;
            Assert.IsType<HybridWebViewPage>(new App().MainPage);
            Assert.False(new UserConsent().IsGranted("AdMob"));
        }
    }

    public class BridgeTests : DeviceTest
    {
        [Fact]
        public async Task GetPlatformAnswersAndroid()
        {
            Assert.Equal("__invokeMobileWrappingActionCallback_getPlatform({id:1,status:'done',data:{runtimePlatform:1}});",
                await Bridge.Action("{\"action\":\"getPlatform\",\"id\":1}"));
        }

        [Fact]
        public async Task UnknownActionAnswersUnknown()
        {
            Assert.Equal("__invokeMobileWrappingActionCallback_noSuchAction({id:3,status:'unknown',data:{}});",
                await Bridge.Action("{\"action\":\"noSuchAction\",\"id\":3}"));
        }

        [Fact]
        public async Task LoggerErrorGoesToAppCenter()
        {
            Assert.Equal("__invokeMobileWrappingActionCallback_logger({id:4,status:'done',data:{}});",
                await Bridge.Action("{\"action\":\"logger\",\"id\":4,\"data\":{\"type\":\"error\",\"message\":\"boom\"}}"));
            // A logger message of type error is forwarded as the AppCenter event Error:GAME, and
            // the reply is still done.
            Assert.Contains("AppCenter event: Error:GAME", Screen.ToString());
        }

        [Fact]
        public async Task TrackEventReachesAppCenter()
        {
            await Bridge.Action("{\"action\":\"AppCenterAnalytic_TrackEvent\",\"id\":5,\"data\":{\"name\":\"LevelDone\",\"properties\":{\"level\":\"3\"}}}");
            Assert.Contains("AppCenter event: LevelDone {level=3}", Screen.ToString());
        }

        [Fact]
        public async Task BackButtonWithoutDataAnswersError()
        {
            // A backButton message without data answers error with an empty exception. The
            // expected callback name carries no action part.
            Assert.Equal("__invokeMobileWrappingActionCallback_({id:2,status:'error',data:{exception:''}});",
                await Bridge.Action("{\"action\":\"backButton\",\"id\":2}"));
        }
    }
}
