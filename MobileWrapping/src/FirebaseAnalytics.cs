/*
 * No-op IFirebaseAnalytics registered with DependencyService; each SendEvent overload returns at
 * once, so no event or parameter is recorded.
 */
using System.Collections.Generic;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.FirebaseAnalytics))]
namespace MobileWrapping
{
    public class FirebaseAnalytics : IFirebaseAnalytics
    {
        public void SendEvent(string eventId) { }

        public void SendEvent(string eventId, string paramName, string value) { }

        public void SendEvent(string eventId, IDictionary<string, string> parameters) { }
    }
}
