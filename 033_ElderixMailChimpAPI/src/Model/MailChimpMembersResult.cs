/*
 * Pairs full members with a total_items count that is read separately from the list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpMembersResult {

        [JsonProperty(PropertyName = "members")]
        public List<MailChimpMember> Members { get; set; }

        [JsonProperty(PropertyName = "total_items")]
        public int TotalItems { get; set; }

        /// <summary>
        /// The empty starting list means a response lacking "members" yields an empty Members, not
        /// null.
        /// </summary>
        public MailChimpMembersResult()
        {
            Members = new List<MailChimpMember>();
        }
    }
}
