/*
 * Stores RecurringSchedule settings in the BOY_SBO_SCHEDULE user table, where each row is found by
 * its configuration id in U_BOY_CONF_ID. AddOrUpdate validates the id and looks up the row's Code
 * through GetCodeFromConfigurationId. It then either adds a row with a GUID code or overwrites the
 * row it found, and both paths copy every field through FillUserTable. Remove uses the same
 * lookup, and Get reads a row through the data layer by the same column.
 */
using System;
using SBO.DataAccess;
using Shared.LRF;
using Shared.Model;
using SBO.DI;

namespace Shared.Control
{
    public class RecurringScheduleController
    {
        public RecurringSchedule Get(string guid)
        {
            var datalayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return datalayer.ObjectGenerator<RecurringSchedule>().GetRecordByKey("U_BOY_CONF_ID", guid);
        }

        /// <summary>
        /// Throws when the configuration id is null, empty or longer than 100 characters; 100
        /// characters pass and 101 fail.
        /// </summary>
        public void AddOrUpdate(RecurringSchedule recurringSchedule)
        {
            var configurationId = recurringSchedule.ConfigurationId;
            if (string.IsNullOrEmpty(configurationId))
            {
                throw new ArgumentNullException("recurringSchedule", "configurationId not provided");
            }
            if (configurationId.Length > 100)
            {
                throw new ArgumentOutOfRangeException("recurringSchedule", "configurationId too long (Max 100 chars) ");
            }
            //re-using appropriate methods
            var code = GetCodeFromConfigurationId(configurationId);
            if (string.IsNullOrEmpty(code))
            {
                Add(recurringSchedule);
            }
            else
            {
                Update(recurringSchedule, code);
            }
        }

        /// <summary>
        /// Does nothing when no row holds the id or the row cannot be loaded. Throws with the last
        /// error number and description when removing fails.
        /// </summary>
        public void Remove(string guid)
        {
            var codeFromConfigurationId = GetCodeFromConfigurationId(guid);
            if (!string.IsNullOrEmpty(codeFromConfigurationId))
            {
                var userTable = new B1UserTable("BOY_SBO_SCHEDULE");
                if (userTable.GetByKey(codeFromConfigurationId))
                {
                    var removed = userTable.Remove();
                    if (!removed)
                    {
                        throw new Exception("Could not remove schedule data: " + GetLastError.ErrorNumberAndDescription);
                    }
                }    
            }
        }

        /// <summary>
        /// Returns the Code of a row whose U_BOY_CONF_ID equals the key. The key is passed as a
        /// parameter rather than placed in the SQL text.
        /// </summary>
        private static string GetCodeFromConfigurationId(string key)
        {
            var sql = string.Format("SELECT Code FROM [@{0}] WHERE U_{1} = @Key", "BOY_SBO_SCHEDULE", "BOY_CONF_ID");
            IDataLayerCommand dataLayerCommand = new DataLayerCommand(sql);
            dataLayerCommand.AddParameter("@Key", key);
            var datalayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return datalayer.GetValueAsString(dataLayerCommand);
        }

        /// <summary>
        /// If the row for code cannot be loaded, the method returns without writing and without
        /// raising an error.
        /// </summary>
        private void Update(RecurringSchedule recurringSchedule, string code)
        {          
            var userTable = new B1UserTable("BOY_SBO_SCHEDULE");
            if (userTable.GetByKey(code))
            {
                FillUserTable(recurringSchedule, userTable);
                var updated = userTable.Update();
                if (!updated)
                {
                    throw new Exception("Could not update schedule data: " + GetLastError.ErrorNumberAndDescription);
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// Writes every schedule field into the current row of ut, so Add and Update store the same
        /// set of columns.
        /// </summary>
        private void FillUserTable(RecurringSchedule recurringSchedule, B1UserTable ut)
        {
            ut["U_BOY_COMPONENT"].ValueAsString = recurringSchedule.Component;
            ut["U_BOY_COMP_PATH"].ValueAsString = recurringSchedule.ComponentRelativePath;
            ut["U_BOY_CONF_ID"].ValueAsString = recurringSchedule.ConfigurationId;
            ut["U_BOY_DAYINMONTH"].ValueAsInteger = recurringSchedule.DayInMonth;
            ut["U_BOY_END"].ValueAsString = recurringSchedule.EndDateRaw;
            ut["U_BOY_END_TYPE"].ValueAsInteger = (int)recurringSchedule.EndType;
            ut["U_BOY_E_EMAIL"].ValueAsString = recurringSchedule.ErrorEmail;
            ut["U_BOY_FRIDAY"].ValueAsBool = recurringSchedule.Friday;
            ut["U_BOY_INTERVAL"].ValueAsInteger = recurringSchedule.Interval;
            ut["U_BOY_MONDAY"].ValueAsBool = recurringSchedule.Monday;
            ut["U_BOY_NAME"].ValueAsString = recurringSchedule.Name;
            ut["U_BOY_REC_TYPE"].ValueAsInteger = (int)recurringSchedule.RecuringType;
            ut["U_BOY_SATURDAY"].ValueAsBool = recurringSchedule.Saturday;
            ut["U_BOY_START"].ValueAsString = recurringSchedule.StartDateRaw;
            ut["U_BOY_S_EMAIL"].ValueAsString = recurringSchedule.SuccessEmail;
            ut["U_BOY_SUNDAY"].ValueAsBool = recurringSchedule.Sunday;
            ut["U_BOY_THURSDAY"].ValueAsBool = recurringSchedule.Thursday;
            ut["U_BOY_TUESDAY"].ValueAsBool = recurringSchedule.Tuesday;
            ut["U_BOY_WEDNESDAY"].ValueAsBool = recurringSchedule.Wednesday;
            // The last-update stamp is the local time as a 14-digit string running from year down
            // to seconds. The invariant culture keeps it independent of the user's locale.
            ut["U_BOY_LAST_UPDATE"].ValueAsString = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);  
            ut["U_BOY_KILL_HANG"].ValueAsBool = recurringSchedule.KillIfNotFinished;
            ut["U_BOY_RETRY_KILL"].ValueAsInteger = recurringSchedule.RetryCountBeforeKill;
        }

        private void Add(RecurringSchedule recurringSchedule)
        {
            var ut = new B1UserTable("BOY_SBO_SCHEDULE");
            FillUserTable(recurringSchedule, ut);
            // The new row gets a generated GUID as its Code. A failed add throws with the last
            // error number and description.
            var added = ut.AddWithGuidAsCode(true);
            if (!added)
            {
                throw new Exception("Could not store schedule data: " + GetLastError.ErrorNumberAndDescription);
            }
            GC.Collect();
        }
    }
}
