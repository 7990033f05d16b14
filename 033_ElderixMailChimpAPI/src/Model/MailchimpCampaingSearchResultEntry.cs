/*
 * Holds one search hit, wrapping the campaign object found under the campaign key of each results
 * item.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailchimpCampaingSearchResultEntry
    {
        [JsonProperty(PropertyName = "campaign", NullValueHandling = NullValueHandling.Ignore)]
        public MailchimpCampaign Campaign { get; set; }
    }
}
