/*
 * Reads the single Setup row of the configuration table once and keeps it in a static cache; the
 * record lookup is handed AddDefaultSetup, which adds a row with that code.
 */
using System;
using ExchangeRates.Model;
using SAPbobsCOM;
using SBO.DI;

namespace ExchangeRates.Control
{
    public static class ConfigController
    {
        public const string SetupCode = "Setup";
        private static Config _cachedConfig;

        public static Config GetConfiguration()
        {
            // Only the first call reaches the database; after that the cached object is returned
            // for the life of the process.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static Config GetFromDatabase()
        {
            Action<B1UserTable> action = AddDefaultSetup;
            return B1UserTable.ObjectGenerator<Config>.GetRecord(SetupCode, action);
        }

        public static void UpdateConfiguration(Config config)
        {
            B1UserTable.UpdateRecord(config);
            _cachedConfig = config;
        }

        private static void AddDefaultSetup(B1UserTable ut)
        {
            ut.Code = SetupCode;
            ut.Name = "Setup Exchange Rates";
            ut.Add();
            GC.Collect();
        }
    }
}
