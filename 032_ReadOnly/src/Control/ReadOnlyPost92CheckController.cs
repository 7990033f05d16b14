/*
 * Disables configured items on item events and mode changes, but only on client versions where a
 * disabled item really stays disabled. Each path reads the current user's configs for the form
 * type, decides from the form mode whether each item must be locked, and sets Enabled while the
 * form is frozen. System forms are handled on load events and UDO forms on visibility events.
 * Before-action clicks and combo selects, and got-focus events, re-disable the single item
 * involved.
 */
using System;
using System.Linq;
using ReadOnly.LRF;
using ReadOnly.Model;
using SAPbouiCOM;
using ReadOnly.Control;
using Shared.Control;

namespace ReadOnly.Control
{
    using SBO.QuariFen;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Shared;

    /// <summary>
	/// Provides functionality to check which events does not work without flickering and correct them after they occurred
	/// Only needed for SBO 9.0 PL 04 and higher
	/// </summary>
	public static class ReadOnlyPost92CheckController {
		/// <summary>
		/// Flips on each UDO visibility event that passes the check, so only every second such
		/// event does the work.
		/// </summary>
		static bool _firstEvent = true;

		/// <summary>
		/// Disable items that should be disabled and got flickering through post84 check
		/// </summary>
		/// <param name="pVal"></param>
		/// <param name="eventForm"></param>
		public static void CheckReadOnlyFields(B1ItemEvent pVal, B1Form eventForm) {
            // On versions that fail this check, the method does nothing.
            if (!SBO.Enviroment.SboVersion.IsItemDisabledReallyDisabled())
			{
				return;
			}
			// && binds tighter than ||, so this matches before-action clicks and combo selects,
			// and got-focus in both before and after action.
			if (pVal.BeforeAction && (pVal.EventType == BoEventTypes.et_COMBO_SELECT || pVal.EventType == BoEventTypes.et_CLICK) ||
				pVal.EventType == BoEventTypes.et_GOT_FOCUS) {
                DisableItemOnEvents(pVal, eventForm);
            }

			if (!pVal.FormTypeEx.StartsWith("UDO")) {
                if (pVal.IsFormLoading(EventState.AfterAction)) {
                    // Forms with no config for the current user are left alone.
                    if (ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username).Count == 0) {
						return;
					}
					// A form in view mode gets no dummy item.
					if (pVal.IsFormModeView) {
						return;
					}
					HelperReadOnlyCheckController.AddDummyItem(eventForm);
				}
				else if (pVal.IsFormLoading(EventState.FinishingLoad)) {
				    if (ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username).Count == 0) {
				        return;
				    }
				    // Only system forms are locked on finishing load. Other forms return here.
				    if (!eventForm.IsSystem) {
						return;
					}
					DisableItems(eventForm);
				}
			}
			else {
				// Only visibility events before action or at finishing load go further.
				if (!pVal.IsUdoFormVisible(EventState.BeforeAction) && !pVal.IsUdoFormVisible(EventState.FinishingLoad)) {
					return;
				}
				// The first passing event only sets the flag to false. The next one resets it and
				// disables items.
				if (_firstEvent) {
					_firstEvent = false;
					return;
				}
				_firstEvent = true;
			    if (ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username).Count == 0) {
			        return;
			    }
			    // The dummy item is skipped in view mode, but items are disabled either way.
			    if (!pVal.IsFormModeView) {
					HelperReadOnlyCheckController.AddDummyItem(eventForm);
				}
				DisableItems(eventForm);
			}
		}

		/// <summary>
		/// Locks just the item the event is on, if the user has a config for it and the current
		/// mode requires it. Errors are logged and shown in the status bar.
		/// </summary>
		private static void DisableItemOnEvents(B1ItemEvent pVal, B1Form eventForm) {
			try {
			    var configurations = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username);
				if(configurations.Count == 0) {
					return;
				}

			    var configuration = configurations.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);
                if (configuration != null)
                {
                    using (eventForm.Freeze())
                    {
						if (ShouldItemBeDisabled(eventForm, configuration)) {
                            B1Item item = null;
							try {
                                item = eventForm.Items[configuration.ItemUid];
							}
							catch(Exception ex) {
								Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
							}

                        if (item != null) item.Enabled = false;
                    }
                    }
					}
			}
			catch (Exception ex) {
				Log.WriteDefaultLogEntry(String.Format(Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex) );
                Notification.StatusbarError(String.Format(Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex.Message));
			}
		}
		/// <summary>
		/// Locks every configured item that the current mode requires. Items that are not required
		/// are left unchanged, unlike in CheckReadOnlyOnModeChange.
		/// </summary>
		public static void DisableItems(B1Form eventForm) {
		    if (!SBO.Enviroment.SboVersion.IsItemDisabledReallyDisabled())
			{
				return;
			}
			try {
			    var configurations = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username);
				if(configurations.Count == 0) {
					return;
				}

                using (eventForm.Freeze())
                {
					foreach (var configuration in configurations)
					{
                    if (ShouldItemBeDisabled(eventForm, configuration))
                    {
                        B1Item item = null;
						try {
                            item = eventForm.Items[configuration.ItemUid];
						}
						catch(Exception ex) {
							Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
						}
                        if (item != null) item.Enabled = false;
					}
				}
			}
			}
			catch (Exception ex) {
				Log.WriteDefaultLogEntry(String.Format(Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex));
                Notification.StatusbarError(String.Format(Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex.Message));
			}
		}
		/// <summary>
		/// Disable only setting is chanced from find or ok
		/// </summary>
		/// <param name="eventForm"></param>
		public static void CheckReadOnlyOnModeChange(B1Form eventForm) {
            if (!SBO.Enviroment.SboVersion.IsItemDisabledReallyDisabled())
            {
				return;
			}
            // In edit mode the method returns at once, so items keep their current state.
            if (eventForm.Mode == BoFormMode.fm_EDIT_MODE) {
				return;
			}

		    var configurations = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username);
			if(configurations.Count == 0) {
				return;
			}
			try {
                using (eventForm.Freeze())
                {
                    foreach (var configuration in configurations) {
						var tobedisabled = ShouldItemBeDisabled(eventForm, configuration);
                    B1Item item = null;
						try {
                            item = eventForm.Items[configuration.ItemUid];
						}
						catch(Exception ex) {
							Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
						}
						// item can be null if AutoEvents = false
					    if (item != null) {

					        // Items are both locked and unlocked here. For example, a config with
					        // FindMode true and OkMode false locks the item in find mode and
					        // re-enables it in OK mode.
					        if (tobedisabled) {
					            item.Enabled = false;
					        } else {
                                item.Enabled = true;
                            }
					    }
				}
			}
			}
			catch (Exception ex) {
				// Unlike the other paths, failures here are only logged and not shown in the
				// status bar.
				Log.WriteDefaultLogEntry(String.Format(Translation.AnErrorOccuredDuringReadOnlyCouldNotUnlockItems, ex));
			}
		}

		/// <summary>
		/// Maps the form mode to a config flag: find uses FindMode, add uses AddMode, and OK and
		/// update both use OkMode. Any other mode gives false.
		/// </summary>
		static bool ShouldItemBeDisabled(B1Form eventForm, Config configuration) {
			var tobedisabled = false;
			switch(eventForm.Mode) {
				case BoFormMode.fm_FIND_MODE:
					if(configuration.FindMode) {
						tobedisabled = true;
					}
					break;
				case BoFormMode.fm_ADD_MODE:
					if(configuration.AddMode) {
						tobedisabled = true;
					}
					break;
				case BoFormMode.fm_OK_MODE:
				case BoFormMode.fm_UPDATE_MODE:
					if(configuration.OkMode) {
						tobedisabled = true;
					}
					break;
				default:
					break;
			}
			return tobedisabled;
		}
	}
}
