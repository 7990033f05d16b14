/*
 * Enums for account type, phone type and security check outcome; PhoneType alone uses default
 * numbering.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public enum AccountTypeDescription { Ecom = 1, Moto = 2 }
    public enum PhoneType { Home, Mobile, Work }
    public enum SecurityReponseType { NotGiven = 0, Notchecked = 1, Matched = 2, NotMatched = 4, CouldNotBePerformed = -1 }
}
