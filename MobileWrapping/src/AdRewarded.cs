/*
 * Default rewarded ad service registered with DependencyService; ShowAd always returns false
 * without showing an ad, and IsLoaded always reports false.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.AdRewarded))]
namespace MobileWrapping
{
    public class AdRewarded : IAdRewarded
    {
        public virtual async Task<bool> ShowAd() { return false; }
        public virtual void CloseAd() { }
        public virtual bool IsLoaded() { return false; }
    }
}
