/*
 * Covers the ad, push notification and in-app purchase services through the launched app. Most
 * tests set a static stub flag (RewardedVideoAd.CloseEarly, BillingClient.RefuseConnection,
 * NextPurchase) or an environment setting before Launch, then check the printed ad requests,
 * notifications, billing steps and bridge replies. Two tests reach into the app directly. One
 * swaps the platform services to build PushNotifications as if on iOS. The other replaces
 * CrossInAppPayment's private lazy field by reflection.
 */
using System;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using Android.Gms.Ads.Reward;
using Xunit;

namespace MobileWrapping.Tests
{
    public class AdTests : DeviceTest
    {
        [Fact]
        public void RewardedAdLoadsShowsRewardsAndReloads()
        {
            Launch();
            // Launch already loads a rewarded ad, so IsLoaded answers true. The ad is requested
            // again after Show, which gives two requests in all.
            Input("{\"action\":\"AdRewarded_IsLoaded\",\"id\":2}");
            Input("{\"action\":\"AdRewarded_Show\",\"id\":3}");
            Assert.Contains("AdRewarded_IsLoaded({id:2,status:'done',data:{isLoaded:true}});", Screen.ToString());
            Assert.Contains("AdRewarded_Show({id:3,status:'done',data:{rewarded:true}});", Screen.ToString());
            // With consent accepted, the request prints npa=none. A declined consent prints npa=1,
            // as the next test checks.
            Assert.Equal(2, Count("ad request: {your-admob-android-rewarded-id} npa=none"));
        }

        [Fact]
        public void DeclinedConsentAsksForNonPersonalisedAds()
        {
            Launch(consent: false);
            Assert.Contains("npa=1", Screen.ToString());
            Assert.DoesNotContain("npa=none", Screen.ToString());
        }

        [Fact]
        public void FailedLoadIsRetriedTwiceAndOfflineIsNotLoaded()
        {
            Environment.SetEnvironmentVariable("DEVICE_NETWORK", "off");
            Launch();
            // Offline, the first load and two retries give 3 requests, and the ad is still not
            // loaded.
            Assert.Equal(3, Count("ad request:"));
            Input("{\"action\":\"AdRewarded_IsLoaded\",\"id\":2}");
            Assert.Contains("isLoaded:false", Screen.ToString());
        }

        [Fact]
        public void AdClosedBeforeItsRewardGivesNoReward()
        {
            // CloseEarly makes the ad stub close before its reward, so Show answers rewarded
            // false.
            RewardedVideoAd.CloseEarly = true;
            Launch();
            Input("{\"action\":\"AdRewarded_Show\",\"id\":3}");
            Assert.Contains("data:{rewarded:false}", Screen.ToString());
        }
    }

    public class PushTests : DeviceTest
    {
        [Fact]
        public void LaunchCreatesTheChannelAndSubscribesTheTopic()
        {
            Launch();
            // Launch alone creates the notification channel, with its id and name, and subscribes
            // to the reminder topic.
            Assert.Contains("notification channel: bubble_shooter_notification_channel (Bubble Shooter Notifications)", Screen.ToString());
            Assert.Contains("firebase: subscribed to topic reminder", Screen.ToString());
        }

        /// <summary>Constants gives a one-field config on iOS: the constructor warns and sets nothing.</summary>
        [Fact]
        public void ConfigWithAnotherFieldCountOnlyWarns()
        {
            Launch();
            // Launch runs first so the app's platform services exist. The proxy then reports iOS
            // as RuntimePlatform and forwards every other call to them.
            var android = Xamarin.Forms.Device.PlatformServices;
            var ios = DispatchProxy.Create<Xamarin.Forms.Internals.IPlatformServices, OtherPlatform>();
            ((OtherPlatform)(object)ios).Inner = android;
            Xamarin.Forms.Device.PlatformServices = ios;
            try
            {
                // The class is found by its full name in the app assembly and built by reflection.
                Activator.CreateInstance(AndroidApp.GetType("MobileWrapping.Droid.PushNotifications"));
            }
            finally
            {
                // The Android services are put back even if construction throws, since later code
                // shares them.
                Xamarin.Forms.Device.PlatformServices = android;
            }
            Assert.Contains("AppCenter event: Warning:FirebasePushNotifications", Screen.ToString());
            // Only the subscription made at launch is counted; the instance built as on iOS adds
            // no second one.
            Assert.Equal(1, Count("firebase: subscribed to topic"));
        }

        public class OtherPlatform : DispatchProxy
        {
            public Xamarin.Forms.Internals.IPlatformServices Inner;
            /// <summary>
            /// Only the RuntimePlatform getter is changed; every other member goes to the real
            /// services.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_RuntimePlatform" ? Xamarin.Forms.Device.iOS : method.Invoke(Inner, args);
        }

