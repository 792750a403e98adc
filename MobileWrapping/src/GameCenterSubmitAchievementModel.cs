/*
 * Json.NET request model for submitting achievement progress, carrying an identifier and a
 * completion percentage passed to the game center.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
	public class GameCenterSubmitAchievementModel
    {
		[JsonProperty("identifier")]
		public string Identifier { get; set; }

		/// <summary>
		/// A value missing from the JSON deserializes as 0.
		/// </summary>
		[JsonProperty("percentComplete")]
		public double PercentComplete { get; set; }
	}
    public class GameCenterSubmitAchievementRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public GameCenterSubmitAchievementModel Data { get; set; }
    }
}
