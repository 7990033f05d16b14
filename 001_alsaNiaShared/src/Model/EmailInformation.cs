/*
 * Pairs a business partner's card name with an email address; both are stored as given and stay
 * writable.
 */
namespace alsaNia.Shared.Model
{
    public class EmailInformation
    {
        public string CardName { get; set; }

        public string Email { get; set; }

        public EmailInformation(string cardName, string email)
        {
            CardName = cardName;
            Email = email;
        }
    }
}
