/*
 * Describes one list as read by GetLists, whose default fields filter asks only for id, name and
 * the member and unsubscribe counts.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpList
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "stats")]
        public MailChimpListStats Stats { get; set; }
    }
}
