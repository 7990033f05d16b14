/*
 * Pairs a page of lite members with total_items, which is read separately and not checked against
 * Members.Count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpMembersLiteResult
    {

        [JsonProperty(PropertyName = "members")]
        public List<MailChimpMemberLite> Members { get; set; }

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }

        /// <summary>
        /// Starts Members empty, so a response without "members" still gives a list. A JSON null
        /// still sets it to null.
        /// </summary>
        public MailChimpMembersLiteResult() {
            Members = new List<MailChimpMemberLite>();
        }
    }
}
