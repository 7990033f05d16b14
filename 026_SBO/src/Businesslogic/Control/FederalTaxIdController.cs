/*
 * Validates a tax ID by finding a country-code prefix from CountryHelper's table and checking that
 * the characters after it number exactly that country's expected digit count.
 */
using System.Linq;

namespace SBO.Businesslogic.Control
{
    public static class FederalTaxIdController
    {
        public static bool CheckIfFederalTaxIdIsValid(string federalTaxId)
        {
            bool federalTaxIdIsValid = false;
            var countries = CountryHelper.GetCountries();

            // The first key whose upper-cased form starts the ID wins, so a lowercase prefix in
            // the ID does not match.
            var tested = countries.Keys.FirstOrDefault(x => federalTaxId.StartsWith(x.ToUpperInvariant()));
            if (!string.IsNullOrEmpty(tested))
            {
                // Only the length is checked, not whether the characters are digits: for key "XX"
                // expecting 9, "XX12345678A" passes.
                if (federalTaxId.Substring(tested.Length).Length == countries[tested].NumberOfDigitsForTaxId)
                {
                    federalTaxIdIsValid = true;
                }
            }

            return federalTaxIdIsValid;
        }
    }
}
