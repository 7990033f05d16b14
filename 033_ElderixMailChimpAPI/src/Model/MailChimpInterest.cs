using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    /// <summary>
    /// One interest (group option) within an interest category. It is deserialized as-is from the
    /// API.
    /// </summary>
    public class MailChimpInterest
    {
        /// <summary>
        /// The ID for the interest.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The list ID the interest belongs to.
        /// </summary>
        [JsonProperty(PropertyName = "list_id")]
        public string ListId { get; set; }

        /// <summary>
        /// The ID for the interest category.
        /// </summary>
        [JsonProperty(PropertyName = "category_id")]
        public string CategoryId { get; set; }
 
        /// <summary>
        /// The text description of this interest.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The display order for interests. 
        /// </summary>
        [JsonProperty(PropertyName = "display_order")]
        public int DisplayOrder { get; set; }
 
        /// <summary>
        /// Determines the interest form type. 
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// The number of subscribers associated with this interest.
        /// </summary>
        [JsonProperty(PropertyName = "subscriber_count")]
        public string SubscriberCount { get; set; }
    }
}
