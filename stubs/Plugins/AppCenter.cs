// Stand-in for Microsoft.AppCenter, Analytics and Crashes: each call prints what it would send.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Emulator.Print("AppCenter start: " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Emulator.Print("AppCenter event: " + name + (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}"));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport { }

    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Emulator.Print("AppCenter error: " + exception.GetType().Name + ": " + exception.Message);

        /// <summary>This device keeps no crash reports, so there is none from a last session.</summary>
        public static Task<ErrorReport> GetLastSessionCrashReportAsync() => Task.FromResult<ErrorReport>(null);
    }
}
