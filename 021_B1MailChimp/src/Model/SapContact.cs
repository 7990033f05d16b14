/*
 * Snapshot of one contact person with its business partner's card code, name, type and group, plus
 * bounce, unsubscribed and excluded flags, all set only by the constructor. The report form
 * matches Email case-insensitively against MailChimp members and skips contacts whose Exluded flag
 * is true.
 */
namespace B1MailChimp.Model
{
    public class SapContact
    {
        #region Constructors and Destructors

        public SapContact(int cntctCode, string name, string email, bool bounce, string cardName, string cardCode, bool unsubscribed, string cardType, string groupCode, bool excluded)
        {
            CntctCode = cntctCode;
            Name = name;
            Email = email;
            Bounce = bounce;
            CardName = cardName;
            CardCode = cardCode;
            Unsubscribed = unsubscribed;
            CardType = cardType;
            GroupCode = groupCode;
            // The excluded parameter is stored in Exluded.
            Exluded = excluded;
        }
        #endregion

        #region Properties

        /// <summary>
        /// CntctCode is the key the bounce report uses in its update of the contact table.
        /// </summary>
        public int CntctCode { get; private set; }
        public string Name { get; private  set; }
        public string Email { get; private set; }
        public bool Bounce { get; private set; }
        public string CardName { get; private set; }
        public string CardCode { get; private set; }
        public bool Unsubscribed { get; private set; }
        public string CardType { get; private set; }
        public string GroupCode { get; private set; }
        public bool Exluded { get; private set; }
        #endregion
    }
}
