/*
 * No-op analytics service registered with DependencyService for IAppsFlyerAnalytics; every
 * SendEvent overload discards its event and parameters, so calls through the interface are always
 * safe to make.
 */
using System.Collections.Generic;

using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.AppsFlyerAnalytics))]
namespace MobileWrapping
{
    public class AppsFlyerAnalytics : IAppsFlyerAnalytics
    {
        public AppsFlyerAnalytics() { }
        public void SendEvent(string eventId) {}

        public void SendEvent(string eventId, string paramName, string value) {}
        public void SendEvent(string eventId, IDictionary<string, string> parameters) { }
    }
}
