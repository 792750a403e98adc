/*
 * No-op IFacebookServiceSDK registered with DependencyService; all three SendEvent overloads
 * accept an event, optionally with one parameter or a dictionary, and discard it.
 */
using System.Collections.Generic;

using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.FacebookServiceSDK))]
namespace MobileWrapping
{
    public class FacebookServiceSDK : IFacebookServiceSDK
    {
        public FacebookServiceSDK() { }
        public void SendEvent(string eventId) { }

        public void SendEvent(string eventId, string paramName, string value) { }
        public void SendEvent(string eventId, IDictionary<string, string> parameters) { }
    }
}
