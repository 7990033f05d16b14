/*
 * Describes one operation inside a batch request: an HTTP method, a path and a body, each left out
 * of the JSON when null.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class BatchOperation
    {
        [JsonProperty(PropertyName = "method", NullValueHandling = NullValueHandling.Ignore)]
        public string Method { get; set; }

        [JsonProperty(PropertyName = "path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get; set; }

        /// <summary>
        /// Body is a string, so a JSON payload goes out as one quoted string value.
        /// </summary>
        [JsonProperty(PropertyName = "body", NullValueHandling = NullValueHandling.Ignore)]
        public string Body { get; set; }
    }
}
