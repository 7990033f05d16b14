/*
 * Forms the request body for CallBatchUrl, which serialises it to JSON and posts it to the batches
 * endpoint.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpBatch
    {
        public MailChimpBatch()
        {
            // Starting with an empty list lets callers add operations without a null check.
            Operations = new List<BatchOperation>();
        }

        [JsonProperty(PropertyName = "operations", NullValueHandling = NullValueHandling.Ignore)]
        public List<BatchOperation> Operations { get; set; }
    }
}
