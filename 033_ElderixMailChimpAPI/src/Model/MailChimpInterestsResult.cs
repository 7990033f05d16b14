/*
 * Result of GetInterests: the interests in one category of one list, with the list and category
 * ids echoed back and a total count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpInterestsResult
    {
        [JsonProperty(PropertyName = "list_id")]
        public string ListId { get; set; }
 
        [JsonProperty(PropertyName = "category_id")]
        public string CategoryId { get; set; }
 
        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }
 
        /// <summary>
        /// Each entry is a MailChimpInterest describing one interest.
        /// </summary>
        [JsonProperty(PropertyName = "interests")]
        public List<MailChimpInterest> Interests { get; set; }
    }
}
