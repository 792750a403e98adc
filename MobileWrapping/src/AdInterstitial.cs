/*
 * Default interstitial ad service registered with DependencyService; it shows nothing and always
 * reports no ad loaded, and subclasses may override it.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(MobileWrapping.AdInterstitial))]
namespace MobileWrapping
{
    public class AdInterstitial : IAdInterstitial
    {
        public virtual async Task ShowAd() { }
        public virtual void CloseAd() { }
        public virtual bool IsLoaded() { return false; }
    }
}
