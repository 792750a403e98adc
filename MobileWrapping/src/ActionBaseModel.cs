/*
 * Minimal view of any action message, used to read its name and reply id.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
    public class ActionBaseModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Untyped, so a JSON true arrives as a boxed bool.
        /// </summary>
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
