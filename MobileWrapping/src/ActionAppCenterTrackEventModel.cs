/*
 * Json.NET models for the track-event action message, whose data supplies an event name and string
 * properties passed to Bridge.TrackEvent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MobileWrapping
{
    public class AppCenterTrackEvent
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("properties")]
        public Dictionary<string, string> Properties { get; set; }
    }

    /// <summary>
    /// Missing "properties" in the JSON leaves Properties null.
    /// </summary>
    public class ActionAppCenterTrackEventModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public AppCenterTrackEvent Data { get; set; }
    }
}
