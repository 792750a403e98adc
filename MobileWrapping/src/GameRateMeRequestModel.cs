/*
 * Models the rate-me action. Bridge parses the request into these types, then overwrites Data from
 * the popup's AppRatingResult and serializes the same object back as the reply. The fields
 * therefore describe the outcome, not the request.
 */
using Newtonsoft.Json;
using System;

namespace MobileWrapping
{
    public class GameCenterRateMePopupResultModel
    {
        [JsonProperty("rating")]
        public int Rating { get; set; }

        /// <summary>
        /// Json.NET writes this DateTime as an ISO 8601 string with whole seconds, since
        /// AppRatingResult truncates it.
        /// </summary>
        [JsonProperty("timePopup")]
        public DateTime TimePopup { get; set; }

        [JsonProperty("isRated")]
        public bool IsRated { get; set; }

        [JsonProperty("isLater")]
        public bool IsLater { get; set; }

        [JsonProperty("isNever")]
        public bool IsNever { get; set; }

        /// <summary>
        /// Copies every outcome field, replacing any values the request carried; data must be
        /// non-null.
        /// </summary>
        public void Init(AppRatingResult data)
        {
            Rating = data.Rating;
            TimePopup = data.TimePopup;
            IsRated = data.IsRated;
            IsLater = data.IsLater;
            IsNever = data.IsNever;
        }
    }
    public class GameCenterRateMePopupResultRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public GameCenterRateMePopupResultModel Data { get; set; }
    }
}
