/*
 * Reads and sets the employee approval flag on time registration records, per document or per
 * employee and day. ApproveTimeRegistration changes one record through the business object.
 * ApproveDay and RevertApproval share SetApproval, which updates every record of the employee on
 * that date with one SQL statement. IsDayApproved counts approved and unapproved records for a
 * single day and turns the counts into a DayStatus. AreDaysApproved calls it once for each day of
 * a range.
 */
namespace B1TimeTask.Control
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using B1TimeTask.Model;

    using Elderix.Utilities;

    using SBO;
    using SBO.QuariFen;
    using SBO.DataAccess;
    using SBO.DI;

    public static class ApprovalController
    {
        /// <summary>
        /// Loads the record by its DocEntry, writes "Y" or "N" to the approval field and saves it
        /// through the user object.
        /// </summary>
        public static void ApproveTimeRegistration(int docEntry, bool status)
        {
            try
            {
                var todayObj = new B1UserObjectDocument("BOY_38_TIME_REG");
                todayObj.GetByKey(docEntry);
                todayObj[TimeRegistrationUserFields.EmployeeApproved.FieldName].ValueAsString = status ? "Y" : "N";
                todayObj.Update();
            }
            finally
            {
                // The forced collection runs even when loading or updating throws.
                GC.Collect();
            }
        }

        public static DayStatus IsDayApproved(int employeeId, DateTime date)
        {
            IDataLayerRecord result;
            // Both branches return one row with two counts. The HANA query binds employee and date
            // as parameters and selects from Dummy. The other branch declares the variables in the
            // SQL text itself and formats the values into it.
            if (Addon.IsHanaConnection)
            {
                var sb = new StringBuilder();
                sb.AppendFormat(" SELECT");
                sb.AppendFormat(" (SELECT COUNT(*) FROM \"@{0}\" WHERE \"U_{1}\" = @employee AND \"U_{2}\" = @date AND \"U_{3}\" = 'Y') AS \"Approved\", ", TimeRegistrationUserFields.TableNameWithoutAtSign, TimeRegistrationUserFields.EmployeeForeignKey.FieldNameWithoutPrefix, TimeRegistrationUserFields.DocumentDate.FieldNameWithoutPrefix, TimeRegistrationUserFields.EmployeeApproved.FieldNameWithoutPrefix);
                sb.AppendFormat(" (SELECT COUNT(*) FROM \"@{0}\" WHERE \"U_{1}\" = @employee AND \"U_{2}\" = @date AND \"U_{3}\" = 'N') AS \"NotApproved\"", TimeRegistrationUserFields.TableNameWithoutAtSign, TimeRegistrationUserFields.EmployeeForeignKey.FieldNameWithoutPrefix, TimeRegistrationUserFields.DocumentDate.FieldNameWithoutPrefix, TimeRegistrationUserFields.EmployeeApproved.FieldNameWithoutPrefix);
                sb.Append("FROM Dummy");

                var command = new DataLayerCommand(sb.ToString());
                command.AddParameter("@employee", employeeId);
                command.AddParameter("@date", date, DateTimeParameterOptions.DateOnly);

                result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command, QueryParsingOptions.DisableAll);
            }
            else
            {
                var sb = new StringBuilder();
                sb.AppendFormat(" DECLARE @employee INT");
                sb.AppendFormat(" SET @employee = {0}", employeeId);
                sb.AppendFormat(" DECLARE @date DATETIME");
                sb.AppendFormat(" SET @date = '{0}'", date.PrepareAsSqlValue());
                sb.AppendFormat(" SELECT");
                sb.AppendFormat(" (SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @employee AND U_{2} = @date AND U_{3} = 'Y') AS Approved, ", TimeRegistrationUserFields.TableNameWithoutAtSign, TimeRegistrationUserFields.EmployeeForeignKey.FieldNameWithoutPrefix, TimeRegistrationUserFields.DocumentDate.FieldNameWithoutPrefix, TimeRegistrationUserFields.EmployeeApproved.FieldNameWithoutPrefix);
                sb.AppendFormat(" (SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @employee AND U_{2} = @date AND U_{3} = 'N') AS NotApproved", TimeRegistrationUserFields.TableNameWithoutAtSign, TimeRegistrationUserFields.EmployeeForeignKey.FieldNameWithoutPrefix, TimeRegistrationUserFields.DocumentDate.FieldNameWithoutPrefix, TimeRegistrationUserFields.EmployeeApproved.FieldNameWithoutPrefix);

                result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(sb.ToString());
            }

            try
            {
                if (result.HasRow)
                {
                    // Counts the employee's registrations on the given date that are approved and not approved
                    var approvedCount = result.GetValueAsInteger("Approved");
                    var notApprovedCount = result.GetValueAsInteger("NotApproved");

                    // Worked cases: 3 approved and 0 not approved gives (approved, not
                    // unapproved). 2 and 1 gives neither flag. 0 and 0 gives only the second flag,
                    // meaning the day has no registrations. Records whose flag is neither 'Y' nor
                    // 'N' fall into neither count.
                    var isDayApproved = notApprovedCount == 0 && approvedCount + notApprovedCount != 0;
                    var isDayUnapproved = approvedCount + notApprovedCount == 0;

                    return new DayStatus(isDayApproved, isDayUnapproved);
                }
                else
                {
                    // The finally block still closes the record when this exception is thrown.
                    throw new Exception("Could not determine if day is approved");
                }
            }
            finally
            {
                result.Close();
            }
        }

        /// <summary>
        /// Approves all of the employee's registrations on that date at once, not a single
        /// document.
        /// </summary>
        public static void ApproveDay(int employeeId, DateTime date, double difference)
        {
            SetApproval(employeeId, date, true);
        }

        public static void RevertApproval(int employeeId, DateTime date)
        {
            SetApproval(employeeId, date, false);
        }

        /// <summary>
        /// The employee id and date are written straight into the SQL text. The statement affects
        /// every matching row, so one call flips a whole day.
        /// </summary>
        private static void SetApproval(int employeeId, DateTime date, bool approve)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" UPDATE ");
            sb.AppendFormat(" [@{0}] ", TimeRegistrationUserFields.TableNameWithoutAtSign);
            sb.AppendFormat(" SET U_{0} = '{1}' ", TimeRegistrationUserFields.EmployeeApproved.FieldNameWithoutPrefix, approve ? "Y" : "N");
            sb.AppendFormat(" WHERE U_{0} = {1} ", TimeRegistrationUserFields.EmployeeForeignKey.FieldNameWithoutPrefix, employeeId);
            sb.AppendFormat(" AND U_{0} = '{1}' ", TimeRegistrationUserFields.DocumentDate.FieldNameWithoutPrefix, date.PrepareAsSqlValue());

            DataLayer.ExecuteCommand(sb.ToString());

            GC.Collect();
        }

        /// <summary>
        /// The range is inclusive by date part and runs one query per day. Monday to Wednesday
        /// yields three entries in date order, and a start after the end yields an empty array.
        /// </summary>
        public static DayStatus[] AreDaysApproved(int employeeId, DateTime from, DateTime to)
        {
            var daysApproved = new List<DayStatus>();

            while (from.Date <= to.Date)
            {
                daysApproved.Add(IsDayApproved(employeeId, from));
                from = from.AddDays(1);
            }

            return daysApproved.ToArray();
        }
    }
}
