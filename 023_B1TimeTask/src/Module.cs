/*
 * Defines the add-on module for task and time registration in SAP Business One. It declares the
 * user tables, user fields and document objects the module stores its data in, the permission
 * tree, the UI event filter, the menus and the seed data, and it reacts to the cache-refresh menu
 * and to license results. Each setup override calls its base implementation first and then adds
 * its own entries, passing one ref metadataChanges flag through all calls. Table names from
 * SetupTables are reused in SetupUDO and SetupFields, and form ids recur across the permission
 * tree and event filter, so they must be changed together. Menus depend on ModuleLicenseCheck and
 * browser access; RemoveMenuItems undoes them, and PostLicenseCheck calls it after a failed
 * license check.
 */
using System;
using System.Collections.Generic;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.QuariFen;
using SBO.UI.Events;
using System.Linq;
using SBO.Logging;
using B1TimeTask.Control;
using Elderix.Utilities;
using SBO.QuariFen.LRF;
using SBO.Feedback.Control;
using SBO.Feedback.Model;

namespace B1TimeTask
{
    /// <summary>
    /// The module.
    /// </summary>
    public class Module : ModuleAdapter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the Module class.
        /// </summary>
        /// <param name="addonData">Data for the addon.</param>
        public Module(AddonData addonData)
            : base(addonData)
        {
            // Sets the help file the base class is given for this module; it is assigned in the
            // constructor so it is in place before any setup or menu method of the instance runs.
            base.OverwrittenHelpFileName = "B1TT.chm";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to set-up the tables in SAP Business One.
        /// </summary>
        /// <param name="metadataChanges">A boolean indicating if there are metadata changes.</param>
        public override void SetupTables(ref bool metadataChanges)
        {
            // Base tables are registered first. The same metadataChanges variable is passed by
            // reference to every call, so after this method the caller's flag reflects the whole
            // sequence rather than a single table.
            base.SetupTables(ref metadataChanges);

            // The configuration table has the NoObject table type, so no document object in
            // SetupUDO is built on it; SetupFields adds the module-wide default columns to it,
            // such as billing, transport, profit centre, project and task status defaults.
            UserDefinedTables.Add(
                "BOY_38_CONFIG", 
                "B1TT: Configuration", 
                SAPbobsCOM.BoUTBTableType.bott_NoObject, 
                ref metadataChanges, 
                true);

            // The DocumentLines table type lets this table act as a line table: SetupUDO lists it
            // as the child of the BOY_38_TASK object, and SetupFields gives it employee id,
            // employee name and allocated hours columns.
            UserDefinedTables.Add(
               "BOY_38_ALLOC_EMP",
               "B1TT: AllocatedEmployees",
               SAPbobsCOM.BoUTBTableType.bott_DocumentLines,
               ref metadataChanges,
               true);
           
            // Task header table of the Document type, because SetupUDO builds the BOY_38_TASK
            // document object on it. The task type and task status tables registered below are
            // named again when the task's type and status columns are added.
            UserDefinedTables.Add("BOY_38_TASK", "B1TT: Task", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);

            // Main table of the BOY_38_TIME_REG document object; note the object code differs from
            // this table name. SetupFields stores each registration's task key, employee, date,
            // hours, transport quantities and invoice references here.
            UserDefinedTables.Add(
                "BOY_38_TIMEREG_EX", "B1TT: Time registration", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);

            // Lookup table of task types without an object type; its name is passed again when the
            // task's BOY_TASK_TYPE column is created.
            UserDefinedTables.Add("BOY_38_TASK_TYPE", "B1TT: Task types", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
             
            // Lookup table of task statuses; SetupFields adds yes/no flags for registering hours,
            // billing and editing, and SetupData calls TaskStatusController.AddDefaultTaskStatus.
            UserDefinedTables.Add(
                "BOY_38_TASK_STAT", "B1TT: Task status", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            // Work week template table of the Document type, used by the BOY_38_WORKWEEKTMPL
            // object; it gets one standard-hours column per weekday, a holiday value, a name and a
            // description.
            UserDefinedTables.Add("BOY_38_WWT", "B1TT: Work week template", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);

            // Favorites table without an object type; its columns hold an employee number, a task
            // key, a name, remarks and prefilled hours and transport values.
            UserDefinedTables.Add(
              "BOY_38_FAV", "B1TT: Favorites", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            // Manual correction table, main table of the BOY_38_MANUALCORRE object, whose search
            // fields include the task key column added to it in SetupFields.
            UserDefinedTables.Add(
               "BOY_38_MANUALC", "B1TT: Manual correction", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);
        }

        /// <summary>
        /// Sets up the user permissions.
        /// </summary>
        /// <returns>A permission tree.</returns>
        public override PermissionTree SetupUserPermissionTree()
        {
            // The tree has a single top-level entry with an empty third argument and ten child
            // entries. Each child pairs a permission id with a translated label and one form id or
            // a list of form ids; the same form ids appear in SetupEventFilter, so a new form
            // usually needs entries in both places. The time registration entry covers both the
            // single registration form BOY_38_TIMEREG and the weekly form BOY_38_WEEK.
            var root = new PermissionTree(
                null,
                new PermissionEntry(
                    "BOY_B1_TIME_TASK",
                    B1TimeTask.LRF.Translation.B1TimeTask,
                    string.Empty,
                    true,
                    new PermissionEntry("BOY_B1TT_CONFIG", SboTranslation.Configuration, "BOY_38_CONFIG", true),
                    new PermissionEntry("BOY_B1TT_BILL", LRF.Translation.BillingWizard, "BOY_38_BILL_WIZ", true),
                    new PermissionEntry("BOY_B1TT_TT", LRF.Translation.SetupTaskTypes, "BOY_38_TT_CONF", true),
                    new PermissionEntry("BOY_B1TT_TIME", LRF.Translation.TimeRegistration, new List<string> { "BOY_38_TIMEREG", "BOY_38_WEEK" }, true),
                    new PermissionEntry("BOY_B1TT_WORK", LRF.Translation.WorkWeekSetup, "BOY_WORKWEEK", true),
                    new PermissionEntry("BOY_B1TT_REMYREG", LRF.Translation.MyRegistrations, "BOY_38_RMYREG", true),
                    new PermissionEntry("BOY_B1TT_REMYTAS", LRF.Translation.MyTasks, "BOY_38_RMYTAKS", true),
                    new PermissionEntry("BOY_B1TT_REREGOV", LRF.Translation.RegistrationsOverview, "BOY_38_RREGMAN", true),
                    new PermissionEntry("BOY_B1TT_RETASOV", LRF.Translation.TasksOverview, "BOY_38_RTAKSMAN", true),
                    new PermissionEntry("BOY_B1TT_MOTHREP", LRF.Translation.MonthlyReport, "BOY_38_RMONTHFOR", true)));

            return root;
        }

        /// <summary>
        /// Setups the UDO's.
        /// </summary>
        /// <param name="metadataChanges">
        /// if set to <c>true</c> metadata was changed.
        /// </param>
        public override void SetupUDO(ref bool metadataChanges)
        {
            // Base objects are set up before this module's four document objects, in the same
            // base-first order as SetupTables and SetupFields.
            base.SetupUDO(ref metadataChanges);

            // Search field sets map a column to the caption shown when searching the object.
            // Columns with the U_ prefix are the user fields that SetupFields creates without it,
            // so U_BOY_NAME refers to the BOY_NAME column of the object's main table.
            var findDefaultTask = new UserDefinedObjectsSearchFields { { "DocEntry", "Document number" }, { "U_BOY_NAME", "Name" } };
            var findTask = new UserDefinedObjectsSearchFields
                               {
                                   { "DocEntry", "Document number" }, { "U_BOY_TASKFK", "Task" }
                               };

            // Child mapping for the task object: the lines table BOY_38_ALLOC_EMP paired with its
            // A-prefixed name, the same pairing pattern each main table uses in the calls below.
            var childDefaultTask = new UserDefinedObjectsLines { { "BOY_38_ALLOC_EMP", "ABOY_38_ALLOC_EMP" } };

            // Used by the work week template object; its captions refer to the BOY_NAME and
            // BOY_DESCR columns that SetupFields adds to BOY_38_WWT.
            var findDefaultWWTCheck =  new UserDefinedObjectsSearchFields
                                {
                                    { "DocEntry", "Document Number" }, { "U_BOY_NAME", "Name" }, { "U_BOY_DESCR", "Description" }
                                };

            // Only the task object is given child lines. The five boolean arguments are identical
            // in all four calls, so the objects differ only in code, name, tables and search
            // fields.
            UserDefinedObjects.AddDocumentUdo(
                "BOY_38_TASK", "B1TT_Task", "BOY_38_TASK", false, false, true, false, false, findDefaultTask, "ABOY_38_TASK", childDefaultTask, ref metadataChanges);
            // The time registration object passes null for its search fields, unlike the other
            // three objects.
            UserDefinedObjects.AddDocumentUdo(
                "BOY_38_TIME_REG",
                "B1TT_TimeRegistration",
                "BOY_38_TIMEREG_EX",
                false,
                false,
                true,
                false,
                false,
                null,
                "ABOY_38_TIMEREG_EX",
                ref metadataChanges);
            // Work week template object, searchable by document number, name and description.
            UserDefinedObjects.AddDocumentUdo(
                "BOY_38_WORKWEEKTMPL",
                "B1TT_Work_Week_Template",
                "BOY_38_WWT",
                false,
                false,
                true,
                false,
                false,
                findDefaultWWTCheck,
                "ABOY_38_WWT",
                ref metadataChanges);
            // The manual correction object searches by document number and by U_BOY_TASKFK, the
            // task key column on BOY_38_MANUALC.
            UserDefinedObjects.AddDocumentUdo(
                "BOY_38_MANUALCORRE",
                "B1TT_Manual_correct",
                "BOY_38_MANUALC",
                false,
                false,
                true,
                false,
                false,
                findTask,
                "ABOY_38_MANUALC",
                ref metadataChanges);

            // The renames run after the objects are added, so an object that already existed under
            // another name gets the name given in the calls above. The first exception stops the
            // remaining renames in this block; it is logged, and setup continues without
            // rethrowing.
            try
            {
                // For Task
                UpdateUdoName("BOY_38_TASK", "B1TT_Task", ref metadataChanges);

                // For TimeRegistration
                UpdateUdoName("BOY_38_TIME_REG", "B1TT_TimeRegistration", ref metadataChanges);

                // For Work Week Template
                UpdateUdoName("BOY_38_WORKWEEKTMPL", "B1TT_Work_Week_Template", ref metadataChanges);
            }
            catch (Exception ex)
            {
                // string.Concat with the exception object inserts its ToString text, message and
                // stack trace, into the log entry.
                Log.WriteDefaultLogEntry(string.Concat("Error changing UDO Names: ", ex), LogEntryType.Error);
            }
        }

        /// <summary>
        /// Setups the user defined fields.
        /// </summary>
        /// <param name="metadataChanges">
        /// if set to <c>true</c> metadata was changed.
        /// </param>
        public override void SetupFields(ref bool metadataChanges)
        {
            // Base fields are added first. The calls below are grouped by the table they extend;
            // each table is either registered in SetupTables or a standard table (INV1, OHEM,
            // OCRD, OITM).
            base.SetupFields(ref metadataChanges);

            // One-character flag with default "N"; the other configuration flags, BOY_AAPPROVE and
            // BOY_OCSARFT, use the same single-character form.
            UserDefinedFields.AddAlphaRegular(
               "BOY_38_CONFIG", "BOY_DEFBILASD", "Default Billing As Draft", 1, "N", true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
              "BOY_38_CONFIG", "BOY_AAPPROVE", "Automatic Approval", 1, "N", true, ref metadataChanges);

            // Twenty-character text whose default is the string "13", not a number, so code that
            // needs an integer has to parse it.
            UserDefinedFields.AddAlphaRegular(
              "BOY_38_CONFIG", 
              "BOY_DEFBILTYPE", 
              "Default Billing As Draft", 
              20, 
              "13", 
              true, 
              ref metadataChanges);

            // The default is the enum member's integer rendered as text, so a member with value 0
            // would give "0". Stored rows therefore hold enum numbers, and the numbering of
            // TransportRegistration must stay stable for existing values to keep their meaning.
            UserDefinedFields.AddNumeric(
                "BOY_38_CONFIG",
                "BOY_TUR",
                "DefaultTransportUnitReg",
                metadataChanges: ref metadataChanges,
                defaultValue: Convert.ToInt32(Model.TransportRegistration.No).ToString());

            // Item code paired with BOY_TUR; 50 characters, the same width as the task's
            // BOY_USETRIC, so a configured default fits the task column.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_TURI",
                "DefaultTransportUnitRegItem",
                50,
                metadataChanges: ref metadataChanges);

            // Same enum-to-text default scheme as BOY_TUR, here with TransportTimeRegistration.No.
            UserDefinedFields.AddNumeric(
                "BOY_38_CONFIG",
                "BOY_TTR",
                "DefaultTransportTimeReg",
                metadataChanges: ref metadataChanges,
                defaultValue: Convert.ToInt32(Model.TransportTimeRegistration.No).ToString());

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_TTRI",
                "DefaultTransportTimeRegItem",
                50,
                metadataChanges: ref metadataChanges);

            // The billing format default comes from BillingType.Undefined, while the task's own
            // BOY_BILLT and BOY_INV_FORM columns are numeric with no default given.
            UserDefinedFields.AddNumeric(
                "BOY_38_CONFIG",
                "BOY_BF",
                "DefaultBillingFormat",
                metadataChanges: ref metadataChanges,
                defaultValue: Convert.ToInt32(Model.BillingType.Undefined).ToString());

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_CT",
                "DefaultConnectionType",
                20,
                metadataChanges: ref metadataChanges);

            // The status defaults are eight-character texts; "O" takes 1 character and "ONRFB"
            // takes 5, so both fit within that width.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_TSHR",
                "DefaultTaskStatusForHourlyRate",
                8,
                defaultValue: "O",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_TSFP",
                "DefaultTaskStatusFixedPrice",
                8,
                defaultValue: "ONRFB",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_TSNB",
                "DefaultTaskStatusNotBillable",
                8,
                defaultValue: "ONRFB",
                metadataChanges: ref metadataChanges);

            // Five profit centre defaults of 8 characters each, the same widths as BOY_PRFC to
            // BOY_PRFC5 on the task table.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_PC",
                "DefaultProfitCenter1",
                8,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_CONFIG",
               "BOY_PC2",
               "DefaultProfitCenter2",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_CONFIG",
               "BOY_PC3",
               "DefaultProfitCenter3",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_CONFIG",
               "BOY_PC4",
               "DefaultProfitCenter4",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_CONFIG",
               "BOY_PC5",
               "DefaultProfitCenter5",
               8,
               metadataChanges: ref metadataChanges);

