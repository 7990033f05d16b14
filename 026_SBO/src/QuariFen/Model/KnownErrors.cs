using System;
using System.Collections.Generic;
using System.IO;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Represents a known error
    /// </summary>
    public abstract class KnownError
    {
        /// <summary>
        /// The keyword that is replaced by the exception message.
        /// </summary>
        internal const string ExceptionMessageKeyword = "#EXCEPTION_MESSAGE#";

        /// <summary>
        /// The keyword that is replaced by the human readable name of the running add-on. 
        /// </summary>
        internal const string AddonHumanName = "#ADDON_NAME#";

        /// <summary>
        /// Text to search for in the exception message
        /// </summary>
        public List<string> ErrorToLookFor { get; protected set; }

        /// <summary>
        /// Text to search for in the debug tab of the exception message box
        /// </summary>
        public List<string> StackTraceToLookFor { get; protected set; }

        /// <summary>
        /// The text to display to the user
        /// </summary>
        public string TextToDisplay { get; protected set; }

        /// <summary>
        /// Defines the type of known error 
        /// </summary>
        public KnownErrorType Type { get; protected set; }

        /// <summary>
        /// A help url where the user can read more about the known error 
        /// </summary>
        public string SolutionUrl { get; protected set; }

        /// <summary>
        /// Sets where this error can be encountered 
        /// </summary>
        public List<ErrorSource> ErrorSourcesToReactTo { get; protected set; }

        /// <summary>
        /// Sets which database source this error can be encountered on 
        /// </summary>
        public DatabaseSourceToReactTo DatabaseSourceToReactTo { get; protected set; } 

        /// <summary>
        /// The automatic solving action
        /// </summary>
        /// <returns></returns>
        public virtual bool SolutionAction()
        {
            // The base action does nothing and reports success, so error types that do not
            // override it count as solved whenever a caller runs the action.
            return true;
        }

        /// <summary>
        /// Shown after a successful solution action; left null by types that set no follow-up text.
        /// </summary>
        public string TextToDisplayAfterAction { get; protected set; } 
    }

    /// <summary>
    /// Provides a couple of properties that are technology independent, but related to being able 
    /// to connect a database (SBO Common or SBO Company) 
    /// </summary>
    public class DatabaseInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInformation"/> class. 
        /// </summary>
        /// <param name="databaseUsername">
        /// The user name to use when connecting to the database.
        /// </param>
        /// <param name="databasePassword">
        /// The password to use when connecting to the database.
        /// </param>
        /// <param name="server">
        /// The server/instance to connect to. 
        /// </param>
        /// <param name="database">
        /// The database to connect to. 
        /// </param>
        /// <param name="dataServerType">
        /// The type of the database. 
        /// </param>
#pragma warning disable 618
        [Obsolete("20120723 - Use overload that use integrated security")]

        public DatabaseInformation(string databaseUsername, string databasePassword, string server, string database,
                                   SAPbobsCOM.BoDataServerTypes dataServerType)
        {
            this.DatabaseUsername = databaseUsername;
            this.Database = database;
            this.Server = server;
            this.DatabasePassword = databasePassword;
            this.DataServerType = dataServerType;
            // This older overload always means SQL login with the given user and password.
            this.UseIntegratedSecurity = false;
        }
