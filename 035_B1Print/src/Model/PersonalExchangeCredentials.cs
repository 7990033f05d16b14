/*
 * Maps one row of the user table @BOY_85_EXC_CRED. The row ties a Windows username and an SAP
 * username to an Exchange username, an Exchange password and an exchange code. All properties are
 * publicly settable.
 */
using SBO;

namespace B1Print.Model
{
    [B1Table("@BOY_85_EXC_CRED")]
    public class PersonalExchangeCredentials : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
         
        [B1Field("Name")]
        public string Name { get; set; }
         
        [B1Field("U_BOY_WINU")]
        public string WinUsername { get; set; }
         
        [B1Field("U_BOY_SAPU")]
        public string SapUsername { get; set; }
         
        [B1Field("U_BOY_EXCU")]
        public string ExchangeUserName { get; set; }
         
        /// <summary>
        /// ExchangePassword is stored in the property exactly as given. This class does not
        /// transform it.
        /// </summary>
        [B1Field("U_BOY_EXCP")]
        public string ExchangePassword { get; set; }
         
        [B1Field("U_BOY_EXCC")]
        public string ExchangeCode { get; set; }
        
        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public PersonalExchangeCredentials() {}

        public PersonalExchangeCredentials(string code, string name, string winUsername, string sapUsername, string exchangeUserName, string exchangePassword, string exchangeCode)
        {
            Code = code;
            Name = name;
            WinUsername = winUsername;
            SapUsername = sapUsername;
            ExchangeUserName = exchangeUserName;
            ExchangePassword = exchangePassword;
            ExchangeCode = exchangeCode;
        }
    }
}
