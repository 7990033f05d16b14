/*
 * Groups one email address's activity records for a campaign and list, along with that address's
 * email_id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpReportEmailActivity
    {

        [JsonProperty(PropertyName = "campaign_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CampaignId { get; set; }

        [JsonProperty(PropertyName = "list_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ListId { get; set; }

        [JsonProperty(PropertyName = "email_id", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailId { get; set; }

        [JsonProperty(PropertyName = "email_address", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// There is no starting list, so a response without "activity" leaves this null, and a null
        /// list is left out when written.
        /// </summary>
        [JsonProperty(PropertyName = "activity", NullValueHandling = NullValueHandling.Ignore)]
        public List<MailChimpActivity> Activity { get; set; }
    }
}
