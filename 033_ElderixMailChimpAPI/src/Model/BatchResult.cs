/*
 * Holds a batch's status as returned when a batch is posted by CallBatchUrl or read by
 * GetBatchResult; null JSON values are skipped.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class BatchResult
    {
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }

        /// <summary>
        /// Operation counts are kept as strings, so callers must parse them before doing arithmetic
        /// such as working out progress.
        /// </summary>
        [JsonProperty(PropertyName = "total_operations", NullValueHandling = NullValueHandling.Ignore)]
        public string TotalOperations { get; set; }

        [JsonProperty(PropertyName = "finished_operations", NullValueHandling = NullValueHandling.Ignore)]
        public string FinishedOperations { get; set; }

        [JsonProperty(PropertyName = "errored_operations", NullValueHandling = NullValueHandling.Ignore)]
        public string ErroredOperations { get; set; }

        /// <summary>
        /// Both timestamps stay raw strings from the response and need parsing before any date
        /// comparison.
        /// </summary>
        [JsonProperty(PropertyName = "submitted_at", NullValueHandling = NullValueHandling.Ignore)]
        public string SubmittedAt { get; set; }

        [JsonProperty(PropertyName = "completed_at", NullValueHandling = NullValueHandling.Ignore)]
        public string CompletedAt { get; set; }

        /// <summary>
        /// Holds the link to the batch's collected responses, as the service reports it.
        /// </summary>
        [JsonProperty(PropertyName = "response_body_url", NullValueHandling = NullValueHandling.Ignore)]
        public string ResponseBodyUrl { get; set; }
    }
}
