/*
 * Describes one list merge field: its numeric id, tag, name and type text. Null strings are left
 * out when written. The null setting never drops the int MergeId, and a JSON null leaves it 0.
 */
using System;
using Newtonsoft.Json;
using Elderix.MailChimpAPI.Controller;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpMergeField {

        [JsonProperty(PropertyName = "merge_id", NullValueHandling = NullValueHandling.Ignore)]
        public int MergeId { get; set; }

        [JsonProperty(PropertyName = "tag", NullValueHandling = NullValueHandling.Ignore)]
        public string Tag { get; set; }

        [JsonProperty(PropertyName = "name", NullValueHandling=NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }
    }
}
