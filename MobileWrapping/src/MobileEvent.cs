/*
 * Holds per-button flags, which the page reads to decide whether a hardware press goes to its
 * script, and builds that script call.
 */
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
        /// Shared instance that HybridWebViewPage uses by default.
        /// </summary>
        public static IMobileEvent Instance = new MobileEvent();
        public bool BackButton { get; set; }
        public bool VolumeUpButton { get; set; }
        public bool VolumeDownButton { get; set; }
        public bool HomeButton { get; set; }
        /// <summary>
        /// eventType is placed inside single quotes as is, so it must contain no quote.
        /// </summary>
        public static async Task<string> PrepareEvent(string eventType)
        {
            // For "backButton" the script calls mobileEvent('backButton').
            return "this.__invokeMobileWrappingCallback_event.mobileEvent('" + eventType + "');";
        }
    }
}
