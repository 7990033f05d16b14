/*
 * Result of GetMemberSearchResult; only the exact_matches object is read, reusing the members
 * result shape.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpMembersSearchResult
    {

        [JsonProperty(PropertyName = "exact_matches", NullValueHandling = NullValueHandling.Ignore)]
        public MailChimpMembersResult ExactMatches { get; set; }

    }

}
