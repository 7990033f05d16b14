/*
 * Reads and updates schedule records through the data layer. Each method asks DataLayerHelper for
 * its current instance and a repository of MasterDataManagerSchedule, then filters or lists the
 * records. RemoveUdfLines loads one schedule, drops UDF lines in memory and writes the whole
 * schedule back as a UDO entry.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.DataManagerSchedules.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;
using SBO.DI;

namespace MasterDataManager.DataManagerSchedules.Control
{
    public class MasterDataManagerScheduleController
    {
        /// <summary>
        /// The repository is cast to SqlRepository to use FirstOrDefault. When several schedules
        /// share a ConfigurationId the first one returned wins; when none matches, FirstOrDefault
        /// gives null.
        /// </summary>
        public MasterDataManagerSchedule GetMasterDataManagerScheduleByConfigurationId(string configurationId)
        {
            var repository = (SqlRepository<MasterDataManagerSchedule>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<MasterDataManagerSchedule>();

            return repository.FirstOrDefault(x => x.ConfigurationId == configurationId);
        }

        private MasterDataManagerSchedule GetMasterDataManagerScheduleByNumber(int docEntry)
        {
            var repository = (SqlRepository<MasterDataManagerSchedule>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<MasterDataManagerSchedule>();
            return repository.FirstOrDefault(x => x.DocEntry == docEntry);
        }

        /// <summary>
        /// The schedule for docEntry must exist, because its Udfs are used without a null check. A
        /// line is removed when its Alias is a key of udfSources, using the dictionary's comparer.
        /// For example, keys {"A","B"} and lines A, C, B leave only C before UpdateUdoEntry saves.
        /// </summary>
        public void RemoveUdfLines(int docEntry, Dictionary<string, UdfSource> udfSources)
        {
            MasterDataManagerSchedule masterDataManagerSchedule = GetMasterDataManagerScheduleByNumber(docEntry);

            masterDataManagerSchedule.Udfs.RemoveAll(x => udfSources.ContainsKey(x.Alias));

            B1UserObject.UpdateUdoEntry(masterDataManagerSchedule);
        }

        public List<MasterDataManagerSchedule> GetAllMasterDataManagerSchedules()
        {
            var repository = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<MasterDataManagerSchedule>();
            return repository.GetRecords();
        }
    }
}
