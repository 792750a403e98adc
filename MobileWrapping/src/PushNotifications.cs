/*
 * No-op IPushNotifications registered with DependencyService; topic subscription, unsubscription
 * and token display do nothing.
 */
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.PushNotifications))]
namespace MobileWrapping
{
    public class PushNotifications : IPushNotifications
    {
        public PushNotifications() { }
        public void SubscribeTopic(string topic)
        {
       
        }

        public void UnsubscribeTopic(string topic)
        {
       
        }

        public void ShowToken()
        {
     
        }
    }
}
