/*
 * Deserialisation target for GetCampaigns: the campaigns array, with each entry mapped to
 * MailchimpCampaign.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpCampaignResult
    {
        [JsonProperty(PropertyName = "campaigns", NullValueHandling = NullValueHandling.Ignore)]
        public List<MailchimpCampaign> Campaigns { get; set; }
    }
}
