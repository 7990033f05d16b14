/*
 * Reads the Exchange server settings from the user table @BOY_85_EXCH_CONF into a static list that
 * is loaded on first read and reloaded after each write, and serves lookups by code and a
 * code-to-name map from that list. Writes go straight to the table by SQL and then call Refresh,
 * so later reads see them without a restart. The list is shared by all callers in the process, and
 * changes made to the table outside these methods show only after Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SBO.DataAccess;
using ExchangeVersion = Microsoft.Exchange.WebServices.Data.ExchangeVersion;

namespace B1Print.Control
{
    /// <summary>
    /// The Exchange server settings (table @BOY_85_EXCH_CONF), cached like the SMTP settings in
    /// <see cref="SmtpConfigurationController"/>.
    /// </summary>
    public static class ExchangeConfigurationController
    {
        /// <summary>
        /// Null until the first read; Refresh and the write methods replace the whole list rather
        /// than editing it.
        /// </summary>
        private static List<ExchangeConfiguration> _cachedExchangeConfigurations;

        private static IEnumerable<ExchangeConfiguration> GetExchangeConfigurations()
        {
            // Loads on first use and keeps the list until Refresh.
            return _cachedExchangeConfigurations ?? (_cachedExchangeConfigurations = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedExchangeConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Builds a new list of all rows in the order the query returns them. The version column
        /// holds the integer of ExchangeVersion, as AddUpdateExchangeConfiguration writes it, and
        /// is cast back to the enum. An empty table gives an empty list, which is not null and so
        /// is cached too; the table is not read again until Refresh.
        /// </summary>
        private static List<ExchangeConfiguration> GetFromDatabase()
        {
            var result = new List<ExchangeConfiguration>();
            IDataLayerReader rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(
                "SELECT Code, Name, U_BOY_EXCH_SERVER, U_BOY_EXCH_VER, U_BOY_EXCH_USER, U_BOY_EXCH_PASS FROM [@BOY_85_EXCH_CONF]");
            foreach (IDataLayerReaderRow row in rows.Rows)
            {
                result.Add(new ExchangeConfiguration(
                    row.GetValueAsString("Code"),
                    row.GetValueAsString("Name"),
                    row.GetValueAsString("U_BOY_EXCH_SERVER"),
                    (ExchangeVersion)row.GetValueAsInteger("U_BOY_EXCH_VER"),
                    row.GetValueAsString("U_BOY_EXCH_USER"),
                    row.GetValueAsString("U_BOY_EXCH_PASS")));
            }
            return result;
        }

        /// <summary>Case-insensitive match on the code; null when none (or no code) is given.</summary>
        public static ExchangeConfiguration GetExchangeConfigurationFromCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            return GetExchangeConfigurations().FirstOrDefault(configuration => string.Equals(configuration.Code, code, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Code to name, for the combo boxes of the report action form.</summary>
        public static Dictionary<string, string> GetExchangeConfigurationsAsValidValues()
        {
            // The dictionary keys use the default, case-sensitive comparer, unlike the lookup
            // above, and ToDictionary throws if two rows share a code.
            return GetExchangeConfigurations().ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
        }

        /// <summary>Stores (adds or replaces) the configuration under its code and reloads the cache.</summary>
        public static void AddUpdateExchangeConfiguration(ExchangeConfiguration configuration)
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // Deleting first turns the insert into a replace; for a new code the delete matches
            // nothing and the insert adds the row.
            IDataLayerCommand delete = new DataLayerCommand("DELETE FROM [@BOY_85_EXCH_CONF] WHERE Code = @code");
            delete.AddParameter("@code", configuration.Code);
            dataLayer.ExecuteCommand(delete);

            IDataLayerCommand insert = new DataLayerCommand(
                "INSERT INTO [@BOY_85_EXCH_CONF] (Code, Name, U_BOY_EXCH_SERVER, U_BOY_EXCH_VER, U_BOY_EXCH_USER, U_BOY_EXCH_PASS) VALUES (@code, @name, @server, @version, @user, @password)");
            insert.AddParameter("@code", configuration.Code);
            insert.AddParameter("@name", configuration.Name);
            insert.AddParameter("@server", configuration.Url);
            insert.AddParameter("@version", (int)configuration.ExchangeVersion);
            insert.AddParameter("@user", configuration.Username);
            insert.AddParameter("@password", configuration.Password);
            dataLayer.ExecuteCommand(insert);
            Refresh();
        }

        /// <summary>Deletes the configuration with the code and reloads the cache.</summary>
        public static void RemoveConfiguration(string code)
        {
            IDataLayerCommand delete = new DataLayerCommand("DELETE FROM [@BOY_85_EXCH_CONF] WHERE Code = @code");
            delete.AddParameter("@code", code);
            DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(delete);
            // Reloads even when no row matched the code.
            Refresh();
        }
    }
}
