/*
 * Pairs a CreatedEmail with a GroupedEmail for preview. Both references are fixed at construction.
 */
namespace B1Print.Model
{
    public class EmailPreviewModel
    {
        public CreatedEmail CreatedEmail { get; private set; }
        public GroupedEmail GroupedEmail { get; private set; }

        public EmailPreviewModel(CreatedEmail createdEmail, GroupedEmail groupedEmail)
        {
            CreatedEmail = createdEmail;
            GroupedEmail = groupedEmail;
        }
    }
}
