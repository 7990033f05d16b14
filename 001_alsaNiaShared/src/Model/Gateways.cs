/*
 * Gateways numbered 1 to 5, with None = 0 as the unset value.
 */
namespace alsaNia.Shared.Model
{
    public enum Gateways
    {
        None = 0,
        SecureTrading = 1,
        AuthorizeNet = 2,
        CyberSource = 3,
        Eway = 4,
        Moneris = 5
    }
}
