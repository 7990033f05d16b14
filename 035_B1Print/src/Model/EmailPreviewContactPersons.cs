/*
 * Maps rows of the SAP B1 contact person table OCPR to a name, email address, business partner
 * card code and active flag. All properties are publicly settable.
 */
using SBO;

namespace B1Print.Model
{
    [B1Table("OCPR")]
    public class EmailPreviewContactPersons : IB1Object
    {
        [B1Field("Name")]
        public string Name { get; set; }
         
        /// <summary>
        /// EmailAddress is read from the column E_MailL.
        /// </summary>
        [B1Field("E_MailL")]
        public string EmailAddress { get; set; }
         
        [B1Field("CardCode")]
        public string CardCode { get; set; }
         
        [B1Field("Active")]
        public bool Active { get; set; }

        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public EmailPreviewContactPersons() {}
        public EmailPreviewContactPersons(string name, string emailAddress, string cardcode, bool active)
        {
            Name = name;
            EmailAddress = emailAddress;
            CardCode = cardcode;
            Active = active;
        }
    }
}
