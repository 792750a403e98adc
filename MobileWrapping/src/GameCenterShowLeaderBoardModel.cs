/*
 * Json.NET request model for the show-leaderboard action; Bridge passes Identifier to the game
 * center.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
	public class GameCenterShowLeaderBoardModel
    {
		[JsonProperty("identifier")]
		public string Identifier { get; set; }
    }

    public class GameCenterShowLeaderBoardRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public GameCenterShowLeaderBoardModel Data { get; set; }
    }
}
