/*
 * Holds a rate-me popup's outcome and hands itself to the onClose callback when Close is called.
 */
using System;

namespace MobileWrapping
{
    public class AppRatingResult
    {
        public int Rating;
        /// <summary>
        /// Integer division drops sub-second ticks, so 12:00:05.734 becomes 12:00:05.
        /// </summary>
        public DateTime TimePopup = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
        public bool IsRated;
        public bool IsLater;
        public bool IsNever;
        Action<AppRatingResult> _onClose;
        public AppRatingResult(Action<AppRatingResult> onClose)
        {
            _onClose = onClose;
        }
        public void Close()
        {
            _onClose?.Invoke(this);
        }
    }
}