            // Project, time item and task type defaults use the same widths as the task's BOY_PROJ
            // (20), BOY_ITM (50) and BOY_TASK_TYPE (50) columns.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_CONFIG",
                "BOY_PROJ",
                "DefaultProject",
                20,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
              "BOY_38_CONFIG",
              "BOY_TITEM",
              "DefaultTimeItem",
              50,
              metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
              "BOY_38_CONFIG",
              "BOY_TASKTYPE",
              "DefaultTaskType",
              50,
              metadataChanges: ref metadataChanges);

            // Added with AddText rather than AddAlphaRegular, so no length argument is given for
            // the administrators list.
            UserDefinedFields.AddText(
              "BOY_38_CONFIG",
              "BOY_TTAMINS",
              "TT Administrators",
              ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
              "BOY_38_CONFIG",
              "BOY_OCSARFT",
              "Owner can see all task regs",
              1,
              defaultValue: "N",
              metadataChanges: ref metadataChanges);

            // Unlike the configuration flags, the status flags pass the common YesNo valid-values
            // set and default to "Y", so a status row that doesn't set them allows registering,
            // billing and editing.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK_STAT",
                "BOY_CAN_REG",
                "Can register hours",
                1,
                valuesType: UserDefinedFieldsValidValues.Common.YesNo,
                defaultValue: "Y",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK_STAT",
                "BOY_CAN_BILL",
                "Can be billed",
                1,
                valuesType: UserDefinedFieldsValidValues.Common.YesNo,
                defaultValue: "Y",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK_STAT",
                "BOY_TIE",
                "Task is editable",
                1,
                valuesType: UserDefinedFieldsValidValues.Common.YesNo,
                defaultValue: "Y",
                metadataChanges: ref metadataChanges);

            #region Document

            // Fields on the standard invoice line table INV1: an external remark, a text of time
            // registrations and a task id. The task id here is numeric, while BOY_TASKFK on
            // registrations is 13-character text, so matching them needs a conversion.
            UserDefinedFields.AddText(
              "INV1",
              "BOY_38_EXT_REM",
              "External Remarks",
              ref metadataChanges);

            UserDefinedFields.AddText(
              "INV1",
              "BOY_38_TIME_REGS",
              "Time Registrations",
              ref metadataChanges);

            UserDefinedFields.AddNumeric(
                "INV1",
                "BOY_38_TASK_ID",
                "Task Id",
                ref metadataChanges);

            #endregion

            #region Default task

            // Allocated employee lines store the employee id as text of up to 100 characters,
            // unlike the numeric BOY_EMPFK on registrations.
            UserDefinedFields.AddAlphaRegular(
              "BOY_38_ALLOC_EMP",
              "BOY_EMPID",
              "EmployeeId",
              100,
              metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
             "BOY_38_ALLOC_EMP",
             "BOY_NAME",
             "Employee Name",
             100,
             metadataChanges: ref metadataChanges);

            // Allocated hours per employee line, a quantity column like the task's budget hours.
            UserDefinedFields.AddQuantity(
           "BOY_38_ALLOC_EMP",
           "BOY_HOURS",
           "AllocatedHours",
           ref metadataChanges);
            
            #endregion

            #region Task
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_NAME",
                "Task name",
                100,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_DESC",
                "Description",
                254,
                metadataChanges: ref metadataChanges);

            // The connected object and its id are two plain texts of 50 and 20 characters; no
            // table name is passed for either.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_CONNOBJ",
                "Connected object",
                50,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_CONNOBJID",
                "Connected object id",
                20,
                metadataChanges: ref metadataChanges);

            // Budget hours for the whole task, as a quantity column.
            UserDefinedFields.AddQuantity(
                "BOY_38_TASK",
                "BOY_HOURS",
                "Budget hours",
                ref metadataChanges);

            UserDefinedFields.AddDate(
                "BOY_38_TASK",
                "BOY_ST_DT",
                "Start date",
                ref metadataChanges);

            UserDefinedFields.AddDate(
                "BOY_38_TASK",
                "BOY_END_DT",
                "Expected billing date",
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_PRFC",
                "Profit centre 1",
                8,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TASK",
               "BOY_PRFC2",
               "Profit centre 2",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TASK",
               "BOY_PRFC3",
               "Profit centre 3",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TASK",
               "BOY_PRFC4",
               "Profit centre 4",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TASK",
               "BOY_PRFC5",
               "Profit centre 5",
               8,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_ITM",
                "Item",
                50,
                metadataChanges: ref metadataChanges);

            // Unlike most calls, the argument after the size is a table name from SetupTables,
            // BOY_38_TASK_TYPE; the status column below does the same with BOY_38_TASK_STAT.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_TASK_TYPE",
                "Task type",
                50,
                "BOY_38_TASK_TYPE",
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_PROJ",
                "Project",
                20,
                metadataChanges: ref metadataChanges);

            // Billing type and invoice format are numeric with no default given here, while the
            // configuration's BOY_BF default comes from BillingType.Undefined.
            UserDefinedFields.AddNumeric(
                "BOY_38_TASK",
                "BOY_BILLT",
                "Billing type",
                ref metadataChanges);

            UserDefinedFields.AddNumeric(
                "BOY_38_TASK",
                "BOY_INV_FORM",
                "Invoice format",
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_BP_C",
                "CardCode",
                15,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_BP_N",
                "CardName",
                100,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_EXT_REM",
                "External remark",
                254,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_INT_REM",
                "Internal remark",
                254,
                metadataChanges: ref metadataChanges);

            // Fixed price and invoiced amount are price columns, each paired with its own
            // three-character currency column, BOY_CURR and BOY_INV_AM_C.
            UserDefinedFields.AddPrice(
                "BOY_38_TASK",
                "BOY_FIXED",
                "Fixed price",
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_CURR",
                "Currency",
                3,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_STAT",
                "Status",
                50,
                "BOY_38_TASK_STAT",
                ref metadataChanges);

            UserDefinedFields.AddPrice(
                "BOY_38_TASK",
                "BOY_INV_AM",
                "Invoiced amount",
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_INV_AM_C",
                "Currency",
                3,
                metadataChanges: ref metadataChanges);

            // Per-task transport settings default to the same enum members as the configuration's
            // BOY_TUR and BOY_TTR.
            UserDefinedFields.AddNumeric(
                "BOY_38_TASK",
                "BOY_USETR",
                "UseTransportRegistration",
                metadataChanges: ref metadataChanges,
                defaultValue: Convert.ToInt32(Model.TransportRegistration.No).ToString());

            UserDefinedFields.AddNumeric(
                "BOY_38_TASK",
                "BOY_USETTR",
                "UseTransportTimeRegistration",
                metadataChanges: ref metadataChanges,
                defaultValue: Convert.ToInt32(Model.TransportTimeRegistration.No).ToString());

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_USETRIC",
                "TransRegistrationItemCode",
                50,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TASK",
                "BOY_USETTRIC",
                "TransTimeRegistrationItemCode",
                50,
                metadataChanges: ref metadataChanges);

            // Owner defaults to the text "-1" in a 30-character column, so a task row without an
            // owner set carries that string instead of an empty value.
            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TASK",
               "BOY_OWNER",
               "Owner",
               30,
               defaultValue: "-1",
               metadataChanges: ref metadataChanges);
            #endregion

            #region Registration

            // The task key on registrations is 13-character text, the same width as BOY_TASKFK on
            // manual corrections.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_TIMEREG_EX",
                "BOY_TASKFK",
                "Task id",
                13,
                metadataChanges: ref metadataChanges);

            // Registered hours and hours to be invoiced are separate quantity columns, so the two
            // values are stored independently.
            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_HOURS",
                "Hours",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_INV_HOURS",
                "Hours to be invoiced",
                ref metadataChanges);

            UserDefinedFields.AddNumeric(
                "BOY_38_TIMEREG_EX",
                "BOY_EMPFK",
                "Employee id",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddText(
                "BOY_38_TIMEREG_EX",
                "BOY_INTCOM_EX",
                "Internal remarks",
                ref metadataChanges);

            UserDefinedFields.AddText(
                "BOY_38_TIMEREG_EX",
                "BOY_EXTCOM_EX",
                "External remarks",
                ref metadataChanges);

            UserDefinedFields.AddDate(
                "BOY_38_TIMEREG_EX",
                "BOY_DT",
                "Date",
                ref metadataChanges);

            // The invoiced and approved flags default to "N"; no YesNo valid-values set is passed
            // for them, unlike the task status flags.
            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TIMEREG_EX",
               "BOY_INV",
               "Is invoiced",
               1,
               defaultValue: "N",
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TIMEREG_EX",
               "BOY_APP_EMP",
               "Approved",
               1,
               defaultValue: "N",
               metadataChanges: ref metadataChanges);

            // The invoice reference is kept as a numeric DocEntry plus an 11-character document
            // type text.
            UserDefinedFields.AddNumeric(
                "BOY_38_TIMEREG_EX",
                "BOY_DE",
                "Invoice DocEntry",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_TIMEREG_EX",
               "BOY_DOTY",
               "Invoice DocType",
               11,
               metadataChanges: ref metadataChanges);

            // Four transport quantities: transport and transport time, each with a billable
            // counterpart below.
            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_TRANS",
                "Transportation",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_TRANSTIME",
                "Transportation Time",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_BTRANS",
                "Billable Trans.",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_TIMEREG_EX",
                "BOY_BTRANSTIME",
                "Billable Trans. Time",
                ref metadataChanges);
            #endregion

            #region Employee
            // Employee master fields: a 254-character vehicle identification number and an
            // 11-character work week template reference.
            UserDefinedFields.AddAlphaRegular(
                "OHEM",
                "BOY_38_VIN",
                "Vehicle identification number",
                254,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "OHEM",
                "BOY_38_WWT",
                "Work week template",
                11,
                metadataChanges: ref metadataChanges);
            #endregion

            #region Work week template
            // Standard hours for each weekday plus a holiday value, all quantity columns;
            // SetupData calls WorkWeekTemplateController.SetupStandardConfiguration for this
            // template table.
            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_MON",
               "St. Time. Monday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_TUE",
               "St. Time. Tuesday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_WED",
               "St. Time. Wednesday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_THU",
               "St. Time. Thursday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_FRI",
               "St. Time. Friday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_SAT",
               "St. Time. Saturday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_SUN",
               "St. Time. Sunnday",
               ref metadataChanges);

            UserDefinedFields.AddQuantity(
               "BOY_38_WWT",
               "BOY_ST_HOL",
               "St. Time. Holiday",
               ref metadataChanges);

            // Name and description back the U_BOY_NAME and U_BOY_DESCR search fields of the work
            // week template object.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_WWT",
                "BOY_NAME",
                "Name",
                254,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_WWT",
                "BOY_DESCR",
                "Description",
                254,
                metadataChanges: ref metadataChanges);
            #endregion

            #region Manual Correction
            // Manual corrections hold a 13-character task key, an employee id as 11-character
            // text, a date, hours and a comment.
            UserDefinedFields.AddAlphaRegular(
                "BOY_38_MANUALC",
                "BOY_TASKFK",
                "Task id",
                13,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_MANUALC",
                "BOY_EMPFK",
                "Employee id",
                11,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddDate(
                "BOY_38_MANUALC",
                "BOY_DT",
                "Date",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_MANUALC",
                "BOY_HOURS",
                "Hours",
                ref metadataChanges);

            UserDefinedFields.AddText(
                "BOY_38_MANUALC",
                "BOY_COM",
                "Comment",
                ref metadataChanges);
            #endregion

            #region Business Partner
            // Business partner billing currency, three characters like the task currency columns.
            UserDefinedFields.AddAlphaRegular(
                "OCRD",
                "BOY_38_BILCUR",
                "B1TT: Billing Currency",
                3,
                metadataChanges: ref metadataChanges);
            #endregion

            #region Favorites
            // Favorite rows store the employee as a number, the task as 50-character text, a name,
            // both remarks and prefilled hours and transport quantities.
            UserDefinedFields.AddNumeric(
                "BOY_38_FAV",
                "BOY_EMP",
                "B1TT: Employee",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
               "BOY_38_FAV",
               "BOY_TASK",
               "B1TT: Task",
               50,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_38_FAV",
                "BOY_NAME",
                "B1TT: Name",
                100,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddText(
                "BOY_38_FAV",
                "BOY_INREM",
                "B1TT: Internal remark",
                ref metadataChanges);

            UserDefinedFields.AddText(
                "BOY_38_FAV",
                "BOY_EXREM",
                "B1TT: External remark",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_FAV",
                "BOY_HOURS",
                "B1TT: Hours",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_FAV",
                "BOY_TRANU",
                "B1TT: Tranport Unit",
                ref metadataChanges);

            UserDefinedFields.AddQuantity(
                "BOY_38_FAV",
                "BOY_TRANT",
                "B1TT: Transport Time",
                ref metadataChanges);

            #endregion

            #region Item
            // Item flag with YesNo valid values and default "N"; its description comes from
            // LRF.Translation passed through ShortenString(30) instead of a literal.
            UserDefinedFields.AddAlphaRegular(
               "OITM",
               "BOY_38_IISW",
               LRF.Translation.IncludeInTaskWizard.ShortenString(30),
               1,
               valuesType: UserDefinedFieldsValidValues.Common.YesNo,
               defaultValue: "N",
               metadataChanges: ref metadataChanges);
            #endregion
        }

        /// <summary>
        /// The setup event filter.
        /// </summary>
        /// <returns>
        /// The SBO.QuariFen.AddonEventFilter.
        /// </returns>
        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are added without any form argument, unlike every other event type in
            // this method, each of which lists the form types it applies to.
            base.EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            // For the forms 60100 and 9999 only the listed item ids are included, while the
            // module's own forms are included whole. A handler for a new form or item of this
            // event type also needs an entry here, since the filter limits which events the add-on
            // receives.
            base.EventFilter.Add(
             B1EventTypes.et_ITEM_PRESSED, 
             new B1EventFilterForm("BOY_38_TASK"), 
             new B1EventFilterForm("BOY_38_WEEK"), 
             new B1EventFilterForm("BOY_38_TIMEREG"), 
             new B1EventFilterForm("BOY_38_BILL_WIZ"), 
             new B1EventFilterForm("BOY_TASK_CHOOSE"), 
             new B1EventFilterForm("BOY_TIME_CHOOSE"), 
             new B1EventFilterForm("60100", new B1EventFilterItem("BOY_38_1"), new B1EventFilterItem("BOY_38_3"), new B1EventFilterItem("BOY_38_8")), 
             new B1EventFilterForm("9999", new B1EventFilterItem("1")), 
             new B1EventFilterForm("BOY_WORKWEEK"), new B1EventFilterForm("BOY_38_TT_CONF"), new B1EventFilterForm("BOY_38_CONFIG"), 
             new B1EventFilterForm("BOY_38_RMYTAKS"), 
             new B1EventFilterForm("BOY_38_RMYOTAKS"), new B1EventFilterForm("BOY_38_RTAKSMAN"), new B1EventFilterForm("BOY_38_RREGMAN"), 
             new B1EventFilterForm("BOY_38_RMYREG"), new B1EventFilterForm("BOY_38_TASKSTATUS"), new B1EventFilterForm("BOY_38_MYFAV"), 
             new B1EventFilterForm("BOY_38_LTTM"), new B1EventFilterForm("BOY_38_RMONTHFOR"), new B1EventFilterForm("BOY_38_MCORREC"));
            
            // Matrix link presses on the task, week, billing wizard, time chooser, favorites and
            // report forms.
            base.EventFilter.Add(
             B1EventTypes.et_MATRIX_LINK_PRESSED, 
             new B1EventFilterForm("BOY_38_TASK"), 
             new B1EventFilterForm("BOY_38_WEEK"), 
             new B1EventFilterForm("BOY_38_BILL_WIZ"), 
             new B1EventFilterForm("BOY_TIME_CHOOSE"), 
             new B1EventFilterForm("BOY_38_RMYREG"), 
             new B1EventFilterForm("BOY_38_RMYOTAKS"), 
             new B1EventFilterForm("BOY_38_RTAKSMAN"), 
             new B1EventFilterForm("BOY_38_RREGMAN"), 
             new B1EventFilterForm("BOY_38_RMYTAKS"), 
             new B1EventFilterForm("BOY_38_MYFAV"));
            
            // Choose-from-list events, again narrowing form 60100 to one item, BOY_38_4.
            base.EventFilter.Add(
             B1EventTypes.et_CHOOSE_FROM_LIST, 
             new B1EventFilterForm("BOY_38_TASK"), 
             new B1EventFilterForm("BOY_38_TIMEREG"), 
             new B1EventFilterForm("60100", new B1EventFilterItem("BOY_38_4")), 
             new B1EventFilterForm("BOY_38_WEEK"), 
             new B1EventFilterForm("BOY_38_BILL_WIZ"), 
             new B1EventFilterForm("BOY_38_CONFIG"), 
             new B1EventFilterForm("BOY_38_RMYTAKS"), 
             new B1EventFilterForm("BOY_38_RMYOTAKS"), 
             new B1EventFilterForm("BOY_38_RTAKSMAN"), 
             new B1EventFilterForm("BOY_38_RREGMAN"), 
             new B1EventFilterForm("BOY_38_RMYREG"), 
             new B1EventFilterForm("BOY_38_MYFAV"), 
             new B1EventFilterForm("BOY_38_LTTM"), 
             new B1EventFilterForm("BOY_38_RMONTHFOR"), 
             new B1EventFilterForm("BOY_38_MCORREC"));
            
            // Combo selections on the task, registration, billing wizard, week, BOY_38_LTTM and
            // report forms.
            base.EventFilter.Add(
                B1EventTypes.et_COMBO_SELECT, 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("BOY_38_TIMEREG"), 
                new B1EventFilterForm("BOY_38_BILL_WIZ"), 
                new B1EventFilterForm("BOY_38_RMYTAKS"), 
                new B1EventFilterForm("BOY_38_RMYOTAKS"), 
                new B1EventFilterForm("BOY_38_RMYREG"), 
                new B1EventFilterForm("BOY_38_RTAKSMAN"), 
                new B1EventFilterForm("BOY_38_RREGMAN"), 
                new B1EventFilterForm("BOY_38_WEEK"), 
                new B1EventFilterForm("BOY_38_LTTM"), 
                new B1EventFilterForm("BOY_38_TIMEREG"));
            
            // Validate events for the forms where entered values are checked, including the work
            // week and manual correction forms.
            base.EventFilter.Add(
             B1EventTypes.et_VALIDATE, 
             new B1EventFilterForm("BOY_38_TASK"), 
             new B1EventFilterForm("BOY_38_TIMEREG"), 
             new B1EventFilterForm("BOY_38_BILL_WIZ"), 
             new B1EventFilterForm("BOY_38_WEEK"), 
             new B1EventFilterForm("BOY_WORKWEEK"), 
             new B1EventFilterForm("BOY_38_MCORREC"), 
             new B1EventFilterForm("BOY_38_LTTM"), 
             new B1EventFilterForm("BOY_38_RMONTHFOR"));
           
            // Data load, add, update and delete are filtered for document forms; 60100 is listed
            // for add, update and delete but not for load.
            base.EventFilter.Add(
                B1EventTypes.et_FORM_DATA_LOAD, 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("BOY_38_MCORREC"), 
                new B1EventFilterForm("BOY_38_TIMEREG"));
            
            base.EventFilter.Add(
                B1EventTypes.et_FORM_DATA_ADD, 
                new B1EventFilterForm("BOY_38_TIMEREG"), 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("BOY_38_MCORREC"), 
                new B1EventFilterForm("60100"));
            
            base.EventFilter.Add(
                B1EventTypes.et_FORM_DATA_UPDATE, 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("60100"));
           
            base.EventFilter.Add(
                B1EventTypes.et_FORM_DATA_DELETE, 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("BOY_38_MCORREC"), 
                new B1EventFilterForm("60100"));
            
            base.EventFilter.Add(
                B1EventTypes.et_CLICK, 
                new B1EventFilterForm("BOY_38_TASK"), 
                new B1EventFilterForm("BOY_38_WEEK"), 
                new B1EventFilterForm("BOY_38_BILL_WIZ"), 
                new B1EventFilterForm("BOY_TIME_CHOOSE"), 
                new B1EventFilterForm("BOY_38_TT_CONF"), 
                new B1EventFilterForm("BOY_38_TASKSTATUS"), 
                new B1EventFilterForm("BOY_TASK_CHOOSE"), 
                new B1EventFilterForm("BOY_38_MYFAV"));
            
            // Double clicks on form 9999 are narrowed to item 7, whereas its pressed events use
            // item 1.
            base.EventFilter.Add(
                B1EventTypes.et_DOUBLE_CLICK, 
                new B1EventFilterForm("BOY_38_WEEK"), 
                new B1EventFilterForm("9999", new B1EventFilterItem("7")));
            
            base.EventFilter.Add(
                B1EventTypes.et_FORM_UNLOAD, new B1EventFilterForm("BOY_38_BILL_WIZ"));
            
            // Form load is filtered only for the form types 60100 and 139; right clicks below also
            // include 139.
            base.EventFilter.Add(
                B1EventTypes.et_FORM_LOAD, 
                new B1EventFilterForm("60100"), 
                new B1EventFilterForm("139"));
            
            base.EventFilter.Add(
                B1EventTypes.et_GOT_FOCUS, 
                new B1EventFilterForm("BOY_38_WEEK"), 
                new B1EventFilterForm("BOY_38_TIMEREG"), 
                new B1EventFilterForm("BOY_38_TASK"));
            
            // Lost focus events for the billing wizard and the report forms.
            base.EventFilter.Add(
                B1EventTypes.et_LOST_FOCUS, 
                new B1EventFilterForm("BOY_38_BILL_WIZ"), 
                new B1EventFilterForm("BOY_38_RMYREG"), 
                new B1EventFilterForm("BOY_38_RMYOTAKS"), 
                new B1EventFilterForm("BOY_38_RTAKSMAN"), 
                new B1EventFilterForm("BOY_38_RREGMAN"), 
                new B1EventFilterForm("BOY_38_RMYTAKS"));
            
            base.EventFilter.Add(
                B1EventTypes.et_RIGHT_CLICK, 
                new B1EventFilterForm("BOY_38_WEEK"), 
                new B1EventFilterForm("139"), 
                new B1EventFilterForm("BOY_38_TIMEREG"));
            
            base.EventFilter.Add(
                B1EventTypes.et_FORM_RESIZE, new B1EventFilterForm("BOY_38_BILL_WIZ"));
            
            base.EventFilter.Add(
                 B1EventTypes.et_FORM_CLOSE, new B1EventFilterForm("BOY_38_MYFAV"));

            base.EventFilter.Add(
                 B1EventTypes.et_PICKER_CLICKED, new B1EventFilterForm("BOY_38_WEEK"));

            // The base filter is mutated above and then returned, so this method and the base
            // class share one filter instance.
            return base.EventFilter;
        }

        /// <summary>
        /// Sets up the menu items.
        /// </summary>
        public override void SetupMenuItems()
        {
            // Base menus are created before the module's own.
            base.SetupMenuItems();

            // The menu icon is b1project.bmp in the add-on's resource folder, joined to the folder
            // path by string concatenation with a backslash.
            var archiveFoder = new SBO.QuariFen.Control.FolderController(this.AddonData);
            var resourcePath = archiveFoder.GetAddonResourceFolder() + @"\b1project.bmp";

            var administration = this.AddonData.AddonMenuItemHeader;
            // When ModuleLicenseCheck is true the administration items go under a new BOY_38_HEAD
            // header inside the add-on header; otherwise they are added directly to the add-on
            // header. RemoveMenuItems removes BOY_38_HEAD under the same condition.
            if (ModuleLicenseCheck)
            {
                administration = administration.AddMenuHeader("BOY_38_HEAD", LRF.Translation.B1TimeTask);
            }

            // The configuration and setup entries are skipped under browser access; the cache
            // refresh item below is added in both cases.
            if (!Addon.IsBrowserAccess())
            {
                administration.AddMenuItem("BOY_38_CONFIG", SboTranslation.Configuration);
                administration.AddMenuItem("BOY_38_TT_CONF", LRF.Translation.SetupTaskTypes);
                administration.AddMenuItem("BOY_38_WWT", LRF.Translation.SetupStandardWorkHours);
                administration.AddMenuItem("BOY_38_TSM", LRF.Translation.TaskStatusManagement);
                administration.AddMenuItem("BOY_38_MANCOR", LRF.Translation.ManualCorrection);
            }

            // Handled in EventMenu, which calls RefreshCache.
            administration.AddMenuItem("BOY_38_TT_REFRESH", LRF.Translation.RefreshCache);

            // Top-level folder on the main menu with the icon built above; RemoveMenuItems removes
            // it by the id BOY_38_HEADER.
            B1MenuItem folder = B1MenuItem.MainMenu.AddMenuHeader(
                "BOY_38_HEADER", LRF.Translation.B1TimeTask, 99, resourcePath);

            folder.AddMenuItem("BOY_38_TASK", LRF.Translation.Task);
            folder.AddMenuItem("BOY_38_WK_SH", LRF.Translation.WorkSheetWeek);
            folder.AddMenuItem("BOY_38_TIME_SHORT", LRF.Translation.TimeRegistration);

            // Billing is a nested header holding only the billing wizard item.
            folder.AddMenuHeader("BOY_38_BILLH", LRF.Translation.Billing).AddMenuItem("BOY_38_BILL_WIZ", LRF.Translation.BillingWizard);

            // The report menu ids differ from the report form ids used in the permission tree and
            // event filter, such as BOY_38_RETASKMAN here versus the form BOY_38_RTAKSMAN.
            B1MenuItem reports = folder.AddMenuHeader("BOY_38_REHEAD", SboTranslation.Reports);
            reports.AddMenuItem("BOY_38_RETASKMAN", LRF.Translation.TasksOverview);
            reports.AddMenuItem("BOY_38_REREGMAN", LRF.Translation.RegistrationsOverview);
            reports.AddMenuItem("BOY_38_REMYOTASK", LRF.Translation.TasksIOwn);
            reports.AddMenuItem("BOY_38_REMYTASK", LRF.Translation.MyTasks);
            reports.AddMenuItem("BOY_38_REMYREG", LRF.Translation.MyRegistrations);  
            reports.AddMenuItem("BOY_38_REPMON", LRF.Translation.MonthlyReport);
        }

        /// <summary>
        /// Removes the menu items.
        /// </summary>
        public override void RemoveMenuItems()
        {
            // Removes the base menus, then the main folder in every case and the BOY_38_HEAD
            // header only when ModuleLicenseCheck is true, matching how SetupMenuItems created
            // them.
            base.RemoveMenuItems();

            B1MenuItem.RemoveMenuItem("BOY_38_HEADER");

            if (ModuleLicenseCheck)
            {
                B1MenuItem.RemoveMenuItem("BOY_38_HEAD");
            }
        }

        /// <summary>
        /// Sets up the data.
        /// </summary>
        public override void SetupData()
        {
            // Base data first, then the standard work week configuration, then the default task
            // statuses.
            base.SetupData();
            WorkWeekTemplateController.SetupStandardConfiguration();
            TaskStatusController.AddDefaultTaskStatus();
        }

        /// <summary>
        /// Event handler for menu event.
        /// </summary>
        /// <param name="pVal">Business One menu event content.</param>
        /// <param name="eventForm">
        /// Form where event origins.
        /// </param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Base handling runs before the module's own switch on the menu id.
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_38_TT_REFRESH":
                    // Menu events arrive once before and once after the action; acting only when
                    // BeforeAction is false runs the refresh once per click.
                    if (!pVal.BeforeAction)
                    {
                        RefreshCache();
                    }

                    break;
            }
        }

        /// <summary>
        /// The update udoname.
        /// </summary>
        /// <param name="udoCode">
        /// The udo code.
        /// </param>
        /// <param name="udoName">
        /// The udo name.
        /// </param>
        /// <param name="metadataChanges">
        /// if set to <c>true</c> [metadata changes].
        /// </param>
        private static void UpdateUdoName(string udoCode, string udoName, ref bool metadataChanges)
        {
            // Check if name is correct
            if (UserDefinedObjects.GetAllUdos().Any(x => x.Key.ToUpperInvariant() == udoCode && x.Value.Name == udoName))
            {
                // Returns early when an object key, upper-cased, equals udoCode and its name
                // already matches. Only the key side is upper-cased, so udoCode must be passed in
                // upper case: a key "boy_38_task" matches "BOY_38_TASK" but never "boy_38_task".
                return;
            }

            // Past this point the name is missing or differs. The rename is tried only if the
            // current user has full permission for system permission id "500"; at any other level
            // the method returns without renaming and without error.
            var login = new B1BOB();
            var permissions = login.GetSystemPermission(Addon.CurrentUsername, "500");
            if (permissions == SAPbobsCOM.BoPermission.bop_Full)
            {
                // Not the correct name
                SAPbobsCOM.UserObjectsMD task =
                    (SAPbobsCOM.UserObjectsMD)
                    SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserObjectsMD);
                // The try/finally drops the COM object reference even when GetByKey or Update
                // throws.
                try
                {
                    // If no object exists under this code, nothing is changed and no error is
                    // raised.
                    if (task.GetByKey(udoCode))
                    {
                        if (task.Name != udoName)
                        {
                            // Change name
                            task.Name = udoName;
                            // The DI API Update returns 0 on success; only then is the ref flag
                            // set to true.
                            if (task.Update() == 0)
                            {
                                metadataChanges = true;
                            }
                            else
                            {
                                // A nonzero result becomes an exception with the code, the
                                // attempted name and the last DI error text; it passes through the
                                // finally block to SetupUDO, whose catch logs it and skips the
                                // remaining renames.
                                throw new Exception(string.Format(
                                    "Error updating UDO name: {0} - {1} ({2})", task.Code, task.Name, new GetLastError().Description));
                            }
                        }
                    }
                }
                finally
                {
                    // Dropping the reference and forcing a collection lets the runtime release the
                    // underlying COM object now rather than at a later collection.
                    task = null;
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// The refresh cache.
        /// </summary>
        private static void RefreshCache()
        {
            // A warning is shown before the refresh and a success message after; if
            // RefreshAllCache throws, the success message is never shown and the exception reaches
            // EventMenu.
            Notification.StatusbarWarning(LRF.Translation.RefreshingCachedThisCanTakeSeveralSeconds);
            CacheController.RefreshAllCache();
            Notification.StatusbarSuccess(LRF.Translation.RefreshComplete);
        }

        /// <summary>
        /// Post license check event.
        /// </summary>
        /// <param name="licenseStatus">License status.</param>
        public override void PostLicenseCheck(SBO.QuariFen.Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            // Any status other than Success removes the module's menus, including the BOY_38_HEAD
            // header when ModuleLicenseCheck is true.
            if (licenseStatus != SBO.QuariFen.Status.Success)
            {
                RemoveMenuItems();
            }
        }

        /// <summary>
        /// Method to report feedback from the system.
        /// </summary>
        /// <returns>Collected data to the feedback system.</returns>
        public override FeedbackModule ReportFeedback()
        {
            // The feedback is identified by ProductIdentifier and a fixed display name.
            var myModule = new FeedbackModule(Module.ProductIdentifier, "B1 Time Task");
            // The task count is the Count of the collection returned by TaskController.GetTasks,
            // so the whole collection is obtained just to be counted.
            myModule.AddEntry(new ModuleEntry("Number of Tasks", TaskController.GetTasks().Count, Operation.Amount));
            // BillingRuns is a static field, so it holds whatever value has been assigned to it in
            // this process, starting from 0, and is read here as is.
            myModule.AddEntry(new ModuleEntry("Billing Wizard runs", Module.Feedback.BillingRuns, Operation.Count));
            return myModule;
        }

        /// <summary>
        /// The feedback.
        /// </summary>
        public struct Feedback
        {
            /// <summary>
            /// The billing runs.
            /// </summary>
            public static int BillingRuns;
        }

        #endregion

        /// <summary>
        /// The product identifier.
        /// </summary>
        public const string ProductIdentifier = "BOY_38_B1TT";
    }
}
