/*
 * Keeps the read-only Config records in a static cache that is loaded lazily from the user table.
 * UpdateConfiguration rewrites the records for one form type from view models. It queues remove,
 * update and add operations, runs them as one batch, then reloads the cache and sets up the event
 * filter again. The lookup methods filter the cached records by form type, by item UID, and by
 * whether the user is covered by each record's user settings.
 */
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Model;
using SBO;
using SBO.QuariFen;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI.Events;
using Shared.Control;

namespace ReadOnly.Control {
	/// <summary>
	/// Gets and updates configuration and generates a list of {@link SBO.QuariFen.B1EventFilterForm} used for the event filtering
	/// </summary>
	public static class ConfigurationController {
	    /// <summary>
	    /// Null until the first read. GetConfigurations fills it, Refresh replaces it, and all
	    /// callers share it.
	    /// </summary>
	    private static List<Config> _cachedConfig;

		public static List<Config> GetConfigurations() {
				// Only the first call reads the database. Later calls return the same list until
				// Refresh replaces it.
				return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
			}

		private static List<Config> GetFromDatabase() {
			return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Config>().GetRecords();
	    }

	    public static void Refresh() {
			_cachedConfig = GetFromDatabase();
		}

		public static void UpdateConfiguration(List<ConfigViewModel> configViewModels, string formType) {
			var configs = GetConfigurations().Where(x => x.FormType == formType).ToList();
			var operations = new Dictionary<IB1Object, B1UserTableBatchController.ExecutionDatabaseOperation>();
			foreach(var config in configs) {
				// A stored record for this form type whose UID no longer appears among the view
				// models is queued for removal.
				if(configViewModels.All(x => x.ItemUid != config.ItemUid)) {
					operations.Add(config, B1UserTableBatchController.ExecutionDatabaseOperation.Remove);
				}
			}
			foreach(var configViewModel in configViewModels) {
				// View models are matched to stored records by ItemUid only. A match copies all
				// mode, user and category settings into the stored record and queues it for
				// update.
				var config = configs.FirstOrDefault(x => x.ItemUid == configViewModel.ItemUid);
				if(config != null) {
					config.FindMode = configViewModel.FindMode;
					config.OkMode = configViewModel.OkMode;
					config.AddMode = configViewModel.AddMode;
					config.Users = configViewModel.Users;
					config.UserSetting = configViewModel.UserSetting;
					config.Category = configViewModel.Category;
					operations.Add(config, B1UserTableBatchController.ExecutionDatabaseOperation.Update);
				}
				else {
					// A view model with no stored record becomes a new Config for this form type,
					// queued for insertion.
					operations.Add(new Config(
						configViewModel.ItemUid,
						formType,
						configViewModel.AddMode,
						configViewModel.OkMode,
						configViewModel.FindMode,
						configViewModel.Users,
						configViewModel.UserSetting,
						configViewModel.Category
						), B1UserTableBatchController.ExecutionDatabaseOperation.Add);
				}
			}
			// The cache is reloaded only after the batch write, and the event filter is set up
			// again after that.
			new B1UserTableBatchController().ExecuteDatabaseOperation(operations, true, true, true, false);
			Refresh();
			Addon.SetupEventFilter();
		}

		public static List<B1EventFilterForm> GetUsedEventFilter(string user) {
			// Groups item UIDs by form type, keeping only records that apply to the user and have
			// a non-blank form type. For example, records (A,item1), (A,item2) and (B,item3) give
			// two filter forms: A with two items and B with one.
			Dictionary<string, List<string>> formTypes = new Dictionary<string, List<string>>();
			foreach(var configuration in GetConfigurations()) {
				if(UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting) && !string.IsNullOrWhiteSpace(configuration.FormType)) {
					if(formTypes.ContainsKey(configuration.FormType)) {
						formTypes[configuration.FormType].Add(configuration.ItemUid);
					}
					else {
						formTypes.Add(configuration.FormType ,new List<string> { configuration.ItemUid });
					}
				}
			}
		    List<B1EventFilterForm> b1EventFilterForms = new List<B1EventFilterForm>();
			foreach(KeyValuePair<string, List<string>> keyValuePair in formTypes) {
				string formType = keyValuePair.Key;
			    B1EventFilterItem[] uids = keyValuePair.Value.Select(x => new B1EventFilterItem(x)).ToArray();
			    b1EventFilterForms.Add(new B1EventFilterForm(formType, uids));
			}
            
		    return b1EventFilterForms;				
		}

		/// <summary>
		/// Returns the first record matching this form type, item and user, or null if there is
		/// none.
		/// </summary>
		public static Config GetConfigByFromType(string formType, string itemUid, string user) {
			return GetConfigurations().FirstOrDefault(configuration => configuration.FormType == formType && configuration.ItemUid == itemUid && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
		}

		/// <summary>
		/// Returns every record for the form type that applies to the user. An empty list means the
		/// form has no read-only settings for that user.
		/// </summary>
		public static List<Config> GetConfigByFromType(string formType, string user) {
			return GetConfigurations().FindAll(configuration => configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
		}
	}
}
