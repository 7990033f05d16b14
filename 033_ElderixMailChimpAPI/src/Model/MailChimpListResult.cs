/*
 * Result of GetLists; GetAllMailChimpMembers iterates Lists to fetch each list's members, so the
 * response must contain a lists array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpListResult
    {
        [JsonProperty(PropertyName = "lists")]
        public List<MailChimpList> Lists { get; set; }

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }
    }
}
