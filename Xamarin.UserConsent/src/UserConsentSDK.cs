using Android.Content;
using Android.OS;
using Rg.Plugins.Popup;
using Xamarin.Forms;

namespace Xamarin.UserConsent
{
    // Inside Xamarin.*, a bare Forms names the namespace Xamarin.Forms, not the class.
    using Forms = Xamarin.Forms.Forms;

    public static class UserConsentSDK
    {
        public static void Init(Context context, Bundle bundle)
        {
            Popup.Init(context);
            // Skip Forms initialization when the host app has already done it.
            if(!Forms.IsInitialized)
            {
                Forms.Init(context, bundle);
            }
        }
    }
}