#pragma warning restore 618

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInformation"/> class.
        /// </summary>
        /// <param name="databaseUsername">
        /// The user name to use when connecting to the database.
        /// </param>
        /// <param name="databasePassword">
        /// The password to use when connecting to the database.
        /// </param>
        /// <param name="useIntegratedSecurity">
        /// Set to true to use windows AD credentials when connecting to database
        /// </param>
        /// <param name="server">
        /// The server/instance to connect to. 
        /// </param>
        /// <param name="database">
        /// The database to connect to. 
        /// </param>
        /// <param name="dataServerType">
        /// The type of the database. 
        /// </param>
        public DatabaseInformation(string databaseUsername, string databasePassword, bool  useIntegratedSecurity, string server, string database, SAPbobsCOM.BoDataServerTypes dataServerType)
        {
            this.UseIntegratedSecurity = useIntegratedSecurity;
            DatabaseUsername = databaseUsername;
            Database = database;
            Server = server;
            DatabasePassword = databasePassword;
            DataServerType = dataServerType;
        }

        /// <summary>
        /// Gets a value indicating whether to use windows credentials. If set to false, the use <see cref="DatabaseUsername"/> and <see cref="DatabasePassword"/> for information to when logging onto the database
        /// </summary>
        public bool UseIntegratedSecurity { get; private set; }

        /// <summary>
        /// Gets the type of the database. 
        /// </summary>
        public SAPbobsCOM.BoDataServerTypes DataServerType { get; private set; }

        /// <summary>
        /// Gets the server/instance.
        /// </summary>
        public string Server { get; private set; }

        /// <summary>
        /// Gets the database. 
        /// </summary>
        public string Database { get; private set; }

        /// <summary>
        /// Gets the user name used when connecting to the database.
        /// </summary>
        public string DatabaseUsername { get; private set; }

        /// <summary>
        /// Gets the password used when connecting to the database. 
        /// </summary>
        public string DatabasePassword { get; private set; }

        /// <summary>
        /// Returns a valid and properly formatted connection string based on the provided instance values. 
        /// </summary>
        /// <returns>A properly formatted connection string. </returns>
        public string GetConnectionString()
        {
            switch (DataServerType)
            {
                case SAPbobsCOM.BoDataServerTypes.dst_DB_2:
                case SAPbobsCOM.BoDataServerTypes.dst_SYBASE:
                case SAPbobsCOM.BoDataServerTypes.dst_MAXDB:
                    // These server types get no connection string, so callers must handle a null
                    // result before using it.
                    return null;

                case SAPbobsCOM.BoDataServerTypes.dst_HANADB:
                    var connectionStringHana = new System.Text.StringBuilder();
                    // IntPtr.Size is 8 only in a 64-bit process, so the driver name follows the
                    // bitness of the running add-on rather than of the machine.
                    connectionStringHana.Append(IntPtr.Size == 8 ? "DRIVER={B1CRHPROXY}" : "DRIVER={B1CRHPROXY32}");
                    // The HANA string always carries user and password; UseIntegratedSecurity is
                    // not consulted on this branch. The database name is quoted, so a schema such
                    // as SBODEMO gives CS="SBODEMO".
                    connectionStringHana.AppendFormat(";UID={0};PWD={1};SERVERNODE={2};CS=\"{3}\"",
                                                      this.DatabaseUsername, this.DatabasePassword, this.Server,
                                                      this.Database);

                    return connectionStringHana.ToString();
                    // Every type not listed above, including the SQL Server variants, is treated
                    // as a SQL Server style string.
                    default:

                    var connectionString = new System.Text.StringBuilder();

                    // With integrated security the stored user name and password are left out
                    // entirely, so they may be empty for this mode. The resulting form is, for
                    // example, Data Source=srv;Initial Catalog=db; Integrated Security = SSPI;
                    if (UseIntegratedSecurity)
                    {
                        connectionString.AppendFormat("Data Source={0};", this.Server);
                        connectionString.AppendFormat("Initial Catalog={0};", this.Database);
                        connectionString.AppendFormat(" Integrated Security = SSPI;");
                    }
                    else
                    {
                        connectionString.AppendFormat("Data Source={0};", this.Server);
                        connectionString.AppendFormat("Initial Catalog={0};", this.Database);
                        // Values are inserted as they stand; a password containing a semicolon
                        // would split into a further key and change the string's meaning.
                        connectionString.AppendFormat("User Id={0};", this.DatabaseUsername);
                        connectionString.AppendFormat("Password={0};", this.DatabasePassword);
                    }

                    return connectionString.ToString();
            }
        }
    }

    /// <summary>
    /// Represents the result of checking whether a connection can be made to a SQL or HANA database.
    /// </summary>
    public class DatabaseInformationConnectionResult
    {
        /// <summary>
        /// Gets a value indicating whether <see cref="DatabaseInformation"/> can be succesfully use to connect to a database. 
        /// </summary>
        public bool CanConnect { get; private set; }

        /// <summary>
        /// Gets a value indicating the reason the database instance is not able to log on. 
        /// </summary>
        public string ErrorMessage { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInformationConnectionResult"/> class.
        /// </summary>
        /// <param name="canConnect">
        /// Information on whether a connection can be made to the database using the supplied <see cref="DatabaseInformation"/>.
        /// </param>
        /// <param name="errorMessage">
        /// Value with the reason a connection could not be established.
        /// </param>
        public DatabaseInformationConnectionResult(bool canConnect, string errorMessage)
        {
            this.CanConnect = canConnect;
            this.ErrorMessage = errorMessage;
        }

    }
    /// <summary>
    /// Represents an known error where the dll cannot be extracted correctly from the cab files
    /// </summary>
    class KnownErrorErrorExtractingDllFromCab : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorErrorExtractingDllFromCab"/> class.
        /// </summary>
        public KnownErrorErrorExtractingDllFromCab()
        {
            // Any one of these texts in the exception message identifies this error; the list
            // keeps several wordings of the same failure.
            this.ErrorToLookFor = new List<string> { "-112 - Error extracting from cab", "Error extracting dll from cab", "Failed to Extract OBServer.dll from CAB File" };
            // The add-on name is concatenated in when the object is built, while the exception
            // keyword stays literal for the caller to replace.
            this.TextToDisplay = "Startup detected a known issue that that prevented '" + Addon.AddonData.AddonHumanName + "' from running." + Environment.NewLine + Environment.NewLine +
            "This of often an indication that there is not enough memory space in the disk where the temp folder is saved on, so please check this." + Environment.NewLine + Environment.NewLine +
                                 "Alternative there can be a corruption in the SBO-COMMON Database or a problem with the temp-path definition. Please see SAP Note 770557 for more information " + Environment.NewLine + Environment.NewLine + "(#EXCEPTION_MESSAGE#)";
            this.ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            this.Type = KnownErrorType.MessageBox;
            this.SolutionUrl = "http://www.addon-support.example/Link/FailedToExtractFromCab";
        }
    }

    /// <summary>
    /// Represents an known error where a form is reported as invalid
    /// </summary>
    class KnownErrorInvalidForm : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorInvalidForm"/> class.
        /// </summary>
        public KnownErrorInvalidForm()
        {
            this.ErrorToLookFor = new List<string> { "Form - Invalid Form" };
            // The keyword is kept in the text; with type Ignore it is not shown to the user.
            this.TextToDisplay = string.Format("Invalid form error: {0}", ExceptionMessageKeyword);
            this.ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            this.Type = KnownErrorType.Ignore;

        }
    }

    /// <summary>
    /// Represents an known error where a menu already exists
    /// </summary>
    public class KnownErrorMenuAlreadyExist : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorMenuAlreadyExist"/> class.
        /// </summary>
        public KnownErrorMenuAlreadyExist()
        {
            // The two entries differ in the dash character and in the spacing before the bracket,
            // so both spellings of the message match.
            this.ErrorToLookFor = new List<string> { "Menu – Already exists [66000-68]", "Menu - Already exists  [66000-68]" };
            this.TextToDisplay = string.Format("Menu – Already exists: {0}", ExceptionMessageKeyword);
            this.ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            this.Type = KnownErrorType.StatusbarWarning;

        }
    }

    /// <summary>
    /// Represents an known error where the ref count of an object is higher than zero
    /// </summary>
    class KnownErrorRefCountForThisObjectIsHigherThenZero : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorRefCountForThisObjectIsHigherThenZero"/> class.
        /// </summary>
        public KnownErrorRefCountForThisObjectIsHigherThenZero()
        {
            this.ErrorToLookFor = new List<string> { "Ref count for this object is higher then 0" };
            this.TextToDisplay = "Startup detected that it was unable to add the required userdefined tables and fields needed for add-on '" + Addon.AddonData.AddonHumanName + "'." + Environment.NewLine +
                                 "This error can happen in rare situations during extreme workloads. It can only happen when new metadata are being created (first time installation or activation of and previously inactivated module). Restart the add-on and the problem should disappear (on very slow machines this error can happen 3-4 times in a row)." + Environment.NewLine +
                                 "In some cases, other add-ons running at the same time can be the cause of this. If restart does not help, then stop all other addons, start '" + Addon.AddonData.AddonHumanName + "' and let it create its data. Once complete you can run the other add-ons as before. " + Environment.NewLine + "(#EXCEPTION_MESSAGE#)";
            this.ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            this.Type = KnownErrorType.MessageBox;
        }
    }

    /// <summary>
    /// Represents an known error where a resource error has occurred
    /// </summary>
    class KnownErrorResourceError : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorResourceError"/> class.
        /// </summary>
        public KnownErrorResourceError()
        {
            this.ErrorToLookFor = new List<string> { "-8006 - Resource Error" };
            // The text is a question because the type is Prompt; a yes answer is expected to lead
            // to SolutionAction below.
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running (Resource Error). Would you like the add-on to automatically fix this issue?";
            this.SolutionUrl = "http://www.addon-support.example/Link/ResourceError";
            this.TextToDisplayAfterAction = "Error fix was successfull. In order to continue, please restart the add-on. Should the error continue, then please contact your SAP partner";
            this.ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            this.Type = KnownErrorType.Prompt;
        }

        /// <summary>
        /// The automatic solution action
        /// </summary>
        /// <returns>A boolean indicating whether the error was solved or not </returns>
        public override bool SolutionAction()
        {
            try
            {
                //Get the full name of the temp directory for SM_OBS_DLL
                string path = System.IO.Path.GetTempPath() + @"\SM_OBS_DLL";

                //try to rename this folder
                if (System.IO.Directory.Exists(path))
                {
                    // The suffix carries only the date, minutes and seconds, not the hour, so a
                    // second fix attempt in the same minute and second of another hour on the same
                    // day gives an existing target name and Move throws, which the outer catch
                    // reports as a failed fix.
                    System.IO.Directory.Move(path, path + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }

                // The machine-wide temp folder is tried separately so that a failure there, such
                // as missing rights, is only logged and does not turn an already successful rename
                // of the user temp folder into a false result.
                try
                {
                    if (System.IO.Directory.Exists(@"C:\Windows\Temp\SM_OBS_DLL"))
                    {
                        System.IO.Directory.Move(@"C:\Windows\Temp\SM_OBS_DLL", @"C:\Windows\Temp\SM_OBS_DLL_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                    }
                }
                catch (Exception exception)
                {
                    SBO.Logging.Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue (Windows temp folder): Resource Error: {0}", exception), SBO.Logging.LogEntryType.Error);
                }
            }
            catch (Exception exception)
            {
                // Reaching here means the user temp folder could not be checked or renamed;
                // returning false tells the caller the fix did not happen, and no text after
                // action is meant for that case.
                SBO.Logging.Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: Resource Error: {0}", exception), SBO.Logging.LogEntryType.Error);
                //Rename failed
                return false;
            }
            // True is returned even when neither folder existed and nothing was renamed, so
            // success here means only that no rename threw.
            return true;
        }
    }
    /// <summary>
    /// Provides information on whether an error was a known error and what to do with it. Notice that many other aspects are
    /// left to the developer. 
    /// </summary>
    class KnownErrorResult
    {
        /// <summary>
        /// Gets a value indicating whether the error was a known error or not
        /// </summary>
        public bool WasKnownError { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the error form should be displayed or not.
        /// </summary>
        public bool ShouldDisplayErrorForm { get; protected internal set; }

        /// <summary>
        /// Gets the Url to the solution
        /// </summary>
        public string SolutionUrl { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the error should be written to the event log
        /// </summary>
        public bool ShouldLogToEventLog { get; protected internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorResult"/> class.
        /// </summary>
        /// <param name="wasKnownError">
        /// The was known error.
        /// </param>
        /// <param name="shouldDisplayErrorForm">
        /// The should display error form.
        /// </param>
        /// <param name="solutionUrl">
        /// The solution url.
        /// </param>
        /// <param name="shouldLogToEventLog">
        /// The should Log To EventLog.
        /// </param>
        public KnownErrorResult(bool wasKnownError, bool shouldDisplayErrorForm, string solutionUrl, bool shouldLogToEventLog)
        {
            this.WasKnownError = wasKnownError;
            this.ShouldDisplayErrorForm = shouldDisplayErrorForm;
            this.SolutionUrl = solutionUrl;
            this.ShouldLogToEventLog = shouldLogToEventLog;
        }

    }

    /// <summary>
    /// Represents an known error where "The Server threw an exception" has occured
    /// </summary>
    public class KnownErrorServerThrewAnException : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorServerThrewAnException"/> class.
        /// </summary>
        public KnownErrorServerThrewAnException()
        {
            // This HRESULT is the COM server fault code; the error applies to every error source,
            // not only start-up.
            ErrorToLookFor = new List<string> { "HRESULT: 0X80010105 (RPC_E_SERVERFAULT)" };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One that prevent the add-on from running correctly (The server threw an exception). Press yes to read more about the error or no to see the technical error";
            SolutionUrl = "http://www.addon-support.example/Link/ServerThrewAnException";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.Prompt;
        }

        /// <summary>
        /// The automatic solution action
        /// </summary>
        /// <returns>A boolean indicating whether the error was solved or not </returns>
        public override bool SolutionAction()
        {
            // The solution action opens the help link instead of repairing anything, and reports
            // success once the launch call returns.
            SBO.Businesslogic.ExternalLauncher.Run(SolutionUrl);
            return true;
        }
    }

    /// <summary>
    /// Represents an known error where "Unknown session" has occured
    /// </summary>
    public class KnownErrorUnknownSession : KnownError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnownErrorUnknownSession"/> class.
        /// </summary>
        public KnownErrorUnknownSession()
        {
            // Matched as plain text, so any message containing this number counts as this error.
            ErrorToLookFor = new List<string> { "100000004" };
            TextToDisplay = "Startup detected that it was unable to run '" + Addon.AddonData.AddonHumanName + "' (Unknown session)." + Environment.NewLine +
                            "This of often an error that follows after another startup error and user has tried to restart the add-on directly from the client. The problem lies in the SAP License server is not ready for a new connection. Please shut down the SAP Business One Client and start it again. If there is any errors prior to this please contact your SAP Partner with that error. " + Environment.NewLine + "(#EXCEPTION_MESSAGE#)";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.MessageBox;
        }
    }

}
