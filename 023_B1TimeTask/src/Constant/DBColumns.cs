/*
 * Holds, in nested structs of constants, the table and field names that the task reports query,
 * and the column aliases those queries return. Every name comes from B1TimeTask.Tables as a
 * compile-time constant, so a rename there reaches this struct on the next build. Only the aliases
 * are literal strings. Several constants use report-facing names that differ from the field they
 * point to, so check the right-hand side before using one.
 */
namespace B1TimeTask.Constant
{
    /// <summary>
    /// Tables, fields (without "@" and "U_") and column aliases of the task reports. The aliases
    /// are the grid column ids of the report forms (DataTable.Columns in ReportMyTasksForm and
    /// ReportMyOwenedTasksForm).
    /// </summary>
    public struct DBColumns
    {
        public struct Task
        {
            public const string TableName = Tables.Task.Uid;

            public const string Name = Tables.Task.Fields.Name;
            public const string Description = Tables.Task.Fields.Description;
            /// <summary>
            /// The report's date range runs from the task's Date field to its ExpectedBillingDate,
            /// and FromDate and ToDate point at those two fields.
            /// </summary>
            public const string FromDate = Tables.Task.Fields.Date;
            public const string ToDate = Tables.Task.Fields.ExpectedBillingDate;
            public const string BpCode = Tables.Task.Fields.CardCode;
            public const string Status = Tables.Task.Fields.TaskStatus;
            public const string TaskType = Tables.Task.Fields.TaskType;
            public const string Owner = Tables.Task.Fields.Owner;
            /// <summary>
            /// The billing type: 1 hourly rate, 2 fixed price, 3 not billable.
            /// </summary>
            public const string ConnectTo = Tables.Task.Fields.BillingType;
            public const string ConnectToObject = Tables.Task.Fields.ConnectedObjectType;
            /// <summary>
            /// CostCode without a number is the first profit centre; CostCode2 to CostCode5 follow
            /// the numbering of the fields.
            /// </summary>
            public const string CostCode = Tables.Task.Fields.ProfitCentre1;
            public const string CostCode2 = Tables.Task.Fields.ProfitCentre2;
            public const string CostCode3 = Tables.Task.Fields.ProfitCentre3;
            public const string CostCode4 = Tables.Task.Fields.ProfitCentre4;
            public const string CostCode5 = Tables.Task.Fields.ProfitCentre5;
            /// <summary>
            /// Hours allocated to the employee, in the allocated-employee lines.
            /// </summary>
            public const string AllocEmpHours = Tables.AllocatedEmployee.Fields.AllocatedHours;

            /// <summary>
            /// Each alias is the id of a grid column. Changing a value here means changing the
            /// matching column in the report forms, and no two aliases may share a value.
            /// </summary>
            public const string DocEntryAlias = "BOY_02a";
            public const string BpCodeAlias = "BOY_02b";
            public const string BpNameAlias = "BOY_02c";
            public const string DescriptionAlias = "BOY_02d";
            /// <summary>
            /// The task overview shows the name beside the description, in a column of its own.
            /// </summary>
            public const string NameAlias = "BOY_02t";
            public const string FromDateAlias = "BOY_02e";
            public const string ToDateAlias = "BOY_02f";
            public const string StatusAlias = "BOY_02g";
            public const string EstimatedHoursAlias = "BOY_02h";
            /// <summary>
            /// The hours left for this employee and the estimated hours are computed values, so
            /// they have aliases but no field constant in this struct.
            /// </summary>
            public const string HoursLeftThisEmployeeAlias = "BOY_02i";
            public const string TaskTypeAlias = "BOY_02j";
            public const string BillingTypeAlias = "BOY_02k";
            public const string CostCode1Alias = "BOY_02l";
            public const string CostCode2Alias = "BOY_02m";
            public const string CostCode3Alias = "BOY_02n";
            public const string CostCode4Alias = "BOY_02o";
            public const string CostCode5Alias = "BOY_02p";
            public const string OwnerAlias = "BOY_02q";
        }

        /// <summary>
        /// Names the registration table, its hour count and the two keys by which a registration
        /// points to its task and to its employee.
        /// </summary>
        public struct TimeRegEx
        {
            public const string TableName = Tables.Registrations.Uid;
            public const string Hours = Tables.Registrations.Fields.Hours;
            public const string TaskFk = Tables.Registrations.Fields.TaskId;
            public const string EmployeeFk = Tables.Registrations.Fields.EmployeeId;
        }

        public struct TaskType
        {
            public const string TableName = Tables.TaskType.Uid;
        }

        public struct TaskStatus
        {
            public const string TableName = Tables.TaskStatus.Uid;
        }

        /// <summary>
        /// Only the table and the employee field are named here; the hours field of the same table
        /// is AllocEmpHours in Task.
        /// </summary>
        public struct AllocateEmployee
        {
            public const string TableName = Tables.AllocatedEmployee.Uid;
            public const string Employee = Tables.AllocatedEmployee.Fields.EmployeeId;
        }
    }
}
