/*
 * Holds one recipient's send status text and open count. Neither carries null handling.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpSentTo {

        [JsonProperty(PropertyName = "email_id")]
        public string EmailId { get; set; }

        [JsonProperty(PropertyName = "email_address")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Converts through GetValueFromDescription&lt;MailChimpSentToStatus&gt;(); for example,
        /// "soft" gives SoftBounce.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }


        [JsonProperty(PropertyName = "open_count")]
        public int Opencount { get; set; }
    }
}
