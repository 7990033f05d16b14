/*
 * Holds one email address with its employer name, both assigned only by the constructor and
 * read-only outside the class.
 */
#region Using Directives


#endregion

namespace B1MailChimp.Model
{
    public class BPContacts
    {
        #region Constructors and Destructors

        public BPContacts(string email, string employer)
        {
            Email = email;
            Employer = employer;
        }
        #endregion

        #region Properties

        public string Email { get; private set; }
        public string Employer { get; private set; }
        #endregion
    }
}
