/*
 * Wraps a report's per-address activity records with total_items. Emails stays null when "emails"
 * is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Elderix.MailChimpAPI.Model {
    public class MailChimpReportEmailActivityResult {

        [JsonProperty(PropertyName = "emails", NullValueHandling = NullValueHandling.Ignore)]
        public List<MailChimpReportEmailActivity> Emails { get; set; }

        [JsonProperty(PropertyName = "total_items", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItems { get; set; }
    }
}
