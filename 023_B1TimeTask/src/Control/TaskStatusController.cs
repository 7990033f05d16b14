/*
 * Serves task statuses from a static list that is loaded through the data layer on first use.
 * GetTaskStatuses fills the list and RefreshCache reloads it, and every lookup, flag check and
 * valid-values dictionary reads from that list. AddDefaultTaskStatus seeds four fixed codes unless
 * a count query finds all of them. Lookup by code ignores case and throws when nothing matches, so
 * a missing status surfaces as an exception rather than as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class TaskStatusController
    {

        #region Cache
        private static List<TaskStatus> _statuses;

        public static List<TaskStatus> GetTaskStatuses() {
            if (_statuses == null)
                _statuses = GetFromDatabase();

            return _statuses;
        }

        public static void RefreshCache() {
            // Reads again unconditionally; rows changed after the first load stay invisible until
            // this runs.
            _statuses = GetFromDatabase();
        }

        private static List<TaskStatus> GetFromDatabase() {
            IDataLayer datalayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return datalayerInstance.ObjectGenerator<TaskStatus>().GetRecords();
        }
        #endregion
        #region ValidValues
        public static Dictionary<string, string> GetTaskStatusesAsValidValues()
        {
            // ToDictionary throws if two cached statuses share a code.
            return GetTaskStatuses().ToDictionary(x => x.Code, y => y.Name);
        }
        #endregion

        #region Defaults
        internal const string DefaultPlannedTaskStatusCode = "P";
        internal const string DefaultOpenTaskStatusCode = "O";
        internal const string DefaultOpenNotReadyForBillingTaskStatusCode = "ONRFB";
        internal const string DefaultClosedTaskStatusCode = "C";

        public static void AddDefaultTaskStatus()
        {
            // Seeding is skipped only when all four codes exist; with three found, each default is
            // still passed to AddRecordIfItDoesNotExist.
            int value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}] WHERE Code IN ('{1}','{2}','{3}','{4}')", Tables.TaskStatus.Uid, DefaultPlannedTaskStatusCode, DefaultOpenTaskStatusCode, DefaultOpenNotReadyForBillingTaskStatusCode, DefaultClosedTaskStatusCode));
            if (value == 4)
                return;

            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultPlannedTaskStatusCode,
                StringHelper.ShortenString(Translation.Planned, 30), false, false, true));
        
            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultOpenTaskStatusCode,
                StringHelper.ShortenString(Translation.OpenReadyForBilling, 30), true, true, true));

            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultOpenNotReadyForBillingTaskStatusCode,
                StringHelper.ShortenString(Translation.OpenNotReadyForBilling, 30), true, false, true));

            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultClosedTaskStatusCode,
                StringHelper.ShortenString(Translation.Closed, 30), false, false, false));
        }
        #endregion

        #region Get TaskStatus

        public static bool IsTaskEditable(string statusCode)
        {
            // An unknown code throws in the lookup, so false always means the status exists but is
            // not editable.
            var status = GetTaskStatusFromCode(statusCode);
            return status.TaskIsEditable;
        }

        public static bool IsTaskReadyForBilling(TaskStatus taskStatus)
        {
            // Rejecting null here gives a clearer error than the NullReferenceException that
            // reading taskStatus.Code below would raise.
            if (taskStatus == null)
                throw new ArgumentNullException("taskstatus", "The taskStatus sent to IsTaskEditable was null. This is properly because a Task is missing a Status so please check for this");
            
            var status = GetTaskStatusFromCode(taskStatus.Code);
            return status.CanBeBilled;
        }

        public static TaskStatus GetTaskStatusFromCode(string statusCode)
        {
            // Both sides are upper-cased invariantly, so code o finds the stored O.
            var status = GetTaskStatuses().FirstOrDefault(x => x.Code.ToUpperInvariant() == statusCode.ToUpperInvariant());
            if (status == null)
                throw new Exception("Task Status with code: " + statusCode + " was not found. Please create it");

            return status;
        }

        public static TaskStatus GetDefaultOpenTaskStatus()
        {
            // Throws if the cache was filled before AddDefaultTaskStatus created this code and has
            // not been refreshed since.
            return GetTaskStatusFromCode(DefaultOpenTaskStatusCode);
        }

        public static TaskStatus GetDefaultClosedTaskStatus()
        {
            return GetTaskStatusFromCode(DefaultClosedTaskStatusCode);
        }
        #endregion

    }
}
