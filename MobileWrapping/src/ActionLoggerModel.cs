/*
 * Json.NET models for the logger action, whose type picks a log level and whose message is logged.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
    public class LoggerModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class ActionLoggerModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public LoggerModel Data { get; set; }
    }
}
