/*
 * Holds a list's member and unsubscribe counts. A missing field leaves 0, and a JSON null fails
 * conversion to int.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpListStats {

        [JsonProperty(PropertyName = "member_count")]
        public int MemberCount { get; set; }

        [JsonProperty(PropertyName = "unsubscribe_count")]
        public int UnsubscribeCount { get; set; }
    }
}
