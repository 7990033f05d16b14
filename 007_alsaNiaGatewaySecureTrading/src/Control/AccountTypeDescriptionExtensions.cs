/*
 * Maps each AccountTypeDescription value to the upper-case text identifier that the gateway code
 * uses in its place.
 */
using System;
using alsaNia.Gateway.SecureTrading.Model;

namespace alsaNia.Gateway.SecureTrading.Control
{
    public static class AccountTypeDescriptionExtensions
    {
        public static string AsIdentifier(this AccountTypeDescription accountTypeDescription)
        {
            switch (accountTypeDescription)
            {
                case AccountTypeDescription.Ecom:
                    return "ECOM";
                case AccountTypeDescription.Moto:
                    return "MOTO";
                // Any value outside the two named members, such as an integer cast to the enum,
                // throws and carries the rejected value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(accountTypeDescription), accountTypeDescription, null);
            }
        }
    }
}
