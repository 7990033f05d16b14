/*
 * Caches SMTP configurations read through the data layer's object generator and writes changes
 * through the user table helper. The cache is reloaded after every add, update or remove, so
 * lookups see the change.
 */
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1Print.Control
{
    public static class SmtpConfigurationController
    {
        private static List<SmtpConfiguration> _cachedSmtpConfigurations;

        private static IEnumerable<SmtpConfiguration> GetSmtpConfigurations()
        {
            // Loads on first use only; later calls return the cached list.
            return _cachedSmtpConfigurations ?? (_cachedSmtpConfigurations = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedSmtpConfigurations = GetFromDatabase();
        }

        private static List<SmtpConfiguration> GetFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<SmtpConfiguration>().GetRecords();
        }

        public static SmtpConfiguration GetSmtpConfigurationFromCode(string code)
        {
            // Codes are compared after ToUpperInvariant, so "smtp1" finds "SMTP1". A null code
            // throws NullReferenceException, and no match returns null.
            return GetSmtpConfigurations().FirstOrDefault(configuration => configuration.Code.ToUpperInvariant() == code.ToUpperInvariant());
        }

        public static Dictionary<string, string> GetStmpConfigurationsAsValidValues()
        {
            // ToDictionary uses the default case-sensitive comparer and throws ArgumentException
            // if two configurations share a code.
            return GetSmtpConfigurations().ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
        }

        public static void AddOrUpdate(SmtpConfiguration smtpConfiguration)
        {
            B1UserTable.AddOrUpdateRecord(smtpConfiguration);
            Refresh();
        }

        public static void Remove(SmtpConfiguration smtpConfiguration)
        {
            B1UserTable.RemoveRecord(smtpConfiguration);
            Refresh();
        }
    }
}
