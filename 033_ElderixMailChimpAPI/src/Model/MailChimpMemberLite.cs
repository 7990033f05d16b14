/*
 * Reads only a member's id and email address. Other JSON fields have no property here, and nulls
 * are omitted when written.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpMemberLite {

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "email_address", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress { get; set; }
    }
}
