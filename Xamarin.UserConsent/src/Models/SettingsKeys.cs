namespace Xamarin.UserConsent.Models
{
    /// <summary>
    /// Keys of the consent answer in the app's settings.
    /// </summary>
    public static class SettingsKeys
    {
        public const string IsAccepted = "UserConsent.IsAccepted";
    }
}
