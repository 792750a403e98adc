using MobileWrapping;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using Xamarin.UserConsent.Models;

namespace MobileWrapping
{
    class MobileEvent: IMobileEvent
    {
        /// <summary>
        /// Instance is still null when its own initializer runs, so this always creates a new
        /// MobileEvent.
        /// </summary>
        public static IMobileEvent Instance = Instance ?? new MobileEvent();
        public bool BackButton { get; set; }
        public bool VolumeUpButton { get; set; }
        public bool VolumeDownButton { get; set; }
        public bool HomeButton { get; set; }
        public static async Task<string> PrepareEvent(string eventType)
        {
            // For "backButton" the script calls mobileEvent('backButton').
            return "this.__invokeMobileWrappingCallback_event.mobileEvent('" + eventType + "');";
        }
    }
}
