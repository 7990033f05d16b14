/*
 * Describes one campaign as returned by GetCampaigns or inside a search entry: id, type, status,
 * send time and nested settings.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailchimpCampaign
    {
	    [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
	    public string Id { get; set; }

	    [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

	    [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }

	    /// <summary>
	    /// SendTime stays the raw string from the response, so it must be parsed before campaigns
	    /// are compared by time.
	    /// </summary>
	    [JsonProperty(PropertyName = "send_time", NullValueHandling = NullValueHandling.Ignore)]
        public string SendTime { get; set; }

		[JsonProperty(PropertyName = "settings", NullValueHandling = NullValueHandling.Ignore)]
        public MailChimpCampaignSetting Settings { get; set; }
    }
}
