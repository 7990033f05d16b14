/*
 * Loads the button configurations once into a static cache and serves lookups from it.
 * GetConfigurations fills the cache on first use. The event-filter, form-type and button lookups
 * all read through it, and Refresh replaces it with a fresh read. GetNumberOfTheSameConfigurations
 * queries the database directly, so it sees stored rows that the cache may not have yet.
 * ValidateConfiguration only inspects the object it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.Businesslogic;
using Shared.Control;

namespace FunctionButtons.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// The cached configurations
        /// </summary>
        private static List<Configuration> _cachedConfigurations;

        /// <summary>
        /// Gets the configurations.
        /// </summary>
        /// <returns></returns>
        public static List<Configuration> GetConfigurations()
        {
            // The cache is filled on the first call and reused afterwards, so later database
            // changes stay invisible until Refresh runs. If the load returns null, the next call
            // loads again.
            return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
        }

        /// <summary>
        /// Gets the data from database.
        /// </summary>
        /// <returns></returns>
        private static List<Configuration> GetDataFromDatabase()
        {
            // A new best-possible data layer is requested on every load, and all Configuration
            // records are read without a filter.
            var universalDataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return universalDataLayer.ObjectGenerator<Configuration>().GetRecords();
        }

        /// <summary>
        /// Counts the active-for-everyone configurations with the same form type.
        /// </summary>
        /// <returns></returns>
        public static int GetNumberOfTheSameConfigurations(Configuration configuration)
        {
            // Only table and column names are formatted into the text. The count covers rows with
            // the given form type whose user column is empty or null, and a stored configuration
            // with no users is counted too.
            var query = string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @FormType AND (U_{2} LIKE '' OR U_{3} IS NULL)", "BOY_BUTTONS_EX", "BOY_FTEX", "BOY_USR", "BOY_USR");
            IDataLayerCommand command = new DataLayerCommand(query);
            // The form type is passed as a parameter rather than written into the SQL text.
            command.AddParameter("@FormType", configuration.FormType);
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return dataLayer.GetValueAsInteger(command);
        }

        /// <summary>
        /// Gets the used event filter.
        /// </summary>
        /// <returns></returns>
        public static List<B1EventFilterForm> GetUsedEventFilter(string user)
        {
            var allConfigurations = GetConfigurations();
            // Yields one filter per active configuration that is relevant to the user and has a
            // non-blank form type. Each filter lists only the UIDs of buttons with a caption. For
            // example, buttons A ("Print") and B ("") on form type "139" give a filter for "139"
            // with item A alone. Two configurations sharing a form type give two filters.
            return (from configuration in allConfigurations where configuration.Active && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSettings) let formType = configuration.FormType where !string.IsNullOrWhiteSpace(formType) select new B1EventFilterForm(formType, (from y in configuration.Buttons where !string.IsNullOrEmpty(y.Caption) select new B1EventFilterItem(y.ButtonUid)).ToArray())).Where(tempB1EventFilterForm => tempB1EventFilterForm != null).ToList();
        }

        /// <summary>
        /// Gets the configuration by form type.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <returns></returns>
        public static Configuration GetConfigByFromType(string formType, string user)
        {
            var allConfigurations = GetConfigurations();
            // The first match in list order wins, so further active configurations for the same
            // form type and user are ignored.
            return allConfigurations.FirstOrDefault(configuration => configuration.Active && configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSettings));
        }  

        /// <summary>
        /// Gets the button.
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <param name="formTypeEx">The form type ex.</param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static ConfigurationButton GetButton(string uid, string formTypeEx, string user)
        {
            var configuration = GetConfigByFromType(formTypeEx, user);
            // Returns null when no active configuration fits the form type and user.
            if (configuration == null) return null;
            // The comparison is plain string equality, so the first button with that UID shadows
            // any later duplicate.
            for (var i = 0; i < configuration.Buttons.Count;i++ )
            {
                var button = configuration.Buttons[i];
                if (button.ButtonUid == uid)
                    return button;
            }
            return null;
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        public static ValidationResult ValidateConfiguration(Configuration configuration)
        {
            // Every check runs, and each failed rule adds one entry however many buttons break it,
            // so the result may hold several messages.
            var validationResult = new ValidationResult();
            if (configuration.FormType == string.Empty)
                validationResult.Add(new ValidationResultEntry(Translation.NoFormtypeWasProvidedInTheConfiguration));
            if (configuration.Buttons.Any(x => string.IsNullOrEmpty(x.ButtonUid)))
                validationResult.Add(new ValidationResultEntry(Translation.OneOrMoreLinesIsMissingAnItemUid));
            // Function codes are compared literally. A button with "036" needs a universal
            // function code, and one with "042" needs a multi-button code.
            if (configuration.Buttons.Any(x => x.Function == "036" && string.IsNullOrEmpty(x.UniversalFunction)))
                validationResult.Add(new ValidationResultEntry(Translation.MissingUfCode));
            if (configuration.Buttons.Any(x => x.Function == "042" && string.IsNullOrEmpty(x.MultiButton)))
                validationResult.Add(new ValidationResultEntry(Translation.OneOrMoreLinesMarkedAsMultiButtonButIsMissingAMultiButtonCode));
            const int zero = 0;
            // This flags the case where exactly one of height and width is non-zero. For example,
            // height 400 with width 0 is flagged, while both 0 or both set pass.
            var oneOfHeightOrWhidthIsFilledIn = configuration.FormHeight != zero && configuration.FormWidth == zero || configuration.FormHeight == 0 && configuration.FormWidth != zero;
            if(oneOfHeightOrWhidthIsFilledIn)
                validationResult.Add(new ValidationResultEntry(Translation.YouCannotGiveOnlyAFormWidthHeight));
            return validationResult;
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public static void Refresh()
        {
            // Lists returned earlier by GetConfigurations still point to the old list.
            _cachedConfigurations = GetDataFromDatabase();
        }

        /// <summary>
        /// Gets the next code.
        /// </summary>
        /// <returns></returns>
        public static string GetNextCode()
        {
            // The next code is built for the same table the count query uses, with the prefix
            // "FB-".
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_BUTTONS_EX", "FB-", null);
        }
    }
}
