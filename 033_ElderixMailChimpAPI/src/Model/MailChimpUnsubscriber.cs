/*
 * Holds one unsubscribe record: the address, the reason, and the campaign and list ids.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model{
    public class MailChimpUnsubscriber
    {
        [JsonProperty(PropertyName = "email_address")]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "reason")]
        public string Reason { get; set; }

        [JsonProperty(PropertyName = "campaign_id")]
        public string CampaignId { get; set; }

        [JsonProperty(PropertyName = "list_id")]
        public string ListId { get; set; }

        /// <summary>
        /// The timestamp is kept as text, and this class does no date parsing, so comparing times
        /// requires parsing it first.
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public string Timestamp { get; set; }
    }
}
