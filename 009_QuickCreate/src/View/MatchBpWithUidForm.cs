/*
 * Lets the user pick a data provider, find business partners that lack that provider's unique id,
 * look them up on a background thread, and sort them into three tabbed panes: ones needing a
 * manual choice, ones matched automatically, and ones with no match. A lookup runs from
 * SearchForBpsWithMissingProviderUid to WorkerClass.ExecuteBpLookup on a new thread.
 * LookupAndCacheBpMatchingData then fills the static lists inside one transaction, and
 * PopulateGridsWithLookupResults copies them into the grids' data tables. For the manual pane,
 * clicking a row header shows that partner's candidates, and ticking a candidate writes its id
 * onto the cached entry. Pressing item "1" in update mode later saves every entry that carries an
 * id, on another thread. Event handlers and worker threads share the static cache lists,
 * _lookupThread and WorkerClass.FormOpen, which the close event clears to stop running loops at
 * their next check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuickCreate.Control;
using QuickCreate.Control.Brønnøy;
using QuickCreate.Control.Common;
using QuickCreate.Control.NNM;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

// ReSharper disable RedundantJumpStatement
namespace QuickCreate.View
{
	using LRF = QuickCreate.LRF.Translation;

	/// <summary>
	/// Every field that event handlers and worker threads share is static, so all instances of this
	/// adapter see one set of caches and one lookup thread.
	/// </summary>
	public class MatchBpWithUidForm : ModuleFormAdapter
	{
		
		/// <summary>
		/// Assigned to DefinedFormType and compared with each item event's FormTypeEx. It is also
		/// the key for loading the saved XML design and for checking whether the form is already
		/// open.
		/// </summary>
		public const string FormType = "BOY_23_SBPUIDFF";

		/// <summary>
		/// Folder items are addressed as the prefix plus "_" plus the pane number, so OpenForm
		/// clicks "BOY_F1_1" to show the first tab.
		/// </summary>
		private struct Folders
		{
			public const string FolderPrefix = "BOY_F1";			
		}

		/// <summary>
		/// Pane numbers used when placing items with AddToPane and as keys of the tab caption
		/// dictionary in DesignForm.
		/// </summary>
		public struct PaneLevel
		{
			public const int ToMatch = 1;
			public const int Matched = 2;
			public const int FailedToMatch = 3;
		}

		public struct Grids
		{
			public const string BpsToMatch = "BOY_G1";
			public const string SearchResultsToMatch = "BOY_G2";
			public const string MatchedBps = "BOY_G3";
			public const string BpsFailedToMatch = "BOY_G4";
		}

		/// <summary>
		/// Each grid is bound to its own data table; Uid names the table and Columns names its
		/// columns, which the grid formatters address by the same ids.
		/// </summary>
		public struct DataTables
		{
			public struct BpsToMatch
			{
				public const string Uid = "BOY_DT1";
				public struct Columns
				{
					public const string BpCode = "BOY_DT1A";
					public const string BpName = "BOY_DT1B";
				}
			}

			public struct SearchResultsToMatch
			{
				public const string Uid = "BOY_DT2";

				public struct Columns
				{
					/// <summary>
					/// Stored as a one-character short number and shown as a check box column.
					/// HandleSearchResultGridSelection keeps at most one row ticked.
					/// </summary>
					public const string Select = "BOY_DT2A";
					/// <summary>
					/// Hidden in the grid but read back when a row is ticked, so the chosen
					/// candidate's id can be written onto the cached partner.
					/// </summary>
					public const string ProviderUid = "BOY_DT2B";
					public const string Name = "BOY_DT2C";
					public const string FederalTaxId = "BOY_DT2D";
					public const string Address = "BOY_DT2E";
					public const string City = "BOY_DT2F";
					public const string ZipCode = "BOY_DT2G";
					public const string Phone = "BOY_DT2H";
					public const string Mobile = "BOY_DT2I";
				}
			}

			public struct MatchedBps
			{
				public const string Uid = "BOY_DT3";
				public struct Columns
				{
					public const string BpCode = "BOY_DT3A";
					public const string BpName = "BOY_DT3B";
				}
			}

			public struct BpsFailedToMatch
			{
				public const string Uid = "BOY_DT4";
				public struct Columns
				{
					public const string BpCode = "BOY_DT4A";
					public const string BpName = "BOY_DT4B";
				}
			}
		}

		/// <summary>
		/// ProviderCode holds the provider chosen in the button combo. The other four are
		/// one-character text values bound to the check boxes and read through ValueAsBoolean.
		/// </summary>
		public struct UserDatasources
		{
			public const string ProviderCode = "BOY_U1";
			public const string SearchBpsWithFedTaxId = "BOY_U2";
			public const string SearchBpsWithoutFedTaxId = "BOY_U3";
			public const string SearchPeople = "BOY_U4";
			public const string SearchCompanies = "BOY_U5";
		}
		
		public struct CheckBoxes
		{
			public const string SearchBpsWithFedTaxId = "BOY_CB1";
			public const string SearchBpsWithoutFedTaxId = "BOY_CB2";
			public const string SearchPeople = "BOY_CB3";
			public const string SearchCompanies = "BOY_CB4";
		}

		public struct StaticTexts
		{
			public const string BusinessPartner = "BOY_S1";
			public const string SearchResults = "BOY_S2";
			public const string MatchedBps = "BOY_S3";
			public const string BpsFailedToMatch = "BOY_S4";
		}

		public struct ButtonComboboxes
		{
			public const string Provider = "BOY_BC1";
		}

		/// <summary>
		/// Carries the form and the work list onto a new thread. The static FormOpen flag is the
		/// only channel back from the UI: the close event sets it false, and the long loops receive
		/// it by ref so they read the live field on each pass.
		/// </summary>
		private class WorkerClass
		{
			public static bool FormOpen;

			private readonly B1Form _eventForm;

			private readonly List<BpDataForMatching> _bpsToLookup;

			/// <summary>
			/// Leaves FormOpen unchanged, so ExecuteBpUpdate proceeds only when a lookup
			/// constructor has set it true and no close event has cleared it since.
			/// </summary>
			public WorkerClass(B1Form eventForm)
			{
				_eventForm = eventForm;
			}

			/// <summary>
			/// Setting FormOpen to true here re-arms the flag after an earlier close, so a fresh
			/// lookup is not cancelled immediately.
			/// </summary>
			public WorkerClass(B1Form eventForm, List<BpDataForMatching> bpsToLookup)
			{
				_eventForm = eventForm;
				_bpsToLookup = bpsToLookup;
				FormOpen = true;
			}

			/// <summary>
			/// Steps run in a fixed order: clear the old grids and cache, run the slow lookup, then
			/// fill the grids only if the form is still open. Any exception is caught and shown so
			/// it does not escape the thread.
			/// </summary>
			public void ExecuteBpLookup()
			{
				try
				{
					// Cancels when form is not open							
					if (!FormOpen)
						return;

					// Clear grids before doing anything else
					ClearAllGrids(_eventForm);

					// Passing the static field by ref gives the loop a reference to the field
					// itself, so a close during the lookup is seen at the next iteration.
					LookupAndCacheBpMatchingData(_eventForm, _bpsToLookup, ref FormOpen);

					// Checked again after the loop because the form may have closed mid-lookup, in
					// which case its grids must not be filled.
					if (!FormOpen)
					{
						Notification.StatusbarWarning(LRF.SearchCanceled);
						return;
					}

					PopulateGridsWithLookupResults(_eventForm);
				}
				catch (Exception exception)
				{
					Addon.ShowError(exception, ErrorSource.Internal);
				}
			}

			/// <summary>
			/// Same guard-and-catch pattern as the lookup, around the save loop in
			/// UpdateBpWithBpData.
			/// </summary>
			public void ExecuteBpUpdate()
			{
				try
				{
					// Cancels when form is not open							
					if (!FormOpen)
						return;

					UpdateBpWithBpData(_eventForm, ref FormOpen);
				}
				catch (Exception exception)
				{
					Addon.ShowError(exception, ErrorSource.Internal);
				}
			}

		}

		/// <summary>
		/// CachedBpDataForMatching is the list the manual pane works on. PopulateBpsToMatchGrid
		/// points it at CachedBpsToMatch, and ClearAllGrids sets it to null.
		/// </summary>
		public static List<BpDataForMatching> CachedBpDataForMatching;
		/// <summary>
		/// The next three lists are rebuilt by each lookup, copied into their grids, and then
		/// replaced with empty lists by PopulateGridsWithLookupResults.
		/// </summary>
		public static List<BpDataForMatching> CachedBpsToMatch;
		public static List<BpDataForMatching> CachedAutomaticallyMatchedBps;
		public static List<BpDataForMatching> CachedBpsFailedToMatch;
		
		/// <summary>
		/// Remembered so a second lookup is refused while the first thread is still alive.
		/// </summary>
		private static Thread _lookupThread;

		/// <summary>
		/// Fixed width of the partners grid; ResizeForm restores it instead of stretching it.
		/// </summary>
		private const int GridBpsToMatchWidth = 325;
		/// <summary>
		/// Width of the matched and failed grids, also passed to the B1Form constructor in
		/// DesignForm.
		/// </summary>
		private const int GridAutAndFailedWidth = 500;

		public MatchBpWithUidForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = FormType;
		}

		/// <summary>
		/// Opens the form only after the menu action and only when a form of this type is not
		/// already open, so repeated menu clicks do not stack copies.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
			switch (pVal.MenuUID)
			{
				case "BOY_23_SBPUIDF":
					if (!pVal.BeforeAction && !B1Form.IsFormOpen(FormType, true))							
						OpenForm();
					break;
			}
		}
		
		/// <summary>
		/// The checks run in order and each handled case returns, so one event triggers at most one
		/// handler. Events from other form types are ignored after the base call.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			if (pVal.FormTypeEx != FormType)
				return;

			// Runs before every other check so tab clicks switch panes whatever else the event
			// carries.
			pVal.HandleFolderPaneSwitch(eventForm, Folders.FolderPrefix);

			//First Tab event
			if (pVal.IsItemPressed(ButtonComboboxes.Provider))
			{
				// Find BPs with missing Provider Uid and cache results in CachedBpDataForMatching
				SearchForBpsWithMissingProviderUid(eventForm);
				return;
			}

			// A click on the row header column selects a partner row, and its candidates are then
			// shown in the search results grid.
			if (pVal.IsItemPressed(Grids.BpsToMatch, "RowsHeader"))
			{
				DisplayBpSearchResults(eventForm, pVal);
				return;
			}

			// Handled after the event, so the clicked check box already holds its new value when
			// the handler reads the ticked rows.
			if (pVal.IsItemPressed(Grids.SearchResultsToMatch, DataTables.SearchResultsToMatch.Columns.Select, EventState.After))
			{
				HandleSearchResultGridSelection(eventForm, pVal);
				return;
			}

			// Update Bps
			if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
			{
				// Execute the update async so the UI won't lock up
				ExecuteUpdate(eventForm);
				return;
			}

			// Clearing the flag is what stops a running lookup or update at its next loop check;
			// the threads are not otherwise stopped.
			if (pVal.IsFormClosed())
			{
				WorkerClass.FormOpen = false;
				return;
			}

			// Only a successful check box change runs the handler, so the datasource already
			// reflects the click.
			if (pVal.IsItemPressed(CheckBoxes.SearchBpsWithFedTaxId) || pVal.IsItemPressed(CheckBoxes.SearchBpsWithoutFedTaxId))
			{
				if (pVal.ActionSuccess)
				{
					HandleChecBoxSelection(eventForm, pVal);
					return;
				}				
			}

			if (pVal.IsItemPressed(CheckBoxes.SearchPeople) || pVal.IsItemPressed(CheckBoxes.SearchCompanies))
			{
				if (pVal.ActionSuccess)
				{
					HandleChecBoxSelection(eventForm, pVal);
					return;
				}				
			}

			// A new provider choice resets the check box defaults and enabled states for that
			// provider.
			if (pVal.IsComboSelect(ButtonComboboxes.Provider) && pVal.ActionSuccess)
			{
				SetChecBoxEnabledByProvider(eventForm);
				return;
			}

			if (pVal.IsFormResized(eventForm))
				ResizeForm(eventForm);
		}

		/// <summary>
		/// Keeps fixed margins around the folder and grids. Example: a form 1125 wide and 700 high
		/// gives a folder 1100 by 560 and grids 540 high. The search results grid keeps its width
		/// and only gets the new height.
		/// </summary>
		private void ResizeForm(B1Form f)
		{			
			try
			{
				// Freezing stops repainting during the size changes; the finally block unfreezes
				// even if an item lookup throws.
				f.Freeze();

				int width = f.Width - 25;
				int height = f.Height - 140;
				int gridHeight = height - 20;

				var folder = f.Folders[Folders.FolderPrefix];				
				folder.Width = width;
				folder.Height = height;

				//Grids
				var gridBpsToMatch = f.Grids[Grids.BpsToMatch];
				gridBpsToMatch.Width = GridBpsToMatchWidth;
				gridBpsToMatch.Height = gridHeight;
				gridBpsToMatch.AutoResizeColumns();

				var gridSearchResults = f.Grids[Grids.SearchResultsToMatch];				
				gridSearchResults.Height = gridHeight;
				gridSearchResults.AutoResizeColumns();

				var gridMatchedBps = f.Grids[Grids.MatchedBps];
				gridMatchedBps.Width = GridAutAndFailedWidth;				
				gridMatchedBps.Height = gridHeight;
				gridMatchedBps.AutoResizeColumns();

				var gridFailedToMatch = f.Grids[Grids.BpsFailedToMatch];
				gridFailedToMatch.Width = GridAutAndFailedWidth;
				gridFailedToMatch.Height = gridHeight;
				gridFailedToMatch.AutoResizeColumns();
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// With no active providers the combo is hidden and no default is set. Otherwise the combo
		/// becomes the default button, lists the providers showing value and description, and gets
		/// a default value.
		/// </summary>
		private static void PopulateProviderButtonComboBox(B1Form f)
		{
			var providers = ProviderController.GetActiveProvidersForDataCleanAndBpMatch();

			int numberOfActiveProviders = providers.Count;
			var cboName = f.ButtonComboboxes[ButtonComboboxes.Provider];

			if (numberOfActiveProviders > 0)
			{
				f.DefButton = ButtonComboboxes.Provider;
				cboName.Visible = true;
				f.ButtonComboboxes[ButtonComboboxes.Provider].SetValidValues(providers);
				f.ButtonComboboxes[ButtonComboboxes.Provider].ExpandType = BoExpandType.et_ValueDescription;
				SetDefaultProvider(f);
				return;
			}
			cboName.Visible = false;
		}

		/// <summary>
		/// When no default provider is configured, the datasource is given the LRF.Provider text
		/// instead of a code. That text matches neither case in SetChecBoxEnabledByProvider.
		/// </summary>
		private static void SetDefaultProvider(B1Form f)
		{
			string defaultProvider = ProviderController.GetDefaultProvider();
			f.UserDatasources[UserDatasources.ProviderCode].ValueAsString = !defaultProvider.Equals(string.Empty)
				? defaultProvider
				: LRF.Provider;
		}

		/// <summary>
		/// Provider "2" ticks both tax id boxes, forces companies on, and disables both the people
		/// and companies boxes. Provider "3" ticks both tax id boxes, enables people and companies,
		/// ticks companies, and leaves people as it was. Any other code changes nothing.
		/// </summary>
		private static void SetChecBoxEnabledByProvider(B1Form f)
		{
			var checkBoxSearchBpsWithoutFedTaxId = f.CheckBoxes[CheckBoxes.SearchBpsWithoutFedTaxId];
			var checkBoxSearchBpsWithFedTaxId = f.CheckBoxes[CheckBoxes.SearchBpsWithFedTaxId];
			var checkBoxSearchPeople = f.CheckBoxes[CheckBoxes.SearchPeople];
			var checkBoxSearchCompanies = f.CheckBoxes[CheckBoxes.SearchCompanies];
			var providerCode = f.UserDatasources[UserDatasources.ProviderCode].ValueAsString;

			switch (providerCode)
			{
				// Brønnøysundregisteret
				case "2":
					checkBoxSearchBpsWithFedTaxId.SetDatasourceValue(true);
					checkBoxSearchBpsWithoutFedTaxId.SetDatasourceValue(true);
					checkBoxSearchPeople.SetDatasourceValue(false);
					checkBoxSearchPeople.Enabled = false;
					checkBoxSearchCompanies.SetDatasourceValue(true);
					checkBoxSearchCompanies.Enabled = false;
					break;
				// NN Markedsdata
				case "3":
					checkBoxSearchBpsWithFedTaxId.SetDatasourceValue(true);
					checkBoxSearchBpsWithoutFedTaxId.SetDatasourceValue(true);
					checkBoxSearchPeople.Enabled = true;
					checkBoxSearchCompanies.Enabled = true;					
					checkBoxSearchCompanies.SetDatasourceValue(true);
					break;
			}
		}

		/// <summary>
		/// Both pairs are checked on every call, whichever box fired. If the last ticked box of a
		/// pair is cleared, the other box of that pair is ticked. Example: with tax id on and
		/// without tax id off, unticking with tax id sets without tax id to true.
		/// </summary>
		private static void HandleChecBoxSelection(B1Form f, B1ItemEvent pVal)
		{
			// At least one of the checkboxes must be checked
			var searchBpsWithFedTaxId = f.UserDatasources[UserDatasources.SearchBpsWithFedTaxId];
			var searchBpsWithoutFedTaxId = f.UserDatasources[UserDatasources.SearchBpsWithoutFedTaxId];

			bool chkWithFedTaxId = searchBpsWithFedTaxId.ValueAsBoolean;
			bool chkWithoutFedTaxId = searchBpsWithoutFedTaxId.ValueAsBoolean;

			if (!chkWithFedTaxId && !chkWithoutFedTaxId)
			{
				if (pVal.ItemUID == CheckBoxes.SearchBpsWithFedTaxId)
					searchBpsWithoutFedTaxId.ValueAsBoolean = true;
				else
					searchBpsWithFedTaxId.ValueAsBoolean = true;
			}

			// At least one of the checkboxes must be checked
			var searchPeople = f.UserDatasources[UserDatasources.SearchPeople];
			var searchCompanies = f.UserDatasources[UserDatasources.SearchCompanies];

			bool chkPeople = searchPeople.ValueAsBoolean;
			bool chkCompanies = searchCompanies.ValueAsBoolean;

			// For this pair, only a click on the companies box falls back to people; every other
			// source, including the tax id boxes, falls back to companies.
			if (!chkPeople && !chkCompanies)
			{
				if (pVal.ItemUID == CheckBoxes.SearchCompanies)
				{
					searchPeople.ValueAsBoolean = true;
					return;
				}
				searchCompanies.ValueAsBoolean = true;
			}
		}
		
		/// <summary>
		/// Runs on a new thread so the UI stays responsive while partners are saved. It uses the
		/// constructor that leaves FormOpen as it is.
		/// </summary>
		private static void ExecuteUpdate(B1Form f)
		{
			// Execute the update async so the UI won't lock up
			var td = new Thread(new WorkerClass(f).ExecuteBpUpdate);
			td.Start();
		}

		/// <summary>
		/// Saves only cached entries whose ProviderUid is non-empty, such as those set by ticking a
		/// search result. It stops early if the form closes. Example: with 5 entries, 3 carrying an
		/// id, and a close after 2 saves, the message reports 2.
		/// </summary>
		public static void UpdateBpWithBpData(B1Form f, ref bool isFormOpen)
		{
			// A null cache means no lookup has filled the manual pane since the grids were last
			// cleared, which gives a different error from a cache where nothing was chosen.
			if (CachedBpDataForMatching != null)
			{
				var data = CachedBpDataForMatching.Where(bp => !string.IsNullOrEmpty(bp.ProviderUid)).ToList();

				if (data.Count > 0)
				{
					int totalUpdated = 0;
					foreach (var bp in data)
					{
						// Cancels when form is not open							
						if (!isFormOpen)
						{
							Notification.StatusbarWarning(LRF.UpdateCanceled);
							break;
						}

						BpUidController.SaveBpProviderData(bp);
						totalUpdated++;
					}

					ClearSearchResultToMatchGrid(f);
					// ClearAllGrids also sets the cache to null, so pressing update again reports
					// that there is nothing to update.
					ClearAllGrids(f);

					string providerName = string.Empty;
					var providerCode = GetSelectedProvider(f);

					// Codes other than "2" and "3" leave the name empty, so the message ends with
					// just the period.
					switch (providerCode)
					{
						case "3":
							providerName = LRF.NNMarkedsdata;
							break;
						case "2":
							providerName = LRF.Brønnøysundregistrene;
							break;
					}

					Notification.MessageBox(string.Format(LRF.BuinessPartnersWereAddedAnUniqueIdentifierFrom, totalUpdated, providerName + "."));

					return;
				}

				Notification.StatusbarError(LRF.NoBusinessPartnersWithSelectedSearchResults);
				return;
			}
			
			Notification.StatusbarError(LRF.NoBusinessPartnersToUpdate);
			
		}

		/// <summary>
		/// Also restores the header caption that DisplayBpSearchResults overwrites with a result
		/// count.
		/// </summary>
		private static void ClearSearchResultToMatchGrid(B1Form f)
		{
			f.DataTables[DataTables.SearchResultsToMatch.Uid].Rows.Clear();
			f.StaticTexts[StaticTexts.SearchResults].Caption = LRF.SearchResultsOnBpData;
		}
		/// <summary>
		/// Empties all four data tables and drops the manual-pane cache, so later clicks cannot act
		/// on results from an earlier search.
		/// </summary>
		private static void ClearAllGrids(B1Form f)
		{
			f.DataTables[DataTables.BpsToMatch.Uid].Rows.Clear();
			ClearSearchResultToMatchGrid(f);
			f.DataTables[DataTables.MatchedBps.Uid].Rows.Clear();
			f.DataTables[DataTables.BpsFailedToMatch.Uid].Rows.Clear();
			CachedBpDataForMatching = null;
		}

		/// <summary>
		/// Makes the check box column behave like radio buttons. Example: with row 1 ticked, the
		/// user ticks row 3; rows 1 and 3 are collected, both are cleared, row 3 is ticked again,
		/// and its id is saved. If the user instead unticks the only ticked row, no rows are
		/// collected and the partner's id is set to empty.
		/// </summary>
		private void HandleSearchResultGridSelection(B1Form f, B1ItemEvent pval)
		{
			try
			{
				// Freezing happens before the row check; the finally block still unfreezes on that
				// early return.
				f.Freeze();

				// Prevents error if no row is selected
				if (pval.Row == -1)
					return;

				var gridSearchResults = f.Grids[Grids.SearchResultsToMatch];
				var selectedRows =
					gridSearchResults.Rows.Where(row => row.GetValueAsBoolean(DataTables.SearchResultsToMatch.Columns.Select)).ToList();

				if (selectedRows.Count > 0)
				{
					//clear all
					foreach (var row in selectedRows)
					{
						// Sometimes changing checkbox value and refreshing grids results in [row] being null, which
						// causes this whole event to throw an exception
						row?.SetValue(DataTables.SearchResultsToMatch.Columns.Select, false);
					}

					// The clicked row is looked up by the event's row index after the untick loop,
					// so it ends as the only ticked row.
					var selectedKey = gridSearchResults.Rows[pval.Row];
					selectedKey.SetValue(DataTables.SearchResultsToMatch.Columns.Select, true);

					var providerUid = selectedKey.GetValueAsString(DataTables.SearchResultsToMatch.Columns.ProviderUid);

					#region Write selection into the selected BP in the global container

					SaveProviderUidOnBpDataContainer(f, providerUid);

					#endregion

					return;
				}

				SaveProviderUidOnBpDataContainer(f, string.Empty);

			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// The target partner is taken from the selected row of the partners grid and found in the
		/// cache by CardCode, with the first match winning. The cached object is changed in place,
		/// and UpdateBpWithBpData reads that same object later.
		/// </summary>
		private void SaveProviderUidOnBpDataContainer(B1Form f, string providerUid)
		{
			var gridBpsToMatch = f.Grids[Grids.BpsToMatch];
			var selectedBpRow = gridBpsToMatch.Rows.SelectedRows.FirstOrDefault();
			string selectedBpCardCode = selectedBpRow.GetValueAsString(DataTables.BpsToMatch.Columns.BpCode);

			var bpToupdate = CachedBpDataForMatching.FirstOrDefault(bp => bp.CardCode == selectedBpCardCode);
			if (bpToupdate != null)
			{
				bpToupdate.ProviderUid = providerUid;
				return;
			}
			Notification.StatusbarError(LRF.CouldNotFindBusinessPartnerWithCardCode, selectedBpCardCode);
		}

		/// <summary>
		/// The database query for candidates runs synchronously on the UI thread; only the
		/// per-partner provider lookups go to the background thread. An empty provider code stops
		/// everything with an error.
		/// </summary>
		private static void SearchForBpsWithMissingProviderUid(B1Form f)
		{
			// Assign a provider before attempting to search
			string providerCode = GetSelectedProvider(f);
			if (!string.IsNullOrEmpty(providerCode))
			{
				if (_lookupThread != null && _lookupThread.IsAlive)
				{
					Notification.StatusbarWarning("Matching is already running.");
					return;
				}

				Notification.StatusbarSuccess("Started matching...");

				// These two flags choose which partners the query returns. The people and
				// companies flags are read later by the lookup itself.
				bool searchBpsWithFedTaxId = f.UserDatasources[UserDatasources.SearchBpsWithFedTaxId].ValueAsBoolean;
				bool searchBpsWithoutFedTaxId = f.UserDatasources[UserDatasources.SearchBpsWithoutFedTaxId].ValueAsBoolean;

				var bpsWithMissingUid = BpUidController.GetBusinessPartnersWithMissingProviderUid(providerCode,
					searchBpsWithFedTaxId, searchBpsWithoutFedTaxId);

				if (bpsWithMissingUid.Count > 0)
				{
					Notification.StatusbarSuccess(string.Format("Found {0} candidates for matching.", bpsWithMissingUid.Count));

					// Execute the lookup async so the UI won't lock up
					var td = new Thread(new WorkerClass(f, bpsWithMissingUid).ExecuteBpLookup);
					// Stored before Start so the IsAlive check above sees this thread on the next
					// button press.
					_lookupThread = td;
					td.Start();
													
					return;
				}

				Notification.StatusbarWarning(LRF.NoBusinessParternsWithMissingProviderUidFound);
				return;
			}
			Notification.StatusbarError(LRF.YouMustChooseAProviderInOrderToInitializeSearch);
		}

		/// <summary>
		/// When the list is empty nothing is added, and CachedBpDataForMatching keeps the null set
		/// by ClearAllGrids. Rows.Add adds all rows in one call and the loop fills them by index
		/// from 0, which relies on the table having been emptied before the lookup.
		/// </summary>
		private static void PopulateBpsToMatchGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				// Always clear results of previous search in the search results grid
				if (CachedBpsToMatch.Count > 0)
				{
					ClearSearchResultToMatchGrid(f);

					// Cache global data object media for search result populateion
					CachedBpDataForMatching = CachedBpsToMatch;

					var dataTable = f.DataTables[DataTables.BpsToMatch.Uid];
					dataTable.Rows.Add(CachedBpsToMatch.Count);

					int rowIndex = 0;
					foreach (var bp in CachedBpsToMatch)
					{
						dataTable.SetValue(DataTables.BpsToMatch.Columns.BpCode, rowIndex, bp.CardCode);
						dataTable.SetValue(DataTables.BpsToMatch.Columns.BpName, rowIndex, bp.CardName);
						rowIndex++;
					}

					var gridBpsToMatch = f.Grids[Grids.BpsToMatch];
					gridBpsToMatch.AutoResizeColumns();
				}
			}
			finally
			{
				f.UnFreeze();
			}

		}

		/// <summary>
		/// Same pattern as PopulateBpsToMatchGrid, for partners saved automatically during the
		/// lookup.
		/// </summary>
		private static void PopulateMatchedBpsGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				if (CachedAutomaticallyMatchedBps.Count > 0)
				{

					var dataTable = f.DataTables[DataTables.MatchedBps.Uid];
					dataTable.Rows.Add(CachedAutomaticallyMatchedBps.Count);

					int rowIndex = 0;
					foreach (var bp in CachedAutomaticallyMatchedBps)
					{
						dataTable.SetValue(DataTables.MatchedBps.Columns.BpCode, rowIndex, bp.CardCode);
						dataTable.SetValue(DataTables.MatchedBps.Columns.BpName, rowIndex, bp.CardName);
						rowIndex++;
					}

					var gridMatchedBps = f.Grids[Grids.MatchedBps];
					gridMatchedBps.AutoResizeColumns();
				}
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Same pattern again, for partners whose lookup found no candidate or whose country code
		/// did not fit the provider.
		/// </summary>
		private static void PopulateBpsFailedToMatchGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				if (CachedBpsFailedToMatch.Count > 0)
				{
					var dataTable = f.DataTables[DataTables.BpsFailedToMatch.Uid];
					dataTable.Rows.Add(CachedBpsFailedToMatch.Count);

					int rowIndex = 0;
					foreach (var bp in CachedBpsFailedToMatch)
					{
						dataTable.SetValue(DataTables.BpsFailedToMatch.Columns.BpCode, rowIndex, bp.CardCode);
						dataTable.SetValue(DataTables.BpsFailedToMatch.Columns.BpName, rowIndex, bp.CardName);
						rowIndex++;
					}

					var gridBpsFailedToMatch = f.Grids[Grids.BpsFailedToMatch];
					gridBpsFailedToMatch.AutoResizeColumns();
				}
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Looks up the business partners and caches the results in containers.
		/// </summary>
		/// <param name="f"></param>
		/// <param name="bpsToLookup"></param>
		/// <param name="formOpen"></param>
		public static void LookupAndCacheBpMatchingData(B1Form f, List<BpDataForMatching> bpsToLookup, ref bool formOpen)
		{
			// Fresh lists for every run, so results from an earlier lookup never mix in.
			CachedBpsToMatch = new List<BpDataForMatching>();
			CachedAutomaticallyMatchedBps = new List<BpDataForMatching>();			
			CachedBpsFailedToMatch = new List<BpDataForMatching>();

			try
			{		
				int numberOfLookups = 0;
				int numberOfSingleMatches = 0;
				int numberOfSeveralResults = 0;
				int numberOfNoResults = 0;
				// Counts partners matched straight from a domestic tax id. They are also included
				// in numberOfLookups but not in numberOfSingleMatches.
				int numberOfAlreadyContainingFailTaxId = 0;

				// Get the provider code from the selected value
				string providerCode = GetSelectedProvider(f);				

				string statusbarText = string.Empty;
				#region Info from onscreen controls

				// Checkboxes with user input 
				bool searchCompanies = f.UserDatasources[UserDatasources.SearchCompanies].ValueAsBoolean;
				bool searchPeople = f.UserDatasources[UserDatasources.SearchPeople].ValueAsBoolean;

				#endregion

				// Every save in the loop belongs to one transaction: it is committed only if the
				// form is still open at the end, and rolled back on close or on any exception.
				Transactions.Start();
				
				foreach (var bpToLookup in bpsToLookup)
				{
					// Cancels when form is not open
					if (!formOpen)
					{
						Transactions.EndAndRollback();
						break;
					}			

					bool bpCached = false;
					numberOfLookups++;

					BpDataForMatching returnBp = null;

					var srcFedTalId = bpToLookup.FederalTaxId;
					// The local copy passed by ref is what is tested for emptiness below, while
					// the unchanged FederalTaxId is what gets stored as the id.
					var srcCounryCode = SearchController.ExtractCountryCodeFromFedTaxId(ref srcFedTalId);

					switch (providerCode)
					{
						#region Brønnøysundregistrene Search
						// A Norwegian or country-less tax id with something left after extraction
						// is used directly as the id and saved. The break leaves the switch, and
						// bpCached skips the result handling below. Any other partner is searched
						// through the register.
						case "2":
							// If the federal tax id is Norwegian or has no country code, it is used as Uid without searching.
							if (srcCounryCode.ToUpperInvariant() == "NO" || string.IsNullOrEmpty(srcCounryCode))
							{
								if (!string.IsNullOrEmpty(srcFedTalId))
								{
									bpToLookup.ProviderUid = bpToLookup.FederalTaxId;

									BpUidController.SaveBpProviderData(bpToLookup);

									CachedAutomaticallyMatchedBps.Add(bpToLookup);
									numberOfAlreadyContainingFailTaxId++;
									bpCached = true;
									break;
								}
							}
							returnBp = BrønnøyBpMatchAndCleanSearchController.SearchForFederalTaxIdByBpLookupData(bpToLookup);
							break;
						#endregion

						#region NNM Search
						// Only Danish or country-less tax ids are searched. Any other partner goes
						// straight to the failed list, and continue skips the status update for
						// that partner.
						case "3":
							// Country code needs to be DK or empty
							if (srcCounryCode.ToUpperInvariant() == "DK" || string.IsNullOrEmpty(srcCounryCode))
							{
								returnBp = NnmSearchController.SearchForTdcId(bpToLookup, searchPeople, searchCompanies);
							}
							else
							{
								CachedBpsFailedToMatch.Add(bpToLookup);
								numberOfNoResults++;
								continue;
							}
							break;
					        #endregion
					}

					// A null result, which also occurs for any provider code other than "2" and
					// "3", puts the partner in none of the three lists.
					if (!bpCached && returnBp != null)
					{
						int bpMatchResultCount = returnBp.BpMatchResults.Count;
						// One candidate is saved at once. More than one puts the returned object,
						// which carries the candidates, in the manual list. None puts the original
						// partner in the failed list.
						if (bpMatchResultCount == 1)
						{
							returnBp.ProviderUid = returnBp.BpMatchResults.FirstOrDefault().ProviderUid;
							BpUidController.SaveBpProviderData(returnBp);

							// The saved object is returnBp, but the entry added to the matched
							// list is the input partner.
							CachedAutomaticallyMatchedBps.Add(bpToLookup);
							numberOfSingleMatches++;
						}
						else if (bpMatchResultCount > 1)
						{
							CachedBpsToMatch.Add(returnBp);
							numberOfSeveralResults++;
						}
						else if (bpMatchResultCount == 0)
						{
							CachedBpsFailedToMatch.Add(bpToLookup);
							numberOfNoResults++;
						}					
					}

					// Rebuilt after every partner so the status bar shows running totals. Example:
					// after 10 partners it might read 10 lookups, 4 single, 3 several and 3 none.
					statusbarText = string.Format(LRF.ExecutedLookupOnXBusinessPartners, numberOfLookups);
					statusbarText += string.Format("\n" + LRF.XLookupsReturnedSingleMatches, numberOfSingleMatches);
					statusbarText += string.Format("\n" + LRF.XLookupsReturnedSeveralResults, numberOfSeveralResults);
					statusbarText += string.Format("\n" + LRF.XLookupsReturnedNoResults, numberOfNoResults);

					Notification.StatusbarSuccess(statusbarText);
				}

				// The extra line about partners matched from their tax id is added only to the
				// final message, after the loop has finished.
				if (formOpen)
				{
					if (numberOfAlreadyContainingFailTaxId > 0)
						statusbarText += string.Format("\n" + LRF.XBusinessPartnersAlreadyContainedAFederalTaxId, numberOfAlreadyContainingFailTaxId);

					Transactions.EndAndCommit();
					// The closing message box repeats the last status text with a trailing
					// newline.
					Notification.MessageBox(string.Format(statusbarText + "{0}", Environment.NewLine));
					return;
				}

				Transactions.EndAndRollback();

			}
			catch (Exception ex)
			{
				Transactions.EndAndRollback();
				Notification.MessageBox(ex.Message);
			}
		}

		/// <summary>
		/// Column 1 uses linked object type "2", the business partner object in the SAP Business
		/// One SDK, so each code links to the partner record. Both columns are read-only and
		/// sortable.
		/// </summary>
		private static void FormatBpsToMatchGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				// Bps grid		
				var gridBps = f.Grids[Grids.BpsToMatch];

				var gridcol1 = gridBps.EditTextColumns[DataTables.BpsToMatch.Columns.BpCode];
				gridcol1.TitleObject.Caption = SboTranslation.BpCode;
				gridcol1.Editable = false;
				gridcol1.LinkedObjectType = "2";
				gridcol1.TitleObject.Sortable = true;

				var gridcol2 = gridBps.EditTextColumns[DataTables.BpsToMatch.Columns.BpName];
				gridcol2.TitleObject.Caption = SboTranslation.BpName;
				gridcol2.Editable = false;
				gridcol2.TitleObject.Sortable = true;

				gridBps.AutoResizeColumns();

			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Every column is read-only except the select column, which has an empty caption and stays
		/// editable. The id column is hidden but still carries the value read on selection.
		/// </summary>
		private static void FormatSearchResultsToMatchGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				// Search results grid
				var gridSearchResultsToMatch = f.Grids[Grids.SearchResultsToMatch];

				var gridcol21 = gridSearchResultsToMatch.CheckBoxColumns[DataTables.SearchResultsToMatch.Columns.Select];
				gridcol21.TitleObject.Caption = string.Empty;

				var gridcol211 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.Name];
				gridcol211.TitleObject.Caption = SboTranslation.Name;
				gridcol211.Editable = false;

				var gridcol212 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.ProviderUid];
				gridcol212.TitleObject.Caption = LRF.Uid;
				gridcol212.Editable = false;
				gridcol212.Visible = false;

				var gridcol213 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.FederalTaxId];
				gridcol213.TitleObject.Caption = SboTranslation.FederalTaxId;
				gridcol213.Editable = false;

				var gridcol214 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.Address];
				gridcol214.TitleObject.Caption = SboTranslation.Address;
				gridcol214.Editable = false;

				var gridcol215 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.City];
				gridcol215.TitleObject.Caption = SboTranslation.City;
				gridcol215.Editable = false;

				var gridcol216 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.ZipCode];
				gridcol216.TitleObject.Caption = SboTranslation.ZipCode;
				gridcol216.Editable = false;

				var gridcol217 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.Phone];
				gridcol217.TitleObject.Caption = SboTranslation.Phone;
				gridcol217.Editable = false;

				var gridcol218 = gridSearchResultsToMatch.EditTextColumns[DataTables.SearchResultsToMatch.Columns.Mobile];
				gridcol218.TitleObject.Caption = LRF.MobilPhone;
				gridcol218.Editable = false;

				gridSearchResultsToMatch.AutoResizeColumns();
			}
			finally
			{
				f.UnFreeze();
			}
		}

		private static void FormatMatchedBpsGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				// Bps grid		
				var gridMatchedBps = f.Grids[Grids.MatchedBps];

				var gridcol1 = gridMatchedBps.EditTextColumns[DataTables.MatchedBps.Columns.BpCode];
				gridcol1.TitleObject.Caption = SboTranslation.BpCode;
				gridcol1.Editable = false;
				gridcol1.LinkedObjectType = "2";
				gridcol1.TitleObject.Sortable = true;

				var gridcol2 = gridMatchedBps.EditTextColumns[DataTables.MatchedBps.Columns.BpName];
				gridcol2.TitleObject.Caption = SboTranslation.BpName;
				gridcol2.Editable = false;
				gridcol2.TitleObject.Sortable = true;

				gridMatchedBps.AutoResizeColumns();

			}
			finally
			{
				f.UnFreeze();
			}
		}

		private static void FormatFailedToMatchGrid(B1Form f)
		{
			try
			{
				f.Freeze();

				// Bps grid		
				var gridFailedToMatch = f.Grids[Grids.BpsFailedToMatch];

				var gridcol1 = gridFailedToMatch.EditTextColumns[DataTables.BpsFailedToMatch.Columns.BpCode];
				gridcol1.TitleObject.Caption = SboTranslation.BpCode;
				gridcol1.Editable = false;
				gridcol1.LinkedObjectType = "2";
				gridcol1.TitleObject.Sortable = true;

				var gridcol2 = gridFailedToMatch.EditTextColumns[DataTables.BpsFailedToMatch.Columns.BpName];
				gridcol2.TitleObject.Caption = SboTranslation.BpName;
				gridcol2.Editable = false;
				gridcol2.TitleObject.Sortable = true;

				gridFailedToMatch.AutoResizeColumns();

			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// The order matters: each grid is filled before its source list is replaced with an empty
		/// one. Because PopulateBpsToMatchGrid hands the manual list to CachedBpDataForMatching
		/// first, that data survives the reset. This runs on the lookup thread.
		/// </summary>
		public static void PopulateGridsWithLookupResults(B1Form f)
		{
			PopulateBpsToMatchGrid(f);
			CachedBpsToMatch = new List<BpDataForMatching>();
			PopulateMatchedBpsGrid(f);
			CachedAutomaticallyMatchedBps = new List<BpDataForMatching>();
			PopulateBpsFailedToMatchGrid(f);
			CachedBpsFailedToMatch = new List<BpDataForMatching>();
		}

		private static string GetSelectedProvider(B1Form f)
		{
			return f.UserDatasources[UserDatasources.ProviderCode].ValueAsString;
		}

		/// <summary>
		/// A row index of -1 only clears the candidate grid. Otherwise the selected partner is
		/// found in the cache by CardCode and its candidates are listed. The candidate whose id
		/// equals the partner's current ProviderUid is pre-ticked, so an earlier choice reappears.
		/// If no cached partner matches, the grid keeps its previous contents.
		/// </summary>
		private void DisplayBpSearchResults(B1Form f, B1ItemEvent pVal)
		{
			try
			{
				// Prevents error if no row is selected
				if (pVal.Row == -1)
				{
					ClearSearchResultToMatchGrid(f);
					return;
				}

				f.Freeze();

				var bp = f.Grids[Grids.BpsToMatch].Rows.SelectedRows.FirstOrDefault();

				// Happens when all rows are deleted
				if (bp == null)
					return;

				string bpCode = bp.GetValueAsString(DataTables.BpsToMatch.Columns.BpCode);

				// Needs a non-null cache; it is null until a lookup has put partners in the manual
				// pane, and again after ClearAllGrids.
				var linkedBp = CachedBpDataForMatching
					.Where(data => data.CardCode == bpCode)
					.FirstOrDefault();

				if (linkedBp != null)
				{
					//Rset the Grid - Every time a row is select clear results
					ClearSearchResultToMatchGrid(f);

					var dataTable = f.DataTables[DataTables.SearchResultsToMatch.Uid];
					int numberOfRows = linkedBp.BpMatchResults.Count;
					dataTable.Rows.Add(numberOfRows);

					int rowIndex = 0;
					foreach (var lbp in linkedBp.BpMatchResults)
					{
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.Name, rowIndex, lbp.Name);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.FederalTaxId, rowIndex, lbp.FederalTaxId);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.Address, rowIndex, lbp.Address);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.City, rowIndex, lbp.City);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.ZipCode, rowIndex, lbp.ZipCode);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.Phone, rowIndex, lbp.Phone);
						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.Mobile, rowIndex, lbp.Mobile);

						dataTable.SetValue(DataTables.SearchResultsToMatch.Columns.ProviderUid, rowIndex, lbp.ProviderUid);

						if (lbp.ProviderUid == linkedBp.ProviderUid)
							f.DataTables[DataTables.SearchResultsToMatch.Uid].SetValue(
								DataTables.SearchResultsToMatch.Columns.Select, rowIndex, true);

						rowIndex++;
					}

					var gridSearchResults = f.Grids[Grids.SearchResultsToMatch];
					gridSearchResults.AutoResizeColumns();

					// Show the number of search results in the header text
					f.StaticTexts[StaticTexts.SearchResults].Caption = string.Format("{0} found",
						numberOfRows + (numberOfRows == 1 ? " result" : " results"));

					return;
				}
			}
			finally
			{
				f.UnFreeze();
			}
		}

		#region Static

		/// <summary>
		/// The provider combo must be filled, which also sets the default provider, before the
		/// check box defaults are applied, because those defaults depend on the provider code.
		/// </summary>
		private static void OpenForm()
		{
			B1Form f = DesignForm();

			try
			{
				f.Freeze();

				FormatBpsToMatchGrid(f);
				FormatSearchResultsToMatchGrid(f);
				FormatMatchedBpsGrid(f);
				FormatFailedToMatchGrid(f);

				PopulateProviderButtonComboBox(f);

				#region Setting default values for onscreen controller
				SetChecBoxEnabledByProvider(f);				
				#endregion				

				// Select first folder
				B1Item firstFolder = f.Folders[Folders.FolderPrefix + "_" + 1];
				firstFolder.Click();
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// A design saved as XML is loaded when present. The build block runs only when GetFromXml
		/// returns null and ends by saving the design, so later edits here reach only forms built
		/// from scratch.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form f = B1Form.GetFromXml(FormType);
			if (f == null)
			{
				// Create form for the first time
				f = new B1Form(LRF.MatchBpWithUid, FormType, BoFormBorderStyle.fbs_Fixed, 1125, GridAutAndFailedWidth, true);

				#region Add User datasources

				// The provider code allows 254 characters; each flag holds one character that
				// ValueAsBoolean reads.
				f.UserDatasources.Add(UserDatasources.ProviderCode, BoDataType.dt_SHORT_TEXT, 254);
				f.UserDatasources.Add(UserDatasources.SearchBpsWithFedTaxId, BoDataType.dt_SHORT_TEXT, 1);
				f.UserDatasources.Add(UserDatasources.SearchBpsWithoutFedTaxId, BoDataType.dt_SHORT_TEXT, 1);
				f.UserDatasources.Add(UserDatasources.SearchPeople, BoDataType.dt_SHORT_TEXT, 1);
				f.UserDatasources.Add(UserDatasources.SearchCompanies, BoDataType.dt_SHORT_TEXT, 1);
				#endregion
				
				var gridBpsToMatchHeader = f.StaticTexts.AddToPane(1, StaticTexts.BusinessPartner, SBO.QuariFen.LRF.SboTranslation.BusinessPartners, 100);
				var gridSearchResultsHeader = f.StaticTexts.AddToPane(1, StaticTexts.SearchResults, LRF.SearchResultsOnBpData, 200);
				var gridMatchedBpsHeader = f.StaticTexts.AddToPane(PaneLevel.Matched,StaticTexts.MatchedBps,LRF.AutomaticallyMatchedBusinessPartners, 200);
				var gridFailedToMatch = f.StaticTexts.AddToPane(PaneLevel.FailedToMatch, StaticTexts.BpsFailedToMatch, LRF.BusinessParternsFailedToMatch, 200);				

				#region Checkboxes
				var checkBoxWithFedTaxId = f.CheckBoxes.Add(CheckBoxes.SearchBpsWithFedTaxId, LRF.SearchBPsWithFedTaxId, UserDatasources.SearchBpsWithFedTaxId, 170);
				checkBoxWithFedTaxId.AffectsFormMode = false;
				var checkBoxWithoutFedTaxId = f.CheckBoxes.Add(CheckBoxes.SearchBpsWithoutFedTaxId, LRF.SearchBPsWithoutFedTaxId, UserDatasources.SearchBpsWithoutFedTaxId, 170);
				checkBoxWithoutFedTaxId.AffectsFormMode = false;
				var checkBoxSearchPeople = f.CheckBoxes.Add(CheckBoxes.SearchPeople, LRF.SearchForPeople, UserDatasources.SearchPeople, 170);
				checkBoxSearchPeople.AffectsFormMode = false;
				var checkBoxSearchCompanies = f.CheckBoxes.Add(CheckBoxes.SearchCompanies, LRF.SearchForCompanies, UserDatasources.SearchCompanies, 170);
				checkBoxSearchCompanies.AffectsFormMode = false;
				#endregion

				#region Matrix

				// Datatable
				var dataGridBpsToMatch = f.DataTables.Add(DataTables.BpsToMatch.Uid);
				dataGridBpsToMatch.Columns.Add(DataTables.BpsToMatch.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 254);
				dataGridBpsToMatch.Columns.Add(DataTables.BpsToMatch.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 254);
				var gridBpsToMatch = f.Grids.AddToPane(PaneLevel.ToMatch, Grids.BpsToMatch, dataGridBpsToMatch, 0, GridBpsToMatchWidth, 340, BoMatrixSelect.ms_Auto);

				// Datatable
				var dataResultList = f.DataTables.Add(DataTables.SearchResultsToMatch.Uid);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.ProviderUid, BoFieldsType.ft_AlphaNumeric, 254);
				// Declared as a one-character short number; FormatSearchResultsToMatchGrid then
				// shows it as a check box column.
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.Select, BoFieldsType.ft_ShortNumber, 1);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.Address, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.City, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.ZipCode, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.Phone, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.Mobile, BoFieldsType.ft_AlphaNumeric, 254);
				dataResultList.Columns.Add(DataTables.SearchResultsToMatch.Columns.FederalTaxId, BoFieldsType.ft_AlphaNumeric, 254);
                var gridSearchResultsToMatch = f.Grids.AddToPane(PaneLevel.ToMatch, Grids.SearchResultsToMatch, dataResultList, 0, 730, 340, BoMatrixSelect.ms_Auto);

				// Datatable matched bps
				var dataGridMatchedBps = f.DataTables.Add(DataTables.MatchedBps.Uid);
				dataGridMatchedBps.Columns.Add(DataTables.MatchedBps.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 254);
				dataGridMatchedBps.Columns.Add(DataTables.MatchedBps.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 254);
				var gridMatchedBps = f.Grids.AddToPane(PaneLevel.Matched, Grids.MatchedBps, dataGridMatchedBps, 0, GridAutAndFailedWidth, 340, BoMatrixSelect.ms_Auto);

				// Datatable
				var dataFailedToMatchBps = f.DataTables.Add(DataTables.BpsFailedToMatch.Uid);
				dataFailedToMatchBps.Columns.Add(DataTables.BpsFailedToMatch.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 254);
				dataFailedToMatchBps.Columns.Add(DataTables.BpsFailedToMatch.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 254);
				var gridBpsFailedToMatch = f.Grids.AddToPane(PaneLevel.FailedToMatch, Grids.BpsFailedToMatch, dataFailedToMatchBps, 0, GridAutAndFailedWidth, 340, BoMatrixSelect.ms_Auto);

				#endregion

				// Add provider select button
				var buttonPreview = f.ButtonComboboxes.Add(ButtonComboboxes.Provider, true, UserDatasources.ProviderCode, 134);
				f.DefButton = ButtonComboboxes.Provider;
				#region Panel level controller

				// Create PaneLevels
				var panelLevels = new Dictionary<int, string>
				{
					{PaneLevel.ToMatch, LRF.NeedMatching},
					{PaneLevel.Matched, LRF.AutomaticallyMatched},
					{PaneLevel.FailedToMatch, LRF.NoMatchesFound}
				};
				
				// Add PaneLevel controller
				var panelLevelController = f.Folders.AddRangeEx(Folders.FolderPrefix, panelLevels, 1100, 360, 5, 50);
				
				#endregion

				#region Moving objects around

				// Move items around on the form
				checkBoxWithFedTaxId.Move(5, 5);
				// The tax id boxes sit side by side on the top row, with companies and people on
				// the row below.
				checkBoxWithoutFedTaxId.PlaceRightTo(checkBoxWithFedTaxId);
				checkBoxSearchCompanies.PlaceBelow(checkBoxWithFedTaxId);				
				checkBoxSearchPeople.PlaceRightTo(checkBoxSearchCompanies);
				
				gridBpsToMatchHeader.Move(10, 0);
				panelLevelController.PlaceItems(PaneLevel.ToMatch, false, gridBpsToMatchHeader);
				gridBpsToMatch.PlaceBelow(gridBpsToMatchHeader);
				gridSearchResultsToMatch.PlaceRightTo(gridBpsToMatch, 20);
				gridSearchResultsHeader.PlaceAboveEx(gridSearchResultsToMatch);

				gridMatchedBpsHeader.Move(10, 0);
				panelLevelController.PlaceItems(PaneLevel.ToMatch, false, gridMatchedBpsHeader);
				gridMatchedBps.PlaceBelow(gridMatchedBpsHeader);

				gridFailedToMatch.Move(10, 0);
				panelLevelController.PlaceItems(PaneLevel.ToMatch, false, gridFailedToMatch);
				gridBpsFailedToMatch.PlaceBelow(gridFailedToMatch);

				buttonPreview.PlaceAboveEx(panelLevelController, 40);
				// Moves the button right by the folder width minus the button width, aligning its
				// right edge with the tab area.
				buttonPreview.Move(panelLevelController.Width - buttonPreview.Width, 0);

				// Link visual controls to form's default button
				gridBpsToMatch.LinkTo("1");
				gridMatchedBps.LinkTo("1");
				gridBpsFailedToMatch.LinkTo("1");
				#endregion

				// Saving here means the next open loads this design through GetFromXml instead of
				// rebuilding it.
				f.SaveToXML();
			}
			return f;
		}

		/// <summary>
		/// Points the help request at the "QuickCreate" topic after the base handler has run.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			e.TopicId = "QuickCreate";
		}

		#endregion
	}
}
