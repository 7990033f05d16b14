/*
 * Holds the string constants used to address the add-on's data: user table names, their field
 * names, user-defined object ids and menu ids, grouped in nested structs that hold only constants.
 * Field names are kept without the U_ prefix and table names without the @; calling code adds
 * these, as in the WorkWeekTemplateController queries. Because the values are const, they are
 * copied into callers at compile time, so changing one needs every user rebuilt. Several texts
 * repeat across groups, such as BOY_38_WWT and BOY_38_TASK.
 */
using B1TimeTask.LRF;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask
{
    /// <summary>
    /// Namespace filled with needed key-strings
    /// </summary>
    public struct Tables
    {

        public struct AllocatedEmployee
        {
            public const string Uid = "BOY_38_ALLOC_EMP";
            /// <summary>
            /// UidHistory is the Uid with A in front, for example ABOY_38_ALLOC_EMP. Only
            /// AllocatedEmployee, ManualCorrection, Registrations, Task and WorkWeekTemplate define
            /// one.
            /// </summary>
            public const string UidHistory = "A" + Uid;
            public struct Fields
            {
                public const string EmployeeId = "BOY_EMPID";
                public const string EmployeeName = "BOY_NAME";
                public const string AllocatedHours = "BOY_HOURS";
            }
        }

        /// <summary>
        /// This group, like EmployeeMasterData and ItemMasterData, holds field names only, with no
        /// Uid, so callers name the table themselves, as the OHEM queries do.
        /// </summary>
        public struct BusinessPartnerMasterData
        {
            public const string BillingCurrency = "BOY_38_BILCUR";
        }

        /// <summary>
        /// Field names for the configuration table. The values are short codes, so a column's
        /// meaning is carried only by the constant name.
        /// </summary>
        public struct Configuration
        {
            public const string Uid = "BOY_38_CONFIG";
            public struct Fields
            {
                public const string RegistrationsAreAutomaticApproved = "BOY_AAPPROVE";
                
                public const string DefaultBillingTargetType = "BOY_DEFBILTYPE";
                public const string DefaultBillingCreateAsDraft = "BOY_DEFBILASD";
                
                public const string DefaultTransportUnitReg = "BOY_TUR";
                public const string DefaultTransportUnitRegItem = "BOY_TURI";
                public const string DefaultTransportTimeReg = "BOY_TTR";
                public const string DefaultTransportTimeRegItem = "BOY_TTRI";

                public const string DefaultBillingFormat = "BOY_BF"; 
                public const string DefaultConnectionType = "BOY_CT";

                public const string DefaultTaskStatusForHourlyRate = "BOY_TSHR";
                public const string DefaultTaskStatusFixedPrice = "BOY_TSFP";
                public const string DefaultTaskStatusNotBillable = "BOY_TSNB";
                
                /// <summary>
                /// Profit centre defaults run from 1 to 5, with the first having no digit: BOY_PC,
                /// then BOY_PC2 to BOY_PC5. Task.Fields follows the same pattern with BOY_PRFC.
                /// </summary>
                public const string DefaultProfitCenter1 = "BOY_PC";
                public const string DefaultProfitCenter2 = "BOY_PC2";
                public const string DefaultProfitCenter3 = "BOY_PC3";
                public const string DefaultProfitCenter4 = "BOY_PC4";
                public const string DefaultProfitCenter5 = "BOY_PC5";
                public const string DefaultProject = "BOY_PROJ";
                
                public const string DefaultTimeItem = "BOY_TITEM";
                
                public const string DefaultTaskType = "BOY_TASKTYPE";
                public const string TimeTaskManagers = "BOY_TTAMINS"; 
                public const string OwnerCanSeeAllRegistrationsForTask = "BOY_OCSARFT";
            }
        }

        public struct DocumentLines
        {
            public struct Fields
            {
                /// <summary>
                /// These fields, like those in the master data groups, carry the BOY_38_ prefix,
                /// while fields inside the tables that have a Uid use plain BOY_.
                /// </summary>
                public const string ExternalRemarks = "BOY_38_EXT_REM";
                public const string TaskDocEntry = "BOY_38_TASK_ID";
                public const string InvoicedTimeRegistrations = "BOY_38_TIME_REGS";
            }
        }

        public struct EmployeeMasterData
        {
            /// <summary>
            /// Same text as WorkWeekTemplate.Uid and MenuItems.TaskWorkWeekSetup. IsTemplateInUse
            /// counts it as the OHEM column U_BOY_38_WWT.
            /// </summary>
            public const string WorkWeekTemplateFk = "BOY_38_WWT";
            public const string VehicleIdentificationNumber = "BOY_38_VIN";
        }

        /// <summary>
        /// Transport fields here differ from Registrations: BOY_TRANU and BOY_TRANT here, BOY_TRANS
        /// and BOY_TRANSTIME there. Code copying between the two must map each field by its
        /// constant.
        /// </summary>
        public struct Favorites
        {
            public const string Uid = "BOY_38_FAV";
            public struct Fields
            {
                public const string Employee = "BOY_EMP";
                public const string TaskId = "BOY_TASK";
                public const string TaskName = "BOY_NAME";
                public const string InternalRemark = "BOY_INREM";
                public const string ExternalRemark = "BOY_EXREM";
                public const string Hours = "BOY_HOURS";
                public const string TransportationUnit = "BOY_TRANU";
                public const string TransportationTime = "BOY_TRANT";
            }
        }

        public struct ItemMasterData
        {
            public const string IncludeInSalesWizard = "BOY_38_IISW";
        }

        /// <summary>
        /// Shares TaskId, EmployeeId, Hours and Date field texts with Registrations, so the same
        /// column names exist in both tables.
        /// </summary>
        public struct ManualCorrection
        {
            public const string Uid = "BOY_38_MANUALC";
            public const string UidHistory = "A" + Uid;
            public struct Fields
            {
                public const string TaskId = "BOY_TASKFK";
                public const string EmployeeId = "BOY_EMPFK";
                public const string Hours = "BOY_HOURS";
                public const string Date = "BOY_DT";
                public const string Comment = "BOY_COM";
            }
        }

        public struct Registrations
        {
            /// <summary>
            /// The table name differs from Udo.TimeRegistration (BOY_38_TIME_REG), so table queries
            /// and object calls use different strings.
            /// </summary>
            public const string Uid = "BOY_38_TIMEREG_EX";
            public const string UidHistory = "A" + Uid;
            
            public struct Fields
            {
                public const string TaskId = "BOY_TASKFK";
                public const string EmployeeId = "BOY_EMPFK";
                
                /// <summary>
                /// Hours and BillableHours are separate columns, as are the transport values and
                /// their billable copies below.
                /// </summary>
                public const string Hours = "BOY_HOURS";
                public const string BillableHours = "BOY_INV_HOURS";

                public const string InternalRemarks = "BOY_INTCOM_EX";
                public const string ExternalRemarks = "BOY_EXTCOM_EX";

                public const string Date = "BOY_DT";
                public const string Billed = "BOY_INV";
                public const string IsApproved = "BOY_APP_EMP";
                public const string TargetDocEntry = "BOY_DE";
                public const string TargetDocType = "BOY_DOTY";

                public const string TransportationUnit = "BOY_TRANS";
                public const string TransportationTime = "BOY_TRANSTIME";

                public const string BillableTransportationUnit = "BOY_BTRANS";
                public const string BillableTransportationTime = "BOY_BTRANSTIME";
            }
        }

        public struct Task
        {
            /// <summary>
            /// Same text as Udo.Task and MenuItems.Task. The table name and object id coincide only
            /// here; the other three Udo ids differ from their tables.
            /// </summary>
            public const string Uid = "BOY_38_TASK";
            public const string UidHistory = "A" + Uid;
            public struct Fields
            {
                /// <summary>
                /// BOY_NAME is the name column in AllocatedEmployee, Favorites, Task and
                /// WorkWeekTemplate, and BOY_HOURS appears in five tables.
                /// </summary>
                public const string Name = "BOY_NAME";
                public const string Description = "BOY_DESC";
                public const string BudgetHours = "BOY_HOURS";
                public const string ConnectedObjectType = "BOY_CONNOBJ";
                public const string ConnectedObjectId = "BOY_CONNOBJID";
                public const string Date = "BOY_ST_DT";
                public const string ExpectedBillingDate = "BOY_END_DT";
                
                public const string ProfitCentre1 = "BOY_PRFC";
                public const string ProfitCentre2 = "BOY_PRFC2";
                public const string ProfitCentre3 = "BOY_PRFC3";
                public const string ProfitCentre4 = "BOY_PRFC4";
                public const string ProfitCentre5 = "BOY_PRFC5";

                public const string ItemCode = "BOY_ITM";
                public const string TaskType = "BOY_TASK_TYPE";
                public const string Project = "BOY_PROJ";
                public const string CardCode = "BOY_BP_C";
                public const string CardName = "BOY_BP_N";
                public const string InternalRemark = "BOY_INT_REM";
                public const string ExternalRemark = "BOY_EXT_REM";

                public const string BillingType = "BOY_BILLT";
                public const string BillingFormat = "BOY_INV_FORM";
                public const string FixedPriceForBp = "BOY_FIXED";
                public const string FixedPriceCurrencyForBp = "BOY_CURR";
                public const string TaskStatus = "BOY_STAT";
                public const string BilledAmount = "BOY_INV_AM";
                public const string InvoicedAmountCurrency = "BOY_INV_AM_C";

                public const string TransportRegistration = "BOY_USETR";
                public const string TransportTimeRegistration = "BOY_USETTR";
                public const string TransportRegistrationItemCode = "BOY_USETRIC";
                public const string TransportTimeRegistrationItemCode = "BOY_USETTRIC";
                public const string Owner = "BOY_OWNER";
            }
        }

        public struct TaskStatus
        {
            public const string Uid = "BOY_38_TASK_STAT";
            public struct Fields
            {
                public const string CanRegisterTime = "BOY_CAN_REG";
                public const string CanBeBilled = "BOY_CAN_BILL";
                public const string TaskIsEditable = "BOY_TIE";
            }
        }

        /// <summary>
        /// Only a Uid, with no custom fields listed.
        /// </summary>
        public struct TaskType
        {
            public const string Uid = "BOY_38_TASK_TYPE";
        }

        public struct WorkWeekTemplate
        {
            public const string Uid = "BOY_38_WWT";
            public const string UidHistory = "A" + Uid;
            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string Description = "BOY_DESCR";

                /// <summary>
                /// One hours field per weekday plus holiday; WorkWeekTemplateController fills them
                /// as doubles through U_ prefixed names.
                /// </summary>
                public const string StandardTimeMonday = "BOY_ST_MON";
                public const string StandardTimeTuesday = "BOY_ST_TUE";
                public const string StandardTimeWednesday = "BOY_ST_WED";
                public const string StandardTimeThursday = "BOY_ST_THU";
                public const string StandardTimeFriday = "BOY_ST_FRI";
                public const string StandardTimeSaturday = "BOY_ST_SAT";
                public const string StandardTimeSunday = "BOY_ST_SUN";
                public const string StandardTimeHoliday = "BOY_ST_HOL";
            }
        }
    }

    /// <summary>
    /// Namespace filled with User Defined Objects which is used within the solution
    /// </summary>
    public struct Udo
    {
        /// <summary>
        /// Object ids passed to B1UserObjectDocument, as WorkWeekTemplateController does with
        /// WorkWeekTemplate.
        /// </summary>
        public const string Task = "BOY_38_TASK";
        public const string TimeRegistration = "BOY_38_TIME_REG";
        public const string WorkWeekTemplate = "BOY_38_WORKWEEKTMPL";
        public const string ManualCorrection = "BOY_38_MANUALCORRE";
    }

    /// <summary>
    /// Namespace filled with menu items
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Menu ids are distinct from each other, but several equal table or object texts, such as
        /// BOY_38_TASK, BOY_38_WWT and BOY_38_CONFIG.
        /// </summary>
        public const string B1TimeTaskHeader = "BOY_38_HEAD";
        public const string TaskWorkWeekSetup = "BOY_38_WWT";
        
        public const string ApproveTimeRegistration = "BOY_38_APP_TR";
        public const string DeleteTimeRegistration = "BOY_38_DEL_TR";

        public const string TaskHeader = "BOY_38_HEADER";
        public const string WeekSheet = "BOY_38_WK_SH";
        public const string Task = "BOY_38_TASK";
        public const string TimeReg = "BOY_38_TIME_SHORT";

        public const string BillingHeader = "BOY_38_BILLH";
        public const string BillingWizard = "BOY_38_BILL_WIZ";
        /// <summary>
        /// This id and the Multiple one differ only by a trailing M, so a prefix match on
        /// BOY_38_ORDER_LINE_ADD would catch both.
        /// </summary>
        public const string AddTaskToOrderLine = "BOY_38_ORDER_LINE_ADD";
        public const string AddTaskToOrderLineMultiple = "BOY_38_ORDER_LINE_ADDM";
        public const string RemoveTaskFromOrderLine = "BOY_38_ORDER_LINE_REM";
        public const string RevertApproveTimeRegistration = "BOY_38_REV_APP";
        
        public const string TaskTypeConfig = "BOY_38_TT_CONF";
        public const string RefreshCache = "BOY_38_TT_REFRESH";
        public const string Configuration = "BOY_38_CONFIG";

        /// <summary>
        /// Report ids share the BOY_38_RE prefix, except GotoTask, TaskStatusManagement and
        /// ManualCorrection in this group.
        /// </summary>
        public const string ReportHeader = "BOY_38_REHEAD";
        public const string MyTasks = "BOY_38_REMYTASK";
        public const string MyOwnedTasks = "BOY_38_REMYOTASK";
        public const string MyRegistrations = "BOY_38_REMYREG";
        public const string ReportTasksManagment = "BOY_38_RETASKMAN";
        public const string ReportRegistrationsManagment = "BOY_38_REREGMAN";
        public const string GotoTask = "BOY_38_GOTOTASK";
        public const string TaskStatusManagement = "BOY_38_TSM";
        public const string ReportMonthly = "BOY_38_REPMON";
        public const string ManualCorrection = "BOY_38_MANCOR";
    }
}
