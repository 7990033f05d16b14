/*
 * Holds a list's merge fields together with the list id and total count. Unlike the member
 * results, MergeFields has no starting list, so a response without "merge_fields" leaves it null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elderix.MailChimpAPI.Controller;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpMergeFieldsResult {
        [JsonProperty(PropertyName = "merge_fields", NullValueHandling=NullValueHandling.Ignore)]
        public List<MailChimpMergeField> MergeFields { get; set; }

        [JsonProperty(PropertyName = "list_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ListId { get; set; }

        [JsonProperty(PropertyName = "total_items", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItems { get; set; }
    }
}
