using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.UserConsent.Models;

namespace Xamarin.UserConsent
{
    /// <summary>
    /// The user's answer to the consent page, kept in the app's settings.
    /// </summary>
    public class UserConsent
    {
        ISettings Settings => CrossSettings.Current;

        /// <summary>
        /// Null until the user has answered.
        /// </summary>
        public bool? IsAccepted
        {
            get => Settings.Contains(SettingsKeys.IsAccepted) ? Settings.GetValueOrDefault(SettingsKeys.IsAccepted, false) : (bool?)null;
            set => Settings.AddOrUpdateValue(SettingsKeys.IsAccepted, value == true);
        }

        /// <summary>
        /// The one answer covers every vendor, so each is granted only after an accept.
        /// </summary>
        public bool IsGranted(string vendor)
        {
            return IsAccepted == true;
        }
    }
}
