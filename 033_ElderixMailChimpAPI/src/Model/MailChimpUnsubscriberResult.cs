/*
 * Holds a campaign's unsubscribe records with total_items. Unsubscribes stays null when
 * "unsubscribes" is missing from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpUnsubscriberResult {

        [JsonProperty(PropertyName = "unsubscribes")]
        public List<MailChimpUnsubscriber> Unsubscribes { get; set; }

        [JsonProperty(PropertyName = "campaign_id")]
        public string CampaignId { get; set; }

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }
    }
}
