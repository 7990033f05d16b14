/*
 * Holds a campaign's recipient list and total_items. SentTo has no starting list, so it stays null
 * when "sent_to" is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpSentToResult {

        [JsonProperty(PropertyName = "sent_to")]
        public List<MailChimpSentTo> SentTo { get; set; } 

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }

        [JsonProperty(PropertyName = "campaign_id")]
        public string CampaignId { get; set; }
    }
}
