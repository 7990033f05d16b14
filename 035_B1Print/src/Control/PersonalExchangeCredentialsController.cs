/*
 * Holds the personal Exchange credentials in a static list that is loaded from the database on
 * first use and reloaded by Refresh. Lookups by Windows user, SAP user and Exchange code are
 * answered from that list.
 */
namespace B1Print.Control
{
    using System.Collections.Generic;
    using System.Linq;


    using B1Print.Model;
    using SBO.UI;

    using SBO.DataAccess;

    /// <summary>
    /// The personal exchange credentials controller.
    /// </summary>
    public static partial class PersonalExchangeCredentialsController
    {
        private static List<PersonalExchangeCredentials> _cachedPersonalExchangeCredentials;

        private static IEnumerable<PersonalExchangeCredentials> GetPersonalExchangeCredentials()
        {
            // The cache is loaded once and kept until Refresh, so records changed elsewhere are
            // not seen before then.
            return _cachedPersonalExchangeCredentials
                       ?? (_cachedPersonalExchangeCredentials = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedPersonalExchangeCredentials = GetFromDatabase();
        }

        private static List<PersonalExchangeCredentials> GetFromDatabase()
        {
            return DataLayer.ObjectGenerator<PersonalExchangeCredentials>.GetRecords();
        }

        public static PersonalExchangeCredentials GetExchangeConfigurationFromCode(string windowsUser, string sapUser, string exchangeCode)
        {
            // All three values must match exactly, with case-sensitive string equality; the first
            // match, or null, is returned.
            return GetPersonalExchangeCredentials().FirstOrDefault(
                        credentials =>
                        credentials.WinUsername == windowsUser && credentials.SapUsername == sapUser && exchangeCode == credentials.ExchangeCode);
        }

        public static void RemovePersonalExchangeCredentials(PersonalExchangeCredentials credentials)
        {
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.RemoveRecord(credentials);
            // Refreshing after removal keeps the cache from still returning the removed record.
            Refresh();
        }

        public static List<PersonalExchangeCredentials> GetExchangeConfigurationsForUser(string windowsUsername, string sapUsername)
        {
            return GetPersonalExchangeCredentials().Where(
                credentials =>
                credentials.WinUsername == windowsUsername && credentials.SapUsername == sapUsername).ToList();
        }

        public static bool CredentialsIsNeededForSpecificForm(B1Form formToExecuteOn, bool shouldReportActionExist = true)
        {
            // The non-short-circuit & means the report configuration is looked up even when
            // shouldReportActionExist is false. False is returned only when no configuration
            // exists and one is required; otherwise CredentialsIsNeeded decides.
            if (B1Print.Control.UI.UiReportExecutionController.GetReportConfigurationToUse(formToExecuteOn) == null & shouldReportActionExist)
            {
                return false;
            }

            return CredentialsIsNeeded();
        }
    }
}
