/*
 * Caches task types, read through the data layer, in a static list and serves lookups and a
 * valid-values dictionary from it. UpdateTaskTypes writes to the user table in a set order: it
 * deletes by code first, then adds or updates each given type, and finally reloads the cache so
 * readers see the new rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class TaskTypeController
    {
        #region Cache
        private static List<TaskType> _cachedTaskTypes;

        public static TaskType GetTaskTypeByCode(string code)
        {
            // The match is case-sensitive, unlike the status lookup, and an unknown code throws
            // instead of returning null.
            var taskType = GetTaskTypes().FirstOrDefault(x => x.Code == code);
            if (taskType == null)
                throw new Exception(string.Format("Could not find Task Type with code {0}. Please create it", code));

            return taskType;
        }

        public static List<TaskType> GetTaskTypes() {
            if (_cachedTaskTypes == null)
                _cachedTaskTypes = GetFromDatabase();

            return _cachedTaskTypes;
        }

        private static List<TaskType> GetFromDatabase() {
            IDataLayer datalayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return datalayerInstance.ObjectGenerator<TaskType>().GetRecords();
        }

        public static void RefreshCache() {
            _cachedTaskTypes = GetFromDatabase();
        }
        #endregion

        public static void UpdateTaskTypes(IEnumerable<TaskType> taskTypes, IEnumerable<string> codesToDelete)
        {
            // Each code to delete is wrapped in a TaskType with a null name before being passed to
            // RemoveRecord.
            var taskTypesToDelete = codesToDelete.Select(code => new TaskType (code, null));
            foreach (TaskType taskType in taskTypesToDelete)
            {
                B1UserTable.RemoveRecord(taskType);
            }

            foreach(TaskType type in taskTypes)
            {
                B1UserTable.AddOrUpdateRecord(type);
            }

            RefreshCache();
        }

        public static Dictionary<string, string> GetTaskTypesAsValidValues()
        {
            Dictionary<string, string> dict = GetTaskTypes().ToDictionary(x => x.Code, y => y.Name);

            // Puts a pair with an empty key and empty text in front of the stored types, so a
            // blank choice comes first.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref dict);

            return dict;
        }
    }
}
