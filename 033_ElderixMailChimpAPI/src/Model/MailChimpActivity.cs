/*
 * Holds one activity record of action, type, timestamp, URL and IP, all as strings; null values
 * are skipped when JSON is read or written.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpActivity
    {
        [JsonProperty(PropertyName = "action", NullValueHandling = NullValueHandling.Ignore)]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        /// <summary>
        /// Timestamp stays a raw string, so ordering or comparing activities needs parsing first.
        /// </summary>
        [JsonProperty(PropertyName = "timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public string Timestamp { get; set; }

        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "ip", NullValueHandling = NullValueHandling.Ignore)]
        public string Ip { get; set; }
    }
}
