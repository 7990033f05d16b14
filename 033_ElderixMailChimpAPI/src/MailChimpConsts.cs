/*
 * Declares numbered HTTP verbs, and member statuses whose Description texts are the status strings
 * EnumHelper converts to and from.
 */
namespace Elderix.MailChimpAPI
{
    public enum MailChimpAction
    {
        /// <summary>
        /// These have no Description, so GetDescription returns the name, for example "Post", and
        /// GetValueFromDescription matches by name.
        /// </summary>
        Get = 1, Post = 2, Patch = 3, Delete = 4, Put = 5
    }

    public enum MailChimpMemberStatus {
        [System.ComponentModel.Description("subscribed")]
        Subscribed = 1, 
        [System.ComponentModel.Description("unsubscribed")]
        Unsubscribed = 2,
        [System.ComponentModel.Description("cleaned")]
        Cleaned = 3,
        [System.ComponentModel.Description("pending")]
        Pending = 4,
        // Spellings used by 021_B1MailChimp; each shares the value and text of its member above.
        [System.ComponentModel.Description("subscribed")]
        SUBSCRIBED = Subscribed,
        /// <summary>
        /// Enum.ToString may return either name for a shared value. Equal texts keep
        /// GetDescription's output the same either way.
        /// </summary>
        [System.ComponentModel.Description("unsubscribed")]
        unsubscribed = Unsubscribed,
        [System.ComponentModel.Description("cleaned")]
        HardBounced = Cleaned
    }
}
