/*
 * Prepares every activated sub-module by running setup phases across all modules in a fixed order:
 * tables, fields, keys, UDOs, data, menu items and, for some callers, widgets. A changesWasMade
 * flag is passed by reference through the metadata phases and decides whether a restart is
 * requested. Version-gated one-time steps compare against the stored configuration version before
 * UpdateVersionData overwrites it. A failed run is retried once, with the two static fields
 * carrying retry state between the calls. A separate entry point reports license status to
 * license-checked modules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config.Model;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBOLicense;

namespace Config.Controller
{
	/// <summary>
	/// This controller is used to ready all sub modules for the B1UP product. Setting up
	/// tables, fields, keys, UDO's and data.
	/// </summary>
	public static class SubModuleController
	{
		/// <summary>
		/// True outside a retry; set to false just before the single retry call and back to true
		/// once a run gets past the version update.
		/// </summary>
		private static bool _firstTrySetupData = true;

		/// <summary>
		/// Carries the change flag of a failed first attempt over to the automatic retry.
		/// </summary>
		private static bool _changesWasMadeBeforeRetry;

		public static void ReadySubModules(AddonData addonData, SubModuleCollection subModules, UpdateSource updateSource)
		{
			var changesWasMade = false;
			try
			{
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Begin", ExtendedLogCategory.Startup);

				var configuration = ConfigurationController.GetConfiguration();

				Addon.MemoryRefreshInterval = configuration.RefreshInterval;
				// On the retry the flag starts from the value saved by the failed attempt, so
				// metadata added before the failure still triggers the restart notice even if the
				// retry finds nothing new.
				changesWasMade = !_firstTrySetupData && _changesWasMadeBeforeRetry;

				// We disable metadata auto refresh before starting, to supress the dialog "Metadata changed.. will refresh automatically"
				Connection.SboApplication.MetadataAutoRefresh = false;

				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Tables - Begin", ExtendedLogCategory.Startup);
				// Each phase finishes for all activated modules before the next one starts, so the
				// fields phase runs after every module's tables exist and the keys phase after
				// every module's fields.
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					subModule.Module.SetupTables(ref changesWasMade);
					Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - Tables - " + subModule.Module, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Tables - End", ExtendedLogCategory.Startup);
				
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Fields - Begin", ExtendedLogCategory.Startup);
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					subModule.Module.SetupFields(ref changesWasMade);
					Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - Fields - " + subModule.Module, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Fields - End", ExtendedLogCategory.Startup);
				
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Keys - Begin", ExtendedLogCategory.Startup);
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					subModule.Module.SetupKeys(ref changesWasMade);
					Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - Keys - " + subModule.Module, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Keys - End", ExtendedLogCategory.Startup);
				
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - UDO - Begin", ExtendedLogCategory.Startup);
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					subModule.Module.SetupUDO(ref changesWasMade);
					Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - UDO - " + subModule.Module, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - UDO - End", ExtendedLogCategory.Startup);
				
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Data - Begin", ExtendedLogCategory.Startup);
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					// SetupData takes no change flag, so data setup alone never requests a
					// restart.
					subModule.Module.SetupData();
					Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - Data - " + subModule.Module, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Data - End", ExtendedLogCategory.Startup);
				
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - AddUsergroupsAndCategoriesMenuitems - Begin", ExtendedLogCategory.Startup);
				Shared.Module.AddUsergroupsAndCategoriesMenuitems();
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - AddUsergroupsAndCategoriesMenuitems - End", ExtendedLogCategory.Startup);

				// Refresh menu (last thing we do for a coherent menu state)
				Connection.SboApplication.MetadataAutoRefresh = true;

				// Loading the menuItems section of the SubModules (All at once! otherwise we may run into problems)
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Additional menuitems - Begin", ExtendedLogCategory.Startup);
				foreach (var subModule in subModules.Where(subModule => subModule.Activated))
				{
					subModule.Module.SetupMenuItems();
					Log.WriteExtendedDefaultLogEntry("ReadySubModules - Additional menuitems - " + subModule, ExtendedLogCategory.Startup);
				}
				Log.WriteExtendedDefaultLogEntry("ReadySubModules - Additional menuitems - End", ExtendedLogCategory.Startup);

				// Something changed, we need to restart SBO
				if (changesWasMade)
				{
					// The restart flag is raised and the message shown once per run, however many
					// modules reported changes.
					Addon.RequiresRestart = true;
					Log.WriteDefaultLogEntry("New metadata was added to the add-on by B1UP Config");
					Notification.MessageBox(LRF.Translation.CurrentConfigurationRequiresARestartOfSapBusinessOne);
				}

                // These steps read the version stored before this run; they must stay ahead of
                // UpdateVersionData, which stores the current version so they do not fire again on
                // later starts.
                B1Up4110AddDefaultNotificationUsers(configuration);	
                B1Up4210AskUserForFeedbackParticipation(configuration, updateSource);

                // Widgets are set up only for the main configuration and wizard sources, and only
                // when the current user has the cockpit enabled.
                if (updateSource == UpdateSource.MainConfiguration || updateSource == UpdateSource.Wizard)
				{
					if (UserInformation.CurrentUser.HasCockpitEnabled)
					{
						Log.WriteExtendedDefaultLogEntry("ReadySubModules - Widgets - Begin", ExtendedLogCategory.Startup);
						foreach (var subModule in subModules.Where(subModule => subModule.Activated))
						{
							subModule.Module.SetupWidgets();
							Log.WriteExtendedDefaultLogEntry("ReadySubModules - Widgets - " + subModule.Module, ExtendedLogCategory.Startup);
						}
						Log.WriteExtendedDefaultLogEntry("ReadySubModules - Widgets - End", ExtendedLogCategory.Startup);
					}
				}

                Log.WriteExtendedDefaultLogEntry("ReadySubModules - UpdateVersion - Begin", ExtendedLogCategory.Startup);
                ConfigurationController.UpdateVersionData(configuration, addonData);
                Log.WriteExtendedDefaultLogEntry("ReadySubModules - UpdateVersion - End", ExtendedLogCategory.Startup);
                
				// Reset after a successful pass, so a later call gets its own retry.
				_firstTrySetupData = true;

                Log.WriteExtendedDefaultLogEntry("ReadySubModules - LegacyCockpit - Begin", ExtendedLogCategory.Startup);
                if (configuration.LegacyCockpitSupport)
				{
					ExchangeRates.Module.LegacySupportForCockpit = true;
					UniversalFunctions.Module.LegacySupportForCockpit = true;
				}
                Log.WriteExtendedDefaultLogEntry("ReadySubModules - LegacyCockpit - End", ExtendedLogCategory.Startup);

                Log.WriteExtendedDefaultLogEntry("ReadySubModules - End", ExtendedLogCategory.Startup);
            }
            catch (Exception ex)
            {
                // Collection and logging sit in their own try block, so an error there cannot stop
                // the retry below.
                try
                {
                    System.GC.Collect();
                    if (_firstTrySetupData)
                    {
                        Log.WriteDefaultLogEntry("B1UP Config SetupData Error - First attempt: " + ex, LogEntryType.Error);
                    }
                }
                catch { }


                // First failure: remember the change flag and run the whole sequence once more. A
                // second failure is rethrown to the caller with its original stack.
                if (_firstTrySetupData)
                {
                    _firstTrySetupData = false;
                    _changesWasMadeBeforeRetry = changesWasMade;
                    ReadySubModules(addonData, subModules, updateSource);
                }
                else
                {
                    throw;
                }
            }
		}

        private static void B1Up4110AddDefaultNotificationUsers(Config.Model.Configuration configuration)
        {
            var b1Up4110 = new System.Version(4, 1, 1, 0);

            if (configuration.GetVersionObject() < b1Up4110)
            {
                // Set Default users who can have notifications enabled
                SBO.DataAccess.DataLayer.ExecuteCommand(@"UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_AUU = 'manager' WHERE U_BOY_AUU IS NULL");
            }
        }

        private static void B1Up4210AskUserForFeedbackParticipation(Config.Model.Configuration configuration, UpdateSource updateSource)
        {
            if (updateSource == UpdateSource.MainConfiguration)
            {
                var b1Up4210 = new System.Version(4, 2, 1, 0);

				if (configuration.GetVersionObject() < b1Up4210)
				{
					if (configuration.WizardHaveBeenRun || configuration.HasActiveModules())
					{
						Addon.ShowPaticipateFeedbackForm = true;
					}
				}
			}
		}

		#region LicenseCheck

		/// <summary>
		/// Validates the configured modules agains what the license allows
		/// </summary>
		public static void ValidateSubModulesAgainstLicense(IEnumerable<SubModule> subModules)
		{
			foreach (var subModule in subModules)
			{
				// Inactive modules and modules without a license check are skipped and get no
				// PostLicenseCheck call.
				if (subModule.Activated && subModule.Module.ModuleLicenseCheck)
				{
					// A product identifier missing from the license components is treated as
					// Uninstalled instead of failing the dictionary lookup.
					var status = Addon.License.Components.ContainsKey(subModule.Module.ModuleProductIdentifier)
									? Addon.License.Components[subModule.Module.ModuleProductIdentifier].Status
									: SboLicenseStatus.Uninstalled;
					subModule.Module.PostLicenseCheck(LicenseChecker.ConvertSboLicenseStatus(status));
				}
			}
		}
		#endregion
	}
}
