/*
 * Implements IAppRating with a rate request that does nothing and completes immediately.
 */
using System.Threading.Tasks;

namespace MobileWrapping
{
    public class AppRatingImplementation : IAppRating
    {
        public Task PerformPlatformRateAppAsync(string applicationId)
        {
            return Task.FromResult(0);
        }
    }
}