        [Fact]
        public void MessageBecomesANotification()
        {
            Launch();
            Input("push {\"title\":\"Hi\",\"body\":\"Play now\"}");
            // The message's title and body become the notification's text on the app's channel.
            Assert.Contains("notification 100 on bubble_shooter_notification_channel: Hi / Play now", Screen.ToString());
        }

        [Fact]
        public void DataOnlyMessageTakesTitleAndBodyFromDataElseDefaults()
        {
            Launch();
            // A data-only message takes its title from data, and the body falls back to
            // Notification. Empty data falls back to Message as the title and adds no extras. Data
            // keys become extras on the tap intent.
            Input("push {\"data\":{\"title\":\"Bonus\",\"level\":\"4\"}}");
            Input("push {\"data\":{}}");
            Assert.Contains(": Bonus / Notification; tap: intent MobileWrapping.Droid.MainActivity extras {title=Bonus, level=4}", Screen.ToString());
            Assert.Contains(": Message / Notification; tap: intent MobileWrapping.Droid.MainActivity\n", Screen.ToString());
        }

        /// <summary>A picture that cannot be fetched leaves the notification without one.</summary>
        [Fact]
        public void ImageUrlAddsTheBigPicture()
        {
            // A local HttpListener serves the picture bytes once, and the assertion below expects
            // a 3x2 picture from them.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18765/");
            listener.Start();
            // The task answers a single request, so the second push cannot fetch the picture.
            Task.Run(() =>
            {
                var context = listener.GetContext();
                var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEUlEQVR4nGNgYGD4z4AEMDkATMIBAd6dP08AAAAASUVORK5CYII=");
                context.Response.OutputStream.Write(png);
                context.Response.Close();
            });
            Launch();
            Input("push {\"title\":\"Hi\",\"data\":{\"ImageUrl\":\"http://127.0.0.1:18765/picture.png\"}}");
            // After Stop, the second push's download fails, and its notification is expected to
            // end with its extras and no picture.
            listener.Stop();
            Assert.Contains("; picture 3x2", Screen.ToString());
            Input("push {\"title\":\"Later\",\"data\":{\"ImageUrl\":\"http://127.0.0.1:18765/picture.png\"}}");
            Assert.Contains(": Later / Notification; tap: intent MobileWrapping.Droid.MainActivity extras {ImageUrl=http://127.0.0.1:18765/picture.png}\n", Screen.ToString());
        }
    }

    public class PurchaseTests : DeviceTest
    {
        /// <summary>
        /// Each purchase test sends this buy request for coins_100 with payload p1.
        /// </summary>
        const string Buy = "{\"action\":\"buyProduct\",\"id\":4,\"data\":{\"productId\":\"coins_100\",\"payload\":\"p1\"}}";

        [Fact]
        public void UnpaidFlowAnswersFalse()
        {
            // With no purchase queued, the flow is shown, nothing is bought and the client
            // disconnects, so the result is false.
            Launch();
            Input(Buy);
            Assert.Contains("billing flow: coins_100", Screen.ToString());
            Assert.Contains("billing: disconnected", Screen.ToString());
            Assert.Contains("buyProduct({id:4,status:'done',data:{result:false}});", Screen.ToString());
        }

        [Fact]
        public void PurchaseAnswersTrueAndIsConsumed()
        {
            // A Purchased result is consumed and answers true. A Pending one, in the next test,
            // answers true without consuming.
            BillingClient.NextPurchase = Android.BillingClient.Api.PurchaseState.Purchased;
            Launch();
            Input(Buy);
            Assert.Contains("billing: consumed", Screen.ToString());
            Assert.Contains("data:{result:true}", Screen.ToString());
        }

        [Fact]
        public void PendingPurchaseAnswersTrueWithoutConsuming()
        {
            BillingClient.NextPurchase = Android.BillingClient.Api.PurchaseState.Pending;
            Launch();
            Input(Buy);
            Assert.DoesNotContain("billing: consumed", Screen.ToString());
            Assert.Contains("data:{result:true}", Screen.ToString());
        }

        /// <summary>A platform without a store resolves none; Dispose then lets the next use resolve it again.</summary>
        [Fact]
        public void DisposeAfterNoStoreResolvesAgain()
        {
            // The private static field must be named implementation for this reflection to work. A
            // Lazy that yields null stands for a platform without a store.
            typeof(CrossInAppPayment).GetField("implementation", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Lazy<IInAppPayment>(() => null));
            Assert.False(CrossInAppPayment.IsSupported);
            CrossInAppPayment.Dispose();
            Assert.True(CrossInAppPayment.IsSupported);
        }

        [Fact]
        public void RefusedConnectionAnswersFalse()
        {
            // With the connection refused, no billing flow starts and the reply is result false.
            BillingClient.RefuseConnection = true;
            Launch();
            Input(Buy);
            Assert.DoesNotContain("billing flow", Screen.ToString());
            Assert.Contains("data:{result:false}", Screen.ToString());
        }
    }
}
