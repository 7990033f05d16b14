/*
 * Holds one email recipient rule: the recipient type, how its address is found, and either a
 * direct address or an email category, all read-only after construction.
 */
namespace B1Print.Model
{
    public class ReportActionEmailRecipient
    {
        public ReportActionEmailRecipient(RecipientType type, RecipientEmailType emailType, string directEmail,
            string emailCategory)
        {
            Type = type;
            EmailCategory = emailCategory;
            EmailType = emailType;
            DirectEmail = directEmail;
        }

        public RecipientType Type { get; private set; }
        public RecipientEmailType EmailType { get; private set; }
        public string DirectEmail { get; private set; }
        public string EmailCategory { get; private set; }
    }
}
