/*
 * Result of GetInterestGroups: a list's interest categories with the list id and total count,
 * mapped without any null handling options.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpInterestGroupResult
    {
        [JsonProperty(PropertyName = "list_id")]
        public string ListId { get; set; }

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }

        [JsonProperty(PropertyName = "categories")]
        public List<MailChimpInterestGroup> Categories { get; set; }
        
    }
}
