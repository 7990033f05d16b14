/*
 * Keeps the batch configurations in a static list that is loaded through the data layer on first
 * request and dropped by Refresh, so the next read reloads it. Lookups by code and the
 * code-to-name dictionary for the form both read from that cached list. New codes come from the
 * shared suggestion controller, using a fixed table and the "BA-" prefix.
 */
namespace UniversalFunctions.Control
{
    #region Using Directives
    using System.Collections.Generic;
    using System.Linq;

    using SBO.DataAccess;

    using Shared.Control;

    using UniversalFunctions.Model;
    #endregion

    public class UniversalFunctionBatchController
    {
        #region Private Fields
        /// <summary>
        /// Holds batch configurations despite its name; null means not loaded yet or cleared by
        /// Refresh.
        /// </summary>
        private static List<UniversalFunctionBatch> _companySchedules; 
        #endregion

        public static string GetNextCode()
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_41_UFBATCHES", "BA-");
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, not to this one.
        /// ImportAll uses this overload once it has codes reserved in the same run.
        /// </summary>
        public static string GetNextCode(List < string > alreadyReservedCodes = null)
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_41_UFBATCHES", "BA-", alreadyReservedCodes);
        }

        public static void Refresh()
        {
            _companySchedules = null;
        }

        public static UniversalFunctionBatch GetConfiguration(string code)
        {
            // The match is an exact, ordinal string comparison; returns null when no cached batch
            // has the code.
            return GetConfigurations().FirstOrDefault(x => x.Code == code);
        }

        public static List<UniversalFunctionBatch> GetConfigurations()
        {
            if (_companySchedules == null)
            {
                _companySchedules = GetFromDatabase();
            }

            return _companySchedules;
        }

        public static List<UniversalFunctionBatch> GetFromDatabase()
        {
            IBasicObjectGeneratorFromDBTable<UniversalFunctionBatch> instance = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<UniversalFunctionBatch>();
            return instance.GetRecords();
        }

        public static Dictionary<string, string> GetAsValidValuesShouldShowInForm()
        {
            // Keeps only batches that are marked for the form, active, and relevant to the current
            // user. ToDictionary throws if two such batches share a code.
            Dictionary<string, string> result = GetConfigurations()
                                        .Where(x => x.ShowInForm && x.Active && UserController.IsRelevantForUser(SBO.Enviroment.UserInformation.CurrentUser.Username, x.Users, x.UserSettings)
                                                   )
                                        .ToDictionary(universalFunctionBatch => universalFunctionBatch.Code, x => x.Name);
            return result;
        }
    }
}
