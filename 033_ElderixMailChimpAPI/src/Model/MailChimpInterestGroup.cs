using Elderix.MailChimpAPI.Controller;
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    /// <summary>
    /// An interest category of a list. Its Type string maps to the GroupFormField enum by
    /// description.
    /// </summary>
    public class MailChimpInterestGroup
    {
        /// <summary>
        /// The ID for the interest category.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The list ID the interest category belongs to.
        /// </summary>
        [JsonProperty(PropertyName = "list_id")]
        public string ListId { get; set; }

        /// <summary>
        /// The text description of this category.
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// The display order for interest categories.
        /// </summary>
        [JsonProperty(PropertyName = "display_order")]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Determines how the categorys interests should be displayed.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Convenience property to Get GroupFormField
        /// </summary>
        [JsonIgnore]
        public GroupFormField FormField
        {
            // Parses the Type string on every read. A Type value with no matching description
            // depends on EnumHelper's handling.
            get
            {
                // Relies on each GroupFormField member carrying a description that equals the
                // API's type text.
                return EnumHelper.GetValueFromDescription<GroupFormField>(Type);
            }
        }
    }
}
