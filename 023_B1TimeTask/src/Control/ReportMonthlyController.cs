/*
 * Builds yearly report data per month from time registrations and from manual corrections.
 * GetMonthlyReportForYear sums worked and transport hours per month for each task type, and
 * GetManualCorrectionForYear sums correction hours per month across all tasks. Both build a
 * grouped SQL query, optionally limited to one employee, and merge the result rows into one
 * ReportMonth per month. Each ReportMonth also collects the ids of the employees who contributed.
 */
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
    public class ReportMonthlyController
    {
        /// <summary>
        /// Returns monthly reports per task type based on employee and year.
        /// </summary>
        public static Dictionary<string, List<ReportMonth>> GetMonthlyReportForYear(int employee, int year)
        {
            SqlBuilder sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("MONTH(T0.U_{0}) AS 'Month',", "BOY_DT");
            sql.AppendFormat("T2.Name AS 'Type',");
            // Grouping also by employee returns one row per month, task type and employee; the
            // loop below folds these rows back into one entry per month.
            sql.AppendFormat("T0.U_{0} AS 'Employee',", "BOY_EMPFK");
            sql.AppendFormat("SUM(T0.U_{0}) AS Hours,", "BOY_HOURS");
            sql.AppendFormat("SUM(T0.U_{0}) AS TransportationHours", "BOY_TRANSTIME");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_38_TIMEREG_EX");
            sql.AppendFormat("JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK",
                             "BOY_TASKFK");
            // The LEFT JOIN keeps registrations whose task has no matching task type row.
            sql.AppendFormat("LEFT JOIN [@{0}] T2 ON T1.U_{1} = T2.Code", "BOY_38_TASK_TYPE",
                            "BOY_TASK_TYPE");
            // WHERE 1=1 lets each later condition start with AND whether or not the employee
            // filter is added.
            sql.AppendFormat("WHERE 1=1");
            // -1 means all employees; the condition here and the parameter added below are both
            // skipped, so they must stay in step.
            if (employee != -1)
            {
                sql.AppendFormat("AND T0.U_{0} = @employee", "BOY_EMPFK");
            }
            sql.AppendFormat("AND YEAR(T0.U_{0}) = @year", "BOY_DT");
            sql.AppendFormat("GROUP BY MONTH(T0.U_{0}), T2.Name,", "BOY_DT");
            sql.AppendFormat("T0.U_{0}", "BOY_EMPFK");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            if (employee != -1)
            {
                command.AddParameter("@employee", employee);
            }

            command.AddParameter("@year", year);



            Dictionary<string,List<ReportMonth>> dictionary = new Dictionary<string, List<ReportMonth>>();
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(
                    command))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    
                    // The SQL MONTH value, 1 to 12, is cast straight to Month, so this relies on
                    // the enum using the same numbers.
                    Month month = (Month)row.GetValueAsInteger("Month");
                    string taskType = row.GetValueAsString("Type");
                    double hours = row.GetValueAsDouble("Hours");
                    double transportationHours = row.GetValueAsDouble("TransportationHours");
                    int employeeId = row.GetValueAsInteger("Employee");

                    // The list for a task type is created on its first row.
                    if (!dictionary.ContainsKey(taskType))
                    {
                        dictionary.Add(taskType,new List<ReportMonth>());
                    }

                    List<ReportMonth> reportMonthList = dictionary[taskType];

                    // Example: two employees with 5 and 3 hours in March for one type give two
                    // rows; the first creates the March entry with 5 hours, and the second adds 3
                    // for a total of 8 and appends its employee id.
                    ReportMonth foundItems = reportMonthList.FirstOrDefault(x => x.Month == month);
                    if (foundItems != null)
                    {
                        foundItems.HoursWorked += hours;
                        foundItems.TransportationHoursWorked += transportationHours;
                        foundItems.EmployeeIds.Add(employeeId);
                    }
                    else
                    {
                        ReportMonth reportMonth = new ReportMonth(month, hours, transportationHours);
                        reportMonth.EmployeeIds.Add(employeeId);
                        reportMonthList.Add(reportMonth);
                    }
                }

            }
            return dictionary;
        }
        /// <summary>
        /// Same shape as the monthly report but over BOY_38_MANUALC and without task types, so one
        /// flat list covers all tasks.
        /// </summary>
        public static List<ReportMonth> GetManualCorrectionForYear(int employee, int year)
        {
            SqlBuilder sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("MONTH(T0.U_{0}) AS 'Month',", "BOY_DT");
            sql.AppendFormat("T0.U_{0} AS 'Employee',", "BOY_EMPFK");
            sql.AppendFormat("SUM(T0.U_{0}) AS Hours", "BOY_HOURS");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_38_MANUALC");
            // The inner join keeps only corrections whose task row exists; no task column is
            // selected.
            sql.AppendFormat("JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_TASK",
                             "BOY_TASKFK");
            // -1 for employee drops both the filter and its parameter, as in
            // GetMonthlyReportForYear.
            sql.AppendFormat("WHERE 1=1");
            if (employee != -1)
            {
                sql.AppendFormat("AND T0.U_{0} = @employee", "BOY_EMPFK");
            }
            sql.AppendFormat("AND YEAR(T0.U_{0}) = @year", "BOY_DT");
            sql.AppendFormat("GROUP BY MONTH(T0.U_{0}),", "BOY_DT");
            sql.AppendFormat("T0.U_{0}", "BOY_EMPFK");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            if (employee != -1)
            {
                command.AddParameter("@employee", employee);
            }

            command.AddParameter("@year", year);



            List<ReportMonth> reportMonths = new List<ReportMonth>();
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(
                    command))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    Month month = (Month)row.GetValueAsInteger("Month");
                    double hours = row.GetValueAsDouble("Hours");
                    int employeeId = row.GetValueAsInteger("Employee");

                    ReportMonth foundItems = reportMonths.FirstOrDefault(x => x.Month == month);
                    if (foundItems != null)
                    {
                        foundItems.HoursWorked += hours;
                        foundItems.EmployeeIds.Add(employeeId);
                    }
                    else
                    {
                        // Manual corrections carry no transport time, so transport hours start and
                        // stay at 0.
                        ReportMonth reportMonth = new ReportMonth(month, hours, 0);
                        reportMonth.EmployeeIds.Add(employeeId);
                        reportMonths.Add(reportMonth);
                    }
                }

            }
            return reportMonths;
        }
    }
}
