/*
 * Loads the add-on settings from the single record with code "SETUP" in the user table
 * BOY_23_QCCFG and keeps them in a static cache. GetConfiguration reads the database only when
 * nothing is cached yet. RefreshCache and a successful UpdateConfiguration replace the cached
 * object. If the record is missing it is created, and reading fails with an exception only if it
 * is still missing after that. The file also builds empty search-field sets for a provider code.
 */
using System;
using System.Collections.Generic;
using QuickCreate.Model;
using SBO.DI;
using SBO.UI;

namespace QuickCreate.Control
{
	public static class ConfigurationController
	{
		const string SetupCode = "SETUP";

		/// <summary>
		/// Shared by every caller. It stays null until the first GetConfiguration or RefreshCache
		/// call, and IsCached reports exactly that.
		/// </summary>
		private static Configuration _cachedConfiguration;

		public static bool IsCached
		{
			get { return _cachedConfiguration != null; }
		}

		public static Configuration GetConfiguration()
		{
			return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
		}

		public static void RefreshCache()
		{
			_cachedConfiguration = GetFromDatabase();
		}

		/// <summary>
		/// Tries the SETUP record, adds it if absent, then reads it again. The exception is thrown
		/// only when both reads fail. The business partner settings and the item setting are then
		/// read into a new Configuration.
		/// </summary>
		private static Configuration GetFromDatabase()
		{
			var ut = new B1UserTable("BOY_23_QCCFG");

			if (!ut.GetByKey(SetupCode))
			{
				CreateDefaultConfiguration(ut);

				if (!ut.GetByKey(SetupCode))
				{
					throw new Exception("Error reading Quick Create configuration. Make sure a record with Code = SETUP is present'");
				}
			}

			Configuration configuration = new Configuration(
				new BpConfiguration(
					ut["U_BOY_UCCBP"].ValueAsBool,
					ut["U_BOY_BP_UBTANDST"].ValueAsBool,
					ut["U_BOY_BP_CFTID"].ValueAsBool,
					ut["U_BOY_BP_NOFPC"].ValueAsInteger),
				new ConfigurationItem(
					ut["U_BOY_UCCITM"].ValueAsBool));

			GC.Collect();

			return configuration;
		}

		/// <summary>
		/// Booleans are written as "Y" or "N". The cache is refreshed only after a successful
		/// update. If the update fails or the record is missing, a message box is shown, nothing is
		/// thrown, and the old cached values stay in place.
		/// </summary>
		public static void UpdateConfiguration(Configuration configuration)
		{
			var ut = new B1UserTable("BOY_23_QCCFG");

			if (ut.GetByKey(SetupCode))
			{
				ut["U_BOY_UCCITM"].ValueAsString = configuration.QuickCreateItem.Use ? "Y" : "N";
				ut["U_BOY_UCCBP"].ValueAsString = configuration.QuickCreate.Use ? "Y" : "N";
				ut["U_BOY_BP_UBTANDST"].ValueAsString = configuration.QuickCreate.CreateBothBillToAndShipToAddress ? "Y" : "N";
				ut["U_BOY_BP_NOFPC"].ValueAsInteger = configuration.QuickCreate.NumberOfFieldsPerColumn;
				ut["U_BOY_BP_CFTID"].ValueAsString = configuration.QuickCreate.CheckFederalTaxIdDuplicates ? "Y" : "N";

				if (ut.Update())
				{
					RefreshCache();
				}
				else
				{
					Notification.MessageBox("Could not update Quick Create configuration (" + GetLastError.ErrorNumberAndDescription + ")");
				}
			}
			else
			{
				Notification.MessageBox("Could not find configuration record of Quick Create. Please restart the add-on");
			}
		}

		/// <summary>
		/// Sets only Code and Name before adding. The other columns of the new row are not set
		/// here.
		/// </summary>
		private static void CreateDefaultConfiguration(B1UserTable ut)
		{
			ut.Code = SetupCode;
			ut.Name = SetupCode;

			ut.Add();

			GC.Collect();
		}

		/// <summary>
		/// Codes "3" and "5" get six fields, and codes "2" and "4" get only name and federal tax
		/// ID. Any other code returns an empty dictionary. Every field starts with an empty value.
		/// </summary>
		public static Dictionary<SearchFieldType, SearchField> GetEmptySearchObjects(string providerCode)
		{
			Dictionary<SearchFieldType, SearchField> searchFields = new Dictionary<SearchFieldType, SearchField>();

			switch (providerCode)
			{
				case "2":
					searchFields.Add(SearchFieldType.Name, new SearchField("BOY_23_15", string.Empty));
					searchFields.Add(SearchFieldType.FederalTaxId, new SearchField("BOY_23_19", string.Empty));
					break;
				case "3":
					searchFields.Add(SearchFieldType.Name, new SearchField("BOY_23_15", string.Empty));
					searchFields.Add(SearchFieldType.Address, new SearchField("BOY_23_16", string.Empty));
					searchFields.Add(SearchFieldType.City, new SearchField("BOY_23_18", string.Empty));
					searchFields.Add(SearchFieldType.ZipCode, new SearchField("BOY_23_17", string.Empty));
					searchFields.Add(SearchFieldType.Phone, new SearchField("BOY_23_34", string.Empty));
					searchFields.Add(SearchFieldType.FederalTaxId, new SearchField("BOY_23_19", string.Empty));
					break;
				case "4":
					searchFields.Add(SearchFieldType.Name, new SearchField("BOY_23_15", string.Empty));
					searchFields.Add(SearchFieldType.FederalTaxId, new SearchField("BOY_23_19", string.Empty));
					break;
				case "5":
					searchFields.Add(SearchFieldType.Name, new SearchField("BOY_23_15", string.Empty));
					searchFields.Add(SearchFieldType.Address, new SearchField("BOY_23_16", string.Empty));
					searchFields.Add(SearchFieldType.City, new SearchField("BOY_23_18", string.Empty));
					searchFields.Add(SearchFieldType.ZipCode, new SearchField("BOY_23_17", string.Empty));
					searchFields.Add(SearchFieldType.Phone, new SearchField("BOY_23_34", string.Empty));
					searchFields.Add(SearchFieldType.FederalTaxId, new SearchField("BOY_23_19", string.Empty));
					break;
			}

			return searchFields;
		}

	}
}
