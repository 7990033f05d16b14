/*
 * Opens the link to the running UI application. Connect picks a connection string, calls
 * SboGui.Connect and reads an optional application id from the command line. It stores the
 * resulting Application in SboApplication, which the other UI classes read, so Connect must run
 * before them. Any failure is rethrown as UiConnectionException, carrying the original message and
 * the stored connection string.
 */
namespace SBO.UI
{
    using System;

    using SAPbouiCOM;

    public static class Connection
    {
        public const string DeveloperConnectionString =
            "0030002C0030002C00530041005000420044005F00440061007400650076002C0050004";

        internal static string ConnectionString = null;
        /// <summary>
        /// Created once in the static constructor and shared by every Connect and
        /// GetAppIdFromProcessId call.
        /// </summary>
        private static readonly SboGuiApi SboGui;

        static Connection()
        {
            SboGui = new SboGuiApiClass();
        }

        public static void Connect()
        {
            Connect(false);
        }
        public static void Connect(bool useDeveloperConnectionString)
        {
            try
            {
                // get the connection string
                if (!useDeveloperConnectionString)
                {
                    ConnectionString = Environment.GetCommandLineArgs().Length > 1
                                           ? Environment.GetCommandLineArgs()[1]
                                           : DeveloperConnectionString;

                    SboGui.Connect(ConnectionString);
                }
                else
                {
                    // This branch leaves ConnectionString as it was, so an error message from it
                    // shows null unless an earlier Connect stored a value.
                    SboGui.Connect(DeveloperConnectionString);
                }

                int? appId = null;

                try
                {
                    if (Environment.GetCommandLineArgs().Length > 2)
                    {
                        string strAppId = System.Environment.GetCommandLineArgs()[2];

                        // A third argument such as appid:7 matches case-insensitively, and
                        // removing the six-character prefix leaves 7. A non-numeric rest throws
                        // into the empty catch and leaves appId null, so -1 is passed below.
                        if (strAppId.ToUpperInvariant().StartsWith("APPID:"))
                        {
                            strAppId = strAppId.Remove(0, "APPID:".Length);
                            appId = Convert.ToInt32(strAppId);
                        }
                    }
                }
                catch { }

                // connect to the application
                SboApplication = appId.HasValue ?
                            SboGui.GetApplication(appId.Value) :
                            SboGui.GetApplication(-1);

                if (SboApplication == null)
                {
                    throw new NoApplicationException();
                }
             }
            catch (Exception ex)
            {
                throw new UiConnectionException(string.Format("Error connecting to UI ({0}) [Connection string: {1}]", ex.Message, ConnectionString), ex);
            }
        }


        public static Application SboApplication { get; set; }

        public static int GetAppIdFromProcessId(int processId)
        {
            return SboGui.GetAppIdFromProcessId(processId);
        }
    }
}
