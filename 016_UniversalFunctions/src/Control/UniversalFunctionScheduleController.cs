/*
 * Keeps schedule records in a static list loaded on first use and cleared by ResetCache. Lookups
 * by DocEntry or by configuration id scan that cached list. GetSchedulesThereNeedUfType skips the
 * cache and reads fresh records on every call, keeping those whose schedule type is None.
 */
namespace UniversalFunctions.Control
{
    #region Using Directives
    using System.Collections.Generic;
    using System.Linq;

    using SBO.DataAccess;

    using UniversalFunctions.Model;
    #endregion

    public class UniversalFunctionScheduleController
    {
        #region Private Fields
        /// <summary>
        /// Null until the first GetSchedules call, and again after ResetCache.
        /// </summary>
        private static List<UniversalFunctionCompanySchedule> _companySchedules; 
        #endregion

        public static UniversalFunctionCompanySchedule GetScheduleByDocEntry(int docEntry)
        {
            // Returns null when no cached schedule has the DocEntry.
            return GetSchedules().FirstOrDefault(x => x.DocEntry == docEntry);
        }

        public static UniversalFunctionCompanySchedule GetScheduleByConfigurationId(string configurationId)
        {
            // If several schedules share the configuration id, the first in list order is
            // returned; null if none match.
            return GetSchedules().FirstOrDefault(x => x.ConfigurationId == configurationId);
        }

        public static void ResetCache()
        {
            _companySchedules = null;
        }

        public static List<UniversalFunctionCompanySchedule> GetSchedules()
        {
            if (_companySchedules == null)
            {
                _companySchedules = GetFromDatabase();
            }

            return _companySchedules;
        }

        public static List<UniversalFunctionCompanySchedule> GetFromDatabase()
        {
            IBasicObjectGeneratorFromDBTable<UniversalFunctionCompanySchedule> instance = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<UniversalFunctionCompanySchedule>();
            return instance.GetRecords();
        }

        public static List < UniversalFunctionCompanySchedule > GetSchedulesThereNeedUfType()
        {
            IBasicObjectGeneratorFromDBTable<UniversalFunctionCompanySchedule> instance = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<UniversalFunctionCompanySchedule>();
            // Reads from the database instead of the cache, so records changed since the cache was
            // filled are seen; the cache itself is not updated.
            return instance.GetRecords().Where(x => x.UniversalFunctionScheduleType == ScheduleTypes.None).ToList();
        }
    }
}
