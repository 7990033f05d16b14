/*
 * Holds the activity feed for one member of one list: the list id, email id, total count and the
 * activity entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpMemberActivityResult
    {
        [JsonProperty(PropertyName = "list_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ListId { get; set; }

        [JsonProperty(PropertyName = "email_id", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailId { get; set; }

		/// <summary>
		/// TotalItems stays 0 when total_items is missing or null, since null values are skipped
		/// rather than assigned.
		/// </summary>
		[JsonProperty(PropertyName = "total_items", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItems { get; set; }

		[JsonProperty(PropertyName = "activity", NullValueHandling = NullValueHandling.Ignore)]
        public List<MailChimpMemberActivity> Activity { get; set; }
    }
}
