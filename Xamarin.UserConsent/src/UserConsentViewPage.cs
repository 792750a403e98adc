/*
 * Builds a page of two labels and Accept and Decline buttons; either button saves its answer
 * through UserConsent, then calls OnClose.
 */
using System;
using Xamarin.Forms;

namespace Xamarin.UserConsent
{
    /// <summary>
    /// Asks for consent to personalised ads and analytics. The answer is stored, then OnClose runs.
    /// </summary>
    public class UserConsentViewPage : ContentPage
    {
        /// <summary>
        /// May be left null; the answer is still saved.
        /// </summary>
        public Action OnClose;

        public UserConsentViewPage()
        {
            var accept = new Button { Text = "Accept" };
            var decline = new Button { Text = "Decline" };
            accept.Clicked += (s, e) => Answer(true);
            decline.Clicked += (s, e) => Answer(false);
            Content = new StackLayout
            {
                Children =
                {
                    new Label { Text = "We and our partners use data from this device to personalise ads and to measure the use of the game." },
                    new Label { Text = "Do you accept?" },
                    accept,
                    decline
                }
            };
        }

        void Answer(bool accepted)
        {
            // A fresh UserConsent works here, as the answer lives in the app settings that every
            // instance reads.
            new UserConsent().IsAccepted = accepted;
            OnClose?.Invoke();
        }
    }
}
