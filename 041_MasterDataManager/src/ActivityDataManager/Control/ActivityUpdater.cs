/*
 * Applies one fixed set of activity changes to every activity key given. Each activity is loaded
 * through the company's activities business service, has its header, general, advanced-property
 * and user-field values written, and is saved back. Each key yields one result entry, success or
 * failure, plus a progress event. With transactions enabled, the batch is committed only if no key
 * failed; otherwise everything is rolled back and the successful entries are annotated to say so.
 * UpdateAsync is the entry point and runs the loop on a background task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.ActivityDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Logging;

namespace MasterDataManager.ActivityDataManager.Control
{
    public sealed class ActivityUpdater : DatabaseOperationBase<int>
    {
        /// <summary>
        /// These change sets are shared by every key, so the same values are written to each
        /// activity in PrimaryKeys.
        /// </summary>
        private readonly ActivityHeader _header;
        private readonly ActivityGeneral _general;
        private readonly List<AdvancedProperty> _advancedProperties;
        private readonly List<SBO.Businesslogic.UdfHelper.Udf> _udfs;

        public ActivityUpdater(List<int> primaryKeys, ActivityHeader activityHeader, ActivityGeneral activityGeneral,
                                 List<AdvancedProperty> advancedProperties, List<SBO.Businesslogic.UdfHelper.Udf> udfs,
                                 bool useTransactions)
            : base(primaryKeys, useTransactions)
        {
            _header = activityHeader;
            _general = activityGeneral;
            _advancedProperties = advancedProperties;
            _udfs = udfs;
        }

        public Task<ResultEntryCollection> UpdateAsync()
        {
            // Runs Update on a task-pool thread; anything thrown outside the per-key try, such as
            // fetching the service, surfaces through the returned task.
            return Task<ResultEntryCollection>.Factory.StartNew(Update);
        }

        private ResultEntryCollection Update()
        {
            if (UseTransactions)
                Transactions.Start();

            var result = new ResultEntryCollection();
            ActivitiesService service = GetService();
            int progressCounter = 1;

            foreach (int objectKeyShort in PrimaryKeys)
            {
                // Stays empty in the result entry when loading the activity throws before CardCode
                // is read.
                string objectKeyLong = string.Empty;

                try
                {
                    IActivity sapObject = GetSapObject(service, objectKeyShort);
                    objectKeyLong = sapObject.CardCode;

                    // The order is header, general, advanced properties, then user fields, all on
                    // the loaded object before a single UpdateActivity call; a throw in any step
                    // skips saving that key.
                    SetHeader(sapObject);
                    SetGeneral(sapObject);
                    SetterAdvanced.Write(new SettingsAdvanced(_advancedProperties), sapObject, objectKeyShort.ToString(CultureInfo.InvariantCulture));
                    SetterUdf.Write(new ManagerSettingsUdf(_udfs), sapObject, sapObject.UserFields, objectKeyShort.ToString(CultureInfo.InvariantCulture));
                    
                    UpdateSapObject(service, sapObject);

                    result.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, objectKeyShort.ToString(),
                        objectKeyLong, objectKeyShort));
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Could not update activity: " + exception);
                    // Records the failure with the exception message and moves on, so one bad key
                    // does not stop the remaining keys.
                    result.Add(new ResultEntry(false, exception.Message, objectKeyShort.ToString(), objectKeyLong, objectKeyShort));

                    if (UseTransactions)
                        Transactions.Start();
                }

                // Reported after success and failure alike, so with three keys the events carry
                // 1/3, 2/3 and 3/3.
                OnNotifyProgress(new SBO.ProgressEventArgs(progressCounter, PrimaryKeys.Count, SBO.ProgressEventArgsType.UpdateStatusbar, null));
                progressCounter++;
            }

            if (UseTransactions)
            {
                // A single failure rolls back every key. For example, with keys 5, 6 and 7 where 6
                // fails, 5 and 7 are not kept, and their notes get the rollback text appended in
                // parentheses.
                if (result.CountError == 0)
                    Transactions.EndAndCommit();
                else
                {
                    foreach (ResultEntry resultEntry in result.Where(t => t.Success))
                        resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);

                    Transactions.EndAndRollback();
                }
            }

            return result;
        }

        private void SetGeneral(IActivity sapObject)
        {
            // Each change flag, or each -999 sentinel below, means the loaded value is left as it
            // is. Date flags write only the date part; time flags write the whole DateTime.
            if (_general.StartDateChange)
                sapObject.StartDate = _general.StartDateAndTime.Date;

            if (_general.StartTimeChange)
                sapObject.StartTime = _general.StartDateAndTime;

            if (_general.EndDateChange)
                sapObject.EndDuedate = _general.EndDateAndTime.Date;

            if (_general.EndTimeChange)
                sapObject.EndTime = _general.EndDateAndTime;

            // Integer options are cast straight to the SAP enums, so the stored number must match
            // that enum's values.
            if (_general.Priority != -999)
                sapObject.Priority = (BoMsgPriorities)_general.Priority;

            if (_general.MeetingLocation != -999)
                sapObject.Location = _general.MeetingLocation;

            if (_general.Reminder != -999)
                sapObject.Reminder = (BoYesNoEnum)_general.Reminder;

            if (_general.ReminderValueChange)
                sapObject.ReminderPeriod = (double)_general.ReminderValue;

            if (_general.ReminderValueType != -999)
                sapObject.ReminderType = (BoDurations)_general.ReminderValueType;

            if (_general.Inactive != -999)
                sapObject.Inactiveflag = (BoYesNoEnum)_general.Inactive;

            if (_general.Closed != -999)
                sapObject.Closed = (BoYesNoEnum)_general.Closed;
        }

        private void SetHeader(IActivity sapObject)
        {
            // "X" means the activity kind is unchanged; any other value is converted from its
            // database code.
            if (_header.Activity != "X")
            {
                BoActivities converted = DiValueConverter.Activity.ConvertActivityDatabaseValueToBoActivitiesEnum(_header.Activity);
                sapObject.Activity = converted;
            }

            if (_header.Personal != -999)
                sapObject.Personalflag = (BoYesNoEnum)_header.Personal;

            if (_header.Type != -999)
                sapObject.ActivityType = _header.Type;

            if (_header.Subject != -999)
                sapObject.Subject = _header.Subject;

            if (_header.AssignToSelection != -999)
            {
                // AssignTo picks the target: "U" writes HandledBy and "E" writes
                // HandledByEmployee, while any other code leaves both untouched.
                switch (_header.AssignTo)
                {
                    default:
                        return;
                    case "U":                        
                        sapObject.HandledBy = _header.AssignToSelection;
                        break;
                    case "E":
                        sapObject.HandledByEmployee = _header.AssignToSelection;
                        break;
                }

            }
        }



        private void UpdateSapObject(ActivitiesService service, IActivity sapObject)
        {
            // The cast is needed because UpdateActivity takes the concrete Activity type, while
            // the setters work on IActivity.
            service.UpdateActivity((Activity)sapObject);
        }

        private IActivity GetSapObject(ActivitiesService activityService, int primaryKey)
        {
            var activityParameter =
                (ActivityParams)
                activityService.GetDataInterface(ActivitiesServiceDataInterfaces.asdiActivityParams);

            // The integer key is used directly as the activity code to look up.
            activityParameter.ActivityCode = primaryKey;

            return activityService.GetActivity(activityParameter);
        }

        private static ActivitiesService GetService()
        {
            // Called once per Update run; the same service instance serves every key.
            return (ActivitiesService)(Connection.SboCompany).GetCompanyService()
                                            .GetBusinessService(ServiceTypes.ActivitiesService);
        }
    }
}
