/*
 * Runs the startup, event routing and shutdown of a SAP Business One add-on whose features come
 * from a list of modules. Start connects to the UI API and, with single sign-on, to the DI API,
 * then runs tables, fields, keys, UDOs, data, permissions and the upgrade check across every
 * module, applies the event filter, attaches the client event handlers, starts timers and a
 * background license check, and blocks in a message loop unless in scripting mode. Most handlers
 * first pass the event to built-in forms, then to each licensed module in list order until one
 * clears BubbleEvent. AddonData, AddonModules, License and the lazily cached company properties
 * are static and are read by every handler, so Start must have assigned them before events arrive.
 * Shutdown and company change remove menu items, notify the modules and end the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elderix.TSQLToHANA;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.Control.CopySystemInformation;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DataAccess.DI;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.ID;
using System.Windows.Forms;
using SBO.Enviroment;
using System.Threading;
using static SBO.QuariFen.Control.ParentProcessController;
using SBO.UI.FormItems;
using SBO.UI.HostedForm.Control;
using System.IO;
using System.Reflection;
using SBO.Feedback.Control;
using SBOLicense;
using Log = SBO.Logging.Log;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace SBO.QuariFen
{
	public abstract partial class Addon
	{
		/// <summary>
		/// Joins the installation id and the system id into the customer identifier that
		/// LicenseSystemCheck sends to the license download and shows in its messages. For example,
		/// installation "123" and system "ABC" give "123_BOY_ABC". Changing it changes every
		/// identifier sent from this process.
		/// </summary>
		public const string LicenseKeySeperator = "_BOY_";

		/// <summary>
		/// Assigned once in Start from its argument. Nearly every setup step and every event
		/// handler walks it by index, so it must be set before ConnectToUi, the Setup calls and
		/// SetupEventHandlers run.
		/// </summary>
		internal static AddonModules AddonModules;
		/// <summary>
		/// Written by EventMenu and EventItem when certain menu ids or items are pressed before
		/// action, and read by ReactToShutdown. It decides whether the process exits at once or
		/// through the Finish thread, and whether modules are told that the client itself is
		/// closing.
		/// </summary>
		private static ShutdownType _shutdownType;
		/// <summary>
		/// Built-in forms created in RegisterModuleForms. EventMenu and EventItem hand every menu
		/// and item event to each of them before any module, whatever the license state. Other
		/// handlers do not use this list.
		/// </summary>
		private static ModuleFormCollection _moduleForms;
		/// <summary>
		/// Thread that runs Finish, so the client callback that started the shutdown can return
		/// before the process exits.
		/// </summary>
		private static Thread _shutdownThread;
		/// <summary>
		/// Counts help-button presses per "formType-itemUid" key. Start creates a new empty
		/// dictionary and TriggerHelpButton increments it. Nothing here reads it back.
		/// </summary>
		public static Dictionary<string, int> MiniHelpCount;
		/// <summary>
		/// When true at the end of Start, the feedback form opens once after the ready message.
		/// </summary>
		public static bool ShowPaticipateFeedbackForm = false;

		public delegate void LicenseCheckCompleteDelegate(EventArgs e);


		public static event LicenseCheckCompleteDelegate LicenseCheckCompleted;
		/// <summary>
		/// Raised only from LicenseCheckWorkerComplete, when the background license check finished
		/// without an exception. Subscribers receive null instead of an EventArgs instance.
		/// </summary>
		internal static void InvokeLicenseCheckCompleted()
		{
			if(LicenseCheckCompleted != null) LicenseCheckCompleted(null);
		}

		/// <summary>
		/// Wall-clock time stamped as the first step of Start, so it covers the whole startup
		/// including the connection retries.
		/// </summary>
		public static DateTime AddonStartTime
		{
			get { return _addonStartTime; }
		}

		/// <summary>
		/// Set from the Start argument. ConnectToUi and ConnectToDi set its ConnectedToUi and
		/// ConnectedToDi flags, which decide how ShowError displays errors, whether the log gets DI
		/// details and whether widgets and right-click filtering are set up.
		/// </summary>
		public static AddonData AddonData { get; private set; }

        /// <summary>
        /// Indicates if the addon requires a restart of SAP Business One in order to fully work. (Can for instance happen on first startup with an addon that have metadata)
        /// </summary>
        public static bool RequiresRestart { get; set; }

        /// <summary>
        /// Indicates if a cache refresh occured during startup of the addon or not.
        /// </summary>
        public static bool CacheWasPurgedDuringStartup { get; private set; }

		/// <summary>
		/// Code chosen by SetupLanguage from the client language, for example "DK" for Danish,
		/// "PT-BR" for Brazilian Portuguese and "UK" for English or any unmapped language.
		/// </summary>
		public static string LanguageIdentifier { get; private set; }
		/// <summary>
		/// Replaced several times. Start sets a temporary valid license, or a not-valid one when
		/// checks are off. The background LicenseSystemCheck then sets the real result, and
		/// timeouts or worker errors mark it failed. The event handlers gate module calls on its
		/// Status.
		/// </summary>
		public static License License { get; private set; }
		/// <summary>
		/// Seconds between forced collections by the memory cleaner. Start sets it to 10 before
		/// StartMemoryCleaner reads it, so a value set before Start is overwritten. Zero or less
		/// starts no timer.
		/// </summary>
		public static int MemoryRefreshInterval { get; set; }
		/// <summary>
		/// SetupEventFilter turns this flag and CatchStatusbarEvent on when any merged filter asks
		/// for them. Once true they are never turned off there.
		/// </summary>
		public static bool CatchProgressbarEvent { get; set; }
		public static bool CatchStatusbarEvent { get; set; }

	    /// <summary>
	    /// Filled by CachedStartupInformationController early in Start and given version values by
	    /// CacheDiStartupInformation. It stays null if the first caching step throws.
	    /// </summary>
	    public static CachedStartupInformation CachedStartupInformation { get; private set; }
		/// <summary>
		/// Id of the process that launched this add-on, or -1 when it could not be read. A value of
		/// -1 disables both the process monitor and the parent-alive check in ShowError.
		/// </summary>
		private static int ParentProcessId { get; set; }
		/// <summary>
		/// Start sets it to English, and SetupLanguage replaces it with the client language, or
		/// English if the client cannot be asked.
		/// </summary>
		public static BoLanguages CurrentRunningLanguage { get; set; }

		/// <summary>
		/// Read from the UI company on first use and then cached for the process. IsNullOrEmpty is
		/// the cache test, so an empty user name is fetched again on every access. The first call
		/// needs a live UI connection.
		/// </summary>
		public static string CurrentUsername
		{
			get
			{
				if (string.IsNullOrEmpty(_currentUsername))
				{
					_currentUsername = UI.Connection.SboApplication.Company.UserName;
				}
				return _currentUsername;
			}
		}

		/// <summary>
		/// Same lazy read-once pattern as CurrentUsername. ShowError uses it as the HANA schema
		/// name.
		/// </summary>
		public static string CurrentDatabaseName
		{
			get
			{
				if (string.IsNullOrEmpty(_currentDatabaseName))
				{
					_currentDatabaseName = UI.Connection.SboApplication.Company.DatabaseName;
				}
				return _currentDatabaseName;
			}
		}

		/// <summary>
		/// Reads the server type from the DI company only when AddonData is still null or DI is
		/// connected, and then pins it with _currentDatabaseTypeSet. Before that it returns the
		/// enum default without caching, so the first read after ConnectToDi fetches the real
		/// value.
		/// </summary>
		public static SAPbobsCOM.BoDataServerTypes CurrentDatabaseType
		{
			get
			{
				if (!_currentDatabaseTypeSet)
				{
                    if (AddonData == null || AddonData.ConnectedToDi){
					    _currentDatabaseType = DI.Connection.SboCompany.DbServerType;
					    _currentDatabaseTypeSet = true;
                    }
				}
				return _currentDatabaseType;
			}
		}

		/// <summary>
		/// True only when the numeric server type equals 9. Before DI is connected the enum default
		/// (0) comes back, so this is false then, and the HANA-only tables and fields depend on the
		/// DI connection being made first.
		/// </summary>
		public static bool IsHanaConnection
		{
			get { return ((int) Addon.CurrentDatabaseType) == 9; }
		}

		/// <summary>
		/// Looks for a ClientType property on the UI application object by reflection, so the code
		/// also works when the interop type lacks it. Only a value whose text is "ct_Browser" gives
		/// true. A missing property or any exception gives false. Every result, including false, is
		/// cached in _isBrowserAccessCache for the life of the process. The attribute lets the
		/// catch receive corrupted-state exceptions from the COM call.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		public static bool IsBrowserAccess()
		{
			if(_isBrowserAccessCache.HasValue) return _isBrowserAccessCache.Value;

			try
			{
				var property = UI.Connection.SboApplication.GetType().GetProperty("ClientType");
                if (property != null)
				{
					// The property value is compared through ToString, so an enum value named
					// ct_Browser and a plain string with the same text both match.
					var isBrowser = property.GetValue(UI.Connection.SboApplication, System.Reflection.BindingFlags.GetProperty, null, null, null).ToString() == "ct_Browser";
					_isBrowserAccessCache = isBrowser;
					return isBrowser;
				}

				_isBrowserAccessCache = false;
				return false;
            }
            catch
            {
				_isBrowserAccessCache = false;
				return false;
            }
		}

      #region Application start/stop

      /// <summary>
      ///   Start the add-on
      /// </summary>
      /// <param name = "addonData">data and settings used to specify information about this add-on</param>
      /// <param name = "addonModules">List of modules (if any) that should be used in this Add-On</param>
      public static void Start(AddonData addonData, AddonModules addonModules)
      {
         // Any exception that escapes startup goes to ShowError with the Startup source, and
         // metadata auto refresh is switched back on. The message loop is then never entered and
         // Start returns.
         try
         {
            // First statement so AddonStartTime includes everything that follows.
            _addonStartTime = DateTime.Now;
            MiniHelpCount = new Dictionary<string, int>();

            //Default SAP language is English
            CurrentRunningLanguage = BoLanguages.ln_English;

            // The Windows Forms hooks are only set when not scripting, because only that mode runs
            // Application.Run. SetUnhandledExceptionMode must run before any Windows Forms control
            // exists, which is why it comes first.
            if (!ScriptingMode)
            {
                Application.ThreadException += ApplicationThreadException;
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            // Catches exceptions from any thread for the whole domain. The handler shows the error
            // and exits with code 0.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            //Setup error logging in order to ensure we log errors that are not handled in tasks
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException +=
                (sender, args) =>
                {
                    // The log write is wrapped because this event fires on the finalizer thread; a
                    // throwing log call must not raise a new exception there.
                    try
                    {
                        Logging.Log.WriteDefaultLogEntry("Unhandled exception in task. Exception: " + args.Exception);
                    }
                    catch
                    {
                        //Do nothing
                    }
                    
                };
            // Defaults applied on every Start. RequiresRestart is set again from metadataChanges
            // near the end of the single sign-on block.
            MemoryRefreshInterval = 10;
            RequiresRestart = false;

            // Assigned before the folder check, logging and UI connection. ConnectToUi writes
            // AddonData.ConnectedToUi, and SetupLanguage and RegisterModuleForms walk
            // AddonModules.
            AddonData = addonData;
            AddonModules = addonModules;

            // Measures the whole startup. Its elapsed seconds become _startupTime, which is sent
            // with usage data on shutdown and company change.
            var timer = System.Diagnostics.Stopwatch.StartNew();

            //Setup of logging and connections
            CacheWasPurgedDuringStartup = new FolderController(addonData).ValidateCachedData();
            // The default log must exist before ConnectToUi, which writes warning and extended
            // entries. The UI connection must exist before the status-bar notices that follow.
            InitializeDefaultEventlog(addonData);
            ConnectToUi();

            //Inform users about activities that effects performance of the application
            if (new FileOptionController(FileType.ExtendedLogStartup).IsFilePresent(default(FileLocation)))
            {
               // Both checks only test whether an option file exists at the default location and
               // show a status-bar notice; they change no log setting here.
               UI.Notification.StatusbarError("NB: Addon: " + AddonData.AddonHumanName + " have extended startup logging activated. While this is good for troubleshooting it is recommended that it is turned off again once issue have been resolved as extended logging degrade performance");
            }
            if (new FileOptionController(FileType.ExtendedLogBusinessLogic).IsFilePresent(default(FileLocation)))
            {
               UI.Notification.StatusbarError("NB: Addon: " + AddonData.AddonHumanName + " have extended businesslogic logging activated. While this is good for troubleshooting it is recommended that it is turned off again once issue have been resolved as extended logging degrade performance");
            }


            // The probe runs before anything that relies on LINQ. See DoTheDotNetCheck for how it
            // surfaces a missing assembly.
            CheckForDotNet3Point5OrHigher();

            //Get ParentProcessId if possible
            try
            {
            	// On failure the id stays -1, which StartProcessMonitor and ShowError read as "no
            	// parent to watch".
            	ParentProcessId = ParentProcessUtilities.GetParentProcess();
            }
            catch (Exception ex)
            {
            	Logging.Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - Failed: " + ex, Logging.ExtendedLogCategory.Startup);
            	ParentProcessId = -1;
            }
            
            //Cache information used during startup
            try
            {
            	// Failure is tolerated and leaves CachedStartupInformation null. The assignments
            	// in CacheDiStartupInformation each sit in their own empty catch, so they are then
            	// skipped without a message.
            	CachedStartupInformation = CachedStartupInformationController.CacheStartupInformation();
            }
            catch(Exception ex)
            {
                //No harm done
                Logging.Log.WriteExtendedDefaultLogEntry("CacheStartupInformation - Failed: " + ex, Logging.ExtendedLogCategory.Startup);
            }

            try
            {
                // Known-error definitions are fetched best effort. A failure only appears in the
                // extended startup log, and ShowError then works with whatever the known-error
                // check finds.
                KnownErrorOnlineController.DownloadKnownErrors(addonData);
            }
            catch (Exception ex)
            {
                //No harm done
                Logging.Log.WriteExtendedDefaultLogEntry("DownloadKnownErrors - Failed: " + ex, Logging.ExtendedLogCategory.Startup);
            }

            //Registration of modules and forms
            RegisterModuleForms();
            // Runs after form registration and before the menus are built, so the SboTranslation
            // culture it sets is already in place when SetupMenuItemsLicense and the modules read
            // translated captions.
            SetupLanguage();

            // The text grows by one fragment per finished phase and is shown again each time as
            // "n/5: …". For example, after metadata the bar reads "2/5: Name - <testing text><menu
            // ok> - <metadata ok>".
            var messageText = new System.Text.StringBuilder();
            messageText.AppendFormat("{0} - {1} ", AddonData.AddonHumanName, SboTranslation.TestOfComponentsPleaseWait);

            // Passed by ref through tables, fields, keys, UDOs and the upgrade check. Any of them
            // may set it, and at the end it becomes RequiresRestart and triggers the restart
            // message.
            bool metadataChanges = false;

            try
            {
                // The freeze is always undone by the finally below, even when a step throws. Menu
                // setup runs while frozen.
                FreezeMainMenu();
                SetupMenuItems();

                //Enable development mode i SBO if addon is in development mode
                SetDevelopmentMode();

                messageText.Append(SboTranslation.MenuItemsOk);

                // The total of 5 steps is fixed in the text, even when single sign-on is off and
                // only step 1 is shown.
                UI.Notification.StatusbarWarning(string.Format("1/{0}: {1}", 5, messageText));

                #region SBO_SINGLE_SIGN_ON

                // All DI and database work runs only with single sign-on. Without it there is no
                // DI connection, no metadata, data, permission or upgrade step, and
                // metadataChanges stays false.
                if (AddonData.SingleSignOn)
                {
                    // DI must be connected before DataLayer is initialised and before
                    // CurrentDatabaseType is first read. IsHanaConnection, the B1RecordsetCommand
                    // group check and every metadata call below depend on it.
                    ConnectToDi();
                    DataLayer.Initialize(new B1RecordsetDataLayerProvider());

                    if (_uiConnectionWasMadeViaDeveloperConnectionString)
                    {
                        //In case your SAP Session is started with Shift+click on the SAP Business One icon then SAP will
                        //not register the plugin into the SAP adminsitration for addons and instead just showup the plugin
                        //within SAP. This is a massive problem as the add-on is possible to be optional.
                        //This method will check if the running adon is optional and in such cases just ends it as the UI code
                        //will not find e.g. the active group to find out if the add-on is optional
                        CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory();
                    }

                    // Auto refresh is off while tables, fields, keys and UDOs are created, and is
                    // turned back on at the end of this block. Start's outer catch also turns it
                    // on when a step throws.
                    UI.Connection.SboApplication.MetadataAutoRefresh = false;

                    // Needs ConnectedToDi, which ConnectToDi has just set; otherwise nothing would
                    // be cached.
                    CacheDiStartupInformation(addonData);

                    // Appends add-on and client version to the log source. It is skipped unless
                    // ConnectedToDi, so it must follow ConnectToDi.
                    UpdateDefaultEventLogWithDiInfo();

                    // Logs the raw server type number beside the HANA flag, for example "Is Hana:
                    // False (0)" before the type was read.
                    Logging.Log.WriteDefaultLogEntry("Is Hana: " + IsHanaConnection + " (" + (int) CurrentDatabaseType + ")");

                    // The progress handlers are attached before the Setup calls, so each table,
                    // field, UDO and key created or updated can report in the status bar. They
                    // stay attached for the rest of the process.
                    UserDefinedTables.TableAdded += UserDefinedTablesTableAdded;
                    UserDefinedFields.FieldAdded += UserDefinedFieldsFieldAdded;
                    UserDefinedFields.FieldUpdated += UserDefinedFieldsFieldUpdated;
                    UserDefinedObjects.UdoAdded += UserDefinedObjectsUdoAdded;
                    UserDefinedObjects.UdoUpdated += UserDefinedObjectsUdoUpdated;
                    UserDefinedKeys.KeyAdded += UserDefinedKeysKeyAdded;
                    // Tables are created before SetupFields adds fields to them. Keys and UDOs
                    // come after both. Each call passes the same flag by ref, so a change in any
                    // step is remembered.
                    SetupTables(ref metadataChanges);
                    SetupFields(ref metadataChanges);
                    SetupKeys(ref metadataChanges);
                    SetupUdo(ref metadataChanges);

                    messageText.AppendFormat(" - {0}", metadataChanges ? SboTranslation.MetadataNew : SboTranslation.MetadataOk);
                    UI.Notification.StatusbarWarning(string.Format("2/{0}: {1}", 5, messageText));

                    // Runs after metadata, so the partner information, cached data and module data
                    // can use the tables just created.
                    SetupData();

                    messageText.AppendFormat(" - {0}", SboTranslation.DataOk);
                    UI.Notification.StatusbarWarning(string.Format("3/{0}: {1}", 5, messageText));

                    // Only super users rebuild the permission tree. For other users this step
                    // still reports as done in the status bar.
                    if (UserInformation.CurrentUser.IsSuperUser) SetupUserPermissionTree();

                    messageText.AppendFormat(" - {0}", SboTranslation.PermissionsOk);
                    UI.Notification.StatusbarWarning(string.Format("4/{0}: {1}", 5, messageText));


                    // Runs after data setup and may itself add metadata through the modules'
                    // EventUpgrade, which also feeds the restart flag.
                    CheckForUpgradeVersion(ref metadataChanges);


                    RequiresRestart = metadataChanges;
                    messageText.AppendFormat(" - {0}", SboTranslation.ValidSystemOk);
                    UI.Notification.StatusbarWarning(string.Format("5/{0}: {1}", 5, messageText));
                    // In scripting mode the restart message box is skipped, but RequiresRestart is
                    // still set.
                    if (metadataChanges && !ScriptingMode)
                    {
                        UI.Notification.MessageBox(String.Format(SboTranslation.AddOnHaveCreatedNewDataAndNeedsARestartOfSapBusinessOne, AddonData.AddonHumanName));
                        messageText.AppendFormat(" - {0}", SboTranslation.RestartRequiredForUseOfAddOn);
                        UI.Notification.StatusbarWarning(messageText.ToString());
                    }

                    UI.Connection.SboApplication.MetadataAutoRefresh = true;
                }

                #endregion
            }
            finally
            {
                try
                {
                    // Unfreeze errors are swallowed so they cannot replace an exception that is
                    // already propagating out of the try.
                    UnfreezeMainMenuAndUpdate();
                }
                catch
                {
                    //Keep calm and carry on
                }
            }

            // From here on the steps run with or without single sign-on.
            HosterController.StartFormHosting();
            // The filter is built and applied before SetupEventHandlers attaches the handlers.
            SetupEventFilter();
            SetupHelpButtons();
            // Modules finish their startup after help buttons exist and before last-value items
            // are set up.
            PostStartup();
            SetupLastValueItems();

            // While the background check runs, a temporary valid license lets the handlers call
            // the modules. With checks off, the not-valid license is harmless because every
            // handler first tests DoValidSystemCheck.
            License = AddonData.DoValidSystemCheck ? LicenseController.CreateTemporaryValidLicense() : LicenseController.CreateNotValidLicense("No License check");

            // Both timers fire on thread-pool threads, apart from the thread that runs the message
            // loop.
            StartMemoryCleaner();
            StartProcessMonitor();
            // Client events reach the handlers only after this point. License, _moduleForms,
            // AddonModules and HelpButtonEntries are all assigned by now.
            SetupEventHandlers();


           // Widgets need a DI connection and a user with the cockpit enabled.
           if (AddonData.ConnectedToDi && Enviroment.UserInformation.CurrentUser.HasCockpitEnabled)
           {
               SetupWidgets();
           }
			// Two parts: the background worker runs LicenseSystemCheck, and a five-minute timer
			// checks whether the worker is still busy or the license is still temporary. In that
			// case SecondaryCheckOfLicense marks the license timed out and shows the license
			// error.
			if (AddonData.DoValidSystemCheck)
			{
				var timer2 = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
				timer2.Elapsed += SecondaryCheckOfLicense;
				timer2.Start();
				LicenseBackgroundWorker.DoWork += LicenseCheckDoWork;
				LicenseBackgroundWorker.RunWorkerCompleted += LicenseCheckWorkerComplete;
				LicenseBackgroundWorker.RunWorkerAsync();
			}

            // The named pipe listener starts last and only exists for one product identifier.
            SetupNamedPipesEventHandlers();

            // Setup of done - from now on all time counted is usefull time

            var executionTime = timer.Elapsed.TotalSeconds.ToString("N", System.Globalization.CultureInfo.InvariantCulture);
            // Formatted with "N" under the invariant culture, so 12.3456 seconds becomes "12.35".
            _startupTime = executionTime;
            Logging.Log.WriteDefaultLogEntry(string.Format("Add-on started (Startup time: {0} seconds | Metadata during startup: {1})", executionTime, metadataChanges));
            // The ready message is shown only when no metadata changed. Otherwise the status bar
            // keeps the last progress or restart text set in the single sign-on block.
            if (!metadataChanges) UI.Notification.StatusbarSuccess(string.Format("{0} - {1}", AddonData.AddonHumanName, SboTranslation.ReadyToUse));
            if(ShowPaticipateFeedbackForm) FeedbackForm.OpenForm();
            // Runs every startup and lets the feedback controller add or remove the error-feedback
            // option for this add-on.
            Feedback.Control.Controller.CreateOrRemoveErrorFeedbackOption(addonData);
            if (!ScriptingMode)
            {
                // Start does not return while this loop runs. The shutdown paths end the process
                // with Environment.Exit instead of leaving the loop.
                Application.Run();
            }
         }
         catch (Exception ex)
         {
             // AddonData.ConnectedToUi may still be false here, in which case ShowError falls back
             // to Windows message boxes.
             ShowError(ex, ErrorSource.Startup, SendErrorCategory.Unknown);
             try
             {
                // Turned back on because the single sign-on block switched it off and may have
                // thrown before its last line.
                UI.Connection.SboApplication.MetadataAutoRefresh = true;
             }
             catch
             {
                 //Keep calm and carry on
             }
         }
      }

      /// <summary>
      /// Must be set before Start. It makes ConnectToUi use Connect(true) first, skips the Windows
      /// Forms exception hooks, the message loop and the restart message box, and makes
      /// EventApplication ignore client shutdown notices.
      /// </summary>
      public static bool ScriptingMode { get; set; }

      #endregion

      #region SetupStuff
      
      /// <summary>
      /// Called after PostStartup. Each module registers its own last-value items, in list order.
      /// </summary>
      private static void SetupLastValueItems()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupLastValueItems - Begin", Logging.ExtendedLogCategory.Startup);
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupLastValueItems for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupLastValueItems();
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupLastValueItems - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Called only when DI is connected and the current user has the cockpit enabled; each
        /// module adds its widgets in list order.
        /// </summary>
        private static void SetupWidgets()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupWidgets - Begin", Logging.ExtendedLogCategory.Startup);
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupWidgets for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupWidgets();
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupWidgets - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Builds the help entry for the license form with three items, then appends each module's
        /// entries. TriggerHelpButton later picks the first entry whose FormType matches and the
        /// item whose UID equals the pressed button's LinkTo. The list is created only when null,
        /// so each call appends the license entry again.
        /// </summary>
        private static void SetupHelpButtons()
        {            
        	Logging.Log.WriteExtendedDefaultLogEntry("SetupHelpButtons - Begin", Logging.ExtendedLogCategory.Startup);
				
			if (HelpButtonEntries == null) HelpButtonEntries = new List<HelpButtonEntry>();

			//In License Form
			var form = new HelpButtonEntry("BOY_SBO_LICENSE");
			var strng = new System.Text.StringBuilder();
			strng.AppendLine("If you have a maintenance license this will show what is the highest add-on version you can currently run with your license.");
			strng.AppendLine();
			strng.AppendLine(
				"NB: Should your system not have direct access to the add-on license server then this value might be out of date with your actual license. In such a case to update you license manually please go to http://license.addon-vendor.example/licensekey");
			form.HelpButtonItems.Add(new HelpButtonItem("BOY_25", "Max allowed version", strng.ToString(), "http://license.addon-vendor.example/licensekey", string.Empty));

			var strng2 = new System.Text.StringBuilder();
			strng2.AppendLine("If you have a demo license this is the date the demo will end. You will get a countdown to this date 15 days before it expire");
			strng2.AppendLine();
			strng2.AppendLine("If you have a maintenance license this is you 'maintenance to'. After this date you can still run the add-on but you are not able to run version released after this date (aka you can max run the version indicated in the 'Max allowed version' field below)");
			strng2.AppendLine();
			strng2.AppendLine(
				"NB: Should your system not have direct access to the add-on license server then this value might be out of date with your actual license. In such a case to update you license manually please go to http://license.addon-vendor.example/licensekey");
			form.HelpButtonItems.Add(new HelpButtonItem("BOY_12", "Valid To", strng2.ToString(), "http://license.addon-vendor.example/licensekey", string.Empty));


			var strng3 = new System.Text.StringBuilder();
			strng3.AppendLine("This is the last date the system contacted the Add-on license-system to get the latest license information. If this date is not recent (today) then this either means that add-on have not been started today or you have an offline license (Not an issue but you license information might not be up to date)");
			form.HelpButtonItems.Add(new HelpButtonItem("BOY_49", "Last checked date", strng3.ToString(), "http://license.addon-vendor.example/licensekey", string.Empty));

			HelpButtonEntries.Add(form);

            // Module entries come after the built-in one. Because TriggerHelpButton takes the
            // first match by form type, a module entry for the license form type would never be
            // chosen.
            foreach (IModule module in AddonModules)
            {
				var buttonentries = module.SetupHelpButtons();
				HelpButtonEntries.AddRange(buttonentries);
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupHelpButtons - End", Logging.ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Reads the add-on's startup group from OARI for its registered id. A group of "C",
		/// compared after upper-casing, exits the process with -1. An id of -1 or any exception
		/// during the lookup also exits. The connection survives only when the id is known and the
		/// group is something else. The menu is unfrozen before each exit so the client is not left
		/// frozen.
		/// </summary>
		private static void CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory()
		{
			try
			{
				var id = AddonData.AddOnIdInSboCommon;
				if (id != -1)
				{
					var query = new System.Text.StringBuilder();
					// The id is passed through AddParameter and is not concatenated into the text.
					query.AppendFormat("SELECT EGroup FROM OARI WHERE AddOnID = @AddOnID");
					var command = new B1RecordsetCommand(query);
					command.AddParameter("@AddOnID", id);
					// A null result would throw on ToUpperInvariant. That exception goes to the
					// catch below, which also exits.
					var group = command.ExecuteAndGetStringValue().ToUpperInvariant();
					if (group == "C")
					{
						Logging.Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String but it was determined that Add-on was set to mandatory so this will not do and connection was terminated");
						UnfreezeMainMenuAndUpdate();
						Environment.Exit(-1);
					}
				}
				else
				{
					//Found the incorrect state, kill the addon
					Logging.Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String and Startup group could not be found so this will not do and connection was terminated");
					UnfreezeMainMenuAndUpdate();
					Environment.Exit(-1);
				}
			}
			catch (Exception ex)
			{
				Logging.Log.WriteDefaultLogEntry(string.Format("Add-on connection was made via UI Developer Connection String but an unexpected error occured so this will not do and connection was terminated ({0})", ex));
				UnfreezeMainMenuAndUpdate();
				Environment.Exit(-1);
			}
		}

		/// <summary>
		/// Shows the error through ShowError and then ends the process with exit code 0.
		/// </summary>
		private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ShowError(e.ExceptionObject as Exception, ErrorSource.Unknown, SendErrorCategory.Unknown);
			Environment.Exit(0);
		}

		/// <summary>
		/// Exceptions on the Windows Forms thread also end the add-on, with exit code 0, after
		/// ShowError.
		/// </summary>
		private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowError(e.Exception, ErrorSource.Unknown, SendErrorCategory.Unknown);
			Environment.Exit(0);
		}

		/// <summary>
		/// Restarts the license flow: a new temporary license lets the handlers run, a new
		/// five-minute timer watches the result, and the shared worker runs again. The worker's
		/// DoWork and completion handlers were attached in Start, so this is only meaningful after
		/// a Start with DoValidSystemCheck on. RunWorkerAsync throws while the worker is still
		/// busy.
		/// </summary>
		internal static void DoASecondLicenseCheck()
		{
			License = LicenseController.CreateTemporaryValidLicense();
			var timer2 = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
			timer2.Elapsed += SecondaryCheckOfLicense;
			timer2.Start();
			LicenseBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Each value is copied in its own try, so one failure, such as a null
		/// CachedStartupInformation or an unreadable client version, does not block the others.
		/// Only a non-blank add-on version replaces the cached one.
		/// </summary>
		private static void CacheDiStartupInformation(AddonData addonData)
		{
			Logging.Log.WriteExtendedDefaultLogEntry("CacheDiStartupInformation - Begin", Logging.ExtendedLogCategory.Startup);
			if (addonData.ConnectedToDi)
			{
				try
				{
					if (!string.IsNullOrWhiteSpace(addonData.AddOnVersion))
					{
						CachedStartupInformation.AddonVersion = addonData.AddOnVersion;
					}
				}
				catch
				{
				}
				try
				{
					CachedStartupInformation.SapVersionRaw = SboVersion.Raw;
				}
				catch
				{
				}
				try
				{
					CachedStartupInformation.SapVersionMajor = SboVersion.Major;
				}
				catch
				{
				}
			}
			Logging.Log.WriteExtendedDefaultLogEntry("CacheDiStartupInformation - End", Logging.ExtendedLogCategory.Startup);
		}

		private static void CheckForUpgradeVersion(ref bool metadataChanges)
		{
			Logging.Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Begin", Logging.ExtendedLogCategory.Startup);
            AddonVersion version = AddonVersionController.GetAddonVersionFromDatabase(AddonData.ProductIdentifier);
            if (version.Version < AddonData.AssemblyVersion)
            {
				Logging.Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Need Upgrade (Previous version was: " + version.Version + ")", Logging.ExtendedLogCategory.Startup);
                for(var i = 0; i < AddonModules.Count; i++)
                {
                    var module = AddonModules[i];
					Logging.Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion for module " + module, Logging.ExtendedLogCategory.Startup);
                    module.EventUpgrade(version.Version, AddonData.AssemblyVersion, ref metadataChanges);
                }
                Logging.Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Need Upgrade", Logging.ExtendedLogCategory.Startup);
                AddonVersionController.UpdateAddonVersion(new AddonVersion(version.Code, AddonData.ProductIdentifier, AddonData.AssemblyVersion));
            }
			Logging.Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - End", Logging.ExtendedLogCategory.Startup);
		}

        /// <summary>
        /// Replaces _moduleForms with a fixed set of built-in forms, then registers the
        /// attribute-marked forms of the framework assembly. For each module it then registers
        /// module forms, hosted forms and attribute-marked forms, in that order.
        /// </summary>
        private static void RegisterModuleForms()
        {
            Logging.Log.WriteExtendedDefaultLogEntry("RegisterSboFunctionModuleForms - Begin", Logging.ExtendedLogCategory.Startup);

            //Register all add-on modules form in the generic way. 
            _moduleForms = new ModuleFormCollection()
            {
                new LicenseForm(
                    AddonData
                ),
                new PartnerInformationForm(
                    AddonData
                ),
                new FeedbackForm(
                    AddonData
                ),
                new EulaVersionForm(
                    AddonData
                ),
                new CrystalErrorForm(
                    AddonData
                ),
                new DatabaseInformationInternalForm(AddonData
                ),
                new EmployeeRemoteAccessForm(AddonData
                )
            };

            //Register macro tasks for the internal forms
			ModuleFormAdapterExFormController.RegisterSboFunctionFormsWithAttributeAutomatically(AddonData);
            Logging.Log.WriteExtendedDefaultLogEntry("RegisterSboFunctionModuleForms - End", Logging.ExtendedLogCategory.Startup);

            Logging.Log.WriteExtendedDefaultLogEntry("RegisterAddonModuleForms - Begin", Logging.ExtendedLogCategory.Startup);
            foreach (IModule module in AddonModules)
            {
				Logging.Log.WriteExtendedDefaultLogEntry("RegisterModuleFormsAutomatically for module: " + module, Logging.ExtendedLogCategory.Startup);
				//Update moduleforms - Might be redundant but is in place to support general clean-up in the future
                module.RegisterModuleFormsAutomatically(module);

				Logging.Log.WriteExtendedDefaultLogEntry("RegisterHostedB1FormsAutomatically for module: " + module, Logging.ExtendedLogCategory.Startup);
				//Update hosted forms list - Might be redundant but is in place to support general clean-up in the future
                module.RegisterHostedB1FormsAutomatically(module);

				Logging.Log.WriteExtendedDefaultLogEntry("RegisterFormsWithAttributeAutomatically for module: " + module, Logging.ExtendedLogCategory.Startup);
				//Register macro task for forms
				ModuleFormAdapterExFormController.RegisterFormsWithAttributeAutomatically(module);
            }
            Logging.Log.WriteExtendedDefaultLogEntry("RegisterAddonModuleForms - End", Logging.ExtendedLogCategory.Startup);
        }

		/// <summary>
		/// Starts the pipe listener on a background worker only when the product identifier is
		/// "BOY_USABILITY"; other products never listen.
		/// </summary>
		private static void SetupNamedPipesEventHandlers()
		{
			//IMPORTANT: THIS SHOULD ONLY BE DONE FOR "BOY_USABILITY"
			if (AddonData.ProductIdentifier == "BOY_USABILITY")
			{
				Logging.Log.WriteExtendedDefaultLogEntry("SetupNamesPipesEventHandlers - Begin", Logging.ExtendedLogCategory.Startup);

				var namedPipeWorkerThread = new System.ComponentModel.BackgroundWorker();
				namedPipeWorkerThread.DoWork += NamedPipeListenerDoWork;
				namedPipeWorkerThread.RunWorkerAsync();

				Logging.Log.WriteExtendedDefaultLogEntry("SetupNamesPipesEventHandlers - End", Logging.ExtendedLogCategory.Startup);
			}
		}

		/// <summary>
		/// Loops forever on the worker. Each pass creates an inbound pipe, waits for one client,
		/// reads everything until it disconnects, and disposes the pipe so the next pass can create
		/// it again. A message that starts with "ADDON_FORM_LOADED" in any case and has more than
		/// one character after it becomes an external event for the form UID that follows the
		/// separator. Read errors are logged and the loop continues; other errors pause ten
		/// seconds.
		/// </summary>
		private static void NamedPipeListenerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Product id, client app id, B1 user and Windows user give one pipe name per session,
			// for example "BOY_USABILITY_1_U1_W1_NAMED_PIPE".
			var pipeName = string.Format("{0}_{1}_{2}_{3}_NAMED_PIPE", AddonData.ProductIdentifier, UI.Connection.SboApplication.AppId, CurrentUsername, Environment.UserName);


			while (true)
			{
				try
				{
					// One server instance per connection. Disposing it at the end of the using
					// frees the name for the next pass of the loop.
					using (var server = new System.IO.Pipes.NamedPipeServerStream(pipeName, System.IO.Pipes.PipeDirection.In))
					{

						try
						{
							// Blocks the worker until a client connects. Nothing else runs on this
							// thread.
							server.WaitForConnection();
						
							using (var sr = new System.IO.StreamReader(server))
							{
								var line = sr.ReadToEnd();
								// The prefix has 17 characters, so the length test needs more than
								// 18. "ADDON_FORM_LOADED:F_12" has 22 and passes.
								// "ADDON_FORM_LOADED:" alone has exactly 18 and is rejected. Only
								// the test uses the upper-cased copy; the UID keeps its own case.
								if (line.ToUpperInvariant().StartsWith("ADDON_FORM_LOADED") && line.Length > "ADDON_FORM_LOADED".Length + 1)
								{

									// Removes the prefix plus one separator character of any kind,
									// so "ADDON_FORM_LOADED F_12" also yields "F_12".
									var lineUidInformation = line.Remove(0, "ADDON_FORM_LOADED".Length + 1);

									// The same string serves as the form UID to look up and as the
									// event's payload.
									EventExternal(lineUidInformation, new UI.Events.ExternalEvent(lineUidInformation, UI.Events.ExternalEventType.AddonFormLoaded));
								}
							}
						}
						catch (Exception ex)
						{
							Logging.Log.WriteDefaultLogEntry(string.Format("Error in Named pipes: {0}", ex), Logging.LogEntryType.Warning);
						}
					
					}
				}
				catch
				{
					// Reached when creating or disposing the pipe fails. The ten-second pause
					// stops the loop from spinning while that keeps failing.
					Thread.Sleep((int)TimeSpan.FromSeconds(10).TotalMilliseconds);
				}
			}
		}
        
		/// <summary>
		/// The interval is MemoryRefreshInterval seconds, for example 10 gives 10000 ms. The timer
		/// repeats and its Elapsed handler runs on thread-pool threads.
		/// </summary>
		private static void StartMemoryCleaner()
		{
			Logging.Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - Begin", Logging.ExtendedLogCategory.Startup);
			if (MemoryRefreshInterval > 0)
			{
				Logging.Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - Activate every " + MemoryRefreshInterval + " seconds", Logging.ExtendedLogCategory.Startup);
				_memoryCleanerTimer = new System.Timers.Timer(TimeSpan.FromSeconds(MemoryRefreshInterval).TotalMilliseconds);
				_memoryCleanerTimer.Elapsed += MemoryCleanerTimerElapsed;
				_memoryCleanerTimer.Start();
			}
			Logging.Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - End", Logging.ExtendedLogCategory.Startup);
		}

      /// <summary>
      /// Polls every 30 seconds whether the parent process still exists. It does not start when
      /// ParentProcessId is -1 or when an override option file exists in the add-on folder.
      /// </summary>
      private static void StartProcessMonitor()
      {
			Logging.Log.WriteExtendedDefaultLogEntry("StartProcessmoitor - Begin", Logging.ExtendedLogCategory.Startup);
	        if (ParentProcessId != -1)
	        {
		        if (
			        !new FileOptionController(FileType.OverrideProcessMonitor).
			        IsFilePresent(FileLocation.AddOnFolder))
		        {
		        	Logging.Log.WriteExtendedDefaultLogEntry("ProcessMonitor set to check every 30 sec", Logging.ExtendedLogCategory.Startup);
			        // Start a monitor
			        _processMonitorTimer =
				        new System.Timers.Timer(
					        TimeSpan.FromSeconds(30).TotalMilliseconds);
			        _processMonitorTimer.Elapsed += ProcessMonitorTimerElapsed;
					_processMonitorTimer.Start();
		        }
		        else
		        {
		        	Logging.Log.WriteExtendedDefaultLogEntry("No process monitor because it's been disabled by FileOption", Logging.ExtendedLogCategory.Startup);
		        }
	        }
	        else
	        {
				Logging.Log.WriteExtendedDefaultLogEntry("No process monitor as ParentProcessId = -1", Logging.ExtendedLogCategory.Startup);	
	        }
			Logging.Log.WriteExtendedDefaultLogEntry("StartProcessmoitor - End", Logging.ExtendedLogCategory.Startup);
		}

      /// <summary>
      /// GetProcessById throws ArgumentException when no process has the id. That case reports the
      /// error, logs a warning and exits with -1. Any other exception is ignored and the timer
      /// keeps firing.
      /// </summary>
      private static void ProcessMonitorTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
      {
         try
         {
            Process.GetProcessById(ParentProcessId);
         }
         catch (ArgumentException ex)
         {
             Controller.SendErrorData(new Exception("Stopping as SAP has died", ex), SendErrorCategory.Logging);
             Log.WriteDefaultLogEntry("Stopping as SAP has died", Logging.LogEntryType.Warning);
			 //Not so nice way of stopping the app by killing this but it has to be done
			 Environment.Exit(-1);
         }
         catch
         {
            //Keep calm and carry on!
         }
      }

		/// <summary>
		/// Forces a full collection and waits for pending finalizers, then, on Windows NT
		/// platforms, asks the OS to trim the process working set. Passing -1 for both sizes
		/// requests the trim instead of setting limits.
		/// </summary>
		private static void MemoryCleanerTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
			}
		}

		/// <summary>
		/// Win32 import used only by MemoryCleanerTimerElapsed; its return value is not checked.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);


      /// <summary>
      /// Fires five minutes after its timer starts. If the worker is still busy or the license is
      /// still temporary, the worker is disposed, the license is marked timed out and the error
      /// prompt is shown. Otherwise nothing changes. The timer is stopped in both branches, so it
      /// fires once unless DoASecondLicenseCheck starts a new one.
      /// </summary>
      private static void SecondaryCheckOfLicense(object sender, System.Timers.ElapsedEventArgs e)
      {
			if (LicenseBackgroundWorker.IsBusy || License.IsLicenseTemporary)
			{
				LicenseBackgroundWorker.Dispose();
				LicenseController.SetLicenseAsTimedOut(License);
				((System.Timers.Timer) sender).Stop();
				ShowLicenseErrorMessage();
			}
			else
			{
				((System.Timers.Timer) sender).Stop();
			}
      }

        /// <summary>
        /// Only a FileNotFoundException from the probe counts as a missing framework. A return of 1
        /// from the message box (the button labelled "Yes") opens the download page and exits with
        /// -1; "No" lets startup continue. Other exceptions are ignored.
        /// </summary>
        private static void CheckForDotNet3Point5OrHigher()
        {
            Logging.Log.WriteExtendedDefaultLogEntry("Check.Net Framework - Begin", Logging.ExtendedLogCategory.Startup);

            try
            {
                DoTheDotNetCheck();
            }
            catch (System.IO.FileNotFoundException)
            {
                if (SBO.UI.Connection.SboApplication.MessageBox("Add-on have detected that you do not have Microsoft .NET 3.5 or higher installed. This is required in order to run this add-on. " + Environment.NewLine + Environment.NewLine + "- On Windows Server 2008 R2 and higher this need to be added as a feature in the Server Manager." + Environment.NewLine + Environment.NewLine + "- On other Windows editions this need to be downloaded and installed. " + Environment.NewLine + Environment.NewLine + "Would you like to go to the download page?", 0, "Yes", "No", string.Empty) == 1)
                {
                    ExternalLauncher.Run("http://www.addon-vendor.example/sbo/#DotNet");
                    Environment.Exit(-1);
                }
            }
            catch
            {
            }

            Logging.Log.WriteExtendedDefaultLogEntry("Check.NET Framework - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Calls a LINQ extension method so that compiling this method loads System.Core. It is a
        /// separate method so that a load failure is raised at the call inside
        /// CheckForDotNet3Point5OrHigher's try, and not when that caller is compiled. The result is
        /// discarded.
        /// </summary>
        static void DoTheDotNetCheck()
        {
            string.Empty.FirstOrDefault();
        }

        #endregion

		/// <summary>
		/// Null until SetupHelpButtons runs. TriggerHelpButton uses ?. so a help press before then
		/// does nothing.
		/// </summary>
		public static List<HelpButtonEntry> HelpButtonEntries { get; private set; }
		/// <summary>
		/// Same lazy pattern as CurrentUsername: read from the UI company on the first access that
		/// finds it empty, then cached.
		/// </summary>
		public static string CurrentCompanyName
		{
			get
			{
				if (string.IsNullOrEmpty(_currentCompanyName))
				{
					_currentCompanyName = UI.Connection.SboApplication.Company.Name;
				}
				return _currentCompanyName;
			}
		}

		/// <summary>
		/// Same lazy pattern, for the company localization. The backing field keeps its own
		/// spelling.
		/// </summary>
		public static string CurrentDatabaseLocalization
		{
			get
			{
				if (string.IsNullOrEmpty(_currenctDatabaseLocalization))
				{
					_currenctDatabaseLocalization = UI.Connection.SboApplication.Company.Localization;
				}
				return _currenctDatabaseLocalization;
			}
		}

		/// <summary>
		/// Same lazy pattern, for the server name of the UI company.
		/// </summary>
		public static string CurrentServerName
		{
			get
			{
				if (string.IsNullOrEmpty(_currentServerName))
				{
					_currentServerName = UI.Connection.SboApplication.Company.ServerName;
				}
				return _currentServerName;
			}
		}

		/// <summary>
		/// First half of the license customer identifier. LicenseSystemCheck skips the demo-license
		/// flow when this is "-1" or blank.
		/// </summary>
		public static string CurrentInstallationId
		{
			get
			{
				if (string.IsNullOrEmpty(_currentInstallationId))
				{
					_currentInstallationId = UI.Connection.SboApplication.Company.InstallationId;
				}
				return _currentInstallationId;
			}
		}

		/// <summary>
		/// Second half of the license customer identifier. License messages also show it as "(ID:
		/// …)".
		/// </summary>
		public static string CurrentSystemId
		{
			get
			{
				if (string.IsNullOrEmpty(_currentSystemId))
				{
					_currentSystemId = UI.Connection.SboApplication.Company.SystemId;
				}
				return _currentSystemId;
			}
		}

		#region Application logic

		/// <summary>
		/// Runs after LicenseCheckDoWork. A worker exception marks the license failed and shows the
		/// license error; otherwise InvokeLicenseCheckCompleted is raised. In both cases a non-null
		/// Action returned by LicenseSystemCheck is invoked here, so the messages it prepared are
		/// shown after the check has finished.
		/// </summary>
		private static void LicenseCheckWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				LicenseController.SetLicenseAsFailedByException(e.Error, License);
				Logging.Log.WriteDefaultLogEntry("License check: failed to pass license check (end of worker) - " + e.Error, Logging.LogEntryType.Error);
				ShowLicenseErrorMessage();
			}
			else
			{
				InvokeLicenseCheckCompleted();
			}

			if (e.Result != null)
			{
				var resultAction = e.Result as Action;
				if (resultAction != null) resultAction();
			}
		}

		/// <summary>
		/// Worker body. The deferred message from the check comes back as e.Result for the
		/// completion handler.
		/// </summary>
		private static void LicenseCheckDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			e.Result = LicenseSystemCheck();
		}

        /// <summary>
        /// Each module runs its post-startup work, in list order, after the event filter and help
        /// buttons exist.
        /// </summary>
        private static void PostStartup()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("PostStartup - Begin", Logging.ExtendedLogCategory.Startup);
            for(var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("PostStartup for module " + module, Logging.ExtendedLogCategory.Startup);
                module.PostStartup();
            }
			Logging.Log.WriteExtendedDefaultLogEntry("PostStartup - End", Logging.ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Creates the default log writing Eventlog.xml in the user event-log folder.
		/// UpdateDefaultEventLogWithUiInfo adds database and user later, and
		/// UpdateDefaultEventLogWithDiInfo appends versions to its Source.
		/// </summary>
		private static void InitializeDefaultEventlog(AddonData addonData)
		{
			Log.DefaultLog = new Log("EventLog : "+addonData.AddonHumanName, addonData.GetUserEventlogFolder() + Path.DirectorySeparatorChar + "Eventlog.xml", addonData.ProductIdentifier);
		}

		/// <summary>
		/// Makes up to four attempts: the first connect (Connect(true) in scripting mode), a plain
		/// retry, a retry after one second, and finally Connect(true), which the log entry
		/// describes as the developer connection string. The last attempt is made only when exactly
		/// one client process is running; otherwise the third exception goes back to Start. Only
		/// that path sets _uiConnectionWasMadeViaDeveloperConnectionString.
		/// </summary>
		private static void ConnectToUi()
		{
			Logging.Log.WriteExtendedDefaultLogEntry("ConnectToUi - Begin", Logging.ExtendedLogCategory.Startup);
			try
			{
				if (ScriptingMode)
				{
					UI.Connection.Connect(true);
				}
				else
				{
					UI.Connection.Connect();
				}
			}
			catch (Exception ex)
			{
				try
				{
					//Second try
					UI.Connection.Connect();
					Log.WriteDefaultLogEntry("Made a 2nd chance UI-connection: " + ex, Logging.LogEntryType.Warning);
				}
				catch (Exception ex2)
				{
					try
					{
						//Third try
						Thread.Sleep(1000);
						UI.Connection.Connect();
						Log.WriteDefaultLogEntry("Made a 3nd chance UI-connection: " + ex2, Logging.LogEntryType.Warning);
					}
					catch (Exception ex3)
					{
						// With zero clients or more than one, no fourth attempt is made and the
						// third exception is rethrown.
						if (ProcessController.GetNumberOfB1ClientsRunning() == 1)
						{
							Log.WriteDefaultLogEntry("Made a 4th chance UI-connection (Using Developer Connection string): " + ex3, Logging.LogEntryType.Warning);
							UI.Connection.Connect(true);
							// This flag makes Start run the startup-group check after the DI
							// connection exists.
							_uiConnectionWasMadeViaDeveloperConnectionString = true;
						}
                        else
                        {
                            throw;
                        }
					}
				}
			}

			// Set only after an attempt succeeded. ShowError and the log updates decide on UI or
			// Windows dialogs from it.
			AddonData.ConnectedToUi = true;
			UpdateDefaultEventLogWithUiInfo();
			Logging.Log.WriteExtendedDefaultLogEntry("ConnectToUi - End", Logging.ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Copies database and user name into the default log. Failures are ignored, so log entries
		/// may lack them.
		/// </summary>
		private static void UpdateDefaultEventLogWithUiInfo()
		{
			if (AddonData.ConnectedToUi)
			{
				try
				{
					Log.DefaultLog.Database = CurrentDatabaseName;
					Log.DefaultLog.User = CurrentUsername;
				}
				catch
				{
				}
			}
		}

        /// <summary>
        /// Maps the client language to the culture used by SboTranslation and to
        /// LanguageIdentifier, then runs each module's language hooks. If the client language
        /// cannot be read, it falls back to English. Czech and Slovak share "cs", the four Spanish
        /// variants share "es", the two Chinese variants share "zh-CHS", and anything unlisted uses
        /// "en" with "UK". ReinitializeMenuitems calls it again on a language change.
        /// </summary>
        private static void SetupLanguage()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupLanguage - Begin", Logging.ExtendedLogCategory.Startup);
            try
            {
            	CurrentRunningLanguage = UI.Connection.SboApplication.Language;
            }
            catch (Exception ex)
            {
                CurrentRunningLanguage = BoLanguages.ln_English;
                Log.WriteDefaultLogEntry("Could not get SAP language so using English: " + ex,
                                         Logging.LogEntryType.Warning);
            }

            switch (CurrentRunningLanguage)
            {
                case BoLanguages.ln_Danish:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("da");
                    LanguageIdentifier = "DK";
                    break;
                case BoLanguages.ln_Norwegian:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("no");
                    LanguageIdentifier = "NO";
                    break;
                case BoLanguages.ln_German:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("de");
                    LanguageIdentifier = "DE";
                    break;
                case BoLanguages.ln_Dutch:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("nl");
                    LanguageIdentifier = "NL";
                    break;
                case BoLanguages.ln_French:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("fr");
                    LanguageIdentifier = "FR";
                    break;
                case BoLanguages.ln_Finnish:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("fi");
                    LanguageIdentifier = "FI";
                    break;
                case BoLanguages.ln_Czech_Cz:
                case BoLanguages.ln_Slovak_Sk:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("cs");
                    LanguageIdentifier = "CZ";
                    break;
                case BoLanguages.ln_Spanish_Ar:
                case BoLanguages.ln_Spanish_Pa:
                case BoLanguages.ln_Spanish:
                case BoLanguages.ln_Spanish_La:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("es");
                    LanguageIdentifier = "ES";
                    break;
                case BoLanguages.ln_Portuguese:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("pt");
                    LanguageIdentifier = "PT";
                    break;
                case BoLanguages.ln_Portuguese_Br:
                    // Brazilian Portuguese is the only entry mapped to a region-specific culture;
                    // plain Portuguese uses the neutral "pt".
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("pt-BR");
                    LanguageIdentifier = "PT-BR";
                    break;
                case BoLanguages.ln_Hebrew:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("he");
                    LanguageIdentifier = "HE";
                    break;
                case BoLanguages.ln_Italian:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("it");
                    LanguageIdentifier = "IT";
                    break;
                case BoLanguages.ln_Russian:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("ru");
                    LanguageIdentifier = "RU";
                    break;
                case BoLanguages.ln_Swedish:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("sv");
                    LanguageIdentifier = "SV";
                    break;
                case BoLanguages.ln_Polish:
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("pl");
                    LanguageIdentifier = "PL";
                    break;
            	case BoLanguages.ln_Chinese:
				case BoLanguages.ln_TrdtnlChinese_Hk:
					// "zh-CHS" is the neutral simplified Chinese culture name that .NET Framework
					// accepts, and is also used for the Hong Kong traditional variant.
					LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("zh-CHS");
            		LanguageIdentifier = "ZH-CHS";
            		break;
                default:
                    // English and every language not listed above end up here.
                    LRF.SboTranslation.Culture = new System.Globalization.CultureInfo("en");
                    LanguageIdentifier = "UK";
                    break;
            }

            // Module hooks run after the culture is set, so SboTranslation lookups inside them
            // already use the new language.
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupLanguageAutomatically for module: " + module, Logging.ExtendedLogCategory.Startup);
                //Setup things like external resources with a solution included
                module.SetupLanguageAutomatically(module);
				Logging.Log.WriteExtendedDefaultLogEntry("SetupLanguageAutomatically for module: " + module, Logging.ExtendedLogCategory.Startup);
                //Setup language current SAP language
                module.SetupLanguage();

            }
			
			Logging.Log.WriteExtendedDefaultLogEntry("SetupLanguage - End (Was: " + LanguageIdentifier + ")", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Only in development mode, and only when the client menu entry "15874" is enabled and not
        /// yet checked. A checked entry is left alone so repeated starts do not activate it again.
        /// </summary>
        private static void SetDevelopmentMode()
        {
	        if (AddonData.IsDevelopmentMode)
	        {
		        const string developerFormSettings = "15874";
		        var menuItem = UI.B1MenuItem.GetMenuItem(developerFormSettings);
		        if (menuItem.Enabled && !menuItem.Checked)
		        {
			        menuItem.Activate();
		        }
	        }
        }

        /// <summary>
        /// Connects the DI API through the running UI session. On error -131 with the parameter
        /// true, it compares the LicenseServer in the local DI configuration file with the one the
        /// UI company reports. If they differ and the user agrees, a helper rewrites the file and
        /// the method calls itself with false. Every rethrow in the recovery block lands in its
        /// catch, which makes one more Connect; only that last attempt's exception leaves the
        /// method.
        /// </summary>
        private static void ConnectToDi(bool attemptFix = true)
        {
			Logging.Log.WriteExtendedDefaultLogEntry("ConnectToDi - Begin", Logging.ExtendedLogCategory.Startup);
            try
            {
                DI.Connection.Connect(UI.Connection.SboApplication); //Only works as addon
                // In the recursive call with false, success shows a confirmation message so the
                // user knows the rewrite worked.
                if(!attemptFix) UI.Notification.MessageBox(SboTranslation.AutoFixWasSuccessfulPressOkToContinueWorking);
            }
            catch
            {
                try
                {
                    // Only error -131 enters the configuration-file comparison. Other errors go
                    // straight to the second Connect at the end of this block.
                    if (DI.GetLastError.ErrorNumber == -131)
                    {
                        //Likely an issue with the B1LocalMachine.xml conf file
                        if (!attemptFix)
                        {
                            UI.Notification.MessageBox(
                                SboTranslation.AutoFixWasNotSuccessfulContactSapPartner);
                            throw;
                        }
                        // The license server string that the UI session uses is the value the file
                        // is expected to hold.
                        var licenseServerInSap = ((SAPbobsCOM.Company)UI.Connection.SboApplication.Company.GetDICompany()).LicenseServer;
                        // SpecialFolder.ProgramFiles resolves to the Program Files folder that
                        // matches this process's bitness.
                        var b1LocalPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SAP\\SAP Business One DI API\\Conf";
                        var b1LocalMachinePath = b1LocalPath + @"\b1-local-machine.xml";
                        if (File.Exists(b1LocalMachinePath))
                        {
                            var doc = System.Xml.Linq.XElement.Load(b1LocalMachinePath);
                            // Searches every descendant for a "leaf" element with a name attribute
                            // of "LicenseServer", for example <leaf
                            // name="LicenseServer"><value>…</value></leaf>, and later reads its
                            // "value" child. If either is missing, the exception is rethrown into
                            // the retry catch.
                            var licenseConfiguration = doc.Descendants().
                                Where(
                                    x =>
                                    x.Name == "leaf" && x.HasAttributes).ToList().
                                FirstOrDefault(
                                    x => x.Attributes().Any(
                                        y => y.Name == "name" && y.Value == "LicenseServer"));
                            if (licenseConfiguration == null) throw;
                            var valueElement = licenseConfiguration.Element("value");
                            if (valueElement == null) throw;
                            // Nothing is rewritten when the values already match or the user
                            // declines; control then falls to the second Connect.
                            if (valueElement.Value != licenseServerInSap &&
                                UI.Notification.Prompt(String.Format(SboTranslation.AddonDetectedAnIncorrectConfigurationOnThisMachineThatPreventsItFromRunningCorrectlyAttemptToAutoFix, AddonData.AddonHumanName)))
                            {
                                 UI.Notification.StatusbarWarning(SboTranslation.PerformingAutoFixPleaseWait);
                                var fileFixerPath = AddonData.GetAddonResourceFolder() + "\\B1LocalMachineFileFixer.exe";

                                var startInfo = new ProcessStartInfo();
                                // Both arguments are quoted, so spaces in the Program Files path
                                // or in the server value stay single arguments.
                                startInfo.Arguments = string.Format("\"{0}\" \"{1}\"", b1LocalMachinePath, licenseServerInSap);
                                startInfo.FileName = fileFixerPath;
                                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                                var process = Process.Start(startInfo);
                                // Waits for the helper so the file is rewritten before the company
                                // object is reset and the reconnect runs.
                                if (process != null) process.WaitForExit();
                                DI.Connection.ResetCompanyObject();
								// The recursive call with false cannot prompt again. A second -1
								// error there shows a message and rethrows into its own catch.
								ConnectToDi(false);
							}
                        }
                    }

                    // Second attempt. It also runs after a successful recursive call, reconnecting
                    // once more.
                    DI.Connection.Connect(UI.Connection.SboApplication); //Only works as addon
                    Log.WriteDefaultLogEntry("Made a 2nd chance DI-connection", Logging.LogEntryType.Warning);
                }
                catch
                {
                    // Third attempt. An exception here propagates to the caller, which for a
                    // recursive call is the retry catch above.
                    DI.Connection.Connect(UI.Connection.SboApplication); //Only works as addon
                    Log.WriteDefaultLogEntry("Made a 3rd chance DI-connection", Logging.LogEntryType.Warning);
                }
            }

            // Reached only after one of the attempts succeeded. It unlocks CurrentDatabaseType and
            // the DI-dependent steps in Start.
            AddonData.ConnectedToDi = true;
			Logging.Log.WriteExtendedDefaultLogEntry("ConnectToDi - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Appends versions to the log source once DI is connected, for example "EventLog : App"
        /// becomes "EventLog : App_&lt;add-on version&gt;_SAP_&lt;raw client version&gt;". Errors
        /// leave the source unchanged.
        /// </summary>
        private static void UpdateDefaultEventLogWithDiInfo()
        {
            if (AddonData.ConnectedToDi)
            {
                try
                {
                    var rename = Log.DefaultLog.Source;
                    Log.DefaultLog.Source = rename + "_" + AddonData.AddOnVersion + "_SAP_" + SboVersion.Raw;
                }
                catch
                {
                }
            }
        }

    	/// <summary>
    	/// Partner information and cached data load before each module's SetupData.
    	/// ReinitializeMenuitems runs it again after a language change.
    	/// </summary>
    	private static void SetupData()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupData - Begin", Logging.ExtendedLogCategory.Startup);
			
			PartnerInformationController.GetPartnerInformation();
			Controller.CacheData();

            for(var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupData for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupData();
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupData - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Returns an Action, possibly null, holding the message to show after the check, so the
        /// only prompts shown during the check are the demo-license form and known-error dialogs.
        /// It downloads the encrypted license for the customer identifier, caches it in the
        /// database, and falls back to the cached copy when the download throws. It then decrypts
        /// and validates, auto-assigns an inactive license, and for an active license checks
        /// components, informs modules and may warn about expiry or maintenance.
        /// </summary>
        public static Action LicenseSystemCheck()
        {
            Action result = null;
            var customerIdentifier = string.Empty;
            
            try
            {
                // Example: installation "123" and system "ABC" give "123_BOY_ABC". An exception
                // here leaves customerIdentifier empty for the messages in the outer catch.
                customerIdentifier = CurrentInstallationId + LicenseKeySeperator + CurrentSystemId;
                string licenseInformation = null;
                bool showCreateLicenseFormIfRequired = true;

                #region License check

                try
                {
                    licenseInformation = LicenseChecker.DownloadEncryptedLicense(customerIdentifier, AddonData);

                    LicenseChecker.SaveEncryptedLicenseToDatabase(licenseInformation,
                                                                  AddonData.ProductIdentifier);

                    // The code treats an empty download as "no license exists": License becomes a
                    // does-not-exist license, and when an installation id is known the
                    // demo-license form may add a license that is then downloaded and saved again.
                    if (licenseInformation == string.Empty)
                    {
                        //No license found - contact online License controll? - Then license is not found
                        License = LicenseController.CreateLicenseDoesNotExistLicense(SboTranslation.LicenseDoesNotExist);
                        Log.WriteDefaultLogEntry("License check: Got empty result from license server -> License does not exist",
                                                 Logging.LogEntryType.Warning);



                        // Installation id "-1" or blank skips the demo flow and keeps the
                        // does-not-exist license.
                        if (CurrentInstallationId != "-1" && !string.IsNullOrWhiteSpace(CurrentInstallationId))
                        {
                            var statusOfLicenseCreation = CreateDemoLicenseForm.OpenForm(AddonData.ProductIdentifier);
                            if (statusOfLicenseCreation == StatusOfLicenseCreation.AddedDemoLicenseAutomatically)
                            {
                                licenseInformation =
                                    LicenseChecker.DownloadEncryptedLicense(customerIdentifier, AddonData);

                                LicenseChecker.SaveEncryptedLicenseToDatabase(licenseInformation,
                                                                              AddonData.
                                                                                  ProductIdentifier);
                            }
                            else if (statusOfLicenseCreation == StatusOfLicenseCreation.
                                                                   ShowedDemoLicenseCreationForm)
                            {
                                // When the demo form was shown to the user, the later license
                                // error prompt is not queued.
                                showCreateLicenseFormIfRequired = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(ex.ToString(), Logging.LogEntryType.Warning);
                    // A failed download or save falls back to the license cached in the database.
                    // An empty cache gives a timeout license whose reason includes the exception
                    // message.
                    licenseInformation = LicenseChecker.GetEncryptedLicenseFromDatabase(AddonData.ProductIdentifier);
                    if (licenseInformation == string.Empty)
                    {
                        License =
                            LicenseController.CreateTimeoutLicense(string.Format("{0} (Reason: {1})",
                                                                                 string.Format(
                                                                                     SboTranslation.CouldNotRetreiveALicense, "http://license.addon-vendor.example/"),
                                                                                 ex.Message));
                        Log.WriteDefaultLogEntry(
                            "License check: Error contacting license server (" + ex.Message + ")" +
                            ". Could not retrieve license from local cache database either -> License timeout",
                            Logging.LogEntryType.Warning);
                    }
                    else
                    {
                        Log.WriteDefaultLogEntry(
                            "License check: Error contacting license server (" + ex.Message + ") -> Retrieved license from local cache database instead",
                            Logging.LogEntryType.Information);
                    }
                }

				// Skipped when no license data exists, leaving License as the download or fallback
				// branch set it.
				if(licenseInformation != string.Empty)
				{
					List<string> invalidReasons;
					// Decryption collects reasons for rejection. Each one is written to the log as
					// a warning below, and the resulting License status reflects them.
					License = LicenseController.DecryptLicenseData(licenseInformation, out invalidReasons, SboTranslation.InternalErrorLicenseWasEmpty, SboTranslation.DataWasCorruptMalformedXml , SboTranslation.DataWasCorruptNotCorrectSchema, SboTranslation.DataWasCorruptParseError);
					foreach (var invalidReason in invalidReasons)
					{
						Log.WriteDefaultLogEntry(invalidReason, Logging.LogEntryType.Warning);
					}
					// Only a freshly decrypted license whose status is Retrieved goes through
					// ValidateLicense.
					if(License.Status == SboLicenseStatus.Retrieved) LicenseChecker.ValidateLicense(AddonData, License);
				}
				
				// Runs whenever the status is Inactive, whether it came from decryption or
				// validation. The license is auto-assigned to the current user and checked again.
				if(License.Status == SboLicenseStatus.Inactive) LicenseChecker.AutoAssignLicenseToUserAndRevalidateLicense(AddonData, License);

                #endregion

                if (License.Status != SboLicenseStatus.Active)
                {
                    if (customerIdentifier == "-1")
                    {
                        Log.WriteDefaultLogEntry("License check: failed to pass license check - No active SAP License was found (Required in order to run the add-on). Contact you SAP Partner in order to get a license (" + License.InvalidReasonText + ")",
                                                 Logging.LogEntryType.Warning);
                        result = delegate
                                              {
                                                  UI.Notification.MessageBox(String.Format(
                                                                                 SboTranslation.
                                                                                     FailedToPassLicenseCheck,
                                                                                 AddonData.AddonHumanName +
                                                                                 " (" + AddonData.ProductIdentifier + ")",
                                                                                 
                                                                                 "No active SAP License was found (Required in order to run the add-on). Contact you SAP Partner in order to get a license",
                                                                                 customerIdentifier));
                                              };
                    }
                    else
                    {
                        // With any non-active status, the generic license error prompt is queued
                        // unless the demo form already appeared.
                        if (showCreateLicenseFormIfRequired)
                        {
                            result = ShowLicenseErrorMessage;
                        }
                    }
                }
                else
                {
					// Days left are counted from today's date. ValidTo ten days away gives 10 and
					// queues the expiry message. Sixteen days queues nothing. A date already past
					// gives zero or less and also queues it.
					var span = License.ValidTo - DateTime.Today;
					if(span.Days <= 15)
					{
						result = delegate
						{
						UI.Notification.MessageBox(String.Format(SboTranslation.LicenseWillExpire,
						                                                    AddonData.AddonHumanName,
						                                                    span.Days,
						                                                    customerIdentifier));
						};
					}
                    // Each component is checked again for its dates and user count before modules
                    // hear the result, so PostLicenseCheck sees the updated component statuses.
                    foreach (var item in License.Components)
                    {
                        SetValidityOfComponent(item.Value);
                    }

					// Modules learn the overall or per-component status only for an active
					// license. For other statuses no module hook runs here.
					PostLicenseCheck();

                    if (License.Version != null)
                    {
						var maintenanceTo = License.AdditionalData.MaintenanceTo;
						// Needs a real MaintenanceTo (not DateTime.MaxValue), a date already past,
						// and the license's MaintenanceWarning flag. Only one Action is returned,
						// so this warning replaces an expiry message queued above.
						if (maintenanceTo != DateTime.MaxValue &&
						    maintenanceTo < DateTime.Today &&
						    License.MaintenanceWarning)
						{
							// The year is captured now, so the deferred prompt shows it without
							// reading License again.
							var year = maintenanceTo.Year;
							result = delegate
							          	{
											  try
											  {
												  // When Prompt returns false, the information page
												  // opens. Any error in the prompt is logged and not
												  // rethrown.
												  if (!UI.Notification.Prompt(
													  string.Format(SboTranslation.MaintenanceWarning,
																	AddonData.AddonHumanName,
																	year),
													  SboTranslation.Continue,
													  SboTranslation.MoreInfo,
													  true)
												  )
												  {
#pragma warning disable 612,618
													  System.Diagnostics.Process.Start("http://www.addon-vendor.example/MaintenanceWarning");
#pragma warning restore 612,618
												  }
											  }
											  catch (Exception ex)
											  {
												  Logging.Log.WriteDefaultLogEntry("Error in non blocking Prompt: " + ex);
											  }
							          	};
							
						}
					}

                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions go through the known-error check. A known error is
                // reported and may show an error dialog directly on the thread running the check.
                // Other exceptions set a not-valid license and queue a message with the exception
                // text and the customer identifier.
                KnownErrorResult result2;
                try
                {
                    result2 = KnownErrorController.CheckForKnownErrors(ex, ErrorSource.Startup);
                }
                catch
                {
                    //Keep calm and carry on!
                    result2 = new KnownErrorResult(false, false, string.Empty, true);
                }
                if (result2.WasKnownError)
                {
                    Controller.SendErrorData(ex, SendErrorCategory.KnownError);
                    //Show a nice error form and give info about fix
                    if (result2.ShouldDisplayErrorForm)
                    new ErrorForm(AddonData, ex, result2.SolutionUrl) {TopMost = true}.ShowDialog();
                }
                else
                {
                    // The not-valid license blocks all module event handling until a later check
                    // succeeds.
                    License = LicenseController.CreateNotValidLicense(ex.Message);
                    Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, Logging.LogEntryType.Warning);
                    Log.WriteDefaultLogEntry(ex.ToString(), Logging.LogEntryType.Warning);

                    result = delegate { UI.Notification.MessageBox("SAP error during startup check. Error was: " + ex.Message + System.Environment.NewLine + " Please contact support and include the eventlog from the machine." + System.Environment.NewLine + AddonData.ProductIdentifier + " (" + customerIdentifier + ")"); };
                }
            }

            return result;
        }

		/// <summary>
		/// Gives each module either the overall license status or, for modules with
		/// ModuleLicenseCheck, the status of the component keyed by ModuleProductIdentifier. A
		/// missing component counts as DoesNotExist, so an active license without that component
		/// still reports DoesNotExist to that module. The status is converted before each call.
		/// </summary>
		public static void PostLicenseCheck()
		{
			foreach (IModule module in AddonModules)
			{
				var status = License.Status;
				if (module.ModuleLicenseCheck)
				{
					if (License.Components.ContainsKey(module.ModuleProductIdentifier))
					{
						status = License.Components[module.ModuleProductIdentifier].Status;
					}
					else
					{
						status = SboLicenseStatus.DoesNotExist;
					}
				}
				module.PostLicenseCheck(LicenseChecker.ConvertSboLicenseStatus(status));
			}
		}

        /// <summary>
        /// Shifts an active modal form up by its own height before prompting, for example Top 300
        /// and Height 200 move it to Top 100. When DbValid is false it offers a video instead.
        /// Otherwise the status picks the next step: unusable, missing-add-on and inactive licenses
        /// offer the in-client license form, and every other status offers the online
        /// administration.
        /// </summary>
        private static void ShowLicenseErrorMessage()
        {
            #region Move any form just displayed modal forms out of the way

            try
            {
                var form = UI.B1Form.ActiveForm;
                if (form.Modal)
                {
                    form.Top -= form.Height;
                }
            }
            catch
            {
                //Keep calm and carry on!
            }
            #endregion

            if (!License.DbValid)
            {
                // Button 2 of this prompt is the video option. Choosing it launches the video
                // link, and any other button only closes the prompt.
                if (UI.Notification.Prompt(string.Format(SboTranslation.MaxNumberOfDatabasesExceeded, AddonData.AddonHumanName) + Environment.NewLine + " (Install no. " + CurrentInstallationId + " (ID: " + CurrentSystemId + "))" ,SboTranslation.Ok, "YouTube", SboTranslation.Cancel) == UI.MessageBoxButton.Button2)
                {
                    ExternalLauncher.Run("http://youtu.be/SpEGAAvLxnE");
                }
            }
            else
            {
				Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, Logging.LogEntryType.Warning);

                // The message joins the product name and id, the invalid reason, and the
                // installation and system ids, so support can match it to the license record.
                var message = String.Format(SboTranslation.FailedToPassLicenseCheck, AddonData.AddonHumanName + " (" + AddonData.ProductIdentifier + ")", License.InvalidReasonText, CurrentInstallationId + " (ID: " + CurrentSystemId + ")");
                switch (License.Status)
                {
                    case SboLicenseStatus.LicenseIsUnusable:
                    case SboLicenseStatus.LicenseDoesNotContainAddon:
                    case SboLicenseStatus.Inactive:
                        if (UI.Notification.Prompt(message + Environment.NewLine + SboTranslation.OpenLicenseAdministration))
                        {
                            LicenseForm.OpenForm();
                        }
                        break;
                    default:
                        if (UI.Notification.Prompt(message + Environment.NewLine + "Go to online license administration now?"))
                        {
                            ExternalLauncher.Run("http://license.addon-vendor.example");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Inside the component's ValidFrom..ValidTo window, today included, a user who holds a
        /// seat is warned when 20 or fewer days remain, for example 15. The component is marked
        /// invalid when more users are assigned than NumberOfUsers. Otherwise it is validated with
        /// whether the current user holds a seat. Outside the window it is marked expired, and only
        /// seat holders see a message.
        /// </summary>
        private static void SetValidityOfComponent(LicenseComponent licenseComponent)
        {
			var now = System.DateTime.Today;
			string currentUser = CurrentUsername;
			
			var userAssigments = UserAssignmentController.GetUserAssignments(licenseComponent.ProductIdentifier);
			// Assignments are read per component product id, so a user can hold a seat in one
			// component and not in another.
			bool userHaveALicense = userAssigments.HasUserALicense(currentUser);

			if (licenseComponent.ValidFrom <= now &&
				now <= licenseComponent.ValidTo)
			{
				//Valid
				if ((licenseComponent.ValidTo - now).Days <= 20 & userHaveALicense)
				{
					UI.Notification.MessageBox(string.Format("License component {0} will expire in {1} days. After this time you will not be able to run the component and you need to contact your partner regarding purchase.", licenseComponent.ProductName, (licenseComponent.ValidTo - now).Days));
				}
				
				// The over-assignment branch needs the current user to hold a seat. For example, 6
				// assigned against 5 allowed marks the component invalid for a seat holder, while
				// other users reach ValidateComponent with false.
				if(userAssigments.GetAssigmentCount() > licenseComponent.NumberOfUsers && userHaveALicense)
				{
					LicenseController.SetComponentAsInvalidumberOfAssigedUsers(licenseComponent);
					UI.Notification.MessageBox(string.Format("License component {0} has {1} users assigned but license only allow {2}. Please reduce license-count in license-administration.", licenseComponent.ProductName, userAssigments.GetAssigmentCount(), licenseComponent.NumberOfUsers));
				} else
				{
					LicenseController.ValidateComponent(licenseComponent, userHaveALicense);
				}
			}
			else
			{
				//Expired
				LicenseController.SetComponentAsExpired(licenseComponent);
				if (userHaveALicense)
				{
					UI.Notification.MessageBox(string.Format("License component {0} has expired. Please contact your partner for purchase", licenseComponent.ProductName));
				}
			}
        }

        /// <summary>
        /// Collects one filter per module, adds the filter for attribute-registered forms when it
        /// has entries, and merges everything into one filter while combining the progress and
        /// status-bar flags. It then adds hosted-form events and the fixed built-in entries and
        /// applies the result to the client. If any module returns null, the method returns before
        /// anything is applied, so none of the entries reach the client.
        /// </summary>
        public static void SetupEventFilter()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupEventFiler - Begin", Logging.ExtendedLogCategory.Startup);
            AddonEventFilter[] eventFilterAdded;

            //Calling the individual modules for event fiter
            eventFilterAdded = new AddonEventFilter[AddonModules.Count];
            for (int i = 0; i < AddonModules.Count; i++)
            {
                eventFilterAdded[i] = AddonModules[i].SetupEventFilter();
                // A null from any module ends setup at once. Modules after it are not asked, and
                // the client keeps whatever filter it already had.
                if (eventFilterAdded[i] == null)
                {
					return;
                }
            }

        	var filters = new List<AddonEventFilter>(eventFilterAdded);

			var moduleFormFilters = ModuleFormAdapterExFormController.SetupEventFilter();
            if (moduleFormFilters.Count > 0)
            {
                filters.Add(moduleFormFilters);
            }


			//Combine it all
			var filter = new AddonEventFilter();
        	foreach (var addonEventFilter in filters)
        	{
				// Works as a logical OR across all filters: once any filter asks for an event, the
				// flag stays on.
				if (!CatchProgressbarEvent) CatchProgressbarEvent = addonEventFilter.CatchProgressbarEvent;
				if (!CatchStatusbarEvent) CatchStatusbarEvent = addonEventFilter.CatchStatusbarEvent;
				if (addonEventFilter.Count > 0)
				{
					for (int a = 0; a < addonEventFilter.Count; a++)
					{
						filter.Add(addonEventFilter[a]);
					}
				}
        	}

			//*** Hosted forms
			HosterController.AddHostedFormsToEventFilter(filter);

            //*** MENU EVENTS
            filter.Add(BoEventTypes.et_MENU_CLICK, new string[] { });
            
            
            //*** BUILT-IN ADDON FORMS ***//

            //*** SBO LICENSE FORMS ***//
            filter.Add(BoEventTypes.et_FORM_LOAD, new string[] { "BOY_SBO_LICENSE" });
            filter.Add(BoEventTypes.et_CLICK, new string[] { "BOY_SBO_LICENSE" });
            filter.Add(BoEventTypes.et_COMBO_SELECT, new string[] { "BOY_SBO_LICENSE" });

            //*** RIGHT CLICK FOR SUPER USERS ***//
            if (AddonData.ConnectedToDi && Enviroment.UserInformation.CurrentUser.IsSuperUser)
            {
                // Right-click events are added only for super users on a DI connection.
                filter.Add(BoEventTypes.et_RIGHT_CLICK, new string[] { });
            }

            // Item presses for the add-on's own forms, plus two client forms each narrowed to a
            // single item.
            filter.Add(UI.B1EventTypes.ItemPressed, new[]
            {
                new B1EventFilterForm("BOY_SBO_LICENSE"),
                new B1EventFilterForm("BOY_B1UP_PARTNER"),
                new B1EventFilterForm("BOY_SBO_FEEDBACK"),
                new B1EventFilterForm("BOY_SBO_CRYSTALE"),
                new B1EventFilterForm("BOY_SBO_SQLREPORT_E"),
                new B1EventFilterForm("60059", new B1EventFilterItem("11")),
                new B1EventFilterForm("820", new B1EventFilterItem("1")),
                new B1EventFilterForm("BOY_SBO_DBIFI"),
                new B1EventFilterForm("BOY_SBO_RASF"),
                new B1EventFilterForm("BOY_SBO_EULA"),
                new B1EventFilterForm("BOY_B1UP_HELP"), 
                });

            filter.Add(UI.B1EventTypes.DoubleClick, new[]
            {
                new B1EventFilterForm("285", new B1EventFilterItem("3"))
            });


            filter.Add( BoEventTypes.et_FORM_RESIZE, new [] { "BOY_SBO_WEBFORM" });
            filter.Add( BoEventTypes.et_FORM_ACTIVATE, new [] { "BOY_SBO_WEBFORM" });
            filter.Add( BoEventTypes.et_FORM_CLOSE, new[] {"BOY_SBO_WEBFORM", "BOY_SBO_FEEDBACK", "BOY_SBO_EULA" });

            // Up to three attempts with 10 ms pauses between them. A third failure propagates to
            // Start's catch.
            try
            {
                filter.ApplyToSap();
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(10);
                    // Retry
                    filter.ApplyToSap();
                }
                catch
                {
                    // Retry #2
                    System.Threading.Thread.Sleep(10);
                    filter.ApplyToSap();
                }
            }
			// The whole filter is written to the extended startup log, so the applied event list
			// can be checked there.
			Logging.Log.WriteExtendedDefaultLogEntry("EventFilter was: " + Environment.NewLine + filter, Logging.ExtendedLogCategory.Startup);
			Logging.Log.WriteExtendedDefaultLogEntry("SetupEventFiler - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Only called for super users during startup. It passes the full module list to the
        /// permission controller.
        /// </summary>
        private static void SetupUserPermissionTree()
        {
            PermissionTreeController.SetupPermissions(AddonModules);
        }
        #endregion

        #region Eventhandlers

        /// <summary>
        /// The built-in widget handlers always run first. Modules get the event only when licensing
        /// allows, in order, until one clears BubbleEvent. The ref data is set to null only after
        /// the handlers finish without an exception.
        /// </summary>
        private static void EventWidget(ref WidgetData pwidgetdata, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                var pVal = new UI.Events.B1WidgetEvent(pwidgetdata, true);
				ModuleFormAdapterExFormController.EventWidgetForSboFunctions(pVal, SboFunctionAssembly);

                if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
                {
                    //Call all module EventWidget methods
                    for (int i = 0; i < AddonModules.Count; i++)
                    {
                        IModule module = AddonModules[i];
                        if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
                        {
                            if (bubbleEvent)
                            {
                                module.EventWidget(pVal);
                                bubbleEvent = pVal.BubbleEvent;
                            }
                        }
                    }
                }

                //No exceptions - Cleanup
                pwidgetdata = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventWidget, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Shares one counter with the other five metadata handlers. The status bar updates on the
        /// 1st item and on every fifth (5th, 10th, …), so the 7th shows nothing. Display errors are
        /// ignored and the count still advances.
        /// </summary>
        private static void UserDefinedFieldsFieldAdded(FieldAddedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} {1}", AddonData.AddonHumanName, string.Format(SboTranslation.CreatingFieldInTable, e.Field, e.Description, e.Table)));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Same throttling as UserDefinedFieldsFieldAdded, but the text is a fixed English string,
        /// not an SboTranslation entry.
        /// </summary>
        private static void UserDefinedFieldsFieldUpdated(FieldUpdatedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} Metadata Initialization (This can take several minutes) - Updating Field: {1} ({2}) in table '{3}'.", AddonData.AddonHumanName, e.Field, e.Description, e.Table));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Same throttling, for tables created during SetupTables.
        /// </summary>
        private static void UserDefinedTablesTableAdded(TableAddedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} {1}", AddonData.AddonHumanName, string.Format(SboTranslation.CreatingTable, e.Table, e.Description)));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Same throttling, for UDOs added during SetupUdo.
        /// </summary>
        private static void UserDefinedObjectsUdoAdded(UdoAddedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} {1}", AddonData.AddonHumanName, string.Format(SboTranslation.CreatingUserObject, e.Udo, e.Description)));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Same throttling, for UDOs updated during SetupUdo.
        /// </summary>
        private static void UserDefinedObjectsUdoUpdated(UdoUpdatedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} {1}", AddonData.AddonHumanName, string.Format(SboTranslation.UpdatingUserObject, e.Udo, e.Description)));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Same throttling, for keys added during SetupKeys.
        /// </summary>
        private static void UserDefinedKeysKeyAdded(KeyAddedEventArgs e)
        {
            _numberOAddedOrUpdatedMetadata++;
            if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
            {
                try
                {
                    UI.Notification.StatusbarWarning(string.Format("{0} {1}", AddonData.AddonHumanName, string.Format(SboTranslation.CreatingUserKey, e.Key)));
                }
                catch
                {
                    //Status messages are not important enough to cause an ecxeption. Ignore it and try again on next item!
                }
            }
        }

        /// <summary>
        /// Adds the fields for the tables created in SetupTables, three fields on the OHEM table,
        /// the query cache fields on HANA only, and then each module's fields. Each call may set
        /// metadataChanges through its ref parameter.
        /// </summary>
        private static void SetupFields(ref bool metadataChanges)
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupFields - Begin", Logging.ExtendedLogCategory.Startup);

            //**LICENSES
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_ID", "Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_USR", "Username", 25, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LICDATA", "BOY_ID", "Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddDate("BOY_SBO_LICDATA", "BOY_LASTU", "Last Updated", ref metadataChanges);
            UserDefinedFields.AddText("BOY_SBO_LICDATA", "BOY_DAT", "Data", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LICCONF", "BOY_URL", "Url", 200, ref metadataChanges);

            //**DATABASE INTERNAL INFORMATION
            UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_USER", "DB Username", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_PASS", "DB Password", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_UIS", "Use Integrated Security", 1, "N", true, ref metadataChanges);
            
			//**PARTNER INFORMATION
            UserDefinedFields.AddAlphaRegular("BOY_SBO_PARTNER", "BOY_EMAIL", "Email", 254, ref metadataChanges);


            //** FEEDBACK INFO
            UserDefinedFields.AddAlphaRegular("BOY_SBO_FEEDBACK", "BOY_USE_FEEDBACK", "Use Feedback", 1, "Y", true, ref metadataChanges);

			//** ADD ON VERIONS
            UserDefinedFields.AddAlphaRegular("BOY_SBO_AVERSIONS", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
		    UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);

			//**EULA VERSIONS
            UserDefinedFields.AddAlphaRegular("BOY_SBO_EULA", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_USER", "User", 11, ref metadataChanges);

            // The query cache table is also created only on HANA in SetupTables, so both
            // conditions must stay the same.
            if(IsHanaConnection)
            {
                UserDefinedFields.AddText("BOY_SBO_QUERYCACHE",
                                               "BOY_TSQL",
                                               "TSQL",
                                               ref metadataChanges);

                UserDefinedFields.AddText("BOY_SBO_QUERYCACHE",
                                               "BOY_HANA",
                                               "HANA",
                                               ref metadataChanges);

                UserDefinedFields.AddNumeric("BOY_SBO_QUERYCACHE",
                                               "BOY_VERSION",
                                               "Converter version",
                                               ref metadataChanges);
            }

			// Fields are added to a client table here, so they exist even without any add-on
			// table.
			UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_USER", "Elderix remote user", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_PASS", "Elderix remote pass(Encrypted)", 254, ref metadataChanges);
			UserDefinedFields.AddNumeric("OHEM", "BOY_SBO_ROLE", "Elderix remote role id", ref metadataChanges);


            //**LastValue
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_FORM", "FormType", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_ITEM", "Uid", 254, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_LASTVALUE", "BOY_USER", "UserSign", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_LASTVALUE", "BOY_TYPE", "Value Type", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_VALUE", "Value", 254, ref metadataChanges);

			// Module fields come after the built-in ones and share the same change flag.
			for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupFields for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupFields(ref metadataChanges);
            }

			Logging.Log.WriteExtendedDefaultLogEntry("SetupFields - End", Logging.ExtendedLogCategory.Startup);
        }

        private static void SetupKeys(ref bool metadataChanges)
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupKeys - Begin", Logging.ExtendedLogCategory.Startup);
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupKeys for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupKeys(ref metadataChanges);
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupKeys - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// All built-in tables are plain no-object tables, added before the module tables.
        /// </summary>
        private static void SetupTables(ref bool metadataChanges)
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupTables - Begin", Logging.ExtendedLogCategory.Startup);
            //**LICENSES
            UserDefinedTables.Add("BOY_SBO_LICASSN", "Elderix License Assn", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);
            UserDefinedTables.Add("BOY_SBO_LICDATA", "Elderix License Data", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);
            UserDefinedTables.Add("BOY_SBO_LICCONF", "Elderix License Conf", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

            
		    //**DATABASE INFORMATION
            UserDefinedTables.Add("BOY_SBO_DBINFO", "Elderix: DB Information", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);
		    
			//**PARTNER INFORMATION
            UserDefinedTables.Add("BOY_SBO_PARTNER", "Elderix: Partner Information", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

		    //**FEEDBACK SETTINGS
            UserDefinedTables.Add("BOY_SBO_FEEDBACK", "Elderix: Feedback", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

		    //**USER EULA VERISON
            UserDefinedTables.Add("BOY_SBO_EULA", "Elderix: EULA", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

            //**ADD ON VERSIONS
            UserDefinedTables.Add("BOY_SBO_AVERSIONS", "Elderix: Addon Versions", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

		    //**LastValue
            UserDefinedTables.Add("BOY_SBO_LASTVALUE", "Elderix: Last Value Items", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);

            // Only on HANA, matching the HANA-only fields added in SetupFields.
            if (IsHanaConnection)
            {
                 UserDefinedTables.Add("BOY_SBO_QUERYCACHE",
                                        "Elderix: Query converter",
                                        SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, findAliasType: true);
            }

            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupTables for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupTables(ref metadataChanges);
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupTables - End", Logging.ExtendedLogCategory.Startup);
        }


        /// <summary>
        /// UDOs are the last metadata step, after tables, fields and keys exist.
        /// </summary>
        private static void SetupUdo(ref bool metadataChanges)
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupUdo - Begin", Logging.ExtendedLogCategory.Startup);
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupUdo for module " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupUDO(ref metadataChanges);
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupUdo - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Creates the add-on's menu header under B1MenuItem.Favorits.Addons first, because module
        /// menus and the license entry attach to it. Errors from the debugging entries and the
        /// license entry are only logged, so menu trouble there does not stop startup.
        /// </summary>
        private static void SetupMenuItems()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("SetupMenuItems - Begin", Logging.ExtendedLogCategory.Startup);
            AddonData.AddonMenuItemHeader = UI.B1MenuItem.Favorits.Addons.AddMenuHeader(AddonData.ProductIdentifier,
                                                                                     AddonData.AddonHumanName);
            for (var i = 0; i < AddonModules.Count; i++)
            {
                var module = AddonModules[i];
				Logging.Log.WriteExtendedDefaultLogEntry("SetupMenuItems for Module: " + module, Logging.ExtendedLogCategory.Startup);
                module.SetupMenuItems();
            }

            try
            {
                ElderixMenuItemCreator();
                SetupMenuItemsLicense();
            }
            catch(Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error adding menuitem for license-system ({0})", ex.Message), Logging.LogEntryType.Warning);
            }
			Logging.Log.WriteExtendedDefaultLogEntry("SetupMenuItems - End", Logging.ExtendedLogCategory.Startup);
        }

        private static string _currentUsername;
        private static string _currentDatabaseName;
        private static SAPbobsCOM.BoDataServerTypes _currentDatabaseType;
		/// <summary>
		/// Null until IsBrowserAccess runs once. It then holds the answer for the life of the
		/// process.
		/// </summary>
		private static bool? _isBrowserAccessCache;
        /// <summary>
        /// Separate flag, because the enum has no value that marks "not yet read".
        /// </summary>
        private static bool _currentDatabaseTypeSet;
        private static string _currentCompanyName;
        private static string _currenctDatabaseLocalization;
        private static System.Timers.Timer _memoryCleanerTimer;
        private static System.Timers.Timer _processMonitorTimer;
        /// <summary>
        /// One worker shared by Start and DoASecondLicenseCheck. Its event handlers are attached
        /// once, in Start.
        /// </summary>
        private static readonly System.ComponentModel.BackgroundWorker LicenseBackgroundWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Formatted startup duration, sent with usage data on shutdown and company change.
        /// </summary>
        private static string _startupTime;
        /// <summary>
        /// Set only by the fourth UI connection attempt, and checked once in Start.
        /// </summary>
        private static bool _uiConnectionWasMadeViaDeveloperConnectionString;
        private static string _currentServerName;
        private static string _currentInstallationId;
        private static string _currentSystemId;
        /// <summary>
        /// Counts metadata progress events for status-bar throttling. It is never reset.
        /// </summary>
        private static int _numberOAddedOrUpdatedMetadata;
        private static DateTime _addonStartTime;
        /// <summary>
        /// Holds the item information captured in AddCopySystem as LastPressed.
        /// </summary>
        private static readonly SBO.QuariFen.Control.CopySystemInformation.DynamicSyntaxInformationController DynamicSyntaxInformationController = new SBO.QuariFen.Control.CopySystemInformation.DynamicSyntaxInformationController();
        /// <summary>
        /// Holds the DocEntry captured in AddCopySystem as LastPressedDocEntry.
        /// </summary>
        private static readonly SBO.QuariFen.Control.CopySystemInformation.DocEntryController DocEntryController = new SBO.QuariFen.Control.CopySystemInformation.DocEntryController();
        // The framework's own assembly, whose built-in forms get the events. (The calling assembly of a
        // type initializer is whichever assembly first touched Addon: the exe or a test.)
        private static readonly Assembly SboFunctionAssembly = typeof(Addon).Assembly;

		

        /// <summary>
        /// Freezes the first instance of client form type "169". Failures are only logged. Callers
        /// pair it with UnfreezeMainMenuAndUpdate in a finally.
        /// </summary>
        public static void FreezeMainMenu()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - Begin", Logging.ExtendedLogCategory.Startup);
			try
			{
				UI.Connection.SboApplication.Forms.GetForm("169", 1).Freeze(true);
			}
			catch (Exception ex)
			{
				Logging.Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - Failed: " + ex, Logging.ExtendedLogCategory.Startup);
			}
			Logging.Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - End", Logging.ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// Returns at once unless AddonData's install-number check passes. It then adds a checkable
        /// XML mode entry, whose checked state at creation turns IsXmlMode on, and four debugging
        /// entries under View. Each group has its own catch, so a failed XML entry still lets the
        /// others be added.
        /// </summary>
        private static void ElderixMenuItemCreator()
        {
            if(!AddonData.IsElderixInstallNo())
            {
                return;
            }

            try
            {
               
                if (SBO.UI.B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_XMLMODE", "Elderix IT: &XML Mode", 4).Checked)
                {
                    AddonData.IsXmlMode = true;
                }
            }catch(Exception ex)
            {
                Logging.Log.WriteDefaultLogEntry("Error adding XML Mode: " + ex, Logging.LogEntryType.Error);
                AddonData.IsXmlMode = false;
            }

            try
            {
                SBO.UI.B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_FORMSPY", "Elderix IT: Form Spy", 5);
				SBO.UI.B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_UNFREEZE_CURRENT", "Elderix IT: U&nfreeze current window", 6);
				SBO.UI.B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CURRENT_WINDOW_XML", "Elderix IT: S&how current window as XML", 6);
				SBO.UI.B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CLEARSTA", "Elderix IT: Clear current statusbar message", 6);
            }
            catch (Exception ex)
            {
				Logging.Log.WriteDefaultLogEntry("Error adding Current Window Debug options: " + ex, Logging.LogEntryType.Error);
            }

        }

        /// <summary>
        /// Only when license checks are on and the product header exists: adds the
        /// "&lt;product&gt;_LICENSE" entry that EventMenu handles, then re-reads the header so
        /// AddonMenuItemHeader reflects the new child.
        /// </summary>
        private static void SetupMenuItemsLicense()
        {
            var headerUid = AddonData.AddonMenuItemHeader.Uid;

            if (AddonData.DoValidSystemCheck)
            {
                if (UI.B1MenuItem.GetMenuItem(AddonData.ProductIdentifier) != null)
                {
					UI.B1MenuItem.GetMenuItem(AddonData.ProductIdentifier).AddMenuItem(AddonData.ProductIdentifier + "_LICENSE", SboTranslation.LicenseAdministration, 2);
                    AddonData.AddonMenuItemHeader = UI.B1MenuItem.GetMenuItem(headerUid);
                }
            }
        }

        /// <summary>
        /// Counterpart of FreezeMainMenu. It is public because the startup-group check calls it
        /// before exiting.
        /// </summary>
        public static void UnfreezeMainMenuAndUpdate()
        {
			Logging.Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - Begin", Logging.ExtendedLogCategory.Startup);
			try
			{
				var form = UI.Connection.SboApplication.Forms.GetForm("169", 1);
				form.Freeze(false);
				form.Update();
			}
			catch (Exception ex)
			{
				Logging.Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - Failed: " + ex, Logging.ExtendedLogCategory.Startup);
			}
			Logging.Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - End", Logging.ExtendedLogCategory.Startup);
        }


        /// <summary>
        /// Toggles the entry's check mark and AddonData.IsXmlMode together, and stops the client
        /// from also handling the click.
        /// </summary>
        private static void XmlModeMenuItemHandler(UI.Events.B1MenuEvent pVal)
        {
            var menuItem = UI.B1MenuItem.GetMenuItem(pVal.MenuUID);
            if (menuItem.Checked)
            {
                menuItem.Checked = false;
                AddonData.IsXmlMode = false;
                pVal.BubbleEvent = false;
                return;
            }

            menuItem.Checked = true;
            AddonData.IsXmlMode = true;
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Shows "No permission" in the status bar when the UI is connected, otherwise in a Windows
        /// message box.
        /// </summary>
        private static void ShowPermissionError(FormCreationException ex)
        {
        	if (AddonData.ConnectedToUi)
        	{
				UI.Notification.StatusbarWarning("No permission");
			}
        	else
        	{
        		MessageBox.Show("No permission");
        	}
        }

        /// <summary>
        /// Hands the client's events to the add-on's handlers below.
        /// </summary>
        private static void SetupEventHandlers()
        {
            // Must run once, after License, AddonModules and _moduleForms are set. A second call
            // would attach every handler again and deliver each event twice.
            SAPbouiCOM.Application application = UI.Connection.SboApplication;
            application.AppEvent += EventApplication;
            application.MenuEvent += EventMenu;
            application.ItemEvent += EventItem;
            application.FormDataEvent += EventFormData;
            application.RightClickEvent += EventRightClick;
            application.PrintEvent += EventPrint;
            application.ReportDataEvent += EventReportData;
            application.ProgressBarEvent += EventProgressBar;
            application.StatusBarEvent += EventStatusBar;
            application.WidgetEvent += EventWidget;
        }

    	/// <summary>
    	/// A company change and a shutdown both end the process, through ReactToCompanyChange and
    	/// ReactToShutdown. A language change rebuilds menus and data. Scripting mode ignores the
    	/// shutdown notices.
    	/// </summary>
    	private static void EventApplication(BoAppEventTypes eventType)
        {
            switch (eventType)
            {
                case BoAppEventTypes.aet_CompanyChanged:
                    ReactToCompanyChange();
                    break;
                case BoAppEventTypes.aet_LanguageChanged:
                    ReinitializeMenuitems();
                    break;
                case BoAppEventTypes.aet_ShutDown:
                case BoAppEventTypes.aet_ServerTerminition:
                	if (!ScriptingMode)
                	{
                		ReactToShutdown();
                	}
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Finds the active form first and leaves the event to the client when that fails. A form
        /// of type "-9875" is hidden and the next active form is used. Then the add-on's own menu
        /// ids are handled, the event goes to every built-in and framework form, and finally to
        /// licensed modules in order until one clears BubbleEvent. Without a valid license, ids
        /// starting with "BOY" other than the license entry show an error instead.
        /// </summary>
        private static void EventMenu(ref MenuEvent eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                UI.B1Form currentForm;
                try
                {
                    currentForm = UI.B1Form.ActiveForm;
                }
                catch
                {
                    return;
                }
                try
                {
                    // The hidden form is replaced by the newly active form. If that lookup fails,
                    // the event passes to the client untouched.
                    if (currentForm.TypeEx == "-9875")
                    {
                        currentForm.Visible = false;
                        try
                        {
                            currentForm = UI.B1Form.ActiveForm;
                        }
                        catch
                        {
                            return;
                        }
                    }
                }
                catch
                {
                    return;
                }

                #region SBO Menu

                // The built-in menu checks below act only before the action.
                var pVal = new UI.Events.B1MenuEvent(eventInfo, true);
                //*** XML MODE ***
                if (pVal.MenuUID == "BOY_SBO_XMLMODE" && pVal.BeforeAction)
                {
                    XmlModeMenuItemHandler(pVal);
                }
                else if (pVal.MenuUID == "BOY_SBO_CLEARSTA" && pVal.BeforeAction)
                {
                    UI.Notification.StatusbarClear();
                }
                else if (pVal.MenuUID == "BOY_SBO_UNFREEZE_CURRENT" && pVal.BeforeAction)
                {
                    UnfreezeCurrentMenuItemHandler(pVal);
                }
                else if (pVal.MenuUID == "BOY_SBO_FORMSPY" && pVal.BeforeAction)
                {
                    ShowFormSpy(pVal);
                }
                else if (pVal.MenuUID == "BOY_SBO_CURRENT_WINDOW_XML" && pVal.BeforeAction)
                {
                    ShowCurrentWindowAsXmlMenuItemHandler(pVal);
                }
                else if (pVal.MenuUID == SboFunctionMenuItems.ShutdownAddon && pVal.BeforeAction)
                {
                    if (UI.Notification.Prompt("Are you sure you want to shutdown all Elderix addons?"))
                    {
                        ReactToShutdown();
                    }
                }
                else if (pVal.MenuUID == "526" && pVal.BeforeAction)//Shutdown client
                {
                    // Only records that the client is closing. ReactToShutdown, called later from
                    // the application event, then tells modules true.
                    _shutdownType = ShutdownType.ShutdownClient;
                }
                else if (pVal.MenuUID == AddonData.ProductIdentifier + "_LICENSE" && pVal.BeforeAction)
                {
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        // Super users can open the license form while the license is active,
                        // inactive or unusable. Other statuses show the invalid reason and block
                        // the menu action.
                        if (License.Status == SboLicenseStatus.Active || License.Status == SboLicenseStatus.Inactive || License.Status == SboLicenseStatus.LicenseIsUnusable)
                        {
                            LicenseForm.OpenForm();
                        }
                        else
                        {
                            UI.Notification.StatusbarError(
                                SboTranslation.LicenseIsInvalid + " [" + CurrentInstallationId + "_" + CurrentSystemId + "]: " + License.InvalidReasonText);
                            pVal.BubbleEvent = false;
                        }
                    }
                    else
                    {
                        // Other users only see the super-user message; the menu action itself is
                        // not blocked.
                        UI.Notification.MessageBox(SboTranslation.OnlySuperUsersAreAllowedToAdministerLicenses);
                    }
                }
                #endregion

                //Call unhandled menu events on the build-in forms
                foreach (IModuleForm moduleForm in _moduleForms)
                {
                    // Each built-in form receives the same current form before its handler runs,
                    // whatever the license.
                    moduleForm.CurrentForm = currentForm;
                    moduleForm.EventMenu(pVal, currentForm);
                }

				// Framework forms registered by attribute get every menu event before the modules.
				ModuleFormAdapterExFormController.EventMenuForSboFunctions(pVal, currentForm, SboFunctionAssembly);


				// Only the module calls are gated by the license. The built-in handling above
				// always runs.
				if(!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
				{
					for (var i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if(bubbleEvent)
							{
								module.EventMenu(pVal, currentForm);
								bubbleEvent = pVal.BubbleEvent;
							}
						}
					}
				} else
				{
					// For example, "BOY_X" is refused with an error, while "<product>_LICENSE"
					// passes without one.
					if (pVal.MenuUID.StartsWith("BOY") && pVal.MenuUID != (AddonData.ProductIdentifier + "_LICENSE"))
					{
						UI.Notification.StatusbarError(SboTranslation.YouDoNotHaveAValidLicenseToPerformThisFunction + " [" + CurrentInstallationId + "_" + CurrentSystemId + "]");
					}
				}
                // Drops this method's reference to the event object only after handling finished
                // without an exception.
                eventInfo = null;
            }
            catch (FormCreationException ex)
            {
                ShowPermissionError(ex);
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventMenu, SendErrorCategory.Unknown);
            }
        }

		/// <summary>
		/// Copies the text and confirms in the status bar with the copied text included.
		/// </summary>
		private static void CopytoClipboard(string @string)
        {
            var clipboard = new Control.CopySystemInformation.ClipboardTextController();
            clipboard.SetClipboardText(@string);
            UI.Notification.StatusbarWarning(string.Format("{0} copied to clipboard. Press CTRL + V to paste it",@string));
        }

        /// <summary>
        /// Saves the active form's XML to a random file in the temp folder and opens it with the
        /// system's default program. The client's own handling of the menu is suppressed.
        /// </summary>
        private static void ShowCurrentWindowAsXmlMenuItemHandler(UI.Events.B1MenuEvent pVal)
        {
            pVal.BubbleEvent = false;
            var form = UI.B1Form.ActiveForm;
            var path = System.IO.Path.GetTempPath() + "\\" + System.IO.Path.GetRandomFileName() + ".xml";
            UI.Notification.StatusbarWarning("Saving XML. Please wait...");
            form.SaveToXML(path);
            UI.Notification.StatusbarWarning("Opening XML, Please wait...");
            ExternalLauncher.Run(path);
            UI.Notification.StatusbarClear();
        }

        /// <summary>
        /// Opens the spy through the FormSpyForm constructor for the active form and suppresses the
        /// client's handling.
        /// </summary>
        private static void ShowFormSpy(UI.Events.B1MenuEvent pVal)
        {
            var f = new FormSpyForm(UI.B1Form.ActiveForm);
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Unfreezes and redraws the active form and suppresses the client's handling.
        /// </summary>
        private static void UnfreezeCurrentMenuItemHandler(UI.Events.B1MenuEvent pVal)
        {
            var form = UI.B1Form.ActiveForm;
            form.UnFreeze();
            form.Update();
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// A successful form unload uses the active form. Otherwise the form is opened by its UID,
        /// and a failure is logged and the event passes through. Built-in and framework forms see
        /// every event, and their BubbleEvent result decides whether licensed modules are called.
        /// Afterwards it records shutdown intent for two client forms and opens help for presses on
        /// items starting with "BOY_HE_".
        /// </summary>
        private static void EventItem(string formUid, ref ItemEvent eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
            var pVal = new UI.Events.B1ItemEvent(eventInfo, true);
            try
            {
                UI.B1Form eventForm;
                // The event's own UID is not used for a successful unload. The active form is used
                // instead, and if that fails the event passes through.
                if (pVal.EventType == BoEventTypes.et_FORM_UNLOAD && pVal.ActionSuccess)
                {
                    try
                    {
                        eventForm = UI.B1Form.ActiveForm;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        eventForm = new UI.B1Form(formUid);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteDefaultLogEntry(ex.ToString(), Logging.LogEntryType.Error);
                        return;
                    }
                }

                foreach (IModuleForm moduleForm in _moduleForms)
                {
                    moduleForm.CurrentForm = eventForm;
                    moduleForm.EventItem(pVal, eventForm);
                }

				ModuleFormAdapterExFormController.EventItemForSboFunctions(pVal, SboFunctionAssembly);

                // Built-in and framework handlers can cancel the event before any module sees it.
                bubbleEvent = pVal.BubbleEvent;

				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
				{
					for (var i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventItem(pVal, eventForm);
								bubbleEvent = pVal.BubbleEvent;
							}
						}
					}
				}

				// Pressing item "1" before action on the company chooser marks a company change,
				// so ReactToShutdown exits at once with -1. Item "11" on the add-on manager marks
				// a stop there, which exits through the Finish thread.
				if (pVal.FormTypeEx == FormType.Administration.ChooseCompany && pVal.IsItemPressed("1", UI.Events.EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.ChangeInCompany;
				}
				else if (pVal.FormTypeEx == FormType.Administration.AddOns.AddOnManager && pVal.IsItemPressed("11", UI.Events.EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.StopInAddonManger;
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID.StartsWith("BOY_HE_") && !pVal.BeforeAction && pVal.BubbleEvent)
                {
					// Only after the action and only while the event still bubbles, so help does
					// not open for a press that a handler cancelled.
					TriggerHelpButton(pVal,eventForm);
                }

                eventInfo = null;
            }
            catch (FormCreationException ex)
            {
                // bubbleEvent keeps whatever a handler had set before the exception.
                bubbleEvent = pVal.BubbleEvent;
                ShowPermissionError(ex);
            }
            catch (Exception ex)
            {
                bubbleEvent = pVal.BubbleEvent;
                ShowError(ex, ErrorSource.EventItem, SendErrorCategory.Unknown);
            }
        }

    	/// <summary>
    	/// Finds the help entry for the form type, reads which item the pressed help button links
    	/// to, and takes the help item with that UID. With both found, it increments the count for
    	/// "&lt;formType&gt;-&lt;buttonUid&gt;" and opens a help form at the form's right edge,
    	/// aligned with the linked item's Top plus 2. For example, Left 100 and Width 500 place it
    	/// at 600.
    	/// </summary>
    	private static void TriggerHelpButton(UI.Events.B1ItemEvent pVal, UI.B1Form eventForm)
    	{
    		Model.HelpButtonEntry hbform;
		
				hbform = HelpButtonEntries?.FirstOrDefault(x => x.FormType == eventForm.TypeEx);

			if(hbform != null)
			{
				var linkItem = eventForm.Items[pVal.ItemUID];
				
					// The match is on the button's LinkTo value, not on the button's own UID.
					var item = hbform.HelpButtonItems.FirstOrDefault(x => x.ItemUid == linkItem.InnerItem.LinkTo);
				
				if(item != null)
				{
					var key = hbform.FormType + "-" + pVal.ItemUID;
					if(!MiniHelpCount.ContainsKey(key))
					{
						MiniHelpCount.Add(key, 1);
					}
					else
					{
						MiniHelpCount[key]++;
					}
					new HelpButtonForm(eventForm.UniqueID, item.Header, item.Message, item.MoreInformationLink, item.AdditionalSource, eventForm.Top, eventForm.Left + eventForm.Width, eventForm.Height, linkItem.Top + 2);
				}
			}
    	}

        /// <summary>
        /// Like EventItem, but the built-in forms in _moduleForms do not receive form-data events,
        /// and a failure to open the form by UID goes to ShowError instead of being logged and
        /// skipped.
        /// </summary>
        private static void EventFormData(ref BusinessObjectInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                var pVal = new UI.Events.B1FormDataEvent(eventInfo, true);

                UI.B1Form eventForm;
                if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
                {
                    try
                    {
                        eventForm = UI.B1Form.ActiveForm;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    eventForm = new UI.B1Form(eventInfo.FormUID);
                }

				// Framework forms always see the event; only the module calls below are gated by
				// the license.
				ModuleFormAdapterExFormController.EventFormDataForSboFunctions(pVal, SboFunctionAssembly);
				
				if(!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
				{
					for (var i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if(bubbleEvent)
							{
								module.EventFormData(pVal, eventForm);
								bubbleEvent = pVal.BubbleEvent;
							}
						}
					}
				}
                eventInfo = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventFormData, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Goes to every module without a license check, stopping as soon as one clears
        /// BubbleEvent.
        /// </summary>
        private static void EventProgressBar(ref ProgressBarEvent eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                var pVal = new UI.Events.B1ProgressBarEvent(eventInfo, true);

                for (var i = 0; i < AddonModules.Count; i++)
                {
                    if (bubbleEvent)
                    {
                        AddonModules[i].EventProgressBar(pVal);
                        bubbleEvent = pVal.BubbleEvent;
                    }
                }

                eventInfo = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventProgressBar, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Every module is told, with no license check and no way to cancel.
        /// </summary>
        private static void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
            try
            {
                for (var i = 0; i < AddonModules.Count; i++)
                {
                    AddonModules[i].EventStatusBar(text, messageType);
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventStatusBar, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Same unload rule and module chain as EventFormData, with no built-in or framework forms
        /// involved.
        /// </summary>
        private static void EventPrint(ref PrintEventInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                UI.B1Form eventForm;
                if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
                {
                    try
                    {
                        eventForm = UI.B1Form.ActiveForm;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    eventForm = new UI.B1Form(eventInfo.FormUID);
                }

                var pVal = new UI.Events.B1PrintEvent(eventInfo, true);
                
                if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
                {
                    for (var i = 0; i < AddonModules.Count; i++)
                    {
                        var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventPrint(pVal, eventForm);
								bubbleEvent = pVal.BubbleEvent;
							}
						}
                    }
                }
                eventInfo = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventPrint, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Same shape as EventPrint, for report data events.
        /// </summary>
        private static void EventReportData(ref ReportDataInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                UI.B1Form eventForm;
                if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
                {
                    try
                    {
                        eventForm = UI.B1Form.ActiveForm;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    eventForm = new UI.B1Form(eventInfo.FormUID);
                }

                var pVal = new UI.Events.B1ReportDataEvent(eventInfo, true);
                
                if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
                {
                    for (var i = 0; i < AddonModules.Count; i++)
                    {
                        if (!AddonModules[i].ModuleLicenseCheck || LicenseController.IsComponentValid(AddonModules[i].ModuleProductIdentifier, License))
                        {
                            if (bubbleEvent)
                            {
                                AddonModules[i].EventReportData(pVal, eventForm);
                                bubbleEvent = pVal.BubbleEvent;
                            }
                        }
                    }
                }

                eventInfo = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventReportData, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Framework forms see the event before licensed modules.
        /// </summary>
        private static void EventRightClick(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;

            try
            {
                UI.B1Form eventForm;
                if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
                {
                    try
                    {
                        eventForm = UI.B1Form.ActiveForm;
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    eventForm = new UI.B1Form(eventInfo.FormUID);
                }

                var pVal = new UI.Events.B1RightClickEvent(eventInfo, true);
                
				ModuleFormAdapterExFormController.EventRightClickForSboFunctions(pVal, SboFunctionAssembly);
				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
				{
					for (var i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventRightClick(pVal, eventForm);
								bubbleEvent = pVal.BubbleEvent;
							}
						}
					}
				}

                eventInfo = null;
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventRightClick, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Adds an Edit menu header with copy entries for what can be read from the right-clicked
        /// item: syntax, UIDs, table, field and value, then form type, a non-zero DocEntry and an
        /// object type found from the table name. Form types "BOY_41_SQLCHART" and "beas" get no
        /// menu. An error logs a warning and keeps the entries already added. The captured info and
        /// DocEntry stay in the controllers for the later click.
        /// </summary>
        private static void AddCopySystem(UI.Events.B1RightClickEvent pVal, UI.B1Form eventForm)
        {
            UI.B1MenuItem mi;
            try
            {
                string formType = eventForm.TypeEx;
                // A failure to read the form type is ignored and the menu is built anyway.
                if(formType == "BOY_41_SQLCHART" || formType == "beas")
                {
                    return;
                }
            }
            catch
            {
                //Keep calm and carry on!
            }
			mi = UI.B1MenuItem.TopmenuSections.Edit.AddMenuHeader("BOY_SBO_RCCOPY",
													"Elderix IT: " + SboTranslation.CopySystemInformation, 5, ID.Icon.Information);
            try
            {
                // Holds the item's table name when one is found. It drives the object type entry
                // below.
                string formType = null;
                if (!string.IsNullOrEmpty(pVal.ItemUid))
                {
					
                    // Item details are read only when an item was right-clicked. A click on the
                    // form itself gets just the form type and DocEntry entries.
                    var info = DynamicSyntaxInformationController.GetInformation(eventForm, pVal.ItemUid, pVal.ColUid);

                	DynamicSyntaxInformationController.LastPressed = info;

					if (!string.IsNullOrEmpty(info.ItemSyntax))
					{
						mi.AddMenuItem("BOY_SBO_RCITEMSYN", string.Format(SboTranslation.CopyItemSyntax, info.ItemSyntax));
					}
					if (!string.IsNullOrEmpty(info.TableSyntax))
					{
						mi.AddMenuItem("BOY_SBO_RCTABLESYN", string.Format(SboTranslation.CopyTableSyntax, info.TableSyntax));
					}
					if (!string.IsNullOrEmpty(info.ItemUid))
					{
						mi.AddMenuItem("BOY_SBO_RCITEMUID", string.Format(SboTranslation.CopyItemUid, info.ItemUid));
					}
					if (!string.IsNullOrEmpty(info.ColUid))
					{
						mi.AddMenuItem("BOY_SBO_RCCOLUID", string.Format(SboTranslation.CopyColumnUid, info.ColUid));	
					}
					if (!string.IsNullOrEmpty(info.TableName))
					{
						formType = info.TableName;
						mi.AddMenuItem("BOY_SBO_RCTABLE", string.Format(SboTranslation.CopyTableName, info.TableName));
					}
					if (!string.IsNullOrEmpty(info.TableField))
					{
						mi.AddMenuItem("BOY_SBO_RCFIELD", string.Format(SboTranslation.CopyTableFieldname, info.TableField));
					}
					if (!string.IsNullOrEmpty(info.Value))
					{
						mi.AddMenuItem("BOY_SBO_RCVALUE", string.Format(SboTranslation.CopyValue, info.Value));
					}
                }

				mi.AddMenuItem("BOY_SBO_RCFORMTYPE", string.Format(SboTranslation.CopyFormtype, eventForm.TypeEx));
                DocEntryController.LastPressedDocEntry = DocEntryController.GetDocEntryFromForm(eventForm);

                // No entry when the form gives no DocEntry or a DocEntry of 0.
                if (DocEntryController.LastPressedDocEntry != null)
                {
                    if (DocEntryController.LastPressedDocEntry.Value != 0)
                    {
                        mi.AddMenuItem("BOY_SBO_RCDOCENTRY",
                                       string.Format(SboTranslation.CopyDocEntry,
                                                     DocEntryController.LastPressedDocEntry));
                    }
                }

                if (formType != null)
                {
                    // Looks up the object type from the table name. No entry when none matches.
                    var objectType = ObjectType.GetFromTable(formType);
                    if (objectType != null)
                    {
                        mi.AddMenuItem("BOY_SBO_RCOBJTYPE",
                               string.Format(SboTranslation.CopyObjectType,
                                             objectType));
                    }
                }

            }
            catch (Exception ex)
            {
				var warningtext = SboTranslation.CouldNotShowSystemInformationProperly;
                UI.Notification.StatusbarWarning(warningtext + ": " + ex.Message);
                Log.WriteDefaultLogEntry(warningtext + ": " + ex, Logging.LogEntryType.Warning);
            }

        }

        /// <summary>
        /// Reaches modules only while the form is still open. A failure of the open check is
        /// reported as suppressed and logged. Unlike the other handlers there is no BubbleEvent
        /// chain, so every licensed module gets the event.
        /// </summary>
        private static void EventExternal(string formUid, UI.Events.ExternalEvent pVal)
        {
            try
            {
                bool formIsOpen;
                try
                {
                    formIsOpen = UI.B1Form.IsFormOpen(formUid, false);
                }
                catch (Exception ex)
                {
                    Controller.SendErrorData(ex, SendErrorCategory.Suppressed);
                    Log.WriteDefaultLogEntry("Error in EventExternal getting form: " + ex, Logging.LogEntryType.Error);
                    return;
                }

                if (formIsOpen)
                {
                    var form = new UI.B1Form(formUid);

                    //For SBO Function Mechanism of posting external events
                    ModuleFormAdapterExFormController.EventExternalForSboFunctions(pVal, SboFunctionAssembly);

                    //Use the mechanisms for all new events here
                    if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Active)
                    {
                        for (var i = 0; i < AddonModules.Count; i++)
                        {
                            var module = AddonModules[i];
                            if (!module.ModuleLicenseCheck ||
                                LicenseController.IsComponentValid(module.ModuleProductIdentifier,
                                                                   License))
                            {
                                module.EventExternal(pVal, form);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, ErrorSource.EventExternal, SendErrorCategory.Unknown);
            }
        }

        /// <summary>
        /// Stops the process monitor and sends usage data, then, unless the type is DoNothing,
        /// removes menu items between freeze and unfreeze. Once past SendData, the finally tells
        /// each module whether the client itself is closing and then ends the process: at once with
        /// -1 on a company change, otherwise through a Finish thread. The returns in try and catch
        /// still run the finally.
        /// </summary>
        private static void ReactToShutdown()
        {
            StopProcessMonitorTimer();
            Controller.SendData(AddonData, _startupTime, AddonModules);
            try
            {
				if (_shutdownType != ShutdownType.DoNothing)
				{
					UI.Notification.StatusbarWarning(string.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.GettingReadyToStop));
					try
					{
						FreezeMainMenu();
						RemoveMenuItems();
					}
					finally
					{
						UnfreezeMainMenuAndUpdate();
					}
					UI.Notification.StatusbarSuccess(string.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.Stopped));
					UI.Notification.StatusbarClear();
				}
                return;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error during shutdown - {0}", ex), Logging.LogEntryType.Error);
                return;
            }
            finally
            {
				//Calling addons to inform them
				try
				{
					// Modules are told true only when the recorded type is ShutdownClient. A
					// module that throws stops the calls to the modules after it.
					for (var i = 0; i < AddonModules.Count; i++)
					{
						AddonModules[i].EventShutdown((_shutdownType == ShutdownType.ShutdownClient));
					}
				}
				catch
				{
					//Keep calm and carry on!
				}
				
				//Shutdown application
                try
                {
                    // A company change exits in this thread. Every other type starts Finish, so
                    // the client callback can return first.
                    switch (_shutdownType)
                    {
                        case ShutdownType.ChangeInCompany:
                            Environment.Exit(-1);
                            break;
                        default:
                            _shutdownThread = new Thread(Finish);
                            _shutdownThread.Start();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(string.Format("Error during shutdown - {0}", ex), Logging.LogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Similar to ReactToShutdown, but menu items are always removed and modules are told true
        /// inside the try, so an earlier failure skips them. The finally always starts the Finish
        /// thread.
        /// </summary>
        private static void ReactToCompanyChange()
        {
            StopProcessMonitorTimer();
            try
            {
            	Controller.SendData(AddonData, _startupTime, AddonModules);
            	UI.Notification.StatusbarWarning(string.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.GettingReadyToStop));
				try
				{
					FreezeMainMenu();
					RemoveMenuItems();
				}
				finally
				{
					UnfreezeMainMenuAndUpdate();
				}
				for (var i = 0; i < AddonModules.Count; i++)
				{
					AddonModules[i].EventShutdown(true);
				}
				UI.Notification.StatusbarSuccess(string.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.Stopped));
				UI.Notification.StatusbarClear();
                return;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error during com" + "pany change - {0}", ex), Logging.LogEntryType.Error);
                return;
            }
            finally
            {
            	_shutdownThread = new Thread(Finish);
            	_shutdownThread.Start();
            }
        }

        /// <summary>
        /// Stops the monitor so it cannot exit the process while the shutdown steps are running.
        /// Errors are ignored.
        /// </summary>
        private static void StopProcessMonitorTimer()
        {
            try
            {
                if (_processMonitorTimer != null)
                {
                    _processMonitorTimer.Stop();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds language, menus and data after a language change. Menus are removed first and
        /// rebuilt after SetupLanguage has set the new culture, so captions use it. Metadata and
        /// the event filter are not touched, and the unfreeze runs even when a step throws.
        /// </summary>
        public static void ReinitializeMenuitems()
        {
            UI.Notification.StatusbarWarning(string.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.ReinitializingMenu));
			try
			{
				FreezeMainMenu();
				RemoveMenuItems();
				SetupLanguage();
				SetupMenuItems();
				SetupData();
			}
			finally
			{
				UnfreezeMainMenuAndUpdate();
			}
			UI.Notification.StatusbarSuccess(string.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.ReadyToUse));
        }

        /// <summary>
        /// Only the top menu, XML mode and clear-statusbar items are removed here. The other items
        /// from ElderixMenuItemCreator are not removed by this method.
        /// </summary>
        private static void RemoveMenuItems()
        {
            // The product id is also the UID of the add-on's menu header, so removing it also
            // removes the entries added under it.
            UI.B1MenuItem.RemoveMenuItem(AddonData.ProductIdentifier);
            UI.B1MenuItem.RemoveMenuItem("BOY_SBO_XMLMODE");
            UI.B1MenuItem.RemoveMenuItem("BOY_SBO_CLEARSTA");

            for(var i = 0; i < AddonModules.Count; i++)
            {
                AddonModules[i].RemoveMenuItems();
            }
        }

        /// <summary>
        /// Runs on its own thread: it waits 500 ms, which lets the calling handler return, then
        /// exits with -1.
        /// </summary>
        public static void Finish()
        {
            Thread.Sleep(500);
            Environment.Exit(-1);
        }

        /// <summary>
        /// Shortcut for an unknown source and category.
        /// </summary>
        public static void ShowError(Exception ex)
        {
            ShowError(ex, ErrorSource.Unknown,SendErrorCategory.Unknown);
        }

        /// <summary>
        /// Drops "Form - Invalid Form" messages. Suppressed COM errors outside startup are only
        /// reported. If the parent process is gone, the error is reported and logged without any
        /// UI. Before the UI connects it uses Windows message boxes, with special texts for two
        /// client messages. Afterwards it checks known errors, offers to rewrite the HANA
        /// notification procedures when a pattern is found, and otherwise prompts and shows an
        /// error form. Logging happens last.
        /// </summary>
        public static void ShowError(Exception ex, ErrorSource errorSource, SendErrorCategory errorCategory = SendErrorCategory.Unknown)
        {
            if (ex.Message == "Form - Invalid Form")
            {
                return;
            }

        	var shouldLogException = true;
			// During startup a suppressed error still goes through the display path, only with the
			// category changed to Suppressed.
			if (errorSource != ErrorSource.Startup && ErrorWasSuppressed(ex))
			{
				SBO.Feedback.Control.Controller.SendErrorData(ex, Feedback.Control.SendErrorCategory.Suppressed);
				return;
			}
			if (ErrorWasSuppressed(ex))
			{
				errorCategory = SendErrorCategory.Suppressed;
			}

            if (ParentProcessId != -1)
            {
                try
                {
                    var p2 = Process.GetProcessById(ParentProcessId);
                }
                catch (ArgumentException ex2)
                {
                    SBO.Feedback.Control.Controller.SendErrorData(ex, Feedback.Control.SendErrorCategory.Suppressed);

                    Log.WriteDefaultLogEntry("Error not shown due to SAP Process was not running: " + ex, Logging.LogEntryType.Error);
                    return;
                }
            }


            // Widget errors get an extra plain Windows message box first, in addition to the
            // normal handling below.
            if (errorSource == ErrorSource.EventWidget)
            {
                MessageBox.Show("Exception in widget: " + ex.Message);
            }

        	try
			{
				// Before the UI connects, every error is reported first and then shown in a
				// Windows dialog.
				if (!AddonData.ConnectedToUi)
				{
					//startup error
					SBO.Feedback.Control.Controller.SendErrorData(ex, errorCategory);

					//shoutdown error messagebox
					if (ex.Message.Contains("[66000-84]") &&
						errorSource == ErrorSource.Startup)
					{
						if (MessageBox.Show(
							AddonData.AddonHumanName +
							" have detected that you do not have a SAP License (Pro, Limited or Indirect). This is required to run this add-on. Please go to Administration > License > License Administration to assign a license. Do you want to see a detailed error message?",
							String.Format("Error {0}", AddonData.AddonHumanName),
							MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							new ErrorForm(AddonData, ex) { TopMost = true }.ShowDialog();
						}
					}
					else if (ex.Message.Contains("UI API Server - Server is Down") &&
					errorSource == ErrorSource.Startup)
					{
						if (MessageBox.Show(
							"SAP reported that the UI API is down. The only know solution is to restart the machine. The bug is in SAP Business One but the reason for it happening is currently unknown. Do you want to see a detailed error message?",
							String.Format("Error {0}", AddonData.AddonHumanName),
							MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							new ErrorForm(AddonData, ex) { TopMost = true }.ShowDialog();
						}
					}
					else if (MessageBox.Show(String.Format(SboTranslation.UnexpectedError, AddonData.AddonHumanName),
											 String.Format("Error {0}", AddonData.AddonHumanName),
											 MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						new ErrorForm(AddonData, ex) { TopMost = true }.ShowDialog();
					}
				}
				else
				{
					// Known-error lookup failures are caught and replaced with a default result,
					// so display continues.
					KnownErrorResult result;
					try
					{
						result = KnownErrorController.CheckForKnownErrors(ex, errorSource);
					}
					catch
					{
						//Keep calm and carry on!
						result = new KnownErrorResult(false, false, string.Empty, true);
					}
					// A known error may disable the final log write through ShouldLogToEventLog,
					// and is reported with the KnownError category.
					if (result.WasKnownError)
					{
						shouldLogException = result.ShouldLogToEventLog;
						SBO.Feedback.Control.Controller.SendErrorData(ex, SendErrorCategory.KnownError);
						//Show a nice error form and give info about fix
						if (result.ShouldDisplayErrorForm)
							new ErrorForm(AddonData, ex, result.SolutionUrl) { TopMost = true }.ShowDialog();
					}
					else
					{
                        // The procedure check needs DI and HANA. Any failure in it is ignored and
                        // display continues below.
                        if(AddonData.ConnectedToDi && IsHanaConnection)
                        {
                            try
                            {
                                // Single quotes are doubled so the schema name stays inside the
                                // SQL literal, for example A'B becomes A''B.
                                var schemaName = (CurrentDatabaseName ?? string.Empty).Replace("'", "''");
                                var postTransactionNoticeCurrentDefinition =
                                    DataLayer.GetValueAsString(
                                        "SELECT DEFINITION FROM SYS.PROCEDURES WHERE SCHEMA_NAME = '" + schemaName +
                                        "' and PROCEDURE_NAME = 'SBO_SP_POSTTRANSACTIONNOTICE'",
                                        QueryParsingOptions.None);

                                var definition =
                                    DataLayer.GetValueAsString(
                                        "SELECT DEFINITION FROM SYS.PROCEDURES WHERE SCHEMA_NAME = '" + schemaName +
                                        "' and PROCEDURE_NAME = 'SBO_SP_TRANSACTIONNOTIFICATION'",
                                        QueryParsingOptions.None);

                                // The procedures are flagged when either definition declares
                                // object_type as nvarchar(20). UpdateHanaStoredProcedures widens
                                // it to nvarchar(30).
                                var searchStringPrefix = "in object_type nvarchar(20)";

                                if (definition.Contains(searchStringPrefix) || postTransactionNoticeCurrentDefinition.Contains(searchStringPrefix))
                                {

                                    if (UI.Notification.Prompt(AddonData.AddonHumanName + " detected an issue with HANA Stored procedures that prevent it from running. Would you like us to attempt an automated fix?"))
                                    {
                                        var fixWasApplied = UpdateHanaStoredProcedures(definition,
                                                                    postTransactionNoticeCurrentDefinition);
                                        if (fixWasApplied)
                                        {
                                            UI.Notification.MessageBox("Fix applied. Please restart your SAP Business One client");
                                        }
                                        else
                                        {
                                            UI.Notification.MessageBox("Fix failed. Please see the website that open after you press OK on how to fix manually");
											ExternalLauncher.Run("http://www.addon-vendor.example/Link/HANA_SP_ISSUE");
                                        }
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

				        // With no client process running, no dialog appears and the error is only
				        // logged below.
				        if (ProcessController.GetNumberOfB1ClientsRunning() > 0)
						{
                            SBO.Feedback.Control.Controller.SendErrorData(ex, errorCategory);
							var handlerPrompt = true;
							try
							{
								handlerPrompt = UI.Notification.Prompt(String.Format(SboTranslation.UnexpectedError, AddonData.AddonHumanName));
							}
							catch
							{
								//Keep calm and carry on
							}
							if (handlerPrompt)
							{
								// Browser-access clients get an error form inside the client
								// instead of a Windows dialog.
								if (IsBrowserAccess())
								{
									new InternalErrorForm(AddonData, ex);
								}
								else
								{
									new ErrorForm(AddonData, ex) { TopMost = true }.ShowDialog();
								}
							}
						}
					}
				}
			}
			catch (Exception exBoom)
			{
				// If displaying fails, the error is reported and one more Windows message box
				// shows both exceptions and the entry assembly version. The log is the last
				// fallback.
				try
				{
					SBO.Feedback.Control.Controller.SendErrorData(ex, errorCategory);
					var version = string.Format("Version - {0}", System.Reflection.Assembly.GetEntryAssembly().GetName().Version);
					MessageBox.Show("Unexpected error: " + string.Format("{0} - Original: {1}", exBoom, ex), version);
				}
				catch (Exception)
				{
					if (shouldLogException)
					{
						Log.WriteDefaultLogEntry("Unexpected error: " + string.Format("{0} - Original: {1}", exBoom, ex), Logging.LogEntryType.Error);
					}
				}
			}

			// The final log write runs unless a known error disabled it or an earlier branch
			// returned.
			try
			{
				if (shouldLogException)
				{
					Log.WriteDefaultLogEntry(ex.ToString(), Logging.LogEntryType.Error);
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// In one transaction, drops both notification procedures and recreates each from its
        /// current definition with every "in object_type nvarchar(20)" replaced by the nvarchar(30)
        /// form. Any failure rolls back and returns false, and ShowError then opens help for manual
        /// steps.
        /// </summary>
        private static bool UpdateHanaStoredProcedures(string transactionNotification, string postTransactionNotification)
        {
            try
            {
                var searchStringPrefix = "in object_type nvarchar(20)";
                var replaceStringPrefix = "in object_type nvarchar(30)";
                Transactions.Start();

                DataLayer.ExecuteCommand("DROP PROCEDURE SBO_SP_PostTransactionNotice;", QueryParsingOptions.None);
                DataLayer.ExecuteCommand(postTransactionNotification.Replace(searchStringPrefix, replaceStringPrefix),
                                         QueryParsingOptions.None);

                DataLayer.ExecuteCommand("DROP PROCEDURE SBO_SP_TransactionNotification;", QueryParsingOptions.None);
                DataLayer.ExecuteCommand(transactionNotification.Replace(searchStringPrefix, replaceStringPrefix),
                                         QueryParsingOptions.None);
                Transactions.EndAndCommit();
                return true;
            }
            catch(Exception)
            {
                Transactions.EndAndRollback();
            }

            return false;
        }

		/// <summary>
		/// Upper-cases the message and looks for five HRESULT fragments, so "hresult: 0x800706ba"
		/// also matches. Any match makes ShowError report the error as suppressed, and outside
		/// startup nothing is shown.
		/// </summary>
		public static bool ErrorWasSuppressed(Exception exception)
		{
			var message = exception.Message.ToUpperInvariant();
			
			//Found in other add-ons that works perfectly fine
			if(message.Contains("HRESULT: 0X800706BA") ||
				message.Contains("HRESULT: 0X80010100 (RPC_E_SYS_CALL_FAILED)") ||
				message.Contains("HRESULT: 0X80028019 (TYPE_E_UNSUPFORMAT)") ||
				message.Contains("HRESULT: 0X800706BE") ||
				message.Contains("HRESULT: 0X80010108 (RPC_E_DISCONNECTED)")
				)
			{
				return true;
			}
			return false;
		}

        #endregion
    }
}
