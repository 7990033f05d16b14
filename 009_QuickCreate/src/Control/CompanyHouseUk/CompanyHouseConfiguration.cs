/*
 * Maps the Companies House row of the provider settings table to typed properties for the
 * attribute-driven data access layer.
 */
using SBO;
using SBO.DI;
using SBO.UI;

namespace QuickCreate.Control.CompanyHouseUk
{
    /// <summary>
    /// The table name is "@" plus the Uid of Tables.QuickCreateProviders; rows are keyed by Code,
    /// which holds the provider code.
    /// </summary>
    [B1Table("@BOY_23_QCP")]
    public class CompanyHouseConfiguration : IConfiguration, IB1Object
    {
        public CompanyHouseConfiguration()
        {
        }

        public CompanyHouseConfiguration(string code, string name, string senderId, string password,
            string transactionId)
        {
            Code = code;
            Name = name;
            SenderId = senderId;
            Password = password;
            TransactionId = transactionId;
        }

        #region B1 Table fields

        /// <summary>
        /// Code and Name can be set only through the constructor or the data layer, so the record
        /// key stays fixed after creation.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// The column is the Username field constant with the U_ prefix for user fields.
        /// </summary>
        [B1Field("U_BOY_KRAKUSERNAME")]
        public string SenderId { get; set; }

        [B1Field("U_BOY_KRAKPASSWORD")]
        public string Password { get; set; }

        [B1Field("U_BOY_TRANSID")]
        public string TransactionId { get; set; }

        #endregion
    }
}
