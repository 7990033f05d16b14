/*
 * Builds the SQL SELECT text for three task report grids and returns it without running it. Each
 * method writes the employee id into the text: the first two read it from the current employee,
 * and the third takes it as a parameter. Each then lists task, business partner, status,
 * allocation and hours columns, joins the task table to its type, partner, allocation and status
 * tables, and appends the caller's AND fragments after WHERE 1 = 1. Cost dimensions 2 to 5 come
 * either from the task or as blanks, depending on cost accounting settings. The methods share no
 * state, and only the third substitutes a placeholder after the text is complete.
 */
namespace B1TimeTask.Control {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using B1TimeTask.Constant;
    using B1TimeTask.LRF;

    using Elderix.Utilities;

    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;

    /// <summary>
    /// Controller for the report "Tasks".
    /// </summary>
    public static class ReportTasksController {
        /// <summary>
        /// Gets the SQL to create a grid with task - I own.
        /// </summary>
        /// <param name="andConditions">The and conditions.</param>
        /// <returns>The SQL.</returns>
        public static string GetMyOwnedTaskSql(List<string> andConditions) {
            // The current employee's id is read once and written into the SQL as a literal number
            // in the sum subquery, the hours-remaining CASE and the owner filter, so the text is
            // bound to whoever is signed in when it is built.
            int selectedEmloyeeId = EmployeeController.CurrentEmployee.Id;

            // Every fragment starts with a space and most end with a comma, because the pieces are
            // joined with no separator; the last select item before FROM must leave its comma out.
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.[DocEntry] AS '{0}', ", DBColumns.Task.DocEntryAlias);
            sb.AppendFormat(" T2.[CardCode] AS '{0}',", DBColumns.Task.BpCodeAlias);
            sb.AppendFormat(" T2.[CardName] AS '{0}',", DBColumns.Task.BpNameAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.Description, DBColumns.Task.DescriptionAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.FromDate, DBColumns.Task.FromDateAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.ToDate, DBColumns.Task.ToDateAlias);
            sb.AppendFormat(" T4.Name AS '{0}',", DBColumns.Task.StatusAlias);
            sb.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", DBColumns.Task.AllocEmpHours, DBColumns.Task.EstimatedHoursAlias);

            // Fetch the sum of hours - This employee.
            sb.AppendFormat(" (SELECT ");
            // Sums this employee's registered hours for the task; when the employee has no
            // registrations, the SUM over no rows is NULL, so the column shows NULL rather than 0.
            sb.AppendFormat(" SUM(TS0.U_{0})", DBColumns.TimeRegEx.Hours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND (TS0.U_{0} = {1})) AS '{2}',", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId, "BOY_02r");

            // Hours remaining
            sb.AppendFormat(" CASE ");
            // If this subquery finds no rows it returns NULL, the comparison is unknown, and the
            // ELSE branch yields 0, so a task with no matching registrations shows 0 remaining
            // whatever its allocation.
            sb.AppendFormat(" WHEN(ISNULL(T3.U_{0}, 0) > (SELECT SUM(TS0.U_{0}) ", DBColumns.Task.AllocEmpHours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND (TS0.U_{0} = {1})))", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId);
            // This branch runs only when the allocation is above the hours worked, so the result
            // is positive. For example, 10 allocated and 8 worked gives 2; 8 allocated and 10
            // worked falls to ELSE and shows 0.
            sb.AppendFormat(" THEN (ISNULL(T3.U_{0}, 0) - (SELECT SUM(TS0.U_{0}) ", DBColumns.Task.AllocEmpHours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND (TS0.U_{0} = {1})))", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId);
            // ELSE also covers equal values: 8 allocated with a sum of 8 gives 0.
            sb.AppendFormat(" ELSE '0' END AS '{0}', ", DBColumns.Task.HoursLeftThisEmployeeAlias);
            sb.AppendFormat(" T1.[Name] AS '{0}', ", DBColumns.Task.TaskTypeAlias);
            sb.AppendFormat(" CASE ");
            // The connect-to code maps to a translated billing label: 1 is hourly rate, 2 is fixed
            // price, 3 with connect-to object 2 is not billable, and 3 with object '17' gives the
            // order label; any other combination has no ELSE, so the column is NULL.
            sb.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.HourlyRate);
            sb.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.FixedPrice);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, Translation.NotBillable);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, SboTranslation.Order);
            sb.AppendFormat(" END AS '{0}',", DBColumns.Task.BillingTypeAlias);
            // Cost code 1 always comes from the task; only dimensions 2 to 5 depend on the cost
            // accounting settings.
            sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode, DBColumns.Task.CostCode1Alias);

            // Each of dimensions 2 to 5 appears either as the task column or as an empty string
            // under the same alias, so the result always has the same columns in the same order,
            // whatever the cost accounting setup.
            if(CostAccountingHelper.IsMultiDimensionCostAccountingEnabled()) {
                if(CostAccountingHelper.Dimension2().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode2, DBColumns.Task.CostCode2Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                }

                if(CostAccountingHelper.Dimension3().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode3, DBColumns.Task.CostCode3Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                }

                if(CostAccountingHelper.Dimension4().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode4, DBColumns.Task.CostCode4Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                }

                if(CostAccountingHelper.Dimension5().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode5, DBColumns.Task.CostCode5Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
                }
            } else {
                // With multi-dimension cost accounting off, all four dimension columns are blank
                // and the Active flags of the single dimensions are not checked.
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
            }

            // The owner column is the last select item, so it has no trailing comma before FROM.
            sb.AppendFormat(" T0.U_{0} AS '{1}' ", DBColumns.Task.Owner, DBColumns.Task.OwnerAlias);

            sb.AppendFormat(" FROM [@{0}] T0", DBColumns.Task.TableName);
            // The left join keeps tasks whose type code has no match; their type name is NULL.
            sb.AppendFormat(" LEFT JOIN [@{0}] T1 ON T1.Code = T0.U_{1} ", DBColumns.TaskType.TableName, DBColumns.Task.TaskType);
            // This inner join with the business partner table OCRD, and the one with the status
            // table below, drop any task whose partner code or status code has no matching row.
            sb.AppendFormat(" JOIN OCRD T2 ON T2.CardCode = T0.U_{0} ", DBColumns.Task.BpCode);
            // The allocation table is left joined on DocEntry alone. A task with no allocation
            // still appears, with 0 estimated hours, and a task with several allocation rows
            // appears once per row.
            sb.AppendFormat(" LEFT JOIN [@{0}] T3 ON T3.DocEntry = T0.DocEntry", DBColumns.AllocateEmployee.TableName);
            sb.AppendFormat(" JOIN [@{0}] T4 ON T4.Code = T0.U_{1}", DBColumns.TaskStatus.TableName, DBColumns.Task.Status);
            // WHERE 1 = 1 lets the owner filter and every caller condition start uniformly with
            // AND.
            sb.AppendFormat(" WHERE 1 = 1");
            // Only tasks whose owner field equals the current employee id are returned.
            sb.AppendFormat(" AND (T0.U_{0} = {1})", DBColumns.Task.Owner, selectedEmloyeeId);

            // Each condition is appended verbatim and in order with no separator, so it must carry
            // its own leading space and AND. Because it is passed as a format string, a lone curly
            // brace is read as a placeholder and AppendFormat throws a FormatException unless the
            // brace is doubled.
            foreach(var condition in andConditions) {
                sb.AppendFormat(condition);
            }

            // No query runs here; the result is plain SQL text.
            return sb.ToString();
        }

        /// <summary>
        /// Gets the SQL to create a grid with are attached to the task.
        /// </summary>
        /// <param name="andConditions">The and conditions.</param>
        /// <returns>The SQL.</returns>
        public static string GetMyTaskSql(List<string> andConditions) {
            // The select list, sum subquery, CASE columns and joins match GetMyOwnedTaskSql; the
            // two methods differ only in the employee filter at the end.
            int selectedEmloyeeId = EmployeeController.CurrentEmployee.Id;

            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.[DocEntry] AS '{0}', ", DBColumns.Task.DocEntryAlias);
            sb.AppendFormat(" T2.[CardCode] AS '{0}',", DBColumns.Task.BpCodeAlias);
            sb.AppendFormat(" T2.[CardName] AS '{0}',", DBColumns.Task.BpNameAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.Description, DBColumns.Task.DescriptionAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.FromDate, DBColumns.Task.FromDateAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.ToDate, DBColumns.Task.ToDateAlias);
            sb.AppendFormat(" T4.Name AS '{0}',", DBColumns.Task.StatusAlias);
            sb.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", DBColumns.Task.AllocEmpHours, DBColumns.Task.EstimatedHoursAlias);

            // Fetch the sum of hours - This employee.
            sb.AppendFormat(" (SELECT ");
            sb.AppendFormat(" SUM(TS0.U_{0})", DBColumns.TimeRegEx.Hours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            // As in the owned-task query, this sum is NULL for a task the current employee has no
            // registrations on.
            sb.AppendFormat(" AND (TS0.U_{0} = {1})) AS '{2}',", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId, "BOY_02r");

            // Hours remaining
            sb.AppendFormat(" CASE ");
            sb.AppendFormat(" WHEN(ISNULL(T3.U_{0}, 0) > (SELECT SUM(TS0.U_{0}) ", DBColumns.Task.AllocEmpHours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND (TS0.U_{0} = {1})))", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId);
            sb.AppendFormat(" THEN (ISNULL(T3.U_{0}, 0) - (SELECT SUM(TS0.U_{0}) ", DBColumns.Task.AllocEmpHours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND (TS0.U_{0} = {1})))", DBColumns.TimeRegEx.EmployeeFk, selectedEmloyeeId);
            // A missing registration sum falls through to this ELSE as well, giving 0.
            sb.AppendFormat(" ELSE '0' END AS '{0}', ", DBColumns.Task.HoursLeftThisEmployeeAlias);
            sb.AppendFormat(" T1.[Name] AS '{0}', ", DBColumns.Task.TaskTypeAlias);
            sb.AppendFormat(" CASE ");
            sb.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.HourlyRate);
            sb.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.FixedPrice);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, Translation.NotBillable);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, SboTranslation.Order);
            sb.AppendFormat(" END AS '{0}',", DBColumns.Task.BillingTypeAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode, DBColumns.Task.CostCode1Alias);

            // Dimension columns follow the same rules as in GetMyOwnedTaskSql, so the two grids
            // get identical column sets.
            if(CostAccountingHelper.IsMultiDimensionCostAccountingEnabled()) {
                if(CostAccountingHelper.Dimension2().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode2, DBColumns.Task.CostCode2Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                }

                if(CostAccountingHelper.Dimension3().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode3, DBColumns.Task.CostCode3Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                }

                if(CostAccountingHelper.Dimension4().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode4, DBColumns.Task.CostCode4Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                }

                if(CostAccountingHelper.Dimension5().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode5, DBColumns.Task.CostCode5Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
                }
            } else {
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
            }

            sb.AppendFormat(" T0.U_{0} AS '{1}' ", DBColumns.Task.Owner, DBColumns.Task.OwnerAlias);

            sb.AppendFormat(" FROM [@{0}] T0", DBColumns.Task.TableName);
            sb.AppendFormat(" LEFT JOIN [@{0}] T1 ON T1.Code = T0.U_{1} ", DBColumns.TaskType.TableName, DBColumns.Task.TaskType);
            sb.AppendFormat(" JOIN OCRD T2 ON T2.CardCode = T0.U_{0} ", DBColumns.Task.BpCode);
            sb.AppendFormat(" LEFT JOIN [@{0}] T3 ON T3.DocEntry = T0.DocEntry", DBColumns.AllocateEmployee.TableName);
            sb.AppendFormat(" JOIN [@{0}] T4 ON T4.Code = T0.U_{1}", DBColumns.TaskStatus.TableName, DBColumns.Task.Status);
            sb.AppendFormat(" WHERE 1 = 1");
            // Keeps tasks allocated to the current employee, plus those whose allocation employee
            // is NULL. That includes tasks with no allocation row at all, because the left join
            // fills T3 with NULLs. Tasks allocated only to other employees are left out; for
            // example, allocations to employees 4 and 9 viewed by employee 4 give one row, from
            // the employee 4 allocation.
            sb.AppendFormat(" AND (T3.U_{0} = {1} OR T3.U_{0} IS NULL)", DBColumns.AllocateEmployee.Employee, selectedEmloyeeId);

            // Caller conditions follow the same rules as in GetMyOwnedTaskSql: each needs its own
            // leading AND, and literal braces must be doubled.
            foreach(var condition in andConditions) {
                sb.AppendFormat(condition);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the SQL to create a grid with all tasks.
        /// </summary>
        /// <param name="andConditions">The and conditions.</param>
        /// <param name="selectedEmloyeeId">The selected emloyee id.</param>
        /// <param name="selectedEmployeeName">Name of the selected employee.</param>
        /// <returns>The SQL.</returns>
        public static string GetTaskManagmentSql(
           List<string> andConditions,
           int selectedEmloyeeId,
           string selectedEmployeeName) {

            // A null or empty name becomes the translated All label, which the employee column
            // shows for tasks with no allocated employee.
            if(string.IsNullOrEmpty(selectedEmployeeName)) {
                selectedEmployeeName = SboTranslation.All;
            }

            // Single quotes are doubled because the name is placed inside a SQL string literal in
            // the employee column; for example, A'B becomes A''B.
            selectedEmployeeName = (selectedEmployeeName ?? string.Empty).Replace("'", "''");

            var sb = new SqlBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.[DocEntry] AS '{0}', ", DBColumns.Task.DocEntryAlias);
            // The full name comes from the employee table joined as T5. When the task has no
            // allocated employee, T5 is NULL and so is the concatenation, so the selected name or
            // the All label is shown instead.
            sb.AppendFormat(" ISNULL(T5.firstName + ' ' + T5.lastName, '{0}') AS {1},", selectedEmployeeName, "BOY_02r");
            sb.AppendFormat(" T2.[CardCode] AS '{0}',", DBColumns.Task.BpCodeAlias);
            sb.AppendFormat(" T2.[CardName] AS '{0}',", DBColumns.Task.BpNameAlias);
            // This query shows the task name here and moves the description after cost code 1, so
            // its column order differs from the two methods above.
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.Name, DBColumns.Task.NameAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.FromDate, DBColumns.Task.FromDateAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.ToDate, DBColumns.Task.ToDateAlias);
            sb.AppendFormat(" T4.Name AS '{0}',", DBColumns.Task.StatusAlias);
            sb.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", DBColumns.Task.AllocEmpHours, DBColumns.Task.EstimatedHoursAlias);

            sb.AppendFormat(" (SELECT ");
            sb.AppendFormat(" SUM(TS0.U_{0})", DBColumns.TimeRegEx.Hours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            // The nested CASE returns 1 to keep a registration and 2 to drop it. With no allocated
            // employee and a selected id of 0, every registration on the task counts; otherwise
            // only those whose employee matches the allocated employee count, or the selected id
            // when the task has none. For example, an unallocated task with 0 selected sums all
            // its hours, and a task allocated to 5 sums employee 5's hours whatever is selected.
            sb.AppendFormat(" AND 1 = CASE WHEN T3.U_BOY_EMPID IS NULL AND @SelectedEmployee = 0 THEN 1 ELSE CASE WHEN TS0.U_BOY_EMPFK = ISNULL(T3.U_BOY_EMPID, @SelectedEmployee) THEN 1 ELSE 2 END END) AS '{0}',", "BOY_02s");

            // Hours remaining
            sb.AppendFormat(" (ISNULL(T3.U_{0}, 0) - (SELECT SUM(TS0.U_{0}) ", DBColumns.Task.AllocEmpHours);
            sb.AppendFormat(" FROM [@{0}] TS0 ", DBColumns.TimeRegEx.TableName);
            sb.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", DBColumns.TimeRegEx.TaskFk);
            sb.AppendFormat(" AND 1 = CASE WHEN T3.U_BOY_EMPID IS NULL AND @SelectedEmployee = 0 THEN 1 ELSE CASE WHEN TS0.U_BOY_EMPFK = ISNULL(T3.U_BOY_EMPID, @SelectedEmployee) THEN 1 ELSE 2 END END");
            // This closes the subtraction, which has no CASE around it, so it can go negative: 10
            // allocated with a subquery sum of 12 gives -2. It is NULL when no registration passes
            // the filter.
            sb.AppendFormat(" ))");
            sb.AppendFormat(" AS '{0}', ", DBColumns.Task.HoursLeftThisEmployeeAlias);
            sb.AppendFormat(" T1.[Name] AS '{0}', ", DBColumns.Task.TaskTypeAlias);
            sb.AppendFormat(" CASE ");
            sb.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.HourlyRate);
            sb.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", DBColumns.Task.ConnectTo, Translation.FixedPrice);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, Translation.NotBillable);
            sb.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", DBColumns.Task.ConnectTo, DBColumns.Task.ConnectToObject, SboTranslation.Order);
            sb.AppendFormat(" END AS '{0}',", DBColumns.Task.BillingTypeAlias);
            sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode, DBColumns.Task.CostCode1Alias);
            sb.AppendFormat(" T0.U_{0} AS '{1}',", DBColumns.Task.Description, DBColumns.Task.DescriptionAlias);

            // Dimension columns follow the same empty-string rules as the other two queries,
            // keeping the column count fixed.
            if(CostAccountingHelper.IsMultiDimensionCostAccountingEnabled()) {
                if(CostAccountingHelper.Dimension2().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode2, DBColumns.Task.CostCode2Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                }

                if(CostAccountingHelper.Dimension3().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode3, DBColumns.Task.CostCode3Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                }

                if(CostAccountingHelper.Dimension4().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode4, DBColumns.Task.CostCode4Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                }

                if(CostAccountingHelper.Dimension5().Active) {
                    sb.AppendFormat(" T0.U_{0} AS '{1}', ", DBColumns.Task.CostCode5, DBColumns.Task.CostCode5Alias);
                } else {
                    sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
                }
            } else {
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode2Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode3Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode4Alias);
                sb.AppendFormat(" '' AS '{0}', ", DBColumns.Task.CostCode5Alias);
            }

            sb.AppendFormat(" T0.U_{0} AS '{1}' ", DBColumns.Task.Owner, DBColumns.Task.OwnerAlias);

            sb.AppendFormat(" FROM [@{0}] T0", DBColumns.Task.TableName);
            sb.AppendFormat(" LEFT JOIN [@{0}] T1 ON T1.Code = T0.U_{1} ", DBColumns.TaskType.TableName, DBColumns.Task.TaskType);
            sb.AppendFormat(" JOIN OCRD T2 ON T2.CardCode = T0.U_{0} ", DBColumns.Task.BpCode);
            sb.AppendFormat(" LEFT JOIN [@{0}] T3 ON T3.DocEntry = T0.DocEntry", DBColumns.AllocateEmployee.TableName);
            sb.AppendFormat(" JOIN [@{0}] T4 ON T4.Code = T0.U_{1}", DBColumns.TaskStatus.TableName, DBColumns.Task.Status);
            // The employee table OHEM is left joined on the allocated employee to supply the name
            // at the top of the select list; tasks without an allocation keep their row with NULL
            // name fields.
            sb.AppendFormat(" LEFT JOIN OHEM T5 ON T3.U_{0} = T5.empID", DBColumns.AllocateEmployee.Employee);
            // No employee filter follows: unlike the two methods above, every task is returned
            // unless a caller condition narrows it, and the selected id only affects the hours
            // sums.
            sb.AppendFormat(" WHERE 1 = 1");

            // Conditions are appended before the placeholder replacement below, so any
            // @SelectedEmployee text inside them is replaced as well.
            foreach(var condition in andConditions) {
                sb.AppendFormat(condition);
            }

            // The @SelectedEmployee marker is replaced as text after the whole string is built,
            // not bound as a parameter; the invariant culture writes the id without
            // culture-specific formatting. For example, an id of 12 turns both subquery filters
            // into comparisons with 12.
            return sb.ToString().Replace("@SelectedEmployee", selectedEmloyeeId.ToString(CultureInfo.InvariantCulture));
        }
    }
}
