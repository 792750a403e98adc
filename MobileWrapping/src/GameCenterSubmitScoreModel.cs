/*
 * Json.NET request model for the submit-score action; Bridge passes the score and leaderboard
 * identifier to the game center.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
	public class GameCenterSubmitScoreModel
    {
		/// <summary>
		/// long, so 64-bit scores deserialize without overflow.
		/// </summary>
		[JsonProperty("score")]
        public long Score { get; set; }

		[JsonProperty("identifier")]
		public string Identifier { get; set; }
	}

    public class GameCenterSubmitScoreRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public GameCenterSubmitScoreModel Data { get; set; }
    }
}
