/*
 * Default ILogger; Instance prefers the DependencyService implementation and falls back to a new
 * Logger. Debug, Info and Trace do nothing. Error with a tag, Fatal and Warning send App Center
 * Analytics events whose name carries only the level and tag, never the message.
 */
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.Logger))]
namespace MobileWrapping
{
    public class Logger : ILogger
    {
        public static ILogger Instance = DependencyService.Get<ILogger>() ?? new Logger();
        public void Debug(string message)
        {
        }

        public void Debug(string tag, string message)
        {
        }

        public void Error(string message)
        {
        }

        public void Error(string tag, string message)
        {
            // Tag "Purchase" yields the event "Error:Purchase"; the message text and properties
            // are not sent.
            Analytics.TrackEvent("Error:" + tag, null);
        }

        public void Fatal(string message)
        {
            Analytics.TrackEvent("Fatal", null);
        }

        public void Fatal(string tag, string message)
        {
            Analytics.TrackEvent("Fatal:" + tag, null);
        }

        public void Info(string message)
        {
        }

        public void Info(string tag, string message)
        {
        }

        public void Trace(string tag, string message)
        {
        }

        public void Trace(string message)
        {
        }

        public void Warning(string tag,string message)
        {
            Analytics.TrackEvent("Warning:" + tag, null);
        }
    
        public void Warning(string message)
        {
            Analytics.TrackEvent("Warning", null);
        }
    }
}
