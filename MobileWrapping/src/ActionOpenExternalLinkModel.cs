/*
 * Json.NET models for the action that opens a URL through the platform launcher.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
    public class OpenExternalLinkModel
    {
        /// <summary>
        /// Must parse as an absolute URI.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
    public class ActionOpenExternalLinkModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public OpenExternalLinkModel Data { get; set; }
    }
}
