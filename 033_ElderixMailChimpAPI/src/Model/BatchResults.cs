/*
 * Wraps the batch statuses returned by the batches collection read in GetBatchResultLast7Days.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class BatchResults
    {
        [JsonProperty(PropertyName = "batches", NullValueHandling = NullValueHandling.Ignore)]
        public List<BatchResult> Batches { get; set; }
    }
}
