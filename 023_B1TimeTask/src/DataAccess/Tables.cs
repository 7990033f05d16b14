/*
 * Names the task table, the allocated-employee table and their fields for the task controller, as
 * compile-time constants. Each value is copied from the matching member of B1TimeTask.Tables. The
 * two table names are top-level constants, and the field names sit in one nested struct per table.
 * Several names differ from the field they point to, such as ProfitCenter for ProfitCentre1 and
 * InvoicedAmount for BilledAmount, so go by the right-hand side.
 */
namespace B1TimeTask.DataAccess
{
    /// <summary>
    /// Task and allocated-employee tables (without "@") and fields (without "U_") by the names the
    /// task controller uses; the values are those of B1TimeTask.Tables.
    /// </summary>
    public static class Tables
    {
        /// <summary>
        /// The full B1TimeTask.Tables path is required here, because inside this class a bare
        /// Tables would resolve to this class itself and not to the shared definitions.
        /// </summary>
        public const string TaskDataTable = B1TimeTask.Tables.Task.Uid;
        public const string AllocatedEmployee = B1TimeTask.Tables.AllocatedEmployee.Uid;

        public struct TaskFields
        {
            public const string Name = B1TimeTask.Tables.Task.Fields.Name;
            public const string Description = B1TimeTask.Tables.Task.Fields.Description;
            public const string BudgetHours = B1TimeTask.Tables.Task.Fields.BudgetHours;
            public const string ConnectedObject = B1TimeTask.Tables.Task.Fields.ConnectedObjectType;
            public const string ConnectedObjectId = B1TimeTask.Tables.Task.Fields.ConnectedObjectId;
            /// <summary>
            /// StartDate and ExpectedBillingDate point at the same two fields that DBColumns.Task
            /// calls FromDate and ToDate.
            /// </summary>
            public const string StartDate = B1TimeTask.Tables.Task.Fields.Date;
            public const string ExpectedBillingDate = B1TimeTask.Tables.Task.Fields.ExpectedBillingDate;
            public const string ProfitCenter = B1TimeTask.Tables.Task.Fields.ProfitCentre1;
            public const string ProfitCenter2 = B1TimeTask.Tables.Task.Fields.ProfitCentre2;
            public const string ProfitCenter3 = B1TimeTask.Tables.Task.Fields.ProfitCentre3;
            public const string ProfitCenter4 = B1TimeTask.Tables.Task.Fields.ProfitCentre4;
            public const string ProfitCenter5 = B1TimeTask.Tables.Task.Fields.ProfitCentre5;
            public const string ItemCode = B1TimeTask.Tables.Task.Fields.ItemCode;
            public const string TaskType = B1TimeTask.Tables.Task.Fields.TaskType;
            public const string Project = B1TimeTask.Tables.Task.Fields.Project;
            public const string InternalRemark = B1TimeTask.Tables.Task.Fields.InternalRemark;
            public const string ExternalRemark = B1TimeTask.Tables.Task.Fields.ExternalRemark;
            /// <summary>
            /// BillingType and InvoiceFormat are separate fields; InvoiceFormat points at
            /// BillingFormat.
            /// </summary>
            public const string BillingType = B1TimeTask.Tables.Task.Fields.BillingType;
            public const string InvoiceFormat = B1TimeTask.Tables.Task.Fields.BillingFormat;
            /// <summary>
            /// FixedPrice and FixedPriceCurrency point at the ForBp variants of the fields.
            /// </summary>
            public const string FixedPrice = B1TimeTask.Tables.Task.Fields.FixedPriceForBp;
            public const string FixedPriceCurrency = B1TimeTask.Tables.Task.Fields.FixedPriceCurrencyForBp;
            public const string Status = B1TimeTask.Tables.Task.Fields.TaskStatus;
            public const string InvoicedAmount = B1TimeTask.Tables.Task.Fields.BilledAmount;
            public const string InvoicedAmountPerCurrency = B1TimeTask.Tables.Task.Fields.InvoicedAmountCurrency;
            /// <summary>
            /// Transport comes in two pairs, unit and time, and each pair has a registration field
            /// and an item code field of its own.
            /// </summary>
            public const string TransportRegistration = B1TimeTask.Tables.Task.Fields.TransportRegistration;
            public const string TransportTimeRegistration = B1TimeTask.Tables.Task.Fields.TransportTimeRegistration;
            public const string TransportRegistrationItemCode = B1TimeTask.Tables.Task.Fields.TransportRegistrationItemCode;
            public const string TransportTimeRegistrationItemCode = B1TimeTask.Tables.Task.Fields.TransportTimeRegistrationItemCode;
            public const string Owner = B1TimeTask.Tables.Task.Fields.Owner;
        }

        public struct AllocatedEmployeeFields
        {
            public const string EmployeeId = B1TimeTask.Tables.AllocatedEmployee.Fields.EmployeeId;
            /// <summary>
            /// Hours is the same field that DBColumns.Task exposes as AllocEmpHours.
            /// </summary>
            public const string Hours = B1TimeTask.Tables.AllocatedEmployee.Fields.AllocatedHours;
        }
    }
}
