/*
 * Holds the subject line and title nested under a campaign's settings object; either stays null
 * when the response omits it.
 */
using Newtonsoft.Json;

namespace Elderix.MailChimpAPI.Model
{
    public class MailChimpCampaignSetting
    {
	    [JsonProperty(PropertyName = "subject_line", NullValueHandling = NullValueHandling.Ignore)]
	    public string SubjectLine { get; set; }

	    [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }
    }
}
