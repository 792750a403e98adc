/*
 * Launcher activity that shows the splash theme, initializes Xamarin.Forms if needed, then opens
 * MainActivity; NoHistory drops it from the back stack once it is left.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;

namespace MobileWrapping.Droid
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, though NoHistory normally finishes this activity after the
            // navigation.
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }

        /// <summary>
        /// The empty override swallows the back button while the splash is showing.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
