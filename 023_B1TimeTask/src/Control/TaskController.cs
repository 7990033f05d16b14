/*
 * Loads task records and their allocated employees from two database tables into a static
 * dictionary keyed by DocEntry, and answers task lookups and filters from that in-memory copy.
 * GetTasks fills the cache on first use and RefreshCache reloads it; every lookup method apart
 * from IsEmployeeOnTasks, which counts rows in the database, reads through it. The write methods
 * (add, repoint to a sales order, add a billed amount, close) go straight to the task user object
 * document through B1UserObjectDocument and do not refresh the cache themselves, so their changes
 * show in lookups only after RefreshCache. For tasks whose connected object type is '17', profit
 * centres, fixed price and currency are taken from linked order rows at load time rather than from
 * the task's own columns. CreateTaskFromWizard wraps each task creation and its matching
 * order-line update in a transaction of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Controls tasks
    /// </summary>
    public static class TaskController
    {
        /// <summary>
        /// Shared cache of every loaded task keyed by DocEntry. It stays null until the first
        /// GetTasks call. After that it is replaced wholesale by RefreshCache, and no method here
        /// updates it entry by entry. GetTasks returns this same instance, so changes a caller
        /// makes to the returned dictionary change the cache.
        /// </summary>
        private static Dictionary<int, Model.Task> _cachedTasks;

        /// <summary>
        /// Gets the tasks for the employee.
        /// </summary>
        /// <returns>List of Task objects</returns>
        public static IEnumerable<Model.Task> GetTasksForEmployeeWeek(Employee employee)
        {
            // Filters the whole cached set with AllocatedEmployeeController.IsValidForEmployee.
            // The Where is lazy, so the filter runs each time the result is enumerated and sees
            // whatever cache is current at that moment.
            return GetTasks().Values.Where(x => AllocatedEmployeeController.IsValidForEmployee(x, employee));
        }

        /// <summary>
        /// Determines whether [the specified task doc entry] [exist task].
        /// </summary>
        /// <param name="taskDocEntry">The tasks DocEntry</param>
        /// <returns>Whether or not the task exists.</returns>
        public static bool ExistTask(int taskDocEntry)
        {
            // Answers from the cache only, so a task added to the database since the last load
            // reports false until RefreshCache runs.
            return GetTasks().ContainsKey(taskDocEntry);
        }

        /// <summary>
        /// Gets the task by doc entry.
        /// </summary>
        /// <param name="taskDocEntry">The task doc entry.</param>
        /// <returns></returns>
        public static Model.Task GetTaskByDocEntry(int taskDocEntry)
        {
            var tasks = GetTasks();
            // An unknown key raises a plain Exception naming the DocEntry instead of returning
            // null. Callers that may pass a missing key can check ExistTask first.
            if (!tasks.ContainsKey(taskDocEntry))
            {
                throw new Exception(string.Format("Task with docEntry {0} does not exist", taskDocEntry));
            }
            return tasks[taskDocEntry];
        }

        /// <summary>
        /// Gets the Tasks for the Sales Order docentry
        /// </summary>
        /// <param name="salesOrderDocEntry">The sales order docentry.</param>
        /// <returns></returns>
        public static List<Model.Task> GetTasksForSalesOrder(int salesOrderDocEntry)
        {
            // Keeps tasks whose connected object type equals the oOrders number as text and whose
            // connected object id equals the order DocEntry as text, leaving out tasks with status
            // code "C". Both comparisons are plain string equality, so order 123 matches only an
            // id stored as exactly "123".
            return GetTasks().Values.Where(x => x.ConnectedObject.ConnectedObjectType == ((int)SAPbobsCOM.BoObjectTypes.oOrders).ToString()
            && x.ConnectedObject.Id == salesOrderDocEntry.ToString()
            && x.Status.Code != "C").ToList(); 
        }

        /// <summary>
        /// Adds the task to UDO.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns></returns>
        public static int AddTaskToUdo(Model.Task task)
        {
            // Builds a new task document from the model. task.ConnectedObject, Owner, FixedPrice
            // with its Currency, Status and AllocatedEmployees are dereferenced without checks, so
            // they must be set before calling.
            var taskUdo = new B1UserObjectDocument(DataAccess.Tables.TaskDataTable);
            taskUdo["U_" + DataAccess.Tables.TaskFields.BillingType].ValueAsInteger = (int)task.BillingType;
            taskUdo["U_" + DataAccess.Tables.TaskFields.BudgetHours].ValueAsDouble = task.BudgetHours;
            // These two business partner fields are written here but not selected by
            // GetFromDatabase. On load, the connected object is rebuilt from its type and id
            // alone.
            taskUdo["U_BOY_BP_C"].ValueAsString = task.ConnectedObject.CardCode;
            taskUdo["U_BOY_BP_N"].ValueAsString = task.ConnectedObject.CardName;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ConnectedObjectId].ValueAsString = task.ConnectedObject.Id;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ConnectedObject].ValueAsString = task.ConnectedObject.ConnectedObjectType;
            taskUdo["U_" + DataAccess.Tables.TaskFields.Description].ValueAsString = task.Description;
            // DateTime.MinValue means no expected billing date, so the field is left at the
            // document's default instead of being written.
            if (task.ExpectedBillingDate != DateTime.MinValue)
            {
                taskUdo["U_" + DataAccess.Tables.TaskFields.ExpectedBillingDate].ValueAsDateTime = task.ExpectedBillingDate;
            }
            taskUdo["U_" + DataAccess.Tables.TaskFields.ExternalRemark].ValueAsString = task.ExternalRemark;
            taskUdo["U_" + DataAccess.Tables.TaskFields.InternalRemark].ValueAsString = task.InternalRemark;
            taskUdo["U_" + DataAccess.Tables.TaskFields.InvoiceFormat].ValueAsInteger = (int)task.BillingFormatType;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ItemCode].ValueAsString = task.ItemCode;
            taskUdo["U_" + DataAccess.Tables.TaskFields.Name].ValueAsString = task.Name;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ProfitCenter].ValueAsString = task.ProfitCentre1;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ProfitCenter2].ValueAsString = task.ProfitCentre2;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ProfitCenter3].ValueAsString = task.ProfitCentre3;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ProfitCenter4].ValueAsString = task.ProfitCentre4;
            taskUdo["U_" + DataAccess.Tables.TaskFields.ProfitCenter5].ValueAsString = task.ProfitCentre5;
            taskUdo["U_" + DataAccess.Tables.TaskFields.Project].ValueAsString = task.Project;
            taskUdo["U_" + DataAccess.Tables.TaskFields.StartDate].ValueAsDateTime = task.StartDate;
            // The enums are stored as their integer values and GetFromDatabase casts them back, so
            // renumbering an enum member changes the meaning of rows already stored.
            taskUdo["U_" + DataAccess.Tables.TaskFields.TransportRegistration].ValueAsInteger = (int)task.TransportRegistration;
            taskUdo["U_" + DataAccess.Tables.TaskFields.TransportRegistrationItemCode].ValueAsString = task.TransportRegistrationItemCode;
            taskUdo["U_" + DataAccess.Tables.TaskFields.TransportTimeRegistration].ValueAsInteger = (int)task.TransportTimeRegistration;
            taskUdo["U_" + DataAccess.Tables.TaskFields.TransportTimeRegistrationItemCode].ValueAsString = task.TransportTimeRegistrationItemCode;
            // The owner is stored as its Id in text form. GetFromDatabase reads it back as an
            // integer and resolves it through TaskOwnerController.
            taskUdo["U_" + DataAccess.Tables.TaskFields.Owner].ValueAsString = task.Owner.Id.ToString();
            // A task without a type leaves the type field unwritten rather than failing on
            // task.Type.Code.
            if (task.Type != null)
            {
                taskUdo["U_" + DataAccess.Tables.TaskFields.TaskType].ValueAsString = task.Type.Code;
            }
            taskUdo["U_" + DataAccess.Tables.TaskFields.FixedPrice].ValueAsDouble = task.FixedPrice.Price;
            taskUdo["U_" + DataAccess.Tables.TaskFields.FixedPriceCurrency].ValueAsString = task.FixedPrice.Currency.CurrencyCode;
            taskUdo["U_" + DataAccess.Tables.TaskFields.Status].ValueAsString = task.Status.Code;
            // Allocated employees become child lines. When the list is empty, one blank line is
            // still added, and GetFromDatabase's second query skips such lines because their
            // employee id is empty.
            var employeeLines = taskUdo.Childs[DataAccess.Tables.AllocatedEmployee].Lines;
            if (task.AllocatedEmployees.Count > 0)
            {
                foreach (var allocatedEmployee in task.AllocatedEmployees)
                {
                    var line = employeeLines.Add();
                    line["U_" + DataAccess.Tables.AllocatedEmployeeFields.EmployeeId].ValueAsString = allocatedEmployee.Employee.Id.ToString();
                    line["U_BOY_NAME"].ValueAsString = allocatedEmployee.Employee.FullName;
                    line["U_" + DataAccess.Tables.AllocatedEmployeeFields.Hours].ValueAsDouble = allocatedEmployee.Hours;
                }
            }
            else
            {
                employeeLines.Add();
            }

            // The value returned by Add is passed back unchanged, and CreateTaskFromWizard writes
            // it onto the sales order line as the task id. The cache is not updated, so GetTasks
            // does not list the new task until RefreshCache.
            var result = taskUdo.Add();
            GC.Collect();
            return result;
        }

        /// <summary>
        /// Updates the task with sales order.
        /// </summary>
        /// <param name="taskDocEntry">The task doc entry.</param>
        /// <param name="salesOrderDocEntry">The sales order doc entry.</param>
        public static void UpdateTaskWithSalesOrder(int taskDocEntry, int salesOrderDocEntry)
        {
            // Loads the existing record, then repoints only its connected object id and type at
            // the sales order. The business partner fields and all other columns keep their stored
            // values.
            var taskUdo = new B1UserObjectDocument(DataAccess.Tables.TaskDataTable);
            taskUdo.GetByKey(taskDocEntry);
            taskUdo["U_" + DataAccess.Tables.TaskFields.ConnectedObjectId].ValueAsString = salesOrderDocEntry.ToString();
            taskUdo["U_" + DataAccess.Tables.TaskFields.ConnectedObject].ValueAsString = ((int)SAPbobsCOM.BoObjectTypes.oOrders).ToString();
            // The cached copy of this task still shows its old connection until RefreshCache runs.
            taskUdo.Update();
            GC.Collect();
        }

        /// <summary>
        /// Get Billable Tasks
        /// </summary>
        /// <returns></returns>
        public static List<Model.Task> GetBillableTasks()
        {
            // A task is billable when its status is ready for billing, it is not NotBillable, and
            // its invoiced amount is below a ceiling. For fixed-price tasks the ceiling is the
            // fixed price, or 1 when that price is 0; for all others it is 9999999999. Example:
            // fixed price 500 with 300 invoiced qualifies, but with 500 invoiced it does not.
            // Fixed price 0 qualifies only while less than 1 is invoiced.
            return GetTasks().Values.Where(x => TaskStatusController.IsTaskReadyForBilling(x.Status) 
                && x.BillingType != BillingType.NotBillable
                && x.InvoicedAmount.Price < (x.BillingType == BillingType.FixedPrice 
                ? (x.FixedPrice.Price == 0 
                ? 1 // The amount is not allowed to be 0, otherwise people would not be able to use the genereate functionality on fixed price
                : x.FixedPrice.Price) 
                : 9999999999d)).ToList();
        }

        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <returns></returns>
        internal static Dictionary<int, Model.Task> GetTasks()
            => _cachedTasks ?? (_cachedTasks = GetFromDatabase());

        /// <summary>
        /// Refreshes the cache.
        /// </summary>
        public static void RefreshCache()
            => _cachedTasks = GetFromDatabase();

        /// <summary>
        /// Gets the tasks from database.
        /// </summary>
        /// <returns></returns>
        static Dictionary<int, Model.Task> GetFromDatabase()
        {
            // Runs two queries. The first returns one row per task from the task table. The second
            // returns the allocated-employee child rows, which are then attached to those tasks by
            // DocEntry.
            var tasks = new Dictionary<int, Model.Task>();
            // Values are fetched by column name, so each alias must match what the row loop reads:
            // "U_" plus the TaskFields constant, or ITEM_DESCRIPTION.
            var query = new SqlBuilder();
            query.AppendFormat("SELECT T0.[DocEntry]");
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.Name);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.Description);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObjectId);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.StartDate);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ExpectedBillingDate);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.BudgetHours);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.BillingType);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.InvoiceFormat);
            // Profit centre 1 always uses this CASE. When the connected object type is '17', it
            // takes the highest OcrCode from the [RDR1] rows whose DocEntry, cast to text, equals
            // the task's connected object id and whose task id column equals this task's DocEntry;
            // otherwise it uses the task's own column. MAX yields one value when linked rows
            // differ and NULL when none are linked.
            query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
            query.AppendFormat(" WHEN '17' THEN (SELECT MAX(TS0.OcrCode) FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
            query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter);
            query.AppendFormat(" END AS [U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter);

            // Dimensions 2 to 5 use the same order-row lookup only when multi-dimension cost
            // accounting is enabled and that dimension is active; otherwise the stored column is
            // selected directly. Both branches yield the same column name, so the row loop reads
            // them alike.
            if (SBO.Businesslogic.CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && SBO.Businesslogic.CostAccountingHelper.Dimension2().Active)
            {
                query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
                query.AppendFormat(" WHEN '17' THEN (SELECT MAX(TS0.OcrCode2) FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
                query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter2);
                query.AppendFormat(" END AS [U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter2);
            }
            else
            {
                query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter2);
            }

            if (SBO.Businesslogic.CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && SBO.Businesslogic.CostAccountingHelper.Dimension3().Active)
            {
                query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
                query.AppendFormat(" WHEN '17' THEN (SELECT MAX(TS0.OcrCode3) FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
                query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter3);
                query.AppendFormat(" END AS [U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter3);
            }
            else
            {
                query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter3);
            }

            if (SBO.Businesslogic.CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && SBO.Businesslogic.CostAccountingHelper.Dimension4().Active)
            {
                query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
                query.AppendFormat(" WHEN '17' THEN (SELECT MAX(TS0.OcrCode4) FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
                query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter4);
                query.AppendFormat(" END AS U_{0}", DataAccess.Tables.TaskFields.ProfitCenter4);
            }
            else
            {
                query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter4);
            }

            if (SBO.Businesslogic.CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && SBO.Businesslogic.CostAccountingHelper.Dimension5().Active)
            {
                query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
                query.AppendFormat(" WHEN '17' THEN (SELECT MAX(TS0.OcrCode5) FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
                query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter5);
                query.AppendFormat(" END AS [U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter5);
            }
            else
            {
                query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ProfitCenter5);
            }

            // These columns come straight from the task table with no lookup.
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.Project);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.TaskType);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.Status);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ItemCode);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.Owner);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.InternalRemark);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.InvoicedAmountPerCurrency);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.InvoicedAmount);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.ExternalRemark);
            // For '17' the fixed price is the sum over the linked order rows: the foreign-currency
            // total when it is above 0, otherwise the line total. Example: rows with TotalFrgn 0
            // and LineTotal 100 and 250 give 350.
            query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
            query.AppendFormat(" WHEN '17' THEN (SELECT CASE WHEN SUM(TS0.[TotalFrgn]) > 0 THEN SUM(TS0.[TotalFrgn]) ELSE SUM(TS0.[LineTotal]) END FROM [RDR1] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID] " +
                " AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
            query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.FixedPrice);
            query.AppendFormat(" END AS U_{0}", DataAccess.Tables.TaskFields.FixedPrice);
            // For '17' the currency is the header DocCur of the [ORDR] row matched by the
            // connected object id alone, without the task id condition used for the lines.
            query.AppendFormat(", CASE T0.[U_{0}]", DataAccess.Tables.TaskFields.ConnectedObject);
            query.AppendFormat(" WHEN '17' THEN (SELECT TS0.[DocCur] FROM [ORDR] TS0 WHERE CAST(TS0.[DocEntry] AS NVARCHAR) = T0.[U_BOY_CONNOBJID])");
            query.AppendFormat(" ELSE T0.[U_{0}]", DataAccess.Tables.TaskFields.FixedPriceCurrency);
            query.AppendFormat(" END AS U_{0}", DataAccess.Tables.TaskFields.FixedPriceCurrency);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.TransportRegistration);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.TransportRegistrationItemCode);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.TransportTimeRegistration);
            query.AppendFormat(", T0.[U_{0}]", DataAccess.Tables.TaskFields.TransportTimeRegistrationItemCode);
            // The LEFT JOIN to OITM supplies the item name. A task whose item code matches no item
            // still appears, with a null description.
            query.AppendFormat(", T1.[ItemName] AS ITEM_DESCRIPTION");
            query.AppendFormat(" FROM [@{0}] T0 ", DataAccess.Tables.TaskDataTable);
            query.AppendFormat(" LEFT JOIN [{0}] T1 ON T0.[U_{1}] = T1.[ItemCode]", "OITM", DataAccess.Tables.TaskFields.ItemCode);

            // The reader is closed in finally, so it is released even when building a task throws.
            var taskReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString(), SBO.QueryParsingOptions.None);
            try
            {
                foreach (var row in taskReader.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var name = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.Name);
                    var description = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.Description);
                    var startDate = row.GetValueAsDateTime("U_" + DataAccess.Tables.TaskFields.StartDate);
                    var expectedBillingDate = row.GetValueAsDateTime("U_" + DataAccess.Tables.TaskFields.ExpectedBillingDate);
                    var hours = row.GetValueAsDouble("U_" + DataAccess.Tables.TaskFields.BudgetHours);
                    // Stored integers are cast to the enums without range checks, so an unknown
                    // value becomes an unnamed enum value rather than causing an error.
                    var billingType = (BillingType)row.GetValueAsInteger("U_" + DataAccess.Tables.TaskFields.BillingType);
                    var billingFormatType = (BillingFormatType)row.GetValueAsInteger("U_" + DataAccess.Tables.TaskFields.InvoiceFormat);
                    var itemCode = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ItemCode);
                    var itemDescription = row.GetValueAsString("ITEM_DESCRIPTION");
                    var profitCentre1 = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ProfitCenter);
                    var profitCentre2 = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ProfitCenter2);
                    var profitCentre3 = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ProfitCenter3);
                    var profitCentre4 = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ProfitCenter4);
                    var profitCentre5 = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ProfitCenter5);
                    var project = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.Project);
                    var connectedObjectType = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ConnectedObject);
                    var connectedObjectId = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ConnectedObjectId);
                    // A null connected object aborts the whole load with an exception naming the
                    // task. GetTasks assigns the cache only after GetFromDatabase returns, so a
                    // failed first load leaves it null and the next call tries again, while a
                    // failed RefreshCache keeps the previous cache.
                    var connectedObject = ConnectedObjectController.GetConnectedObject(connectedObjectType, connectedObjectId);
                    if (connectedObject == null)
                    {
                        throw new Exception(string.Format("Connected object for task {0} is null. Please go to the task and fix this", docEntry));
                    }
                    var taskTypeCode = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.TaskType);
                    // Type and status are matched by code against the full lists. No match leaves
                    // them null, a case that IsTaskTypeUsedInTasks and IsTaskStatusUsedInTasks
                    // check for.
                    var taskType = TaskTypeController.GetTaskTypes().FirstOrDefault(x => x.Code == taskTypeCode);
                    var internalRemark = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.InternalRemark);
                    var externalRemark = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.ExternalRemark);
                    var fixedPrice = row.GetValueAsDouble("U_" + DataAccess.Tables.TaskFields.FixedPrice);
                    // Fixed price and invoiced amount each become a B1Price that pairs the amount
                    // with its own currency column.
                    var price = new SBO.Businesslogic.B1Price(new SBO.Businesslogic.B1Currency(row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.FixedPriceCurrency)), fixedPrice);
                    var taskStatusCode = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.Status);
                    var taskStatus = TaskStatusController.GetTaskStatuses().FirstOrDefault(x => x.Code == taskStatusCode);
                    var invoicedAmountCurrency = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.InvoicedAmountPerCurrency);
                    var invoicedAmount = row.GetValueAsDouble("U_" + DataAccess.Tables.TaskFields.InvoicedAmount);
                    var invoicedAmountPrice = new SBO.Businesslogic.B1Price(new SBO.Businesslogic.B1Currency(invoicedAmountCurrency), invoicedAmount);
                    var registerTrasnport = (TransportRegistration)row.GetValueAsInteger("U_" + DataAccess.Tables.TaskFields.TransportRegistration);
                    var transportRegistrationItemCode = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.TransportRegistrationItemCode);
                    var registerTrasnportTime = (TransportTimeRegistration)row.GetValueAsInteger("U_" + DataAccess.Tables.TaskFields.TransportTimeRegistration);
                    var transportTimeRegistrationItemCode = row.GetValueAsString("U_" + DataAccess.Tables.TaskFields.TransportTimeRegistrationItemCode);
                    var ownerId = row.GetValueAsInteger("U_" + DataAccess.Tables.TaskFields.Owner);
                    var owner = TaskOwnerController.GetOwnerFromId(ownerId);
                    // Dictionary.Add throws on a repeated key, so each DocEntry may appear only
                    // once in the first query. The allocated-employee list starts empty and is
                    // filled by the second query.
                    tasks.Add(docEntry, new Model.Task(docEntry, name, description, startDate, expectedBillingDate, hours,
                        connectedObject, itemCode, itemDescription, profitCentre1, profitCentre2, profitCentre3, profitCentre4, profitCentre5,
                        project, taskType, internalRemark, externalRemark, billingType, billingFormatType,
                        price, invoicedAmountPrice, taskStatus, new List<AllocatedEmployee>(), registerTrasnport,
                        transportRegistrationItemCode, registerTrasnportTime, transportTimeRegistrationItemCode, owner));
                }
            }
            finally
            {
                taskReader.Close();
            }

            var query2 = new StringBuilder();
            query2.AppendFormat("SELECT ");
            query2.AppendFormat("T0.[DocEntry], ");
            query2.AppendFormat("T0.[U_{0}],  ", DataAccess.Tables.AllocatedEmployeeFields.EmployeeId);
            query2.AppendFormat("T0.[U_{0}] ", DataAccess.Tables.AllocatedEmployeeFields.Hours);
            query2.AppendFormat("FROM [@{0}] T0 ", DataAccess.Tables.AllocatedEmployee);
            query2.AppendFormat("WHERE ");
            // Excludes child rows with a null or empty employee id, such as the blank line
            // AddTaskToUdo adds for a task with no allocated employees.
            query2.AppendFormat("ISNULL(T0.[U_{0}], '') <> '' ", DataAccess.Tables.AllocatedEmployeeFields.EmployeeId);
            var employeeReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query2.ToString(), SBO.QueryParsingOptions.None);
            try
            {
                foreach (var row in employeeReader.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var employeeId = row.GetValueAsInteger("U_" + DataAccess.Tables.AllocatedEmployeeFields.EmployeeId);
                    var hours = row.GetValueAsDouble("U_" + DataAccess.Tables.AllocatedEmployeeFields.Hours);
                    // The employee is resolved before the parent check. Rows whose DocEntry has no
                    // task in the dictionary are then dropped without error.
                    var allocatedEmployee = new AllocatedEmployee(EmployeeController.GetEmployeeById(employeeId), hours);
                    if (tasks.ContainsKey(docEntry))
                    {
                        tasks[docEntry].AllocatedEmployees.Add(allocatedEmployee);
                    }
                }
            }
            finally
            {
                employeeReader.Close();
            }
            return tasks;
        }

        /// <summary>
        /// Gets the task ids.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="cardCode">The card code.</param>
        /// <returns></returns>
        public static List<int> GetTaskIds(int employeeId, string cardCode)
        {
            // Keeps tasks whose status allows hour registration and which IsValidForEmployee
            // accepts for this employee id.
            var tasks = GetTasks().Values.Where(x => x.Status.CanRegisterHours && AllocatedEmployeeController.IsValidForEmployee(x, employeeId)).ToList();
            // A null or empty cardCode applies no customer filter. Otherwise card codes are
            // compared after ToUpperInvariant, so "c001" matches "C001".
            if (!string.IsNullOrEmpty(cardCode))
            {
                tasks = tasks.Where(x => x.ConnectedObject.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant()).ToList();
            }
            return tasks.Select(x => x.DocEntry).ToList();
        }

        /// <summary>
        /// Gets the card codes used in tasks.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <returns></returns>
        public static List<string> GetCardCodesUsedInTasks(int employeeId)
        {
            // Returns one card code per matching task, in cache order. The list is not
            // de-duplicated, so a code appears once for each of its tasks.
            return GetTasks().Values.Where(x => x.Status.CanRegisterHours
                && AllocatedEmployeeController.IsValidForEmployee(x, employeeId)).ToList().Select(x => x.ConnectedObject.CardCode).ToList();
        }

        /// <summary>
        /// Validates the task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>Returns an empty string if the task is valid. Returns a string with the missing fields if the task is invalid.</returns>
        public static string ValidateTask(Model.Task task)
        {
            // Collects a bracketed label for each missing field into one string. An empty result
            // means the task passed every check.
            var stringBuilder = new StringBuilder();
            try
            {
                if (string.IsNullOrEmpty(task.Name))
                {
                    stringBuilder.AppendFormat("[{0}] ", SBO.QuariFen.LRF.SboTranslation.Name);
                }
                // A missing connected object adds both the connection type and connection labels.
                // The later checks that need the object are skipped by their null guards.
                if (task.ConnectedObject == null)
                {
                    stringBuilder.AppendFormat("[{0}] [{1}] ", LRF.Translation.ConnectionType, LRF.Translation.Connection);
                }
                if (task.ConnectedObject != null && string.IsNullOrEmpty(task.ConnectedObject.Id))
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.Connection);
                }
                if (task.StartDate == DateTime.MinValue)
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.StartDate);
                }
                // An item code is required only for hourly-rate or fixed-price tasks whose
                // connection is not a sales order.
                if (task.ConnectedObject != null && string.IsNullOrEmpty(task.ItemCode)
                    && task.ConnectedObject.ConnectedObjectType != ((int)SAPbobsCOM.BoObjectTypes.oOrders).ToString())
                {
                    if (task.BillingType == BillingType.HourlyRate || task.BillingType == BillingType.FixedPrice)
                    {
                        stringBuilder.AppendFormat("[{0}] ", SBO.QuariFen.LRF.SboTranslation.Item);
                    }
                }
                if (task.BillingType == BillingType.Undefined)
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.BillingType);
                }
                // A billing format is required unless the task is fixed price or is connected to a
                // sales order.
                if (task.BillingType != BillingType.FixedPrice && task.BillingFormatType == BillingFormatType.Undefined && task.ConnectedObject != null
                    && task.ConnectedObject.ConnectedObjectType != ((int)SAPbobsCOM.BoObjectTypes.oOrders).ToString())
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.BillingFormat);
                }
                // Fixed price and currency are checked only for fixed-price tasks connected to a
                // business partner. A price of exactly 0 counts as missing.
                if (task.ConnectedObject != null && task.ConnectedObject.ConnectedObjectType == ((int)SAPbobsCOM.BoObjectTypes.oBusinessPartners).ToString() && task.BillingType == BillingType.FixedPrice)
                {
                    if (task.FixedPrice.Price == 0)
                    {
                        stringBuilder.AppendFormat("[{0}] ", LRF.Translation.NoFixedPriceSet);
                    }
                    if (string.IsNullOrEmpty(task.FixedPrice.Currency.CurrencyCode))
                    {
                        stringBuilder.AppendFormat("[{0}] ", LRF.Translation.NoFixedPriceCurrencySet);
                    }
                }
                // Transport and transport time each need an item code only when set to
                // YesAndIncludeInBilling.
                if (task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling &&
                    string.IsNullOrEmpty(task.TransportRegistrationItemCode))
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.NoTransportRegistrationItemDefined);
                }
                if (task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling &&
                    string.IsNullOrEmpty(task.TransportTimeRegistrationItemCode))
                {
                    stringBuilder.AppendFormat("[{0}] ", LRF.Translation.NoTransportTimeRegistrationItemDefined);
                }
                // The header line goes in front only when something was collected. Example: a
                // missing name and start date give the header, a newline, then the name label and
                // start date label, each in brackets.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Insert(0, LRF.Translation.TheFollowingFieldsAreMissing + "\n");
                }
            }
            catch (Exception ex)
            {
                // Any exception during the checks is caught, not rethrown. Its message goes in
                // front of whatever labels were gathered so far, so the result is non-empty.
                stringBuilder.Insert(0, string.Format("Unexpected error in Task validation: {0} - Please report this error to your SAP Partner - validated so far: ", ex.Message));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Updates the billed amount.
        /// </summary>
        /// <param name="taskDocEntry">The task doc entry.</param>
        /// <param name="amount">The amount.</param>
        public static void UpdateBilledAmount(int taskDocEntry, double amount)
        {
            // The invoiced amount is read from the database record, not the cache, and amount is
            // added to it. The fixed price comes from the cached task, so this throws if the task
            // is not cached; for '17' connections that cached price is the order-row total.
            var task = new B1UserObjectDocument(DataAccess.Tables.TaskDataTable);
            task.GetByKey(taskDocEntry);
            var field = task["U_" + DataAccess.Tables.TaskFields.InvoicedAmount];
            var taskEntity = GetTaskByDocEntry(taskDocEntry);
            var fixedPrice = taskEntity.FixedPrice.Price;
            // Example: stored 600 plus amount 400 gives 1000. With a cached fixed price of 1000
            // this meets the price, so a fixed-price task is set to the default closed status in
            // the same update.
            field.ValueAsDouble = field.ValueAsDouble + amount;
            var invoiceFormat = (Model.BillingType)task["U_" + DataAccess.Tables.TaskFields.BillingType].ValueAsInteger;
            var invoicedAmount = field.ValueAsDouble;

            if (invoiceFormat == Model.BillingType.FixedPrice
                && invoicedAmount >= fixedPrice)
            {
                task["U_" + DataAccess.Tables.TaskFields.Status].ValueAsString = TaskStatusController.GetDefaultClosedTaskStatus().Code;
            }
            // The cached task keeps its old invoiced amount and status until RefreshCache runs.
            task.Update();
            GC.Collect();
        }

        /// <summary>
        /// Closes a task. Used for "fixed price" invoiced tasks
        /// </summary>
        /// <param name="taskDocEntry"></param>
        public static void CloseTask(int taskDocEntry)
        {
            var task = new B1UserObjectDocument(DataAccess.Tables.TaskDataTable);
            task.GetByKey(taskDocEntry);
            // Only fixed-price tasks are closed. For any other billing type the record is loaded
            // but neither changed nor saved.
            if (task["U_" + DataAccess.Tables.TaskFields.BillingType].ValueAsInteger == (int)BillingType.FixedPrice)
            {
                task["U_" + DataAccess.Tables.TaskFields.Status].ValueAsString = TaskStatusController.GetDefaultClosedTaskStatus().Code;
                task.Update();
            }
            GC.Collect();
        }

        /// <summary>
        /// Determines whether [is employee on tasks] [the specified employee id].
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <returns></returns>
        public static bool IsEmployeeOnTasks(int employeeId)
        {
            // Counts allocation rows in the database instead of the cache, so it also sees rows
            // added since the last load.
            var count = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = {2}",
                DataAccess.Tables.AllocatedEmployee, DataAccess.Tables.AllocatedEmployeeFields.EmployeeId, employeeId), SBO.QueryParsingOptions.None);
            return count > 0;
        }

        /// <summary>
        /// Determines whether [is task type used in tasks] [the specified task type code].
        /// </summary>
        /// <param name="taskTypeCode">The task type code.</param>
        /// <returns></returns>
        public static bool IsTaskTypeUsedInTasks(string taskTypeCode)
        {
            // Looks at cached tasks only and skips tasks with no type.
            return GetTasks().Values.ToList().Any(x => x.Type != null && x.Type.Code == taskTypeCode);
        }

        /// <summary>
        /// Determines whether [is task status used in tasks] [the specified task status code].
        /// </summary>
        /// <param name="taskStatusCode">The task status code.</param>
        /// <returns></returns>
        public static bool IsTaskStatusUsedInTasks(string taskStatusCode)
        {
            return GetTasks().Values.ToList().Any(x => x.Status != null && x.Status.Code == taskStatusCode);
        }

        /// <summary>
        /// Gets the distinct task owners.
        /// </summary>
        /// <returns></returns>
        public static List<TaskOwner> GetDistinctTaskOwners()
        {
            // Keeps the first owner object seen for each owner Id, in cache order. Owners are
            // compared by Id, not by reference.
            var tasks = GetTasks();
            var owners = new List<TaskOwner>();
            foreach (var task in tasks.Values)
            {
                if (!owners.Any(x => x.Id == task.Owner.Id))
                {
                    owners.Add(task.Owner);
                }
            }
            return owners;
        }

        /// <summary>
        /// Creates the tasks from wizard.
        /// </summary>
        /// <param name="linesToCreate">The lines to create.</param>
        public static void CreateTaskFromWizard(ref List<SalesOrderTaskWizardLine> linesToCreate)
        {
            // Each line runs in its own transaction, so creating the task and writing its id onto
            // the sales order line commit or roll back together. A failure rolls back only the
            // current line and rethrows; earlier lines stay committed and later ones are not
            // attempted.
            foreach (var line in linesToCreate)
            {
                Transactions.Start();
                try
                {
                    // The connection points at the line's sales order. Its type is passed as the
                    // oOrders number in text form, the same form GetTasksForSalesOrder compares
                    // against.
                    var salesOrderTaskLink = ConnectedObjectController.GetConnectedObject(((int)SAPbobsCOM.BoObjectTypes.oOrders).ToString(), line.SalesOrderDocEntry.ToString());
                    // One zero price in local currency serves as both the fixed price and the
                    // invoiced amount. DocEntry 0, an empty item code, empty profit centres and
                    // project, and an undefined billing format are also passed.
                    var price = new SBO.Businesslogic.B1Price(SBO.Businesslogic.Currencies.GetLocalCurrency(), 0);
                    var newTaskId = AddTaskToUdo(new Model.Task(0, line.Name, line.Description, line.StartDate, line.ExpectedEndDate, line.BudgetHours,
                        salesOrderTaskLink, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, line.TaskType, line.InternalRemark, line.ExternalRemark, line.BillingType, BillingFormatType.Undefined,
                        price, price, line.TaskStatus, new List<AllocatedEmployee>(),
                        line.TransportRegistration, line.TransportRegistrationItem, line.TransportTimeRegistration, line.TransportTimeRegistrationItem, TaskOwnerController.GetOwnerFromId(line.OwnerId)));
                    SalesOrderController.UpdateTaskIdOnSalesOrderLine(line.SalesOrderDocEntry, line.LineNum, newTaskId);
                    Transactions.EndAndCommit();
                }
                catch (Exception)
                {
                    Transactions.EndAndRollback();
                    throw;
                }
            }
        }
    }
}
