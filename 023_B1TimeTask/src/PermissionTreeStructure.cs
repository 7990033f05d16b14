/*
 * Holds fixed string identifiers as constants: one root identifier and a nested group of
 * sub-identifiers, each read as B1TimeTask.Sub.Name without creating any object.
 */
using SAPbouiCOM;

namespace B1TimeTask
{
    public class PermissionTreeStructure
    {
        public PermissionTreeStructure()
        { }

        #region Permissions
        /// <summary>
        /// Acts only as a container for constants and has no instance fields.
        /// </summary>
        public struct B1TimeTask
        {
            /// <summary>
            /// C# const values are copied into calling code at compile time, so changing one
            /// requires recompiling its callers.
            /// </summary>
            public const string Uid = "BOY_B1_TIME_TASK";
            public struct Sub
            {
                public const string Configuration = "BOY_B1TT_CONFIG";
                public const string Task = "BOY_B1TT_TASK";
                public const string TimeRegistration = "BOY_B1TT_TIME";
                public const string BillingForm = "BOY_B1TT_BILL";
                public const string TaskTypeSetup = "BOY_B1TT_TT";
                public const string WorkWeekSetup = "BOY_B1TT_WORK";
                public const string ReportMyRegistrations = "BOY_B1TT_REMYREG";
                public const string ReportMyTasks = "BOY_B1TT_REMYTAS";
                public const string ReportRegistrationsOverview = "BOY_B1TT_REREGOV";
                public const string ReportTaskOverview = "BOY_B1TT_RETASOV";
                public const string MonthlyReport = "BOY_B1TT_MOTHREP";
            }
        }
        #endregion
    }
}
