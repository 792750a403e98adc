/*
 * Hosts the Xamarin.Forms app in a full-screen, portrait-only Android activity that handles the
 * listed configuration changes itself instead of being recreated. OnCreate sets the tab and
 * toolbar layouts, starts Forms, Essentials, the consent SDK, ads, push notifications and the
 * game-center bridge, and then loads App. Permission results go to Essentials, back presses go to
 * open popups first, and activity results go to the GameCenterDroid stored on Bridge.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Common;
using Android.Gms.Games;
using Android.OS;
using Firebase;
using MobileWrapping.Droid.Code.GameCenter;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.UserConsent;

namespace MobileWrapping.Droid
{
    [Activity(Label = "Bubble Shooter", Icon = "@drawable/icon", Theme = "@style/MainTheme",
              ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden |
                                     Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout |
                                     Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenSize |
                                     Android.Content.PM.ConfigChanges.SmallestScreenSize,
              ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        internal static Activity ActivityContext { get; private set; }
        internal static Bundle ActivityBundle { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            // Both layouts are set before base.OnCreate, which reads them while it builds the
            // activity.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);

            base.OnCreate(bundle);

            // The guard keeps Forms from being started a second time if the activity is created
            // again in the same process.
            if (!Forms.IsInitialized)
                Forms.Init(this, bundle);

            Platform.Init(this, bundle);
            UserConsentSDK.Init(this, bundle);
            MobileAds.Initialize(ApplicationContext, Constants.AdMobApplicationId);
            // These objects are not kept; their constructors do all the setup, for example the
            // push constructor creates the channel and subscribes to the topic.
            new AdRewardedDroid();
            new PushNotifications();
            // OnActivityResult later casts Bridge.GameCenter back to GameCenterDroid, so it relies
            // on this assignment.
            Bridge.GameCenter = new GameCenterDroid(this);

            // The app loads last, after every service it may call has been set up.
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Essentials sees the result before the base class does.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // The back key goes to an open popup first.
        public override void OnBackPressed() => Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);

        // This is for maintaining GameCenter state when user clicks off and on again and for also when the authenticate Intent completes
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            ((GameCenterDroid)Bridge.GameCenter).OnActivityResult(requestCode, resultCode, data);
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
