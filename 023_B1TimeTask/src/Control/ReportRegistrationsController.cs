/*
 * Produces the SQL text for two registration report grids, plus month and year choices for their
 * filters. Both queries select the same registration columns under translated headings, joining
 * time registrations to employees, tasks and business partners. The personal query is limited to
 * the current employee; the management query adds the employee's full name and has no employee
 * limit. Callers pass extra conditions as raw SQL fragments, each appended after the WHERE clause
 * exactly as given, so each must begin with a space and AND.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;
using Elderix.Utilities;

namespace B1TimeTask.Control
{
    public static class ReportRegistrationsController
    {
        /// <summary>
        /// EmployeeController.CurrentEmployee must be set, since its Id is written into the query
        /// as a quoted literal.
        /// </summary>
        public static string GetMyRegistrationsSql(List<string> andConditions)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat(" SELECT");
            // Each alias is a translated label passed through PrepareAsSqlValue and then placed
            // between quotes.
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_DT", SboTranslation.Date.PrepareAsSqlValue());
            sql.AppendFormat(" T0.DocEntry AS '{0}',", Translation.RegistrationNumber.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_TASKFK", Translation.Task.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_NAME", Translation.Task.PrepareAsSqlValue() + " " + SboTranslation.Name.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_C", SboTranslation.BpCode.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_N", SboTranslation.BpName.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_HOURS", Translation.Hours.PrepareAsSqlValue());

            // Billing types 1 and 2 show the invoiced hours and type 3 shows 0; any other value
            // gives NULL because the CASE has no ELSE.
            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN T2.U_{0} = 1 THEN T0.U_{1}", "BOY_BILLT", "BOY_INV_HOURS");
            sql.AppendFormat(" WHEN T2.U_{0} = 2 THEN T0.U_{1}", "BOY_BILLT", "BOY_INV_HOURS");
            sql.AppendFormat(" WHEN T2.U_{0} = 3 THEN '{1}' ", "BOY_BILLT", "0");
            // Only the Hours part of this alias goes through PrepareAsSqlValue;
            // Translation.Billable is inserted as it is.
            sql.AppendFormat(" END AS '{0}',", Translation.Billable + " " + Translation.Hours.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_APP_EMP", Translation.Approved.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_INTCOM_EX", Translation.InternalRemark.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}'", "BOY_EXTCOM_EX", Translation.ExternalRemark.PrepareAsSqlValue());

            sql.AppendFormat(" FROM [@{0}]  T0", "BOY_38_TIMEREG_EX");
            sql.AppendFormat(" INNER JOIN OHEM T1 ON T0.U_{0} = T1.empID", "BOY_EMPFK");
            sql.AppendFormat(" INNER JOIN [@{1}] T2 ON T0.[U_{0}] = T2.DocEntry", "BOY_TASKFK", "BOY_38_TASK");

            // Inner joins drop registrations whose employee, task or business partner row is
            // missing, so a task whose BP code has no OCRD match does not appear.
            sql.AppendFormat(" INNER JOIN OCRD T3 ON T2.U_{0} = T3.CardCode", "BOY_BP_C");

            sql.AppendFormat(" WHERE 1 = 1");
            sql.AppendFormat(" AND T1.empID = '{0}'", EmployeeController.CurrentEmployee.Id);

            // Fragments go through AppendFormat with no arguments, so a brace in a condition makes
            // it throw FormatException.
            foreach (string condition in andConditions)
            {
                sql.AppendFormat(condition);
            }
            return sql.ToString();
        }

        /// <summary>
        /// Same columns as GetMyRegistrationsSql plus a Name built from first and last name; the
        /// employee scope comes only from andConditions.
        /// </summary>
        public static string GetRegistrationsMangamentSql(List<string> andConditions)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat(" SELECT");
            sql.AppendFormat(" T1.firstName + ' ' + T1.lastName AS Name,");
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_DT", SboTranslation.Date.PrepareAsSqlValue());
            sql.AppendFormat(" T0.DocEntry AS '{0}',", Translation.RegistrationNumber.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_TASKFK", Translation.Task.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_NAME", Translation.Task.PrepareAsSqlValue() + " " + SboTranslation.Name.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_C", SboTranslation.BpCode.PrepareAsSqlValue());
            sql.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_N", SboTranslation.BpName.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_HOURS", Translation.Hours.PrepareAsSqlValue());

            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN T2.U_{0} = 1 THEN T0.U_{1}", "BOY_BILLT", "BOY_INV_HOURS");
            sql.AppendFormat(" WHEN T2.U_{0} = 2 THEN T0.U_{1}", "BOY_BILLT", "BOY_INV_HOURS");
            sql.AppendFormat(" WHEN T2.U_{0} = 3 THEN '{1}' ", "BOY_BILLT", "0");
            sql.AppendFormat(" END AS '{0}',", Translation.Billable + " " + Translation.Hours.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_APP_EMP", Translation.Approved.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_INTCOM_EX", Translation.InternalRemark.PrepareAsSqlValue());
            sql.AppendFormat(" T0.U_{0} AS '{1}'", "BOY_EXTCOM_EX", Translation.ExternalRemark.PrepareAsSqlValue());

            sql.AppendFormat(" FROM [@{0}]  T0", "BOY_38_TIMEREG_EX");
            sql.AppendFormat(" INNER JOIN OHEM T1 ON T0.U_{0} = T1.empID", "BOY_EMPFK");
            sql.AppendFormat(" INNER JOIN [@{1}] T2 ON T0.[U_{0}] = T2.DocEntry", "BOY_TASKFK", "BOY_38_TASK");

            sql.AppendFormat(" INNER JOIN OCRD T3 ON T2.U_{0} = T3.CardCode", "BOY_BP_C");

            sql.AppendFormat(" WHERE 1 = 1");

            foreach (string condition in andConditions)
            {
                sql.AppendFormat(condition);
            }
            return sql.ToString();
        }

        /// <summary>
        /// Month numbers as strings map to translated month names; the empty entry lets the filter
        /// be left blank.
        /// </summary>
        public static Dictionary<string,string> GetMonthsAsValidValues()
        {
            return new Dictionary<string, string>
                       {
                           {string.Empty, string.Empty},
                           {"1", Translation.January},
                           {"2", Translation.February},
                           {"3", Translation.March},
                           {"4", Translation.April},
                           {"5", Translation.May},
                           {"6", Translation.June},
                           {"7", Translation.July},
                           {"8", Translation.August},
                           {"9", Translation.September},
                           {"10", Translation.October},
                           {"11", Translation.November},
                           {"12", Translation.December}
                       };
        }
        /// <summary>
        /// After a blank entry, keys run in ascending order from 11 years before the current year
        /// to 10 years after it, 22 years in all.
        /// </summary>
        public static Dictionary<string, string> GetYearsAsValidValues()
        {
            var dict = new Dictionary<string, string>();
            dict.Add(string.Empty, string.Empty);
            for (int i = 11; i > 0; i--)
            {
                string temp = DateTime.Now.AddYears(-i).Year.ToString(CultureInfo.InvariantCulture);
                dict.Add(temp, temp);
            }
            {
                string temp = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
                dict.Add(temp, temp);
            }
            for (int i = 1; i < 11; i++)
            {
                string temp = DateTime.Now.AddYears(i).Year.ToString(CultureInfo.InvariantCulture);
                dict.Add(temp, temp);
            }

            return dict;
        }
    }
}
