namespace B1Print.Control
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;

    using B1Print.Model;
    using B1Print.View;

    using SBO.Enviroment;

    public static partial class PersonalExchangeCredentialsController
    {
        /// <summary>
        /// True when a report action sends through Exchange with the personal login and the current
        /// user (Windows user and client user) has no stored login for that Exchange configuration.
        /// The credentials form is then opened for the first such action; it asks again for the
        /// remaining ones after saving.
        /// </summary>
        public static bool CredentialsIsNeeded()
        {
            var missing = GetActionsMissingCredentials();
            if (missing.Count == 0)
            {
                return false;
            }

            var first = missing.First();
            var credentials = new PersonalExchangeCredentials(
                null, null, WindowsIdentity.GetCurrent().Name, UserInformation.CurrentUser.Username, string.Empty, string.Empty,
                first.Value.ReportActionEmail.ExchangeConfiguration.Code);
            new ExchangeCredentialsForm(credentials, new PersonalCredentialsFormInformation(first.Value, missing));
            return true;
        }

        /// <summary>The actions (by code) that need a personal Exchange login the current user has not stored.</summary>
        public static Dictionary<string, ReportAction> GetActionsMissingCredentials()
        {
            string windowsUser = WindowsIdentity.GetCurrent().Name;
            string sapUser = UserInformation.CurrentUser.Username;

            return ReportActionController.GetReportActions()
                .Where(pair => pair.Value.ReportActionEmail != null
                               && pair.Value.ReportActionEmail.DeliveryMethod == EmailDeliveryMethod.Exchange
                               && pair.Value.ReportActionEmail.UsePersonalExchange
                               && pair.Value.ReportActionEmail.ExchangeConfiguration != null
                               && GetExchangeConfigurationFromCode(windowsUser, sapUser, pair.Value.ReportActionEmail.ExchangeConfiguration.Code) == null)
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>Stores (adds or replaces) the login and reloads the cache.</summary>
        public static void AddOrUpdatePersonalExchangeCredentials(PersonalExchangeCredentials credentials)
        {
            DataLayerHelperAddOrUpdate(credentials);
            Refresh();
        }

        private static void DataLayerHelperAddOrUpdate(PersonalExchangeCredentials credentials)
        {
            SBO.DI.B1UserTable.AddOrUpdateRecord(credentials);
        }
    }
}
