/*
 * Describes one entry of a member's activity: action, type, timestamp and campaign reference, all
 * strings, with null values skipped.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpMemberActivity
    {
        [JsonProperty(PropertyName = "action", NullValueHandling = NullValueHandling.Ignore)]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public string Timestamp { get; set; }

        /// <summary>
        /// The JSON title field is exposed as CampaignTitle, next to the CampaignId it belongs to.
        /// </summary>
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string CampaignTitle { get; set; }

        [JsonProperty(PropertyName = "campaign_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CampaignId { get; set; }
    }
}
