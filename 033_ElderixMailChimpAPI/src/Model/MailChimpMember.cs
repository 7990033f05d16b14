/*
 * Carries one list member as JSON. Reference properties that are null are left out when written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model {
    public class MailChimpMember {

        [JsonProperty(PropertyName = "id", NullValueHandling=NullValueHandling.Ignore)]
        public string Id {get; set;}

        [JsonProperty(PropertyName = "list_id", NullValueHandling=NullValueHandling.Ignore)]
        public string ListId { get; set; }

        [JsonProperty(PropertyName = "email_address", NullValueHandling=NullValueHandling.Ignore)]
        public string EmailAddress { get; set; }

        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }

        /// <summary>
        /// The null setting never drops this int when writing. An object with only EmailAddress and
        /// Status set writes those two plus "member_rating":0. On reading, a JSON null is skipped
        /// and leaves 0.
        /// </summary>
        [JsonProperty(PropertyName = "member_rating", NullValueHandling = NullValueHandling.Ignore)]
        public int MemberRating { get; set; }  

        /// <summary>
        /// Values arrive as Json.NET types, for example a whole number as long and a nested object
        /// as JObject.
        /// </summary>
        [JsonProperty(PropertyName = "merge_fields", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> MergeFields { get; set; }

        [JsonProperty(PropertyName = "interests", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> InterestGroups { get; set; }
    }
}
