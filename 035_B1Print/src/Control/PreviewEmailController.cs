namespace B1Print.Control
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using B1Print.Model;

    using Elderix.Utilities;

    using SBO.DataAccess;
    using SBO.DataAccess.QueryProvider;

    using B1Print;

    /// <summary>
    /// The preview email controller.
    /// </summary>
    public class PreviewEmailController
    {
        /// <summary>
        ///     The create email string.
        /// </summary>
        /// <param name="mails"> The mails. </param>
        /// <param name="type"> The type. </param>
        public string CreateEmailString(List<EmailElement> mails, EmailType type)
        {
            return string.Join(";", mails.Where(x => x.Type == type).Select(x => x.Address));
        }

        /// <summary>
        ///     The create email address.
        /// </summary>
        /// <param name="emailString"> The email string. </param>
        /// <param name="type"> The type. </param>
        public List<EmailElement> CreateEmailAddresses(string emailString, EmailType type)
        {
            // Empty pieces are kept, so "" or a trailing ';' yields an element with an empty
            // address.
            return emailString.Split(';').Select(mail => new EmailElement(type, mail)).ToList();
        }

        /// <summary>
        ///     The get contact persons.
        /// </summary>
        /// <param name="cardCode"> The card code. </param>
        public List<EmailPreviewContactPersons> GetContactPersons(string cardCode)
        {
            return
                ((SqlRepository<EmailPreviewContactPersons>)DataLayerHelper.GetBestPossibleDataLayerInstance()
                    .ObjectGenerator<EmailPreviewContactPersons>())
                    .Where(x => x.CardCode == cardCode && x.Active)
                    .ToList();
        }

        public List<string> CheckIfMailIsValid(string mailString)
        {
            // A loose check: anything with text, '@', text, '.', text passes.
            const string Pattern = @".+@.+\..+";
            var regex = new Regex(Pattern);

            // Returns the invalid addresses; blank pieces are not reported.
            var mails = mailString.Split(';').Where(mail => !regex.IsMatch(mail) && !string.IsNullOrWhiteSpace(mail)).ToList();
            return mails;
        }
    }
}
