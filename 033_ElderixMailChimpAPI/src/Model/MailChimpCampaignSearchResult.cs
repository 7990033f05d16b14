/*
 * Result of SearchCampaigns: the JSON results array mapped to Campaigns, with each entry wrapping
 * one campaign, plus the total count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpCampaignSearchResult
    {
        [JsonProperty(PropertyName = "results", NullValueHandling = NullValueHandling.Ignore)]
        public List<MailchimpCampaingSearchResultEntry> Campaigns { get; set; }

	    [JsonProperty(PropertyName = "total_items", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItems { get; set; }
    }
}
