using Elderix.Utilities.Model;

namespace Elderix.MailChimpAPI.Model {
    /// <summary>
    /// The numbers skip 3; the texts, not the numbers, are what the helpers convert.
    /// </summary>
    public enum GroupFormField {
        [System.ComponentModel.Description("checkboxes")]
        CheckBox = 1, 
        [System.ComponentModel.Description("radio")]
        Radio = 2, 
        [System.ComponentModel.Description("dropdown")]
        DropDown = 4, 
        [System.ComponentModel.Description("hidden")]
        Hidden = 5
    }

    public enum MailChimpActivityAction { 
        [System.ComponentModel.Description("open")]
        Open = 1, 
        [System.ComponentModel.Description("click")]
        Click = 2, 
        [System.ComponentModel.Description("bounce")]
        Bounce = 3
    }

    /// <summary>
    /// The texts are the upper-case request method names.
    /// </summary>
    public enum MailChimpBatchOperationsMethod {
        [System.ComponentModel.Description("PUT")]
        Put = 1,
        [System.ComponentModel.Description("GET")]
        Get = 2,
        [System.ComponentModel.Description("POST")]
        Post = 3,
        [System.ComponentModel.Description("PATCH")]
        Patch = 4
    }

    /// <summary>
    /// The texts must match the service's campaign status strings exactly.
    /// </summary>
    public enum MailChimpCampaignStatus {
        [System.ComponentModel.Description("save")]
        Save = 1, 
        [System.ComponentModel.Description("paused")]
        Paused = 2, 
        [System.ComponentModel.Description("schedule")]
        Schedule = 3, 
        [System.ComponentModel.Description("sending")]
        Sending = 4, 
        [System.ComponentModel.Description("sent")]
        Sent = 5 
    }

    /// <summary>
    /// Short texts "hard" and "soft" map to the bounce members.
    /// </summary>
    public enum MailChimpSentToStatus {
        [System.ComponentModel.Description("sent")]
        Sent = 1,
        [System.ComponentModel.Description("hard")]
        HardBounce = 2,
        [System.ComponentModel.Description("soft")]
        SoftBounce = 3
    }
}
