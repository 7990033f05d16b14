/*
 * Loads every employee from the OHEM table once, together with weekday standard work-time values
 * from a joined user table, and answers all lookups from that in-memory list. GetEmployees fills
 * the list on first use and every other lookup goes through it, so no new query runs until
 * RefreshCache clears it. The employee linked to the logged-in SAP user is found by matching the
 * user's internal key and is kept in a second static field. RefreshCache resets both fields, so
 * the next call reloads from the database and searches again.
 */
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using B1TimeTask.Model;
using SBO;
using SBO.DataAccess;
using SBO.Enviroment;

namespace B1TimeTask.Control
{
    public static class EmployeeController
    {
        /// <summary>
        /// Employee matched to the logged-in user; null until the first successful lookup or after
        /// RefreshCache.
        /// </summary>
        private static Employee _currentEmployee;

        /// <summary>
        /// Null means not loaded yet; the list is shared by all callers, so changes in the database
        /// are not seen until RefreshCache runs.
        /// </summary>
        private static IEnumerable<Employee> _cachedEmployees;

        public static IEnumerable<Employee> GetEmployees()
        {
            // Only null triggers a load; an empty result is kept as an empty list and is not
            // queried again.
            if (_cachedEmployees == null)
            {
                _cachedEmployees = GetFromDatabase();
            }

            return _cachedEmployees;
        }

        public static Employee GetEmployeeById(int employeeId)
        {
            // Searches the cached list; an unknown id throws EmployeeNotFoundException instead of
            // returning null, so callers need no null check.
            var employee = GetEmployees().FirstOrDefault(x => x.Id == employeeId);

            if (employee == null)
            {
                throw new EmployeeNotFoundException(LRF.Translation.UnableToFindEmployeeWithUserId + " " + employeeId);
            }

            return employee;
        }

        public static List<Employee> GetManagedEmployeesForCurrentUser()
        {
            // Keeps employees whose Manager equals the current employee's Id; reading
            // CurrentEmployee throws if the logged-in user has no linked employee.
            return (from x in GetEmployees() where x.Manager == CurrentEmployee.Id select x).ToList();
        }

        private static IEnumerable<Employee> GetFromDatabase()
        {
            var employees = new List<Employee>();
            var sb = new System.Text.StringBuilder();

            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.empID, ");
            sb.AppendFormat("T0.firstName, ");
            sb.AppendFormat("T0.middleName, ");
            sb.AppendFormat("T0.lastName, ");
            sb.AppendFormat("T0.manager, ");
            sb.AppendFormat("T0.userId, ");

            // The order of these columns does not matter because each row is read back by column
            // name.
            sb.AppendFormat("T1.U_{0}, ", "BOY_DESCR");
            sb.AppendFormat("T1.U_{0}, ", "BOY_NAME");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_FRI");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_HOL");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_MON");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_SAT");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_SUN");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_THU");
            sb.AppendFormat("T1.U_{0}, ", "BOY_ST_TUE");
            sb.AppendFormat("T1.U_{0} ", "BOY_ST_WED");
            
            sb.AppendFormat(" FROM OHEM T0");
            // The left join keeps employees that have no linked work-time record, whose T1 columns
            // then come back as NULL.
            sb.AppendFormat(" LEFT JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_WWT", "BOY_38_WWT");

            var dbReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), QueryParsingOptions.UseColumnNamesAsDictionaryKeys);
            try
            {
                foreach (var row in dbReader.Rows)
                {
                    var standardWorkTimeConfiguration = new StandardWorkTimeConfiguration
                            {
                                Description = row.GetValueAsString("U_BOY_DESCR"),
                                Name = row.GetValueAsString("U_BOY_NAME"),
                                Monday = row.GetValueAsDouble("U_BOY_ST_MON"),
                                Tuesday = row.GetValueAsDouble("U_BOY_ST_TUE"),
                                Wednesday = row.GetValueAsDouble("U_BOY_ST_WED"),
                                Thursday = row.GetValueAsDouble("U_BOY_ST_THU"),
                                Friday = row.GetValueAsDouble("U_BOY_ST_FRI"),
                                Saturday = row.GetValueAsDouble("U_BOY_ST_SAT"),
                                Sunday = row.GetValueAsDouble("U_BOY_ST_SUN"),
                                Holiday = row.GetValueAsDouble("U_BOY_ST_HOL")
                            };

                    employees.Add(new Employee(row.GetValueAsInteger("empID"),
                                                                       row.GetValueAsString("firstName"),
                                                                       row.GetValueAsString("middleName"),
                                                                       row.GetValueAsString("lastName"),
                                                                       row.GetValueAsInteger("manager"),
                                                                       row.GetValueAsInteger("userId"),
                                                                       standardWorkTimeConfiguration));
                }
            }
            finally
            {
                // Closing in finally releases the reader even when mapping a row throws.
                dbReader.Close();
            }

            return employees;
        }

        public static void RefreshCache()
        {
            // Both fields are cleared together so the current employee is searched again in the
            // reloaded list and not kept from the old one.
            _currentEmployee = null;
            _cachedEmployees = null;
        }

        public static bool IsCurrentUserLinkedToAnEmployee()
        {
            var sapUserInternalKey = UserInformation.CurrentUser.InternalKey;

            // Same lookup as CurrentEmployee, but a missing link gives false instead of an
            // exception; a found employee is stored for later calls.
            return (_currentEmployee ?? (_currentEmployee = (from x in GetEmployees() where x.SapUserInternalKey == sapUserInternalKey select x).FirstOrDefault())) != null;
        }

        public static Employee CurrentEmployee
        {
            get
            {
                var sapUserInternalKey = UserInformation.CurrentUser.InternalKey;
                // The key is read on every call, but once _currentEmployee is set it is returned
                // without comparing it to that key, until RefreshCache.
                var employee = _currentEmployee ?? (_currentEmployee = (from x in GetEmployees() where x.SapUserInternalKey == sapUserInternalKey select x).FirstOrDefault());

                // When no employee carries the user's internal key, the message names the
                // username.
                if (employee == null)
                {
                    throw new EmployeeNotFoundException(LRF.Translation.UnableToFindEmployeeWithUsername + " " + UserInformation.CurrentUser.Username);
                }

                return employee;
            }
        }
    }
}
