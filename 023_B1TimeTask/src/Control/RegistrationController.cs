/*
 * Reads, creates, updates and deletes time registrations and answers counting and browsing queries
 * about them. Reads go through GetFromDatabase, which selects from the @BOY_38_TIMEREG_EX user
 * table with caller-supplied WHERE or JOIN text and turns each row into a Registration, resolving
 * its task and employee through TaskController and EmployeeController. Writes, deletes and billing
 * updates go through the BOY_38_TIME_REG user object of the DI API instead. The browsing methods
 * limit rows to one employee, widened to tasks owned by the current employee when the
 * configuration flag OwnerCanSeeAllRegistrationsForTask is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO;
using SBO.DI;
using SBO.DataAccess;
using SBO.Enviroment;

namespace B1TimeTask.Control
{
    public static class RegistrationController
    {

        /// <summary>
        /// Builds complete Registration objects, so each row also resolves its task and employee.
        /// </summary>
        private static IEnumerable<Registration> GetEntriesForTask(int taskDocEntry)
        {
            return GetFromDatabase(string.Format("WHERE T0.U_{0} = {1}", "BOY_TASKFK", taskDocEntry)).Values;
        }

        public static int GetNumberOfInvoicedRegistrationsForTask(int taskDocEntry)
        {
            var sb = new StringBuilder();
            // Counts the task's rows whose U_BOY_INV flag is 'N'; the task key goes in as a SQL
            // parameter rather than as text.
            sb.AppendFormat("SELECT COUNT(*) FROM [@{0}] T0 WHERE U_{1} = 'N' AND U_{2} = @TaskDocEntry",
                            "BOY_38_TIMEREG_EX", "BOY_INV", "BOY_TASKFK");
            var dbCommand = new DataLayerCommand(sb.ToString());
            dbCommand.AddParameter("TaskDocEntry", taskDocEntry);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(dbCommand, QueryParsingOptions.UseColumnNamesAsDictionaryKeys);
        }

        /// <summary>
        /// Returns registrations keyed by DocEntry, and Dictionary.Add throws if the same DocEntry
        /// is read twice. The condition text is placed right after the FROM clause, so it may also
        /// begin with a JOIN, as GetEntriesForBilling does.
        /// </summary>
        private static Dictionary<int, Registration> GetFromDatabase(string whereCondition)
        {
            var registrations = new Dictionary<int, Registration>();

            var sb = new StringBuilder();
            sb.Append("SELECT T0.DocEntry ");
            sb.AppendFormat(", T0.U_{0}", "BOY_HOURS");
            sb.AppendFormat(", T0.U_{0}", "BOY_INV_HOURS");
            sb.AppendFormat(", T0.U_{0}", "BOY_TRANS");
            sb.AppendFormat(", T0.U_{0}", "BOY_BTRANS");
            sb.AppendFormat(", T0.U_{0}", "BOY_TRANSTIME");
            sb.AppendFormat(", T0.U_{0}", "BOY_BTRANSTIME");
            sb.AppendFormat(", T0.U_{0}", "BOY_EMPFK");
            sb.AppendFormat(", T0.U_{0}", "BOY_TASKFK");
            sb.AppendFormat(", T0.U_{0}", "BOY_DT");
            sb.AppendFormat(", T0.U_{0}", "BOY_EXTCOM_EX");
            sb.AppendFormat(", T0.U_{0}", "BOY_INTCOM_EX");
            sb.AppendFormat(", T0.U_{0}", "BOY_INV");
            sb.AppendFormat(", T0.U_{0}", "BOY_APP_EMP");
            sb.AppendFormat(" FROM [@{0}] T0 ", "BOY_38_TIMEREG_EX");

            // A null or empty condition reads the whole table.
            if (!String.IsNullOrEmpty(whereCondition))
            {
                sb.AppendFormat(" {0}", whereCondition);
            }

            var dbReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);
            try
            {
                foreach (var row in dbReader.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    // Each row looks up its task and employee; GetEmployeeById throws for an
                    // unknown employee id, which stops the whole read.
                    var task = TaskController.GetTaskByDocEntry(row.GetValueAsInteger("U_BOY_TASKFK"));
                    var employee =
                        EmployeeController.GetEmployeeById(
                            row.GetValueAsInteger("U_BOY_EMPFK"));

                    var hours = row.GetValueAsDouble("U_BOY_HOURS");
                    var billableHours = row.GetValueAsDouble("U_BOY_INV_HOURS");
                    var transportation = row.GetValueAsDouble("U_BOY_TRANS");
                    var billableTransportation = row.GetValueAsDouble("U_BOY_BTRANS");
                    var transportationTime = row.GetValueAsDouble("U_BOY_TRANSTIME");
                    var billableTransportationTime = row.GetValueAsDouble("U_BOY_BTRANSTIME");
                    var internalRemark = row.GetValueAsString("U_BOY_INTCOM_EX");
                    var externalRemark = row.GetValueAsString("U_BOY_EXTCOM_EX");
                    var date = row.GetValueAsDateTime("U_BOY_DT");
                    var isBilled = row.GetValueAsBoolean("U_BOY_INV");
                    var approved = row.GetValueAsBoolean("U_BOY_APP_EMP");
                    var registration = new Registration(docEntry, task, employee, hours, billableHours, transportation,
                                        billableTransportation, transportationTime, billableTransportationTime,
                                        internalRemark, externalRemark, date, isBilled, approved);

                    registrations.Add(docEntry, registration);
                }
            }
            finally
            {
                dbReader.Close();
            }

            return registrations;
        }

        public static Registration GetEntry(int registrationDocEntry)
        {
            // At most one row matches a DocEntry; an empty result throws a general Exception
            // naming the requested key.
            var entry = GetFromDatabase(string.Format("WHERE T0.DocEntry = {0}", registrationDocEntry)).Values.FirstOrDefault();

            if (entry == null)
            {
                throw new Exception(String.Format("Registration with docEntry {0} was not found", registrationDocEntry));
            }

            return entry;
        }

        public static List<Registration> GetEntriesForBilling(DateTime startDate, DateTime endDate, int? employeeId, string cardCode)
        {
            var sb = new StringBuilder();
            // The join to the task table comes first so the card code filter can use the task's
            // U_BOY_BP_C column; GetFromDatabase appends this text after its FROM clause.
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");
            // BETWEEN includes both boundary dates.
            sb.AppendFormat(" WHERE T0.U_{0} BETWEEN '{1}' AND '{2}' ",
                            "BOY_DT", startDate.PrepareAsSqlValue(), endDate.PrepareAsSqlValue());
            // Only unbilled ('N') and approved ('Y') registrations are offered for billing.
            sb.AppendFormat(" AND T0.U_{0}='N' ", "BOY_INV");
            sb.AppendFormat(" AND T0.U_{0}='Y' ", "BOY_APP_EMP");
            // A null employeeId or an empty cardCode leaves that filter out, so all employees or
            // all business partners are included.
            if (employeeId.HasValue)
            {
                sb.AppendFormat(" AND T0.U_{0} = {1} ", "BOY_EMPFK", employeeId.Value);
            }
            if (!String.IsNullOrEmpty(cardCode))
            {
                sb.AppendFormat(" AND T1.U_{0} = N'{1}'", "BOY_BP_C", cardCode.PrepareAsSqlValue());
            }

            return GetFromDatabase(String.Format(sb.ToString())).Values.ToList();
        }


        public static void DeleteEntry(int registrationDocEntry)
        {
            // Removal goes through the DI user object, loaded by its key.
            var registration = new B1UserObjectDocument("BOY_38_TIME_REG");
            registration.GetByKey(registrationDocEntry);

            // Only unbilled registrations are removed; one marked 'Y' or 'X' is left as it is,
            // with no error raised.
            if (registration["U_BOY_INV"].ValueAsString == "N")
            {
                registration.Remove();
            }
        }

        public static IEnumerable<Registration> GetEntriesForPeriodAsEmployee(DateTime startDate, DateTime endDate, Employee employee)
        {
            // Filters by the inclusive date range and the employee's Id.
            return GetFromDatabase(
                    String.Format("WHERE T0.U_{0} BETWEEN '{1}' AND '{2}' AND T0.U_{3}={4}",
                        "BOY_DT",
                        startDate.PrepareAsSqlValue(),
                        endDate.PrepareAsSqlValue(),
                        "BOY_EMPFK",
                        employee.Id)).Values;
        }

        public static bool TaskHasTimeRegistrations(int taskDocEntry)
        {
            // Any() only checks for a first element, but every matching row for the task has
            // already been read and built into a Registration.
            return GetEntriesForTask(taskDocEntry).Any();
        }

        /// <summary>
        /// Lowest DocEntry visible under the same employee or owner filter as the browsing methods;
        /// GetNextDataRecord uses it to wrap around.
        /// </summary>
        public static int GetFirstDocEntryForEmployee(int employeeId)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT MIN(T0.DocEntry)");
            sb.AppendFormat(" FROM [@{0}] T0", "BOY_38_TIMEREG_EX");
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");

            // '1=2' is never true, so without the configuration flag the OR adds nothing and only
            // the employee's own rows match.
            var ownerCondition = "1=2";
            var configuration = ConfigurationController.GetConfiguration();
            if (configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                // Reading CurrentEmployee throws when the logged-in user is not linked to an
                // employee, which can only happen here when the flag is set.
                ownerCondition = string.Format(" T1.U_{0} = {1} ", "BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            sb.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", "BOY_EMPFK", employeeId, ownerCondition);
            
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);
        }

        /// <summary>
        /// Same filter as GetFirstDocEntryForEmployee but with MAX; GetPreviousDataRecord uses it
        /// to wrap from the first record to the last.
        /// </summary>
        public static int GetLastDocEntryForEmployee(int employeeId)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT MAX(T0.DocEntry)");
            sb.AppendFormat(" FROM [@{0}] T0", "BOY_38_TIMEREG_EX");
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");

            var ownerCondition = "1=2";
            var configuration = ConfigurationController.GetConfiguration();
            if (configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                ownerCondition = string.Format(" T1.U_{0} = {1} ", "BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            sb.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", "BOY_EMPFK", employeeId, ownerCondition);
            
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);
        }

        /// <summary>
        /// Nothing is written when validation fails; the returned result then carries the
        /// validation messages.
        /// </summary>
        public static ValidationResult AddTimeRegistration(Registration entry)
        {
            var validationResult = ValidateEntry(entry);

            if (validationResult.Success)
            {
                var registration = new B1UserObjectDocument("BOY_38_TIME_REG");
                registration["U_BOY_DT"].ValueAsDateTime = entry.Date;
                registration["U_BOY_EMPFK"].ValueAsInteger = entry.Employee.Id;
                registration["U_BOY_EXTCOM_EX"].ValueAsString = entry.ExternalRemarks;
                registration["U_BOY_HOURS"].ValueAsDouble = entry.Hours;
                registration["U_BOY_INTCOM_EX"].ValueAsString = entry.InternalRemark;
                registration["U_BOY_INV_HOURS"].ValueAsDouble = entry.BillableHours;
                registration["U_BOY_TRANS"].ValueAsDouble = entry.Tranportation;
                registration["U_BOY_BTRANS"].ValueAsDouble = entry.BillableTransportation;
                registration["U_BOY_TRANSTIME"].ValueAsDouble = entry.TransportationTime;
                registration["U_BOY_BTRANSTIME"].ValueAsDouble = entry.BillableTransportationTime;
                // Boolean flags are stored as 'Y' or 'N' text, the same values the billing and
                // delete code tests.
                registration["U_BOY_APP_EMP"].ValueAsString = entry.IsApproved ? "Y" : "N";
                registration["U_BOY_INV"].ValueAsString = entry.Billed ? "Y" : "N";
                // The task key is written as text into the foreign key field.
                registration["U_BOY_TASKFK"].ValueAsString = entry.Task.DocEntry.ToString();

                // An Add result of 0 is treated as failure and the DI last error is added to the
                // result, so callers must check Success to know whether the row was saved.
                if (registration.Add() == 0)
                {
                    validationResult.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                }

                GC.Collect();
            }

            return validationResult; 
        }

        /// <summary>
        /// Runs every check instead of stopping at the first, so an entry with zero hours and no
        /// task gives two messages. Hours are rejected only when exactly 0.
        /// </summary>
        private static ValidationResult ValidateEntry(Registration entry)
        {
            var validationResult = new ValidationResult();

            if (entry.Hours == 0)
            {
                validationResult.AddErrorMessage(Translation.Hours, Translation.HoursMustBeGreaterThanZero);
            }

            if (entry.Task.DocEntry == 0)
            {
                validationResult.AddErrorMessage(Translation.TaskId, Translation.NoTaskHasBeenSelected);
            }

            return validationResult;
        }
        
        public static int GetNextDataRecord(int currentDocEntry, int employeeId)
        {
            var sb = new StringBuilder();
            // Ascending order makes TOP 1 return the closest higher DocEntry.
            sb.AppendFormat("SELECT TOP 1 T0.DocEntry FROM [@{0}] T0", "BOY_38_TIMEREG_EX");
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");

            var ownerCondition = "1=2";
            var configuration = ConfigurationController.GetConfiguration();
            if (configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                ownerCondition = string.Format(" T1.U_{0} = {1} ", "BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            sb.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", "BOY_EMPFK", employeeId, ownerCondition);
            // Only rows after the current one qualify.
            sb.AppendFormat(" AND T0.DocEntry > {0} ", currentDocEntry);
            sb.Append(" ORDER BY T0.DocEntry ASC");

            var docEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);

            // A result of 0 is taken as no later record, and browsing wraps to the first one; with
            // DocEntries 5, 9 and 12, next after 12 finds nothing and returns 5.
            if (docEntry == 0)
            {
                docEntry = GetFirstDocEntryForEmployee(employeeId);
            }

            return docEntry;
        }

        public static int GetPreviousDataRecord(int currentDocEntry, int employeeId)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT TOP 1 T0.DocEntry FROM [@{0}] T0", "BOY_38_TIMEREG_EX");
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");

            var ownerCondition = "1=2";
            var configuration = ConfigurationController.GetConfiguration();
            if (configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                ownerCondition = string.Format(" T1.U_{0} = {1} ", "BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            sb.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", "BOY_EMPFK", employeeId, ownerCondition);
            sb.AppendFormat(" AND T0.DocEntry < {0} ", currentDocEntry);
            sb.Append(" ORDER BY T0.DocEntry DESC");

            var docEntry = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);

            // With DocEntries 5, 9 and 12, previous from 5 finds nothing and wraps through
            // GetLastDocEntryForEmployee to 12.
            if (docEntry == 0)
            {
                docEntry = GetLastDocEntryForEmployee(employeeId);
            }

            return docEntry;
        }

        public static List<string> SearchForTimeRegistrations(string searchTerm, int employeeId)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT T0.DocEntry ");
            sb.AppendFormat(" FROM [@{0}] T0 ", "BOY_38_TIMEREG_EX");
            sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK", "BOY_TASKFK");

            var ownerCondition = "1=2";
            var configuration = ConfigurationController.GetConfiguration();
            if (configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                ownerCondition = string.Format(" T1.U_{0} = {1} ", "BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            sb.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", "BOY_EMPFK", employeeId, ownerCondition);
            // A null search term is treated as an empty string before it is prepared as a SQL
            // value and compared with LIKE.
            sb.AppendFormat(" AND T0.DocEntry LIKE '{0}'", (searchTerm ?? string.Empty).PrepareAsSqlValue());

            var dbReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());

            var result = new List<string>();
            try
            {
                // Returns the matching DocEntries as text, in the order the database returns them.
                result.AddRange(dbReader.Rows.Select(row => row.GetValueAsString("DocEntry")));
            }
            finally
            {
                dbReader.Close();
            }

            return result;
        }

        /// <summary>
        /// Prefixes a reason with its field name through the ErrorWithField translation format.
        /// </summary>
        private static void AddErrorMessage(this ValidationResult validationResult, string field, string reason)
        {
            validationResult.AddErrorMessageFormat(Translation.ErrorWithField, field, reason);
        }


        public static void UpdateWithTargetAndMarkAsBilled(int registrationDocEntry, 
                                                            BillingObjectLineAction billingObjectLineAction, 
                                                            string targetObjectType, int targetDocEntry)
        {
            var registration = new B1UserObjectDocument("BOY_38_TIME_REG");
            registration.GetByKey(registrationDocEntry);

            // Include marks the registration billed and records the target document's entry and
            // object type; RemovePermanently sets 'X', so it no longer matches the unbilled
            // filters; any other action changes no field but still calls Update.
            if (billingObjectLineAction == BillingObjectLineAction.Include)
            {
                registration["U_BOY_INV"].ValueAsString = "Y";
                registration["U_BOY_DE"].ValueAsInteger = targetDocEntry;
                registration["U_BOY_DOTY"].ValueAsString = targetObjectType;
            }
            else if (billingObjectLineAction == BillingObjectLineAction.RemovePermanently)
            {
                registration["U_BOY_INV"].ValueAsString = "X";
            }

            try
            {
                registration.Update();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw new System.ApplicationException(String.Format(LRF.Translation.ErrorWhenUpdatingTimeRegistration, registrationDocEntry, String.Format("{0}. {1}", SBO.DI.GetLastError.ErrorNumberAndDescription, ex.Message)));
            }
        }


        /// <summary>
        /// Joins the DocEntries with commas and no leading or trailing comma, so 3, 7 and 9 give
        /// "3,7,9"; an empty input gives an empty string.
        /// </summary>
        public static string GetTimeRegistrationIdsAsCommaseparatedList(IEnumerable<Registration> registrations)
        {
            var firstId = true;
            var list = new StringBuilder();

            foreach (var reg in registrations)
            {
                if (firstId)
                {
                    list.Append(reg.DocEntry);
                    firstId = false;
                }
                else
                {
                    list.AppendFormat(",{0}", reg.DocEntry);
                }
            }

            return list.ToString();
        }

        public static bool HasEmployeeRegistrations(int employeeId)
        {
            // Counts every registration of the employee whatever its billing state; any count
            // above zero returns true.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(String.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = {2}", 
                                            "BOY_38_TIMEREG_EX", "BOY_EMPFK", employeeId), 
                                        QueryParsingOptions.UseColumnNamesAsDictionaryKeys) > 0;
        }
    }
}
