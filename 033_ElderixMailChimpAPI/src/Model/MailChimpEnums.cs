
/*
 * Declares the enums whose Description attributes hold the exact strings EnumHelper converts:
 * group form field kinds, activity actions, batch operation verbs, and campaign and sent-to
 * statuses. Each alias reuses an earlier member's value and text. So GetValueFromDescription
 * returns the same value for either spelling, and GetDescription gives the same text whichever
 * name ToString picks.
 */
namespace Elderix.MailChimpAPI.Model {
    public enum GroupFormField {
        [System.ComponentModel.Description("checkboxes")]
        CheckBox = 1, 
        [System.ComponentModel.Description("radio")]
        Radio = 2, 
        /// <summary>
        /// DropDown is numbered 4 after Radio's 2, and no member holds 3, so GetDescription on
        /// (GroupFormField)3 returns "3".
        /// </summary>
        [System.ComponentModel.Description("dropdown")]
        DropDown = 4, 
        [System.ComponentModel.Description("hidden")]
        Hidden = 5,
        // Spellings used by 021_B1MailChimp; each shares the value and text of its member above.
        [System.ComponentModel.Description("checkboxes")]
        CheckBoxes = CheckBox,
        [System.ComponentModel.Description("checkboxes")]
        checkboxes = CheckBox,
        [System.ComponentModel.Description("hidden")]
        HiddenInput = Hidden,
        [System.ComponentModel.Description("hidden")]
        hidden = Hidden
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
    /// The numbering differs from MailChimpAction (Get is 2 here and 1 there), so casting between
    /// the two enums changes the verb. The texts here are upper case.
    /// </summary>
    public enum MailChimpBatchOperationsMethod {
        [System.ComponentModel.Description("PUT")]
        Put = 1,
        [System.ComponentModel.Description("GET")]
        Get = 2,
        [System.ComponentModel.Description("POST")]
        Post = 3,
        [System.ComponentModel.Description("PATCH")]
        Patch = 4,
        // Spelling used by 021_B1MailChimp (add or update a member): shares Put's value and text.
        [System.ComponentModel.Description("PUT")]
        ADD_UPDATE = Put
    }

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
        Sent = 5,
        // Spelling used by 021_B1MailChimp: shares Sent's value and text.
        [System.ComponentModel.Description("sent")]
        sent = Sent
    }

    public enum MailChimpSentToStatus {
        [System.ComponentModel.Description("sent")]
        Sent = 1,
        /// <summary>
        /// Worked example: "hard".GetValueFromDescription&lt;MailChimpSentToStatus&gt;() skips Sent
        /// ("sent") and returns HardBounce, value 2.
        /// </summary>
        [System.ComponentModel.Description("hard")]
        HardBounce = 2,
        [System.ComponentModel.Description("soft")]
        SoftBounce = 3,
        // Spellings used by 021_B1MailChimp: both share Sent's value and text.
        [System.ComponentModel.Description("sent")]
        sent = Sent,
        [System.ComponentModel.Description("sent")]
        Delivered = Sent
    }
}
