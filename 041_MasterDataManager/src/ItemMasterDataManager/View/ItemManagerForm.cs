/*
 * Lets a user pick items from the SAP Business One item table with a free SQL condition, choose
 * new default values for those items across several tabbed panes, and then bulk-update or
 * bulk-delete the marked items. DesignForm builds the form, or loads it from saved XML, and
 * OpenForm fills its combos and grids. EventItem then sends each button, combo, validate or
 * double-click event to one handler, and those handlers read and write the form's user data
 * sources and data tables, which are the only state shared between calls. Fields the user leaves
 * alone carry the "do not change" value -999 (or "X" for string combos) or an unticked change
 * flag. Execute turns all of this into an ItemManagerSettings object, and a WorkerClass instance
 * does the update or delete on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using MasterDataManager.ItemMasterDataManager.Control;
using MasterDataManager.ItemMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.DI;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using Enum = System.Enum;
using Condition = MasterDataManager.SharedMasterData.Model.Condition;

namespace MasterDataManager.ItemMasterDataManager.View
{
	/// <summary>
	/// The main form for the Item Master Data Manager
	/// This form is used to update default options for items in the item master
	/// </summary>
	public class ItemManagerForm : ModuleFormAdapter
	{
		/// <summary>
		/// The form type of this form, also reffered to as the form uid
		/// </summary>
		public const string FormType = "BOY_81_ITMMDM";

		/// <summary>
		/// Initialize a new instance of this class with the given Addon data
		/// </summary>
		/// <param name="addonData">the Addon data</param>
		public ItemManagerForm(AddonData addonData)
			: base(addonData)
		{
			// An other way to set the form type:
			DefinedFormType = FormType;
		}

		/// <summary>
		/// Handles every item event for this form. The base handler runs first, then the form-type
		/// filter, then a single if/else-if chain, so at most one action runs per event and a match
		/// in an earlier branch hides the later ones. Each branch works on the form passed in, so
		/// the handlers keep no state of their own between events.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handler is called before the form-type check, so it sees events for every
			// form type this adapter receives, not only this form's.
			base.EventItem(pVal, eventForm);

			// Events of other form types get only the base handling above.
			if (pVal.FormTypeEx == FormType)
			{
				// Folder switching is handled before the branch chain and for every event of this
				// form. It relies on the same prefix used to create the folders in DesignForm,
				// where the folder UIDs are the prefix, "_" and the pane level.
				pVal.HandleFolderPaneSwitch(eventForm, Folder.Prefix);

				// A press on the include column with row -1 is a click on the column title, not on
				// a cell, so it is treated as select or deselect all over the result grid's data
				// table.
				if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
				{
					// All selected in column include
					var gridResult = eventForm.Grids[pVal.ItemUID];
					// The column UID from the event is passed so the helper knows which column to
					// toggle. The table is taken from the grid itself rather than looked up again
					// by UID.
					Module.HandleSelectAll(eventForm, pVal.ColUID, gridResult.DataTable);
				}
				else if (pVal.IsItemPressed(Button.Find))
				{
					// The user is asked about resetting settings only when an earlier search left
					// rows in the result table. With an empty result the search runs at once.
					// Whether the user confirms or not, FindItems still runs; a confirmed reset
					// just happens before it.
					if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0)
					{
						// Prompt returns true when the user confirms. The question reuses the
						// reset button's translated caption with a question mark added.
						if (Notification.Prompt(LRF.Translation.ResetAllSelectedSettings + "?"))
						{
							// Reset all settings
							ResetAllSettings(eventForm);
						}
					}
					// Find
					FindItems(eventForm);
				}
				else if (pVal.IsItemPressed(Button.YesToAllProperties))
				{
					// Yes to all properties
					ChangeAllPropertyValues(eventForm, Convert.ToInt32(BoYesNoEnum.tYES));
				}
				else if (pVal.IsItemPressed(Button.NoToAllProperties))
				{
					// No to all properties
					ChangeAllPropertyValues(eventForm, Convert.ToInt32(BoYesNoEnum.tNO));
				}
				else if (pVal.IsItemPressed(Button.IgnoreToAllProperties))
				{
					// Ignore to all properties
					ChangeAllPropertyValues(eventForm, -999);
				}
				else if (pVal.IsComboSelect(Combobox.SavedCondition))
				{
					// Saved condition, fill name and condition
					var condition = ConditionController.GetCondition(eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString);
					// Picking a saved condition copies its name and stored SQL into the data
					// sources behind the name and SQL edit boxes. AddOrUpdateCondition later
					// compares that name with the combo's shown description to choose between
					// updating and adding.
					eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = condition.Name;
					// The stored SQL is copied as it is. FindItems appends it directly after FROM
					// "OITM", so a saved condition must be text that can follow a FROM clause,
					// such as joins or a WHERE clause.
					eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = condition.ConditionValue;
				}
				else if (pVal.IsItemPressed(Button.DeleteCondition))
				{
					// Delete condition
					DeleteCondition(eventForm);
				}
				else if (pVal.IsItemPressed(Button.SaveCondition))
				{
					// Save new or update existing condition
					AddOrUpdateCondition(eventForm);
				}

				else if (pVal.IsItemPressed(Button.Execute))
				{
					// Execute
					var selectedItems = GetSelectedItems(eventForm);
					// The count is of distinct item codes, because GetSelectedItems removes
					// repeated codes.
					if (selectedItems.Count > 0)
					{
						// The translated question is a format string whose placeholder gets the
						// number of distinct selected codes. For example, 12 marked rows that
						// contain one code twice show 11.
						if (Notification.Prompt(string.Format(LRF.Translation.AreYouSureYouWishToUpdateTheSelectedItems, selectedItems.Count)))
						{
							// The usage counter goes up only after the user confirms and before
							// the worker thread starts. It counts confirmed runs whether or not
							// the update later succeeds, and also counts runs that Execute stops
							// at a UDF warning.
							FeedbackController.UsageOfItemManager++;
							// Execute can still return without starting a thread if the user turns
							// down one of its UDF valid-value warnings.
							Execute(eventForm, selectedItems);
						}
					}
					else
					{
						// Nothing marked means no prompt and no thread, only a status bar warning.
						Notification.StatusbarWarning(LRF.Translation.NoItemsSelected);
					}
				}
				else if (pVal.IsItemPressed(Button.DeleteSelectedItems))
				{
					// After confirmation, DeleteSelectedItems reads the marked rows itself, so
					// rows marked after this click is handled are not part of the deletion.
					if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToDeleteTheSelectedItems))
					{
						// Delete selected items
						DeleteSelectedItems(eventForm);
					}
				}
				else if (pVal.IsItemPressed(Button.ResetAllSettings))
				{
					// This is the same reset that the Find branch offers; here it runs on its own
					// with no search afterwards.
					if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToResetAllSelectedSettings))
					{
						// Reset all settings
						ResetAllSettings(eventForm);
					}
				}

				else if (pVal.IsValidate(Grid.Advanced, DataTable.Advanced.Columns.Value) && pVal.ItemChanged)
				{
					// This runs only when a value cell of the Advanced grid is validated after its
					// content changed. Tabbing through an unchanged cell leaves the row's Change
					// flag as it is.
					ValidateInputAndSetChanged(eventForm, pVal);
				}
				else if (pVal.IsDoubleClick(Grid.Advanced, DataTable.Advanced.Columns.Value))
				{
					// A double-click on a value cell opens a picker only for rows whose property
					// takes an enum. ChooseValue does nothing for other rows.
					ChooseValue(pVal, eventForm);
				}

				// Handle intrastat combobox selects and do updates
				else if (pVal.IsComboSelect(Combobox.DestinationRegionCountryForImport))
				{
					// Picking an import country reloads the import state combo with that country's
					// regions. Any state chosen earlier is dropped along with the old valid
					// values.
					var selectedCountry = eventForm.UserDatasources[Userdatasource.DestinationRegionCountryForImport].ValueAsString;
					// The chosen code is read from the data source, not from the combo, because
					// the data source holds the committed selection.
					PopulateComboBoxDestinationStateForImport(eventForm, selectedCountry);
				}
				else if (pVal.IsComboSelect(Combobox.RegionCountryOfExport))
				{
					// This is the export counterpart of the import country handling above and
					// works on the export state combo.
					var selectedCountry = eventForm.UserDatasources[Userdatasource.RegionCountryOfExport].ValueAsString;
					// Only the export state combo is rebuilt here; the import combos are left
					// untouched.
					PopulateComboBoxDestinationStateForExport(eventForm, selectedCountry);
				}
				else if (pVal.IsComboSelect(Combobox.CommodityCode)
					|| pVal.IsComboSelect(Combobox.SupplementaryUnit)
					|| pVal.IsComboSelect(Combobox.UseWeightInCalculation)
					|| pVal.IsComboSelect(Combobox.DestinationRegionStateForImport)
					|| pVal.IsComboSelect(Combobox.NatureOfTransactionsImport)
					|| pVal.IsComboSelect(Combobox.StatisticalProcedureImport)
					|| pVal.IsComboSelect(Combobox.RegionStateOfExport)
					|| pVal.IsComboSelect(Combobox.NatureOfTransactionsExport)
					|| pVal.IsComboSelect(Combobox.StatisticalProcedureExport)
					)
				{
					// The current Intrastat-relevant value is read as an int and cast to
					// BoYesNoEnum. The "do not change" value -999 is neither tYES nor tNO, so for
					// the test below it counts as "not No".
					var isIntrastatRelevant = (BoYesNoEnum)eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger;
					// Picking a real value (anything other than -999) in one of these Intrastat
					// combos switches Intrastat relevant to Yes, unless the user set it to No
					// explicitly. Example: relevant -999 and a commodity code picked gives tYES;
					// relevant tNO stays tNO; choosing -999 back again changes nothing.
					if (eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger() != -999 && isIntrastatRelevant != BoYesNoEnum.tNO)
					{
						// Writing the data source also updates the Intrastat-relevant combo bound
						// to it.
						eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = Convert.ToInt32(BoYesNoEnum.tYES);
					}
				}
				else if (pVal.IsComboSelect(Combobox.CountryOfOrigin))
				{
					// Country of origin is a string combo, so its neutral value is "X" (the value
					// ResetAllSettings gives it) rather than -999. The Yes rule is otherwise the
					// same as for the integer combos above.
					var isIntrastatRelevant = (BoYesNoEnum)eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger;
					// Any selection other than "X" counts as a real value here.
					if (eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsString() != "X"
					    && isIntrastatRelevant != BoYesNoEnum.tNO)
					{
						eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = Convert.ToInt32(BoYesNoEnum.tYES);
					}
				}
				else if (pVal.IsItemPressed(Checkbox.FactorChange))
				{
					// Ticking the change box for the supplementary-unit factor triggers the same
					// rule. Unticking it leaves Intrastat relevant as it is.
					var isIntrastatRelevant = (BoYesNoEnum)eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger;
					// The checkbox value is read as a boolean from its bound data source, which
					// holds "Y" or "N".
					if (eventForm.CheckBoxes[pVal.ItemUID].GetDataSourceValueAsBoolean() && isIntrastatRelevant != BoYesNoEnum.tNO)
					{
						// As in the combo branches, an explicit No chosen by the user is never
						// overwritten.
						eventForm.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = Convert.ToInt32(BoYesNoEnum.tYES);
					}
				}
			}
		}

		/// <summary>
		/// Replaces the valid values of the import state combo with the regions of the given
		/// country code. It is called from the import country combo handler and once with "X" from
		/// PopulateIntrastatComboBoxes.
		/// </summary>
		private static void PopulateComboBoxDestinationStateForImport(B1Form f, string code)
		{
			try
			{
				// Freezing stops the form from redrawing on every added value. The finally block
				// makes sure it is unfrozen even if the region lookup throws.
				f.Freeze();
				// Clearing first is required, because otherwise the values of the previously
				// chosen country would stay in the list alongside the new ones.
				f.ComboBoxes[Combobox.DestinationRegionStateForImport].Clear();
				var validValues = Common.GetRegionStateByCountryCodeAsValidValues(code);
				// The region values are keyed by integers, which matches the dt_LONG_NUMBER data
				// source behind this combo.
				Module.PopulateComboBoxAsInteger(f, Combobox.DestinationRegionStateForImport, validValues, true);
			}
			finally
			{
				// This runs even when clearing or populating throws, so the form is never left
				// frozen.
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Same steps as the import version, but for the export state combo. The two combos are
		/// separate items, so choosing a country for one direction never changes the other.
		/// </summary>
		private static void PopulateComboBoxDestinationStateForExport(B1Form f, string code)
		{
			try
			{
				// The freeze wraps the clear and the refill so the combo is not redrawn part way
				// through.
				f.Freeze();
				// Clearing first keeps values from an earlier export country from staying in the
				// list.
				f.ComboBoxes[Combobox.RegionStateOfExport].Clear();
				var validValues = Common.GetRegionStateByCountryCodeAsValidValues(code);
				// Filled the same way as the import state combo.
				Module.PopulateComboBoxAsInteger(f, Combobox.RegionStateOfExport, validValues, true);
			}
			finally
			{
				// Always unfreezes, even after a failure.
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Opens a picker for an Advanced grid row whose setter takes an enum. The pipe-joined enum
		/// names come from the hidden ValidValuesString column that PopulateAdvanced fills.
		/// ChooseValidValueForm gets the form, table, value column, change column and row, so it
		/// can write the chosen name back and mark the row as changed.
		/// </summary>
		private void ChooseValue(B1ItemEvent pVal, B1Form eventForm)
		{
			var gridResult = eventForm.Grids[Grid.Advanced];
			var dataTable = gridResult.DataTable;
			// A grid row and a data table row can differ once the grid is sorted
			// (FormatAdvancedGrid makes its columns sortable), so the grid row is turned into a
			// data table row index before anything is read.
			var dataTableIndex = gridResult.GetDataTableRowIndex(pVal.Row);
			// Rows for int, double, DateTime, string or multi-parameter setters have an empty
			// string here, so no picker opens for them.
			var ValidValuesString = dataTable.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, dataTableIndex);

			if (!string.IsNullOrEmpty(ValidValuesString))
			{
				// Empty pieces are dropped, so "A||B" gives the two entries "A" and "B".
				var valueEnumerable = ValidValuesString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				// Each enum name is both key and shown text, for example "tYES" maps to "tYES".
				// Enum.GetNames returns distinct names, so ToDictionary gets no duplicate keys
				// from that source.
				var validValuesForEnum = valueEnumerable.ToDictionary(x => x, y => y);

				// The data table index, not the grid row, is passed, so the picker writes to the
				// right row even when the grid is sorted.
				ChooseValidValueForm.OpenForm(eventForm.UniqueID, DataTable.Advanced.Uid, DataTable.Advanced.Columns.Value, DataTable.Advanced.Columns.Change, dataTableIndex, validValuesForEnum);
			}
		}

		/// <summary>
		/// Keeps the Change column of an Advanced grid row in step with its Value column. An empty
		/// value unmarks the row. A value for an enum property must appear in the row's
		/// valid-values string, unless it starts with "SQL:". An accepted value marks the row as
		/// changed.
		/// </summary>
		private void ValidateInputAndSetChanged(B1Form eventForm, B1ItemEvent pVal)
		{
			var grid = eventForm.Grids[Grid.Advanced];
			var dataTable = grid.DataTable;
			// The grid row is turned into a data table row first, as in ChooseValue, because the
			// grid can be sorted.
			var dataTableIndex = grid.GetDataTableRowIndex(pVal.Row);

			// The value is read back from the data table, which already holds what the user typed
			// when this validate event arrives.
			var valueToValidate = dataTable.GetValueAsString(DataTable.Advanced.Columns.Value, dataTableIndex);

			// If nothing has been entered don't set as change
			if (string.IsNullOrEmpty(valueToValidate))
			{
				// Clearing a value sets Change to "N", so Execute, which collects only rows whose
				// Change reads true, skips this property.
				dataTable.SetValue(DataTable.Advanced.Columns.Change, dataTableIndex, "N");
				// Nothing else needs checking for an empty value.
				return;
			}

			// Validate if the value is enum
			var validValuesString = dataTable.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, dataTableIndex);
			// make sure we have some valid values serialized (could just be DateTime or int which aren't serialized here)
			if (!string.IsNullOrEmpty(validValuesString) && !valueToValidate.StartsWith("SQL:"))
			{
				// check if validValuesString contains input (upper invariant):
				if (!validValuesString.ToUpperInvariant().Contains(valueToValidate.ToUpperInvariant()))
				{
					// The test above is a case-insensitive substring search over the whole
					// pipe-joined list. With "tNO|tYES", the input "tyes" passes and "maybe"
					// fails. The error message is given the list of valid values.
					Notification.StatusbarError(Translation.ValueEnteredIsNotAValidValueForThisFieldErrorMessage, validValuesString);
					// Setting BubbleEvent to false turns down the validate event. The method
					// returns before the Change flag is set, so the row keeps its earlier Change
					// state.
					pVal.BubbleEvent = false;
					return;
				}
			}

			// Reached for accepted enum values, for "SQL:" values and for rows with no
			// valid-values string, such as numbers, dates and text.
			dataTable.SetValue(DataTable.Advanced.Columns.Change, dataTableIndex, "Y");
		}

		/// <summary>
		/// Saves the condition shown in the name and SQL boxes. If the typed name equals, ignoring
		/// case, the description of the saved condition currently picked in the combo, that
		/// condition's id is updated; otherwise a new condition is added. An empty name does
		/// nothing. Afterwards the combo is reloaded, which also blanks the name and SQL boxes.
		/// </summary>
		private static void AddOrUpdateCondition(B1Form eventForm)
		{
			// This is the id of the condition picked in the combo; it is used only on the update
			// path.
			var id = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;
			var name = eventForm.ComboBoxes[Combobox.SavedCondition].SelectedDescription;
			// The name is read from the edit box, while the SQL is read later from its data
			// source.
			var condition = eventForm.EditTexts[Edittext.ConditionName].ValueAsString;

			if (!string.IsNullOrEmpty(condition))
			{
				// The SQL is stored as typed, including any leading joins or WHERE, because
				// FindItems appends it after FROM.
				var sql = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;

				// Example: with "Active items" picked, typing "ACTIVE ITEMS" updates that
				// condition. Typing "Active items 2" adds a new condition and leaves the original
				// as it was.
				if (name.ToUpperInvariant() == condition.ToUpperInvariant())
				{
					// Update
					ConditionController.UpdateCondition(new Condition(id, condition, "4", sql));
					// The "4" passed to Condition is the same type code used when the combo is
					// listed, so the condition stays in this form's list.
					Notification.StatusbarSuccess(Translation.ConditionUpdated);
				}
				else
				{
					// Add
					var table = new B1UserTable("BOY_81_CONDITION");
					// The id is null because the new row has no id before it is inserted. The
					// table object is passed by ref to the controller.
					ConditionController.AddCondition(ref table, new Condition(null, condition, "4", sql));
					// Success is reported right after the controller call, before the combo is
					// reloaded.
					Notification.StatusbarSuccess(Translation.ConditionAdded);
				}
				// Reloading refreshes the combo so an added condition appears, and clears the name
				// and SQL boxes. The combo's own selection is not set here.
				ClearAndFillSavedConditions(eventForm);
			}
		}

		/// <summary>
		/// Deletes the saved condition picked in the combo, after confirmation. With no condition
		/// picked the id is empty and nothing happens. Only the id and the type code "4" are
		/// passed; name and SQL are null because removal does not need them.
		/// </summary>
		private static void DeleteCondition(B1Form eventForm)
		{
			// The id comes from the combo's bound data source.
			var id = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;
			if (!string.IsNullOrEmpty(id))
			{
				// The prompt comes after the empty check, so the user is asked only when there is
				// something to remove.
				if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
				{
					// Remove
					ConditionController.RemoveCondition(new Condition(id, null, "4", null));
					// After removal the combo is rebuilt without the deleted condition, and the
					// name and SQL boxes are blanked.
					ClearAndFillSavedConditions(eventForm);
				}
			}
		}

		/// <summary>
		/// Deletes the marked items on a background thread. The worker gets settings whose ten
		/// sections are all null and only the transaction flag set, because deletion needs nothing
		/// else. The event handler returns at once. The catch covers only errors while creating or
		/// starting the thread; errors inside the worker are reported by WorkerClass itself.
		/// </summary>
		private static void DeleteSelectedItems(B1Form eventForm)
		{
			// "Y" from the use-transactions checkbox turns transactions on. Any other value,
			// including an empty one, turns them off.
			var useTransactions = eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsString == "Y";
			// The marked codes are read now, on the UI thread, and handed to the worker, so later
			// changes to the grid do not affect this run.
			var selectedItems = GetSelectedItems(eventForm);

			try
			{
				// Only the last constructor argument, the transaction flag, carries a value for
				// deletion.
				var workerClass = new WorkerClass(eventForm, selectedItems, new ItemManagerSettings(
					null, null, null, null, null, null, null, null, null, null, useTransactions));
				// A plain Thread is used, and the handler does not wait for it.
				var thread = new Thread(workerClass.ExecuteDelete);
				// From here on, the worker disables the form's buttons until it finishes.
				thread.Start();
			}
			catch (Exception ex)
			{
				// The full exception text, not just its message, is shown.
				Notification.MessageBox("Unexpected error: " + ex);
			}
		}

		/// <summary>
		/// Sets the Value column of every properties row to the given code: tYES or tNO from the
		/// all-yes and all-no buttons, -999 from the ignore button and from ResetAllSettings.
		/// FormatPropertiesGrid gives the combo column these three codes, so each row then shows
		/// the matching text.
		/// </summary>
		private static void ChangeAllPropertyValues(B1Form eventForm, int valueToSet)
		{
			try
			{
				// Freezing stops the form from redrawing once per row.
				eventForm.Freeze();
				var dataTable = eventForm.DataTables[DataTable.Properties.Uid];
				// With no properties loaded the loop does nothing.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					// The int is written into a column created as alphanumeric, and Execute reads
					// it back with GetValueAsInteger.
					dataTable.SetValue(DataTable.Properties.Columns.Value, i, valueToSet);
				}
			}
			finally
			{
				// The form is unfrozen even if a SetValue throws.
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Turns the whole form state into one ItemManagerSettings object and runs it on a
		/// background thread. The header, general, purchase, sales, inventory, planning and
		/// Intrastat sections are read straight from user data sources. Properties are taken from
		/// every row, but UDFs and advanced properties only from rows marked as changed. Before the
		/// thread starts, the user may stop the run at a UDF value that is not in that field's
		/// valid values.
		/// </summary>
		private static void Execute(B1Form eventForm, List<string> selectedItems)
		{
			// us is just a short alias for the form's user data sources, the shared state all
			// sections below are read from.
			var us = eventForm.UserDatasources;

			// The transaction flag is read once and passed into the final settings.
			var useTransactions = us[Userdatasource.UseTransactions].ValueAsString == "Y";

			// This repeats the caller's check, so an empty list builds nothing and starts no
			// thread.
			if (selectedItems.Count > 0)
			{
				// Prepare data for controller
				var settingsHeader = new ItemManagerSettingsHeader(
					us[Userdatasource.OptionInventoryItem].ValueAsInteger,
					us[Userdatasource.OptionSalesItem].ValueAsInteger,
					us[Userdatasource.OptionPurchaseItem].ValueAsInteger,
					us[Userdatasource.OptionFixedAssetItem].ValueAsInteger,
					us[Userdatasource.OptionItemType].ValueAsInteger,
					us[Userdatasource.OptionItemGroup].ValueAsInteger
					);

				// Casting to ActiveInactive keeps the raw integer, -999 included, because C#
				// allows any int value in an enum type.
				var settingsGeneral = new ItemManagerSettingsGeneral(
					us[Userdatasource.OptionManufacturer].ValueAsInteger,
					us[Userdatasource.OptionShippingType].ValueAsInteger,
					us[Userdatasource.OptionPhantomItem].ValueAsInteger,
					us[Userdatasource.OptionIssueMethod].ValueAsInteger,
					(ActiveInactive)us[Userdatasource.OptionActiveInactive].ValueAsInteger
					);

				// Each purchase text value comes with its own change flag. Most flags are compared
				// with "Y", while the factor flags are read with ValueAsBoolean. All of them are
				// one-character data sources bound to checkboxes.
				var settingsPurchase = new ItemManagerSettingsPurchase(
					us[Userdatasource.OptionPreferredVendor].ValueAsString,
					us[Userdatasource.OptionPreferredVendorChange].ValueAsString == "Y",
					us[Userdatasource.OptionPurchaseUoM].ValueAsString,
					us[Userdatasource.OptionPurchaseUoMChange].ValueAsString == "Y",
					us[Userdatasource.OptionPurchasePackagingUoM].ValueAsString,
					us[Userdatasource.OptionPurchasePackagingUoMChange].ValueAsString == "Y",
					us[Userdatasource.OptionCustomsGroup].ValueAsInteger,
					us[Userdatasource.OptionTaxGroupPurchase].ValueAsString,
					us[Userdatasource.OptionPurchaseFactor1].ValueAsDouble,
					us[Userdatasource.OptionPurchaseFactor1Change].ValueAsBoolean,
					us[Userdatasource.OptionPurchaseFactor2].ValueAsDouble,
					us[Userdatasource.OptionPurchaseFactor2Change].ValueAsBoolean,
					us[Userdatasource.OptionPurchaseFactor3].ValueAsDouble,
					us[Userdatasource.OptionPurchaseFactor3Change].ValueAsBoolean,
					us[Userdatasource.OptionPurchaseFactor4].ValueAsDouble,
					us[Userdatasource.OptionPurchaseFactor4Change].ValueAsBoolean
					);

				// Sales follows the purchase pattern but has no preferred vendor or customs group.
				// Its tax group is a string combo whose neutral value is "X".
				var settingsSales = new ItemManagerSettingsSales(
					us[Userdatasource.OptionSalesUoM].ValueAsString,
					us[Userdatasource.OptionSalesUoMChange].ValueAsString == "Y",
					us[Userdatasource.OptionSalesPackagingUoM].ValueAsString,
					us[Userdatasource.OptionSalesPackagingUoMChange].ValueAsString == "Y",
					us[Userdatasource.OptionTaxGroupSales].ValueAsString,
					us[Userdatasource.OptionSalesFactor1].ValueAsDouble,
					us[Userdatasource.OptionSalesFactor1Change].ValueAsBoolean,
					us[Userdatasource.OptionSalesFactor2].ValueAsDouble,
					us[Userdatasource.OptionSalesFactor2Change].ValueAsBoolean,
					us[Userdatasource.OptionSalesFactor3].ValueAsDouble,
					us[Userdatasource.OptionSalesFactor3Change].ValueAsBoolean,
					us[Userdatasource.OptionSalesFactor4].ValueAsDouble,
					us[Userdatasource.OptionSalesFactor4Change].ValueAsBoolean
					);

				// Quantities such as required, minimum and maximum are dt_QUANTITY sources read as
				// doubles, each paired with a "Y"/"N" change flag.
				var settingsInventory = new ItemManagerSettingsInventory(
					us[Userdatasource.OptionSetGlAccountBy].ValueAsInteger,
					us[Userdatasource.OptionInventoryUoM].ValueAsString,
					us[Userdatasource.OptionInventoryUoMChange].ValueAsString == "Y",
					us[Userdatasource.OptionValuationMethod].ValueAsInteger,
					us[Userdatasource.OptionManageByWh].ValueAsInteger,
					us[Userdatasource.OptionRequired].ValueAsDouble,
					us[Userdatasource.OptionRequiredChange].ValueAsString == "Y",
					us[Userdatasource.OptionMinimum].ValueAsDouble,
					us[Userdatasource.OptionMinimumChange].ValueAsString == "Y",
					us[Userdatasource.OptionMaximum].ValueAsDouble,
					us[Userdatasource.OptionMaximumChange].ValueAsString == "Y",
					us[Userdatasource.OptionDefaultWh].ValueAsString,
					us[Userdatasource.OptionDefaultWhChange].ValueAsString == "Y");

				// The order interval is a string combo filled from inventory cycles. Lead time is
				// an integer with its own change flag.
				var settingsPlanning = new ItemManagerSettingsPlanning(
					us[Userdatasource.OptionPlanningMethod].ValueAsInteger,
					us[Userdatasource.OptionProcurementMethod].ValueAsInteger,
					us[Userdatasource.OptionOrderInterval].ValueAsString,
					us[Userdatasource.OptionOrderMultiple].ValueAsDouble,
					us[Userdatasource.OptionOrderMultipleChange].ValueAsString == "Y",
					us[Userdatasource.OptionMinimumOrderQty].ValueAsDouble,
					us[Userdatasource.OptionMinimumOrderQtyChange].ValueAsString == "Y",
					us[Userdatasource.OptionLeadTime].ValueAsInteger,
					us[Userdatasource.OptionLeadTimeChange].ValueAsString == "Y"
					);

				// Only the factor has a change flag here. The combos carry -999, or "X" for
				// country of origin, when they are not to be changed. IntrastatRelevant may
				// already have been set to tYES by the rule in EventItem.
				var settingsIntrastat = new ItemManagerSettingsIntrastat(
					us[Userdatasource.IntrastatRelevant].ValueAsInteger,
					us[Userdatasource.CommodityCode].ValueAsInteger,
					us[Userdatasource.SupplementaryUnit].ValueAsInteger,
					us[Userdatasource.FactorChange].ValueAsBoolean,
					us[Userdatasource.FactorOfSupplementaryUnit].ValueAsDouble,
					us[Userdatasource.UseWeightInCalculation].ValueAsInteger,
					us[Userdatasource.DestinationRegionCountryForImport].ValueAsString,
					us[Userdatasource.DestinationRegionStateForImport].ValueAsInteger,
					us[Userdatasource.NatureOfTransactionsImport].ValueAsInteger,
					us[Userdatasource.StatisticalProcedureImport].ValueAsInteger,
					us[Userdatasource.RegionCountryOfExport].ValueAsString,
					us[Userdatasource.RegionStateOfExport].ValueAsInteger,
					us[Userdatasource.NatureOfTransactionsExport].ValueAsInteger,
					us[Userdatasource.StatisticalProcedureExport].ValueAsInteger,
					us[Userdatasource.CountryOfOrigin].ValueAsString);

				// Populate properties
				var dictProperties = new Dictionary<int, int>();
				// Every properties row is added, including rows left at -999, so passing the "do
				// not change" code along is left to the settings object.
				var properties = eventForm.DataTables[DataTable.Properties.Uid];
				// The dictionary is keyed by the property number held in the hidden Property
				// column. Two rows with the same number would make Add throw an ArgumentException.
				for (int i = 0; i < properties.Rows.Count; i++)
				{
					dictProperties.Add(properties.GetValueAsInteger(DataTable.Properties.Columns.Property, i),
					                   properties.GetValueAsInteger(DataTable.Properties.Columns.Value, i));
				}
				var settingsProperties = new ManagerSettingsProperties(dictProperties);

				// Prepare udf
				var udfs = new List<UdfHelper.Udf>();
				// The UDF table holds one row for each UDF on OITM, filled by PopulateUdf.
				var gridUdf = eventForm.DataTables[DataTable.Udf.Uid];
				// Rows are checked in table order, so the validity prompts below also come in that
				// order.
				for (int i = 0; i < gridUdf.Rows.Count; i++)
				{
					// Only rows ticked in the Change column are sent. Typing a value without
					// ticking Change leaves that UDF unchanged.
					if (gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfChange, i) == "Y")
					{
						var table = gridUdf.GetValueAsString(DataTable.Udf.Columns.Table, i);
						var udfId = gridUdf.GetValueAsInteger(DataTable.Udf.Columns.UdfId, i);
						var alias = gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfAlias, i);
						var description = gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfDescription, i);
						var type = gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfType, i);
						var editType = gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfEditType, i);
						var sizeId = gridUdf.GetValueAsInteger(DataTable.Udf.Columns.UdfSizeId, i);
						var linkedTable = gridUdf.GetValueAsString(DataTable.Udf.Columns.UdfLinkedTable, i);
						var value = gridUdf.GetValueAsString(DataTable.Udf.Columns.Value, i);
						// Table, id, alias, type, edit type, size and linked table come from
						// hidden columns written by PopulateUdf, and the value from the editable
						// column.
						udfs.Add(new UdfHelper.Udf(table, udfId, alias, description, type, editType, sizeId, linkedTable, true, value, string.Empty));
					}
				}
				// With no ticked rows, the settings get an empty list.
				var settingsUdf = new ManagerSettingsUdf(udfs);

				// Check if udf values are valid
				foreach (var udf in settingsUdf.Udfs)
				{
					// Valid values are looked up by table and alias for each UDF that is to be
					// set. A UDF with no valid values (count 0) accepts any value without a
					// prompt.
					var validValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
					if (validValues.Count > 0)
					{
						// When the entered value is not a key of the valid values, the user is
						// asked whether to go on. Declining stops the whole Execute before any
						// thread starts, so no item is updated. Accepting moves on to the next
						// UDF.
						if (!validValues.ContainsKey(udf.Value))
						{
							if (!Notification.Prompt(string.Format(Translation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
							{
								// This return also skips building the advanced settings; nothing
								// has been changed yet at this point.
								return;
							}
						}
					}
				}

				// Populate advanced
				var listAdvancedProperties = new List<AdvancedProperty>();

				// The advanced table has one row per settable property of IItems, filled by
				// PopulateAdvanced.
				var gridAdvanced = eventForm.DataTables[DataTable.Advanced.Uid];
				for (int i = 0; i < gridAdvanced.Rows.Count; i++)
				{
					// Change is read as a boolean from the "Y"/"N" text that
					// ValidateInputAndSetChanged and the picker write.
					if (gridAdvanced.GetValueAsBoolean(DataTable.Advanced.Columns.Change, i))
					{
						var name = gridAdvanced.GetValueAsString(DataTable.Advanced.Columns.Property, i);
						var value = gridAdvanced.GetValueAsString(DataTable.Advanced.Columns.Value, i);
						// The property name has no "set_" prefix and the value is the text as
						// entered. Turning it into the setter's parameter type is left to the code
						// that uses these settings.
						listAdvancedProperties.Add(new AdvancedProperty(name, value));
					}
				}
				var settingsAdvanced = new SettingsAdvanced(listAdvancedProperties);

				// Execute
				var settings = new ItemManagerSettings(settingsHeader,
				                                       settingsGeneral,
				                                       settingsPurchase,
				                                       settingsSales,
				                                       settingsInventory,
				                                       settingsPlanning,
				                                       settingsProperties,
				                                       settingsIntrastat,
				                                       settingsUdf,
				                                       settingsAdvanced,
				                                       useTransactions);
				// The try block covers only creating and starting the thread; the update itself
				// reports its own errors.
				try
				{
					// The worker captures the form, the item list and the finished settings, so
					// the thread never reads the form's data sources.
					var workerClass = new WorkerClass(eventForm, selectedItems, settings);
					// ExecuteUpdate runs on a new thread, so this event handler returns without
					// waiting.
					var thread = new Thread(workerClass.ExecuteUpdate);
					// Once started, the worker disables the action buttons until it finishes.
					thread.Start();
				}
				catch (Exception ex)
				{
					// Shown only when the thread could not be created or started.
					Notification.MessageBox("Unexpected error: " + ex);
				}
			}
		}

		/// <summary>
		/// Get the distinct codes of all items marked as included in the result grid
		/// </summary>
		/// <param name="eventForm">the form</param>
		/// <returns>the selected item codes</returns>
		private static List<string> GetSelectedItems(B1Form eventForm)
		{
			var selectedItems = new List<string>();
			var result = eventForm.DataTables[DataTable.Result.Uid];
			for (int i = 0; i < result.Rows.Count; i++)
			{
				// FindItems selects 'Y' for every row, so all found items start out marked and the
				// user unticks the ones to skip.
				if (result.GetValueAsString(DataTable.Result.Columns.Include, i) == "Y")
				{
					var code = result.GetValueAsString(DataTable.Result.Columns.Code, i);
					// Repeated codes are skipped, so the rows A, B, A give [A, B]. Contains is a
					// linear search, which is enough for the grid sizes shown to a user.
					if (!selectedItems.Contains(code))
					{
						selectedItems.Add(code);
					}
				}
			}
			// The list keeps the order of the result table rows.
			return selectedItems;
		}

		/// <summary>
		/// Opens this form from the menu whose UID equals the form type. Menu events come before
		/// and after the action; only the before pass is used, so one click opens one form.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			// The base menu handling runs for every menu event, before the UID check.
			base.EventMenu(pVal, eventForm);
			// The menu UID is compared with FormType, so the menu entry and the form share one
			// identifier.
			var menuUid = pVal.MenuUID;
			// Other menus and the after-action pass are left to the base handler.
			if (menuUid == FormType && pVal.BeforeAction)
			{
				// OpenForm designs or loads the form and fills all its combos and grids.
				OpenForm();
			}
		}

		/// <summary>
		/// Carries the form, the selected item codes and the settings from the UI thread to a
		/// background thread. Its two public methods have the same shape: disable the form's
		/// buttons, run the controller call, show its result in UpdateResultForm, clear the status
		/// bar, report any exception, and turn the buttons back on if the form is still open.
		/// </summary>
		private class WorkerClass
		{
			/// <summary>
			/// The form is kept so its buttons can be enabled and disabled and so its UniqueID can
			/// be checked at the end.
			/// </summary>
			private readonly B1Form _eventForm;
			/// <summary>
			/// These are item codes taken from the result grid at the moment the action started.
			/// </summary>
			private readonly List<string> _selectedItems;
			/// <summary>
			/// For deletions only UseTransActions is set; every other section is null.
			/// </summary>
			private readonly ItemManagerSettings _settings;

			/// <summary>
			/// The three arguments are stored as they are; nothing is read from the form at this
			/// point.
			/// </summary>
			public WorkerClass(B1Form eventForm, List<string> selectedItems, ItemManagerSettings settings)
			{
				_eventForm = eventForm;
				_selectedItems = selectedItems;
				_settings = settings;
			}

			/// <summary>
			/// Runs the update described by the settings for all selected items. It is the thread
			/// start routine used by Execute.
			/// </summary>
			public void ExecuteUpdate()
			{
				try
				{
					// Disabling the buttons first stops the user from starting a second run or
					// changing the search while this one is working.
					EnableDisableItems(false);
					// The controller's result is handed straight to UpdateResultForm together with
					// the same "4" code used for conditions.
					UpdateResultForm.OpenForm(ItemManagerController.Execute(_selectedItems, _settings), "4");
					// Clears whatever the controller left in the status bar once the result form
					// is open.
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					// Any failure, in the controller or in opening the result form, ends up here
					// instead of escaping the thread.
					Addon.ShowError(ex);
				}
				finally
				{
					// The user may close the form while the thread runs, so its buttons are
					// touched only if it is still open.
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						// Re-enabling happens on success and on failure alike.
						EnableDisableItems(true);
					}
				}
			}

			/// <summary>
			/// Deletes the selected items; only the transaction flag is taken from the settings. It
			/// is the thread start routine used by DeleteSelectedItems.
			/// </summary>
			public void ExecuteDelete()
			{
				try
				{
					// The same buttons are disabled as for an update.
					EnableDisableItems(false);
					// The controller's deletion result is shown in UpdateResultForm with the same
					// "4" code.
					UpdateResultForm.OpenForm(ItemManagerController.DeleteSelectedItems(_selectedItems, _settings.UseTransActions), "4");
					// The status bar is cleared after the result form opens.
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					// Errors are reported on this thread the same way as in ExecuteUpdate.
					Addon.ShowError(ex);
				}
				finally
				{
					// The form is checked again before touching its items, because it may have
					// been closed meanwhile.
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						// The buttons come back only for a form that is still open.
						EnableDisableItems(true);
					}
				}
			}

			/// <summary>
			/// Turns on or off every control that could start another action or change the
			/// transaction choice while a worker runs. The change checkboxes and value fields are
			/// not included, so they stay editable.
			/// </summary>
			private void EnableDisableItems(bool enabled)
			{
				// Execute would start another update thread.
				_eventForm.Buttons[Button.Execute].Enabled = enabled;
				_eventForm.Buttons[Button.DeleteCondition].Enabled = enabled;
				_eventForm.Buttons[Button.DeleteSelectedItems].Enabled = enabled;
				_eventForm.Buttons[Button.Find].Enabled = enabled;
				_eventForm.Buttons[Button.SaveCondition].Enabled = enabled;
				_eventForm.Buttons[Button.ResetAllSettings].Enabled = enabled;
				_eventForm.Buttons[Button.IgnoreToAllProperties].Enabled = enabled;
				_eventForm.Buttons[Button.NoToAllProperties].Enabled = enabled;
				_eventForm.Buttons[Button.YesToAllProperties].Enabled = enabled;
				// The transaction checkbox is locked as well, even though its value has already
				// been copied into the settings.
				_eventForm.CheckBoxes[Checkbox.UseTransactions].Enabled = enabled;
				// Item "2" is the same UID the use-transactions checkbox is placed next to in
				// DesignForm.
				_eventForm.Buttons["2"].Enabled = enabled;
			}
		}

		/// <summary>
		/// Item UIDs of the buttons. Each must match the UID the item got in DesignForm and kept in
		/// the saved XML, since the event handlers and WorkerClass find items only by these
		/// strings.
		/// </summary>
		private struct Button
		{
			public const string SaveCondition = "BOY_3";
			public const string DeleteCondition = "BOY_4";
			public const string Find = "BOY_5";
			public const string Execute = "BOY_14";
			public const string YesToAllProperties = "BOY_126";
			public const string NoToAllProperties = "BOY_127";
			public const string IgnoreToAllProperties = "BOY_129";
			public const string DeleteSelectedItems = "BOY_130";
			public const string ResetAllSettings = "BOY_152";
		}

		/// <summary>
		/// Item UIDs of the checkboxes. Each "Change" box is paired with the value field it
		/// unlocks, and Execute reads the box's data source, not the checkbox itself.
		/// </summary>
		private struct Checkbox
		{
			public const string UseTransactions = "BOY_15";

			public const string OptionPreferredVendorChange = "BOY_81";
			public const string OptionPurchaseUoMChange = "BOY_82";
			public const string OptionSalesUoMChange = "BOY_83";
			public const string OptionPurchasePackagingUoMChange = "BOY_84";
			public const string OptionSalesPackagingUoMChange = "BOY_85";
			public const string OptionInventoryUoMChange = "BOY_86";
			public const string OptionRequiredChange = "BOY_87";
			public const string OptionMinimumChange = "BOY_88";
			public const string OptionMaximumChange = "BOY_89";
			public const string OptionDefaultWhChange = "BOY_90";
			public const string OptionOrdreMultipleChange = "BOY_91";
			public const string OptionMinimumOrderQtyChange = "BOY_92";
			public const string OptionLeadTimeChange = "BOY_93";

			public const string OptionPurchaseFactor1Change = "BOY_CK1";
			public const string OptionPurchaseFactor2Change = "BOY_CK2";
			public const string OptionPurchaseFactor3Change = "BOY_CK3";
			public const string OptionPurchaseFactor4Change = "BOY_CK4";
			public const string OptionSalesFactor1Change = "BOY_CK5";
			public const string OptionSalesFactor2Change = "BOY_CK6";
			public const string OptionSalesFactor3Change = "BOY_CK7";
			public const string OptionSalesFactor4Change = "BOY_CK8";

			public const string FactorChange = "BOY_CK9";
		}

		/// <summary>
		/// Item UIDs of the combo boxes. Integer combos use -999 and string combos use "X" as their
		/// "do not change" value.
		/// </summary>
		private struct Combobox
		{
			public const string SavedCondition = "BOY_8";

			public const string OptionInventoryItem = "BOY_63";
			public const string OptionSalesItem = "BOY_64";
			public const string OptionPurchaseItem = "BOY_65";
			public const string OptionFixedAssetItem = "BOY_66";
			public const string OptionItemType = "BOY_67";
			public const string OptionItemGroup = "BOY_68";

			public const string OptionManufacturer = "BOY_69";
			public const string OptionShippingType = "BOY_70";
			public const string OptionPhantomItem = "BOY_71";
			public const string OptionIssueMethod = "BOY_72";

			public const string OptionCustomsGroup = "BOY_73";
			public const string OptionTaxGroupPurchase = "BOY_74";
			public const string OptionTaxGroupSales = "BOY_75";

			public const string OptionSetGlAccountBy = "BOY_76";
			public const string OptionValuationMethod = "BOY_77";
			public const string OptionPlanningMethod = "BOY_78";
			public const string OptionProcurementMethod = "BOY_79";
			public const string OptionOrderInterval = "BOY_80";
			public const string OptionManageByWh = "BOY_150";

			public const string OptionActiveInactive = "BOY_154";

			public const string CommodityCode = "BOY_CB1";
			public const string SupplementaryUnit = "BOY_CB2";
			public const string DestinationRegionCountryForImport = "BOY_CB3";
			public const string DestinationRegionStateForImport = "BOY_CB4";
			public const string NatureOfTransactionsImport = "BOY_CB5";
			public const string StatisticalProcedureImport = "BOY_CB6";
			public const string RegionCountryOfExport = "BOY_CB7";
			public const string RegionStateOfExport = "BOY_CB8";
			public const string NatureOfTransactionsExport = "BOY_CB9";
			public const string StatisticalProcedureExport = "BOY_CB10";
			public const string CountryOfOrigin = "BOY_CB11";
			public const string IntrastatRelevant = "BOY_CB12";
			public const string UseWeightInCalculation = "BOY_CB13";
		}

		/// <summary>
		/// UIDs of the form's four data tables and their columns. FindItems also uses the Result
		/// column UIDs as SQL column aliases, so the query's columns match the grid's columns.
		/// </summary>
		private struct DataTable
		{
			/// <summary>
			/// The Advanced table has one row per settable IItems property. ValidValuesString stays
			/// hidden, but ChooseValue and ValidateInputAndSetChanged read it.
			/// </summary>
			public struct Advanced
			{
				public const string Uid = "BOY_DT1";
				public struct Columns
				{
					public const string Change = "BOY_DT1A";
					public const string Property = "BOY_DT1B";
					public const string Value = "BOY_DT1C";
					public const string ValidValuesString = "BOY_DT1D";
					public const string Description = "BOY_DT1E";
				}
			}
			/// <summary>
			/// The Properties table holds the hidden property number, a read-only name and a combo
			/// value of -999, tYES or tNO.
			/// </summary>
			public struct Properties
			{
				public const string Uid = "BOY_124";
				public struct Columns
				{
					public const string PropertyName = "BOY_124A";
					public const string Property = "BOY_124B";
					public const string Value = "BOY_124C";
				}
			}
			/// <summary>
			/// The Result table holds the include mark ("Y"/"N"), item code and item name found by
			/// FindItems.
			/// </summary>
			public struct Result
			{
				public const string Uid = "BOY_10";
				public struct Columns
				{
					public const string Include = "BOY_10E";
					public const string Code = "BOY_10A";
					public const string Name = "BOY_10B";
				}
			}
			/// <summary>
			/// The UDF table holds the alias, description, change flag and value, plus hidden
			/// metadata that Execute passes on to UdfHelper.Udf.
			/// </summary>
			public struct Udf
			{
				public const string Uid = "BOY_125";
				public struct Columns
				{
					public const string Table = "BOY_125A";
					public const string UdfId = "BOY_125B";
					public const string UdfDescription = "BOY_125C";
					public const string UdfAlias = "BOY_125D";
					public const string UdfType = "BOY_125E";
					public const string UdfEditType = "BOY_125F";
					public const string UdfSizeId = "BOY_125G";
					public const string UdfLinkedTable = "BOY_125H";
					public const string Value = "BOY_125I";
					public const string UdfChange = "BOY_125J";
				}
			}
		}
		/// <summary>
		/// Item UIDs of the edit texts. ResetAllSettings resets the option fields through these
		/// UIDs.
		/// </summary>
		private struct Edittext
		{
			public const string ConditionSql = "BOY_6";
			public const string ConditionName = "BOY_7";

			public const string OptionPreferredVendor = "BOY_50";
			public const string OptionPurchaseUoM = "BOY_51";
			public const string OptionSalesUoM = "BOY_52";
			public const string OptionPurchasePackagingUoM = "BOY_53";
			public const string OptionSalesPackagingUoM = "BOY_54";
			public const string OptionInventoryUoM = "BOY_55";
			public const string OptionRequired = "BOY_56";
			public const string OptionMinimum = "BOY_57";
			public const string OptionMaximum = "BOY_58";
			public const string OptionDefaultWh = "BOY_59";
			public const string OptionOrdreMultiple = "BOY_60";
			public const string OptionMinimumOrderQty = "BOY_61";
			public const string OptionLeadTime = "BOY_62";

			public const string OptionPurchaseFactor1 = "BOY_E1";
			public const string OptionPurchaseFactor2 = "BOY_E2";
			public const string OptionPurchaseFactor3 = "BOY_E3";
			public const string OptionPurchaseFactor4 = "BOY_E4";
			public const string OptionSalesFactor1 = "BOY_E5";
			public const string OptionSalesFactor2 = "BOY_E6";
			public const string OptionSalesFactor3 = "BOY_E7";
			public const string OptionSalesFactor4 = "BOY_E8";

			public const string FactorOfSupplementaryUnit = "BOY_E9";
		}

		/// <summary>
		/// The folder prefix. Folder UIDs are this prefix, "_" and a pane level, for example the
		/// Header folder is "BOY_18_1".
		/// </summary>
		private struct Folder
		{
			public const string Prefix = "BOY_18";
		}

		/// <summary>
		/// Item UIDs of the four grids. Grid.Result and Grid.Advanced are also checked against
		/// event UIDs in EventItem.
		/// </summary>
		private struct Grid
		{
			public const string Result = "BOY_9";
			public const string Properties = "BOY_122";
			public const string Udf = "BOY_123";
			public const string Advanced = "BOY_G1";
		}

		/// <summary>
		/// Pane levels. AddToPane puts items on these panes, and each number is also the suffix of
		/// its folder UID.
		/// </summary>
		private struct Panelevel
		{
			public const int Header = 1;
			public const int General = 2;
			public const int Purchase = 3;
			public const int Sales = 4;
			public const int Inventory = 5;
			public const int Planning = 6;
			public const int Properties = 7;
			public const int Udf = 8;
			public const int Special = 9;
			public const int Advanced = 10;
			public const int Intrastat = 11;
		}

		/// <summary>
		/// Item UIDs of the two frames drawn around the Intrastat import and export groups.
		/// </summary>
		private struct Rectangle
		{
			public const string IntrastatImport = "BOY_R1";
			public const string IntrastatExport = "BOY_R2";
		}

		/// <summary>
		/// Item UIDs of the labels. Only Status is changed after design: FindItems writes the
		/// result count into it.
		/// </summary>
		private struct StaticText
		{
			public const string SavedConditions = "BOY_1";
			public const string ConditionsSql = "BOY_2";
			public const string Status = "BOY_17";

			public const string OptionInventoryItem = "BOY_19";
			public const string OptionSalesItem = "BOY_20";
			public const string OptionPurchaseItem = "BOY_21";
			public const string OptionFixedAssetItem = "BOY_22";
			public const string OptionItemType = "BOY_23";
			public const string OptionItemGroup = "BOY_24";

			public const string OptionManufacturer = "BOY_25";
			public const string OptionShippingType = "BOY_26";
			public const string OptionPhantomItem = "BOY_27";
			public const string OptionIssueMethod = "BOY_28";

			public const string OptionCustomsGroup = "BOY_29";
			public const string OptionTaxGroupPurchase = "BOY_30";
			public const string OptionTaxGroupSales = "BOY_31";
			public const string OptionPreferredVendor = "BOY_32";
			public const string OptionPurchaseUoM = "BOY_33";
			public const string OptionSalesUoM = "BOY_34";
			public const string OptionPurchasePackagingUoM = "BOY_35";
			public const string OptionSalesPackagingUoM = "BOY_36";

			public const string OptionSetGlAccountBy = "BOY_37";
			public const string OptionValuationMethod = "BOY_38";
			public const string OptionPlanningMethod = "BOY_39";
			public const string OptionProcurementMethod = "BOY_40";
			public const string OptionOrderInterval = "BOY_41";
			public const string OptionInventoryUoM = "BOY_42";
			public const string OptionRequired = "BOY_43";
			public const string OptionMinimum = "BOY_44";
			public const string OptionMaximum = "BOY_45";
			public const string OptionDefaultWh = "BOY_46";
			public const string OptionOrdreMultiple = "BOY_47";
			public const string OptionMinimumOrderQty = "BOY_48";
			public const string OptionLeadTime = "BOY_49";
			public const string OptionManageByWh = "BOY_149";

			public const string OptionActiveInactive = "BOY_155";

			public const string OptionPurchaseFactor1 = "BOY_S1";
			public const string OptionPurchaseFactor2 = "BOY_S2";
			public const string OptionPurchaseFactor3 = "BOY_S3";
			public const string OptionPurchaseFactor4 = "BOY_S4";
			public const string OptionSalesFactor1 = "BOY_S5";
			public const string OptionSalesFactor2 = "BOY_S6";
			public const string OptionSalesFactor3 = "BOY_S7";
			public const string OptionSalesFactor4 = "BOY_S8";

			public const string TipAdvancedUseProperty = "BOY_S9";
			public const string TipAdvancedUseSql = "BOY_S10";

			public const string TipUdfUseProperty = "BOY_S11";
			public const string TipUdfUseSql = "BOY_S12";

			public const string CommodityCode = "BOY_S13";
			public const string SupplementaryUnit = "BOY_S14";
			public const string Factor = "BOY_S15";
			public const string Import = "BOY_S16";
			public const string DestinationRegionForImport = "BOY_S17";
			public const string NatureOfTransactionsImport = "BOY_S18";
			public const string StatisticalProcedureImport = "BOY_S19";
			public const string Export = "BOY_S20";
			public const string RegionOfOriginForExport = "BOY_S21";
			public const string NatureOfTransactionsExport = "BOY_S22";
			public const string StatisticalProcedureExport = "BOY_S23";
			public const string CountryOfOrigin = "BOY_S24";
			public const string IntrastatRelevant = "BOY_S25";
			public const string UseWeightInCalculation = "BOY_S26";
		}

		/// <summary>
		/// UIDs of the user data sources that hold every user choice. Execute, ResetAllSettings and
		/// the Intrastat rule in EventItem read and write these, never the controls' own text.
		/// </summary>
		private struct Userdatasource
		{
			public const string SavedCondition = "BOY_11";
			public const string ConditionSql = "BOY_12";
			public const string ConditionName = "BOY_13";
			public const string UseTransactions = "BOY_16";

			public const string OptionInventoryItem = "BOY_94";
			public const string OptionSalesItem = "BOY_95";
			public const string OptionPurchaseItem = "BOY_96";
			public const string OptionFixedAssetItem = "BOY_97";
			public const string OptionItemType = "BOY_98";
			public const string OptionItemGroup = "BOY_99";

			public const string OptionManufacturer = "BOY_100";
			public const string OptionShippingType = "BOY_101";
			public const string OptionPhantomItem = "BOY_102";
			public const string OptionIssueMethod = "BOY_103";

			public const string OptionCustomsGroup = "BOY_104";
			public const string OptionTaxGroupPurchase = "BOY_105";
			public const string OptionTaxGroupSales = "BOY_106";
			public const string OptionPreferredVendor = "BOY_107";
			public const string OptionPurchaseUoM = "BOY_108";
			public const string OptionSalesUoM = "BOY_109";
			public const string OptionPurchasePackagingUoM = "BOY_110";
			public const string OptionSalesPackagingUoM = "BOY_111";
			public const string OptionPreferredVendorChange = "BOY_112";
			public const string OptionPurchaseUoMChange = "BOY_113";
			public const string OptionSalesUoMChange = "BOY_114";
			public const string OptionPurchasePackagingUoMChange = "BOY_115";
			public const string OptionSalesPackagingUoMChange = "BOY_116";

			public const string OptionSetGlAccountBy = "BOY_117";
			public const string OptionValuationMethod = "BOY_118";
			public const string OptionManageByWh = "BOY_151";
			public const string OptionPlanningMethod = "BOY_119";
			public const string OptionProcurementMethod = "BOY_131";
			public const string OptionOrderInterval = "BOY_132";
			public const string OptionInventoryUoM = "BOY_133";
			public const string OptionRequired = "BOY_134";
			public const string OptionMinimum = "BOY_135";
			public const string OptionMaximum = "BOY_136";
			public const string OptionDefaultWh = "BOY_137";
			public const string OptionOrderMultiple = "BOY_138";
			public const string OptionMinimumOrderQty = "BOY_139";
			public const string OptionLeadTime = "BOY_140";
			public const string OptionInventoryUoMChange = "BOY_141";
			public const string OptionRequiredChange = "BOY_142";
			public const string OptionMinimumChange = "BOY_143";
			public const string OptionMaximumChange = "BOY_144";
			public const string OptionDefaultWhChange = "BOY_145";
			public const string OptionOrderMultipleChange = "BOY_146";
			public const string OptionMinimumOrderQtyChange = "BOY_147";
			public const string OptionLeadTimeChange = "BOY_148";

			public const string OptionActiveInactive = "BOY_153";

			public const string OptionPurchaseFactor1 = "BOY_U1";
			public const string OptionPurchaseFactor2 = "BOY_U2";
			public const string OptionPurchaseFactor3 = "BOY_U3";
			public const string OptionPurchaseFactor4 = "BOY_U4";
			public const string OptionSalesFactor1 = "BOY_U9";
			public const string OptionSalesFactor2 = "BOY_U10";
			public const string OptionSalesFactor3 = "BOY_U11";
			public const string OptionSalesFactor4 = "BOY_U12";

			public const string OptionPurchaseFactor1Change = "BOY_U5";
			public const string OptionPurchaseFactor2Change = "BOY_U6";
			public const string OptionPurchaseFactor3Change = "BOY_U7";
			public const string OptionPurchaseFactor4Change = "BOY_U8";
			public const string OptionSalesFactor1Change = "BOY_U13";
			public const string OptionSalesFactor2Change = "BOY_U14";
			public const string OptionSalesFactor3Change = "BOY_U15";
			public const string OptionSalesFactor4Change = "BOY_U16";

			public const string CommodityCode = "BOY_U17";
			public const string SupplementaryUnit = "BOY_U18";
			public const string FactorOfSupplementaryUnit = "BOY_U19";
			public const string FactorChange = "BOY_U20";
			public const string DestinationRegionCountryForImport = "BOY_U21";
			public const string DestinationRegionStateForImport = "BOY_U22";
			public const string NatureOfTransactionsImport = "BOY_U23";
			public const string StatisticalProcedureImport = "BOY_U24";
			public const string RegionCountryOfExport = "BOY_U25";
			public const string RegionStateOfExport = "BOY_U26";
			public const string NatureOfTransactionsExport = "BOY_U27";
			public const string StatisticalProcedureExport = "BOY_U28";
			public const string CountryOfOrigin = "BOY_U29";
			public const string UseWeightInCalculation = "BOY_U30";
			public const string IntrastatRelevant = "BOY_U31";
		}

		/// <summary>
		/// Design the form from ui xml if available otherwise programatically design it
		/// </summary>
		/// <returns>the final form</returns>
		private static B1Form DesignForm()
		{
			// Try to load the form
			var eventForm = B1Form.GetFromXml(FormType);
			// Define if the form is not defined in the ui xml
			if (eventForm == null)
			{
				// Initialize a new instance of B1Form containing the most used form settings
				eventForm = new B1Form(Translation.ItemMasterDataManager,
									   FormType,
									   BoFormBorderStyle.fbs_Floating,
									   1052,
									   540,
									   false);
				// Add your other items here, maybe the most convinient is using the list below, much easyer to add/remove items
				// All valid B1 items are at your disposal.

				eventForm.UserDatasources.Add(Userdatasource.ConditionName, BoDataType.dt_SHORT_TEXT, 50);
				// The SQL condition is long text with no length limit, so longer conditions fit.
				// The name and saved id are limited to 50 characters.
				eventForm.UserDatasources.Add(Userdatasource.ConditionSql, BoDataType.dt_LONG_TEXT);
				// Holds the id of the picked saved condition, which is the value
				// AddOrUpdateCondition and DeleteCondition send to the controller.
				eventForm.UserDatasources.Add(Userdatasource.SavedCondition, BoDataType.dt_SHORT_TEXT, 50);
				// One character holding "Y" or "N" from its checkbox. Execute and
				// DeleteSelectedItems compare it with "Y".
				eventForm.UserDatasources.Add(Userdatasource.UseTransactions, BoDataType.dt_SHORT_TEXT, 1);

				// Option combos use integer sources so they can hold -999 as well as enum and
				// lookup codes.
				eventForm.UserDatasources.Add(Userdatasource.OptionInventoryItem, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesItem, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseItem, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionFixedAssetItem, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionItemType, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionItemGroup, BoDataType.dt_LONG_NUMBER, 11);

				eventForm.UserDatasources.Add(Userdatasource.OptionManufacturer, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionShippingType, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionPhantomItem, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionIssueMethod, BoDataType.dt_LONG_NUMBER, 11);

				eventForm.UserDatasources.Add(Userdatasource.OptionCustomsGroup, BoDataType.dt_LONG_NUMBER, 11);
				// Tax groups are short strings, so their combos are string combos whose neutral
				// value is "X".
				eventForm.UserDatasources.Add(Userdatasource.OptionTaxGroupPurchase, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.OptionTaxGroupSales, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.OptionPreferredVendor, BoDataType.dt_SHORT_TEXT, 15);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseUoM, BoDataType.dt_SHORT_TEXT, 20);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesUoM, BoDataType.dt_SHORT_TEXT, 20);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchasePackagingUoM, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesPackagingUoM, BoDataType.dt_SHORT_TEXT, 8);
				// These one-character sources back the change checkboxes; Execute compares them
				// with "Y".
				eventForm.UserDatasources.Add(Userdatasource.OptionPreferredVendorChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseUoMChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesUoMChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchasePackagingUoMChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesPackagingUoMChange, BoDataType.dt_SHORT_TEXT, 1);

				eventForm.UserDatasources.Add(Userdatasource.OptionSetGlAccountBy, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionValuationMethod, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionManageByWh, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionPlanningMethod, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionProcurementMethod, BoDataType.dt_LONG_NUMBER, 11);
				// The order interval is a string source, which is why ResetAllSettings sets it to
				// "X" and not -999.
				eventForm.UserDatasources.Add(Userdatasource.OptionOrderInterval, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.OptionInventoryUoM, BoDataType.dt_SHORT_TEXT, 20);
				// Quantities are dt_QUANTITY sources, read back with ValueAsDouble in Execute.
				eventForm.UserDatasources.Add(Userdatasource.OptionRequired, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionMinimum, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionMaximum, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionDefaultWh, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.OptionOrderMultiple, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionMinimumOrderQty, BoDataType.dt_QUANTITY);
				// Lead time is an integer with its own change flag two sources below.
				eventForm.UserDatasources.Add(Userdatasource.OptionLeadTime, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.OptionInventoryUoMChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionRequiredChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionMinimumChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionMaximumChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionDefaultWhChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionOrderMultipleChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionMinimumOrderQtyChange, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionLeadTimeChange, BoDataType.dt_SHORT_TEXT, 1);

				// Active/inactive is an integer source so it can hold -999 besides the two enum
				// codes.
				eventForm.UserDatasources.Add(Userdatasource.OptionActiveInactive, BoDataType.dt_LONG_NUMBER, 11);

				// Factors are dt_QUANTITY as well. Their edit boxes hide zeros, and
				// ResetAllSettings sets them to 0.
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor1, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor2, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor3, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor4, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor1, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor2, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor3, BoDataType.dt_QUANTITY);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor4, BoDataType.dt_QUANTITY);

				// Factor change flags are read with ValueAsBoolean in Execute.
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor1Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor2Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor3Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionPurchaseFactor4Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor1Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor2Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor3Change, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(Userdatasource.OptionSalesFactor4Change, BoDataType.dt_SHORT_TEXT, 1);

				eventForm.UserDatasources.Add(Userdatasource.CommodityCode, BoDataType.dt_SHORT_TEXT, 50);
				eventForm.UserDatasources.Add(Userdatasource.SupplementaryUnit, BoDataType.dt_SHORT_TEXT, 11);
				// The supplementary-unit factor uses dt_RATE, unlike the purchase and sales
				// factors.
				eventForm.UserDatasources.Add(Userdatasource.FactorOfSupplementaryUnit, BoDataType.dt_RATE);
				eventForm.UserDatasources.Add(Userdatasource.FactorChange, BoDataType.dt_SHORT_TEXT, 1);
				// Country codes for import and export are short strings bound to the narrow
				// code-only combos.
				eventForm.UserDatasources.Add(Userdatasource.DestinationRegionCountryForImport, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.DestinationRegionStateForImport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.NatureOfTransactionsImport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.StatisticalProcedureImport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.RegionCountryOfExport, BoDataType.dt_SHORT_TEXT, 8);
				eventForm.UserDatasources.Add(Userdatasource.RegionStateOfExport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.NatureOfTransactionsExport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.StatisticalProcedureExport, BoDataType.dt_LONG_NUMBER, 11);
				eventForm.UserDatasources.Add(Userdatasource.CountryOfOrigin, BoDataType.dt_SHORT_TEXT, 8);
				// These two Intrastat sources are integers with no explicit length; both start on
				// -999 through PopulateComboBoxSpecialIgnoreYesNo.
				eventForm.UserDatasources.Add(Userdatasource.UseWeightInCalculation, BoDataType.dt_LONG_NUMBER);
				eventForm.UserDatasources.Add(Userdatasource.IntrastatRelevant, BoDataType.dt_LONG_NUMBER);

				// These labels sit above the panes and are shared by all folders.
				var lblConditionSql = eventForm.StaticTexts.Add(StaticText.ConditionsSql, LRF.Translation.ConditionSql);
				var lblSavedConditions = eventForm.StaticTexts.Add(StaticText.SavedConditions, LRF.Translation.SavedConditions);
				// The status label starts as the translated result text with 0 and is rewritten by
				// FindItems after each search.
				var lblStatus = eventForm.StaticTexts.Add(StaticText.Status, string.Format(LRF.Translation.XResults, 0), 350);

				// Header pane labels. Labels for combos are 200 wide, while labels followed by a
				// change checkbox use 179.
				var lblGeneralInventoryItem = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionInventoryItem, LRF.Translation.InventoryItem, 200);
				var lblGeneralSalesItem = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionSalesItem, LRF.Translation.SalesItem, 200);
				var lblGeneralPurchaseItem = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionPurchaseItem, LRF.Translation.PurchaseItem, 200);
				var lblGeneralFixedAssetItem = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionFixedAssetItem, LRF.Translation.FixedAssetItem, 200);
				var lblGeneralItemType = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionItemType, LRF.Translation.ItemType, 200);
				var lblGeneralItemGroup = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.OptionItemGroup, SboTranslation.ItemGroup, 200);

				// Labels for the General pane; the active/inactive option belongs to it.
				var lblGeneralManufacturer = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionManufacturer, LRF.Translation.Manufacturer, 200);
				var lblGeneralShippingType = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionShippingType, SboTranslation.ShippingType, 200);
				var lblGeneralPhantomItem = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionPhantomItem, LRF.Translation.PhantomItem, 200);
				var lblGeneralIssueMethod = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionIssueMethod, LRF.Translation.IssueMethod, 200);
				var lblGeneralActiveInactive = eventForm.StaticTexts.AddToPane(Panelevel.General, StaticText.OptionActiveInactive, LRF.Translation.ActiveInactive, 200);

				// Purchase
				var lblPurchaseCustomsGroup = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionCustomsGroup, LRF.Translation.CustomsGroup, 200);
				var lblPurchaseTaxGroup = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionTaxGroupPurchase, LRF.Translation.TaxGroup, 200);
				var lblPurchasePreferredVendor = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPreferredVendor, LRF.Translation.PreferredVendor, 179);
				var lblPurchaseUOM = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseUoM, LRF.Translation.UoM, 179);
				var lblPurchasePackagingUOM = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchasePackagingUoM, LRF.Translation.PackagingUoM, 179);
				var lblPurchasePurchaseFactor1 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor1, LRF.Translation.Factor1, 179);
				var lblPurchasePurchaseFactor2 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor2, LRF.Translation.Factor2, 179);
				var lblPurchasePurchaseFactor3 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor3, LRF.Translation.Factor3, 179);
				var lblPurchasePurchaseFactor4 = eventForm.StaticTexts.AddToPane(Panelevel.Purchase, StaticText.OptionPurchaseFactor4, LRF.Translation.Factor4, 179);

				// Sales
				var lblSalesTaxGroup = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionTaxGroupSales, LRF.Translation.TaxGroup, 200);
				var lblSalesUOM = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesUoM, LRF.Translation.UoM, 179);
				var lblSalesPackagingUOM = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesPackagingUoM, LRF.Translation.PackagingUoM, 179);
				var lblSalesSalesFactor1 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor1, LRF.Translation.Factor1, 179);
				var lblSalesSalesFactor2 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor2, LRF.Translation.Factor2, 179);
				var lblSalesSalesFactor3 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor3, LRF.Translation.Factor3, 179);
				var lblSalesSalesFactor4 = eventForm.StaticTexts.AddToPane(Panelevel.Sales, StaticText.OptionSalesFactor4, LRF.Translation.Factor4, 179);

				// Inventory
				var lblInventorySetGlAccountBy = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionSetGlAccountBy, LRF.Translation.SetGlAccountBy, 200);
				var lblInventoryValuationMethod = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionValuationMethod, LRF.Translation.ValuationMethod, 200);
				var lblInventoryManageByWh = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionManageByWh, LRF.Translation.ManageByWh, 200);
				var lblInventoryInventoryUoM = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionInventoryUoM, LRF.Translation.UoM, 179);
				var lblInventoryRequired = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionRequired, LRF.Translation.Required, 179);
				var lblInventoryMinimum = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionMinimum, LRF.Translation.Minimum, 179);
				var lblInventoryMaximum = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionMaximum, LRF.Translation.Maximum, 179);
				var lblInventoryDefaultWh = eventForm.StaticTexts.AddToPane(Panelevel.Inventory, StaticText.OptionDefaultWh, LRF.Translation.DefaultWh, 179);

				// Planning
				var lblPlanningPlanningMethod = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionPlanningMethod, LRF.Translation.PlanningMethod, 200);
				var lblPlanningProcurementMethod = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionProcurementMethod, LRF.Translation.ProcurementMethod, 200);
				var lblPlanningOrderInterval = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionOrderInterval, LRF.Translation.OrderInterval, 200);
				var lblPlanningOrdreMultiple = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionOrdreMultiple, LRF.Translation.OrdreMultiple, 179);
				var lblPlanningMinimumOrderQty = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionMinimumOrderQty, LRF.Translation.MinimumOrderQty, 179);
				var lblPlanningLeadTime = eventForm.StaticTexts.AddToPane(Panelevel.Planning, StaticText.OptionLeadTime, LRF.Translation.LeadTime, 179);

				// Intrastat
				var lblIntrastatCommodityCode = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.CommodityCode, LRF.Translation.CommodityCode, 200);
				var lblIntrastatSupplementaryUnit = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.SupplementaryUnit, LRF.Translation.SupplementaryUnit, 200);
				var lblIntrastatFactorOfSupplementaryUnit = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.Factor, LRF.Translation.FactorOfSupplementaryUnit, 179);
				var lblImport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.Import, LRF.Translation.Import, 200);
				var lblIntrastatDestinationRegionImport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.DestinationRegionForImport, LRF.Translation.DestinationRegionForImport, 200);
				var lblIntrastatNatureOfTransactionImport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.NatureOfTransactionsImport, LRF.Translation.NatureOfTransactions, 200);
				var lblIntrastatProcedureImport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.StatisticalProcedureImport, LRF.Translation.StatisticalProcedure, 200);
				var lblExport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.Export, LRF.Translation.Export, 200);
				var lblIntrastatDestinationRegionExport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.RegionOfOriginForExport, LRF.Translation.RegionOfOriginForExport, 200);
				var lblIntrastatNatureOfTransactionExport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.NatureOfTransactionsExport, LRF.Translation.NatureOfTransactions, 200);
				var lblIntrastatProcedureExport = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.StatisticalProcedureExport, LRF.Translation.StatisticalProcedure, 200);
				var lblIntrastatCountryOfOrigin = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.CountryOfOrigin, LRF.Translation.CountryOfOrigin, 200);
				var lblIntrastatRelevant = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.IntrastatRelevant, LRF.Translation.IntrastatRelevant, 200);
				var lblIntrastatUseWeightInCalculation = eventForm.StaticTexts.AddToPane(Panelevel.Intrastat, StaticText.UseWeightInCalculation, LRF.Translation.UseWeightInCalculation, 200);

				// Advanced
				var lblAdvancedtipTip1 = eventForm.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseProperty, LRF.Translation.TipUseProperty, 525);
				lblAdvancedtipTip1.ForeColorEx = System.Drawing.Color.Maroon;
				var lblAdvancedtipTip2 = eventForm.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseSql, LRF.Translation.TipUseSql, 525);
				lblAdvancedtipTip2.ForeColorEx = System.Drawing.Color.Maroon;

				// Udf
				var lblUdfTip1 = eventForm.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseProperty, LRF.Translation.TipUseProperty, 525);
				lblUdfTip1.ForeColorEx = System.Drawing.Color.Maroon;
				var lblUdfTip2 = eventForm.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseSql, LRF.Translation.TipUseSql, 525);
				lblUdfTip2.ForeColorEx = System.Drawing.Color.Maroon;

				// Saved condition combo bound to the saved-condition id source. Its valid values
				// are set in ClearAndFillSavedConditions.
				var cbxSavedConditions = eventForm.ComboBoxes.Add(Combobox.SavedCondition, true, Userdatasource.SavedCondition, 354);

				// The name box is 384 wide, and the save button is later placed to its right.
				var txtConditionName = eventForm.EditTexts.Add(Edittext.ConditionName, LRF.Translation.ConditionName, Userdatasource.ConditionName, 384);
				// The SQL box spans 753 so long conditions stay visible on one line.
				var txtConditionSql = eventForm.EditTexts.Add(Edittext.ConditionSql, LRF.Translation.ConditionSql, Userdatasource.ConditionSql, 753);

				// The caption says a failing item rolls the whole run back; the choice travels to
				// the controller through ItemManagerSettings.
				var chkUseTransactions = eventForm.CheckBoxes.Add(Checkbox.UseTransactions, LRF.Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasource.UseTransactions, 300);

				// HEADER
				var cbxGeneralInventoryItem = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionInventoryItem, true, Userdatasource.OptionInventoryItem, 250);
				var cbxGeneralSalesItem = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionSalesItem, true, Userdatasource.OptionSalesItem, 250);
				var cbxGeneralPurchaseItem = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionPurchaseItem, true, Userdatasource.OptionPurchaseItem, 250);
				var cbxGeneralFixedAssetItem = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionFixedAssetItem, true, Userdatasource.OptionFixedAssetItem, 250);
				var cbxGeneralItemType = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionItemType, true, Userdatasource.OptionItemType, 250);
				var cbxGeneralItemGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Header, Combobox.OptionItemGroup, true, Userdatasource.OptionItemGroup, 250);

				// GENERAL
				var cbxGeneralManufacturer = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionManufacturer, true, Userdatasource.OptionManufacturer, 250);
				var cbxGeneralShippingType = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionShippingType, true, Userdatasource.OptionShippingType, 250);
				var cbxGeneralPhantomItem = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionPhantomItem, true, Userdatasource.OptionPhantomItem, 250);
				var cbxGeneralIssueMethod = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionIssueMethod, true, Userdatasource.OptionIssueMethod, 250);
				var cbxGeneralActiveInactive = eventForm.ComboBoxes.AddToPane(Panelevel.General, Combobox.OptionActiveInactive, true, Userdatasource.OptionActiveInactive, 250);

				// PURCHASE
				var cbxPurchaseCustomsGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Purchase, Combobox.OptionCustomsGroup, true, Userdatasource.OptionCustomsGroup, 250);
				var cbxPurchaseTaxGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Purchase, Combobox.OptionTaxGroupPurchase, true, Userdatasource.OptionTaxGroupPurchase, 250);

				// Purchase edit boxes. Each one's value counts in Execute only when its change
				// checkbox is ticked.
				var txtPurchasePreferredVendor = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPreferredVendor, LRF.Translation.PreferredVendor, Userdatasource.OptionPreferredVendor, 250);
				var txtPurchaseUOM = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseUoM, LRF.Translation.UoM, Userdatasource.OptionPurchaseUoM, 250);
				var txtPurchasePackagingUOM = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchasePackagingUoM, LRF.Translation.PackagingUoM, Userdatasource.OptionPurchasePackagingUoM, 250);
				var txtPurchasePurchaseFactor1 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor1, LRF.Translation.Factor1, Userdatasource.OptionPurchaseFactor1, 250);
				// SuppressZeros makes a factor of 0 show as blank, which is the value
				// ResetAllSettings gives it.
				txtPurchasePurchaseFactor1.SuppressZeros = true;
				var txtPurchasePurchaseFactor2 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor2, LRF.Translation.Factor2, Userdatasource.OptionPurchaseFactor2, 250);
				txtPurchasePurchaseFactor2.SuppressZeros = true;
				var txtPurchasePurchaseFactor3 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor3, LRF.Translation.Factor3, Userdatasource.OptionPurchaseFactor3, 250);
				txtPurchasePurchaseFactor3.SuppressZeros = true;
				var txtPurchasePurchaseFactor4 = eventForm.EditTexts.AddToPane(Panelevel.Purchase, Edittext.OptionPurchaseFactor4, LRF.Translation.Factor4, Userdatasource.OptionPurchaseFactor4, 250);
				txtPurchasePurchaseFactor4.SuppressZeros = true;

				// Empty-caption change checkboxes, 20 wide. Each sits between a label and its edit
				// box.
				var chkPurchasePurchaseCustomGroupChange = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPreferredVendorChange, string.Empty, Userdatasource.OptionPreferredVendorChange, 20);
				var chkPurchasePurchaseCustomUoMChange = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchaseUoMChange, string.Empty, Userdatasource.OptionPurchaseUoMChange, 20);
				var chkPurchasePurchasePackagingUoMChange = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchasePackagingUoMChange, string.Empty, Userdatasource.OptionPurchasePackagingUoMChange, 20);
				var chkPurchasePurchaseFactor1Change = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchaseFactor1Change, string.Empty, Userdatasource.OptionPurchaseFactor1Change, 20);
				var chkPurchasePurchaseFactor2Change = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchaseFactor2Change, string.Empty, Userdatasource.OptionPurchaseFactor2Change, 20);
				var chkPurchasePurchaseFactor3Change = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchaseFactor3Change, string.Empty, Userdatasource.OptionPurchaseFactor3Change, 20);
				var chkPurchasePurchaseFactor4Change = eventForm.CheckBoxes.AddToPane(Panelevel.Purchase, Checkbox.OptionPurchaseFactor4Change, string.Empty, Userdatasource.OptionPurchaseFactor4Change, 20);

				// SALES
				var cbxSalesTaxGroup = eventForm.ComboBoxes.AddToPane(Panelevel.Sales, Combobox.OptionTaxGroupSales, true, Userdatasource.OptionTaxGroupSales, 250);

				// Sales edit boxes mirror the purchase ones.
				var txtSalesUOM = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesUoM, LRF.Translation.UoM, Userdatasource.OptionSalesUoM, 250);
				var txtSalesPackagingUOM = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesPackagingUoM, LRF.Translation.PackagingUoM, Userdatasource.OptionSalesPackagingUoM, 250);
				// Sales factors also hide zeros.
				var txtSalesSalesFactor1 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor1, LRF.Translation.Factor1, Userdatasource.OptionSalesFactor1, 250);
				txtSalesSalesFactor1.SuppressZeros = true;
				var txtSalesSalesFactor2 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor2, LRF.Translation.Factor2, Userdatasource.OptionSalesFactor2, 250);
				txtSalesSalesFactor2.SuppressZeros = true;
				var txtSalesSalesFactor3 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor3, LRF.Translation.Factor3, Userdatasource.OptionSalesFactor3, 250);
				txtSalesSalesFactor3.SuppressZeros = true;
				var txtSalesSalesFactor4 = eventForm.EditTexts.AddToPane(Panelevel.Sales, Edittext.OptionSalesFactor4, LRF.Translation.Factor4, Userdatasource.OptionSalesFactor4, 250);
				txtSalesSalesFactor4.SuppressZeros = true;

				// Sales change checkboxes.
				var chkSalesSalesCustomUoMChange = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesUoMChange, string.Empty, Userdatasource.OptionSalesUoMChange, 20);
				var chkSalesSalesPackagingUoMChange = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesPackagingUoMChange, string.Empty, Userdatasource.OptionSalesPackagingUoMChange, 20);
				var chkSalesSalesFactor1Change = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesFactor1Change, string.Empty, Userdatasource.OptionSalesFactor1Change, 20);
				var chkSalesSalesFactor2Change = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesFactor2Change, string.Empty, Userdatasource.OptionSalesFactor2Change, 20);
				var chkSalesSalesFactor3Change = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesFactor3Change, string.Empty, Userdatasource.OptionSalesFactor3Change, 20);
				var chkSalesSalesFactor4Change = eventForm.CheckBoxes.AddToPane(Panelevel.Sales, Checkbox.OptionSalesFactor4Change, string.Empty, Userdatasource.OptionSalesFactor4Change, 20);

				// INVENTORY
				var cbxInventorySetGlAccountBy = eventForm.ComboBoxes.AddToPane(Panelevel.Inventory, Combobox.OptionSetGlAccountBy, true, Userdatasource.OptionSetGlAccountBy, 250);
				var cbxInventoryValuationMethod = eventForm.ComboBoxes.AddToPane(Panelevel.Inventory, Combobox.OptionValuationMethod, true, Userdatasource.OptionValuationMethod, 250);
				var cbxInventoryManageByWh = eventForm.ComboBoxes.AddToPane(Panelevel.Inventory, Combobox.OptionManageByWh, true, Userdatasource.OptionManageByWh, 250);

				// Inventory edit boxes paired with change checkboxes.
				var txtInventoryInventoryUOM = eventForm.EditTexts.AddToPane(Panelevel.Inventory, Edittext.OptionInventoryUoM, LRF.Translation.UoM, Userdatasource.OptionInventoryUoM, 250);
				var txtInventoryRequired = eventForm.EditTexts.AddToPane(Panelevel.Inventory, Edittext.OptionRequired, LRF.Translation.Required, Userdatasource.OptionRequired, 250);
				var txtInventoryMinimum = eventForm.EditTexts.AddToPane(Panelevel.Inventory, Edittext.OptionMinimum, LRF.Translation.Minimum, Userdatasource.OptionMinimum, 250);
				var txtInventoryMaximum = eventForm.EditTexts.AddToPane(Panelevel.Inventory, Edittext.OptionMaximum, LRF.Translation.Maximum, Userdatasource.OptionMaximum, 250);
				var txtInventoryDefaultWh = eventForm.EditTexts.AddToPane(Panelevel.Inventory, Edittext.OptionDefaultWh, LRF.Translation.DefaultWh, Userdatasource.OptionDefaultWh, 250);

				// Inventory change checkboxes.
				var chkInventoryInventoryUoMChange = eventForm.CheckBoxes.AddToPane(Panelevel.Inventory, Checkbox.OptionInventoryUoMChange, string.Empty, Userdatasource.OptionInventoryUoMChange, 20);
				var chkInventoryRequiredChange = eventForm.CheckBoxes.AddToPane(Panelevel.Inventory, Checkbox.OptionRequiredChange, string.Empty, Userdatasource.OptionRequiredChange, 20);
				var chkInventoryMinimumChange = eventForm.CheckBoxes.AddToPane(Panelevel.Inventory, Checkbox.OptionMinimumChange, string.Empty, Userdatasource.OptionMinimumChange, 20);
				var chkInventoryMaximumChange = eventForm.CheckBoxes.AddToPane(Panelevel.Inventory, Checkbox.OptionMaximumChange, string.Empty, Userdatasource.OptionMaximumChange, 20);
				var chkInventoryDefaultWhChange = eventForm.CheckBoxes.AddToPane(Panelevel.Inventory, Checkbox.OptionDefaultWhChange, string.Empty, Userdatasource.OptionDefaultWhChange, 20);

				// PLANNING
				var cbxPlanningPlanningMethod = eventForm.ComboBoxes.AddToPane(Panelevel.Planning, Combobox.OptionPlanningMethod, true, Userdatasource.OptionPlanningMethod, 250);
				var cbxPlanningProcurementMethod = eventForm.ComboBoxes.AddToPane(Panelevel.Planning, Combobox.OptionProcurementMethod, true, Userdatasource.OptionProcurementMethod, 250);
				var cbxPlanningOrderInterval = eventForm.ComboBoxes.AddToPane(Panelevel.Planning, Combobox.OptionOrderInterval, true, Userdatasource.OptionOrderInterval, 250);
				var txtPlanningOrdreMultiple = eventForm.EditTexts.AddToPane(Panelevel.Planning, Edittext.OptionOrdreMultiple, LRF.Translation.OrdreMultiple, Userdatasource.OptionOrderMultiple, 250);
				var txtPlanningMinimumOrderQty = eventForm.EditTexts.AddToPane(Panelevel.Planning, Edittext.OptionMinimumOrderQty, LRF.Translation.MinimumOrderQty, Userdatasource.OptionMinimumOrderQty, 250);
				var txtPlanningLeadTime = eventForm.EditTexts.AddToPane(Panelevel.Planning, Edittext.OptionLeadTime, LRF.Translation.LeadTime, Userdatasource.OptionLeadTime, 250);

				// Planning change checkboxes.
				var chkPlanningOrdreMultipleChange = eventForm.CheckBoxes.AddToPane(Panelevel.Planning, Checkbox.OptionOrdreMultipleChange, string.Empty, Userdatasource.OptionOrderMultipleChange, 20);
				var chkPlanningMinimumOrderQtyChange = eventForm.CheckBoxes.AddToPane(Panelevel.Planning, Checkbox.OptionMinimumOrderQtyChange, string.Empty, Userdatasource.OptionMinimumOrderQtyChange, 20);
				var chkPlanningLeadTimeChange = eventForm.CheckBoxes.AddToPane(Panelevel.Planning, Checkbox.OptionLeadTimeChange, string.Empty, Userdatasource.OptionLeadTimeChange, 20);

				// Intrastat
				var txtIntrastatCommodityCode = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.CommodityCode, true, Userdatasource.CommodityCode, 250);
				var txtIntrastatSupplementaryUnit = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.SupplementaryUnit, true, Userdatasource.SupplementaryUnit, 250);
				var cbxIntrastatFactorOfSupplementaryUnit = eventForm.EditTexts.AddToPane(Panelevel.Intrastat, Edittext.FactorOfSupplementaryUnit, LRF.Translation.FactorOfSupplementaryUnit, Userdatasource.FactorOfSupplementaryUnit, 250);
				var chkIntrastatFactorOfSupplementaryUnitChange = eventForm.CheckBoxes.AddToPane(Panelevel.Intrastat, Checkbox.FactorChange, string.Empty, Userdatasource.FactorChange, 20);
				// The import country combo is 49 wide and is created with false instead of true.
				// Its state combo is placed directly to its right.
				var cbxIntrastatDestinationRegionCountryForImport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.DestinationRegionCountryForImport, false, Userdatasource.DestinationRegionCountryForImport, 49);
				var cbxIntrastatDestinationRegionStateForImport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.DestinationRegionStateForImport, true, Userdatasource.DestinationRegionStateForImport, 200);
				var cbxIntrastatNatureOfTransactionImport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.NatureOfTransactionsImport, true, Userdatasource.NatureOfTransactionsImport, 250);
				var cbxIntrastatProcedureImport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.StatisticalProcedureImport, true, Userdatasource.StatisticalProcedureImport, 250);
				// The export country combo follows the same pattern as the import one.
				var cbxIntrastatDestinationRegionExport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.RegionCountryOfExport, false, Userdatasource.RegionCountryOfExport, 49);
				var cbxIntrastatDestinationRegionStateForExport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.RegionStateOfExport, true, Userdatasource.RegionStateOfExport, 200);
				var cbxIntrastatNatureOfTransactionExport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.NatureOfTransactionsExport, true, Userdatasource.NatureOfTransactionsExport, 250);
				var cbxIntrastatProcedureExport = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.StatisticalProcedureExport, true, Userdatasource.StatisticalProcedureExport, 250);
				var cbxIntrastatCountryOfOrigin = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.CountryOfOrigin, true, Userdatasource.CountryOfOrigin, 250);
				var cbxIntrastatUseWeightInCalculation = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.UseWeightInCalculation, true, Userdatasource.UseWeightInCalculation, 250);
				// The Intrastat-relevant combo is the one the EventItem rule sets to Yes.
				var cbxIntrastatRelevant = eventForm.ComboBoxes.AddToPane(Panelevel.Intrastat, Combobox.IntrastatRelevant, true, Userdatasource.IntrastatRelevant, 250);

				// Save condition button beside the name box.
				var btnConditionSave = eventForm.Buttons.Add(Button.SaveCondition, LRF.Translation.SaveCondition, 80, 14);
				// The "&" in the caption marks the Find shortcut letter.
				var btnConditionSearch = eventForm.Buttons.Add(Button.Find, "&" + SboTranslation.Find, 60, 30);
				// Delete condition button, placed below the save button.
				var btnConditionDelete = eventForm.Buttons.Add(Button.DeleteCondition, LRF.Translation.DeleteCondition, 80, 14);

				// These three buttons set every property row at once and are laid out under the
				// properties grid.
				var btnYesToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.YesToAllProperties, LRF.Translation.AllYes);
				var btnNoToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.NoToAllProperties, LRF.Translation.AllNo);
				var btnIgnoreToAllProperties = eventForm.Buttons.AddToPane(Panelevel.Properties, Button.IgnoreToAllProperties, LRF.Translation.AllIgnore);

				// Delete selected items has its own Special pane, away from the execute button.
				var btnDeleteSelectedItems = eventForm.Buttons.AddToPane(Panelevel.Special, Button.DeleteSelectedItems, LRF.Translation.DeleteSelectedItems, 475);

				// Reset button in the bottom-right corner.
				var btnResetAllSettings = eventForm.Buttons.AddBottomRight(Button.ResetAllSettings, LRF.Translation.ResetAllSelectedSettings, 200);

				// Execute takes the OK button position through AddOk but keeps its own UID, which
				// EventItem and WorkerClass look up.
				var btnExecute = eventForm.Buttons.AddOk(Button.Execute, LRF.Translation.Execute);
				// The cancel item added here is the UID "2" item that WorkerClass disables and the
				// checkbox is placed next to.
				eventForm.Buttons.AddCancel();

				// Fixed-size frames for the import and export groups, moved to fixed coordinates
				// later.
				var rectangleIntrastatImport = eventForm.Rectangles.AddToPane(Panelevel.Intrastat, Rectangle.IntrastatImport, 485, 70);
				var rectangleIntrastatExport = eventForm.Rectangles.AddToPane(Panelevel.Intrastat, Rectangle.IntrastatExport, 485, 70);

				// The result table needs these columns at design time, before any search fills it.
				var resultDataTable = eventForm.DataTables.Add(DataTable.Result.Uid);
				// One character for the "Y"/"N" include mark.
				resultDataTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				// Code width here is 50.
				resultDataTable.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
				// Name width is 100.
				resultDataTable.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

				// The result grid is 400 wide; the panes start at x 420, to its right.
				var gridResult = eventForm.Grids.Add(Grid.Result, resultDataTable, 400, 415, BoMatrixSelect.ms_None);

				// The properties table is filled with one row per property by PopulateProperties.
				var propertiesDataTable = eventForm.DataTables.Add(DataTable.Properties.Uid);
				// The property number is an integer, hidden in FormatPropertiesGrid.
				propertiesDataTable.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_Integer, 11);
				// The name is shown read-only.
				propertiesDataTable.Columns.Add(DataTable.Properties.Columns.PropertyName, BoFieldsType.ft_AlphaNumeric, 50);
				// The value column is alphanumeric but receives integer codes through SetValue.
				propertiesDataTable.Columns.Add(DataTable.Properties.Columns.Value, BoFieldsType.ft_AlphaNumeric, 50);

				// The properties grid lives on the Properties pane.
				var gridProperties = eventForm.Grids.AddToPane(Panelevel.Properties, Grid.Properties, propertiesDataTable, 400, 390, BoMatrixSelect.ms_None);

				// The UDF table columns; Value is 254-character text.
				var udfDataTable = eventForm.DataTables.Add(DataTable.Udf.Uid);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfAlias, BoFieldsType.ft_AlphaNumeric, 52);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfDescription, BoFieldsType.ft_AlphaNumeric, 100);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfChange, BoFieldsType.ft_AlphaNumeric, 1);
				// Value is the only free-text column the user types into on this grid.
				udfDataTable.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_Text, 254);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfEditType, BoFieldsType.ft_AlphaNumeric, 20);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfId, BoFieldsType.ft_Integer, 11);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfLinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfSizeId, BoFieldsType.ft_Integer, 11);
				udfDataTable.Columns.Add(DataTable.Udf.Columns.UdfType, BoFieldsType.ft_AlphaNumeric, 20);

				// The UDF grid lives on the UDF pane.
				var gridUdf = eventForm.Grids.AddToPane(Panelevel.Udf, Grid.Udf, udfDataTable, 475, 360, BoMatrixSelect.ms_None);

				// The Advanced table columns; Property and Description are 254 long.
				var advancedDataTable = eventForm.DataTables.Add(DataTable.Advanced.Uid);
				advancedDataTable.Columns.Add(DataTable.Advanced.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
				advancedDataTable.Columns.Add(DataTable.Advanced.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);
				advancedDataTable.Columns.Add(DataTable.Advanced.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
				advancedDataTable.Columns.Add(DataTable.Advanced.Columns.Value, BoFieldsType.ft_Text, 254);
				// ValidValuesString is 254 characters and holds the pipe-joined enum names.
				advancedDataTable.Columns.Add(DataTable.Advanced.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);

				// The advanced grid lives on the Advanced pane.
				var gridAdvanced = eventForm.Grids.AddToPane(Panelevel.Advanced, Grid.Advanced, advancedDataTable, 475, 360, BoMatrixSelect.ms_None);

				// ADD FOLDERS
				var items = new Dictionary<int, string>
			            	{
			            		{Panelevel.Header, LRF.Translation.Header},
			            		{Panelevel.General, SboTranslation.General},
			            		{Panelevel.Purchase, SboTranslation.Purchase},
			            		{Panelevel.Sales, SboTranslation.Sales},
			            		{Panelevel.Inventory, LRF.Translation.Inventory},
			            		{Panelevel.Planning, LRF.Translation.Planning},
			            		{Panelevel.Properties, SboTranslation.Properties},
								{Panelevel.Intrastat, LRF.Translation.Intrastat},
			            		{Panelevel.Udf, SboTranslation.Udf},
                                {Panelevel.Advanced, SboTranslation.Advanced},
			            		{Panelevel.Special, LRF.Translation.Special},
			            	};
				// Creates one folder per pane with the shared prefix. The dictionary order sets
				// the tab order, so Intrastat (level 11) comes right after Properties (level 7).
				eventForm.Folders.AddRangeEx(Folder.Prefix, items, 620, 400, 410, 47);

				// MOVE AND ITEMIZE
				lblSavedConditions.Move(5, 5);
				// The condition row is built from left to right, starting at the saved-conditions
				// label.
				cbxSavedConditions.PlaceRightTo(lblSavedConditions);
				// The name box follows the saved-conditions combo.
				txtConditionName.PlaceRightTo(cbxSavedConditions);
				// Save goes right of the name box.
				btnConditionSave.PlaceRightTo(txtConditionName);

				// The SQL row goes under the saved-conditions row.
				lblConditionSql.PlaceBelow(lblSavedConditions);
				// The SQL box follows its label.
				txtConditionSql.PlaceRightTo(lblConditionSql);
				// Delete goes under save.
				btnConditionDelete.PlaceBelow(btnConditionSave);
				// Find is placed right of save and is 30 high, so it spans both condition rows.
				btnConditionSearch.PlaceRightTo(btnConditionSave);

				// A 10-pixel gap separates the status label from the condition rows.
				lblStatus.PlaceBelow(lblConditionSql, 10);
				// The result grid goes under the status label.
				gridResult.PlaceBelow(lblStatus);
				// The transaction checkbox sits beside the cancel item "2" at the bottom.
				chkUseTransactions.PlaceRightTo("2");

				// Each pane's first label is moved to (420, 75), and PlaceItems lays out the
				// label/control pairs after it.
				lblGeneralInventoryItem.Move(420, 75);
				eventForm.PlaceItems(2,true,15,5,lblGeneralInventoryItem,cbxGeneralInventoryItem,lblGeneralSalesItem,cbxGeneralSalesItem,lblGeneralPurchaseItem,cbxGeneralPurchaseItem,lblGeneralFixedAssetItem,cbxGeneralFixedAssetItem,lblGeneralItemType,cbxGeneralItemType,lblGeneralItemGroup,cbxGeneralItemGroup);

				// The General pane starts at the same point, since only one pane shows at a time.
				lblGeneralManufacturer.Move(420, 75);
				eventForm.PlaceItems(2, true, 15, 5, lblGeneralManufacturer, cbxGeneralManufacturer, lblGeneralShippingType, cbxGeneralShippingType, lblGeneralPhantomItem, cbxGeneralPhantomItem, lblGeneralIssueMethod, cbxGeneralIssueMethod, lblGeneralActiveInactive, cbxGeneralActiveInactive);

				lblPurchasePreferredVendor.Move(420, 75);
				// Where a field has a change checkbox, the checkbox is the second item of the
				// pair; its edit box is then placed right of the checkbox with a 1-pixel gap.
				eventForm.PlaceItems(2, true, 15, 5, lblPurchasePreferredVendor, chkPurchasePurchaseCustomGroupChange, lblPurchaseUOM, chkPurchasePurchaseCustomUoMChange, lblPurchasePackagingUOM, chkPurchasePurchasePackagingUoMChange, lblPurchaseCustomsGroup, cbxPurchaseCustomsGroup, lblPurchaseTaxGroup, cbxPurchaseTaxGroup, lblPurchasePurchaseFactor1, chkPurchasePurchaseFactor1Change, lblPurchasePurchaseFactor2, chkPurchasePurchaseFactor2Change, lblPurchasePurchaseFactor3, chkPurchasePurchaseFactor3Change, lblPurchasePurchaseFactor4, chkPurchasePurchaseFactor4Change);
				// Each edit box follows its change checkbox.
				txtPurchasePreferredVendor.PlaceRightTo(chkPurchasePurchaseCustomGroupChange, 1);
				txtPurchaseUOM.PlaceRightTo(chkPurchasePurchaseCustomUoMChange, 1);
				txtPurchasePackagingUOM.PlaceRightTo(chkPurchasePurchasePackagingUoMChange, 1);
				txtPurchasePurchaseFactor1.PlaceRightTo(chkPurchasePurchaseFactor1Change, 1);
				txtPurchasePurchaseFactor2.PlaceRightTo(chkPurchasePurchaseFactor2Change, 1);
				txtPurchasePurchaseFactor3.PlaceRightTo(chkPurchasePurchaseFactor3Change, 1);
				txtPurchasePurchaseFactor4.PlaceRightTo(chkPurchasePurchaseFactor4Change, 1);

				// The Sales pane starts at the same point as Purchase.
				lblSalesUOM.Move(420, 75);
				// Sales layout mirrors the purchase layout.
				eventForm.PlaceItems(2, true, 15, 5, lblSalesUOM, chkSalesSalesCustomUoMChange, lblSalesPackagingUOM, chkSalesSalesPackagingUoMChange, lblSalesTaxGroup, cbxSalesTaxGroup, lblSalesSalesFactor1, chkSalesSalesFactor1Change, lblSalesSalesFactor2, chkSalesSalesFactor2Change, lblSalesSalesFactor3, chkSalesSalesFactor3Change, lblSalesSalesFactor4, chkSalesSalesFactor4Change);
				// Each sales edit box follows its checkbox.
				txtSalesUOM.PlaceRightTo(chkSalesSalesCustomUoMChange, 1);
				txtSalesPackagingUOM.PlaceRightTo(chkSalesSalesPackagingUoMChange, 1);
				txtSalesSalesFactor1.PlaceRightTo(chkSalesSalesFactor1Change, 1);
				txtSalesSalesFactor2.PlaceRightTo(chkSalesSalesFactor2Change, 1);
				txtSalesSalesFactor3.PlaceRightTo(chkSalesSalesFactor3Change, 1);
				txtSalesSalesFactor4.PlaceRightTo(chkSalesSalesFactor4Change, 1);

				// The Inventory pane is laid out the same way.
				lblInventorySetGlAccountBy.Move(420, 75);
				// Combos and checkbox pairs are mixed in one sequence.
				eventForm.PlaceItems(2, true, 15, 5, lblInventorySetGlAccountBy, cbxInventorySetGlAccountBy, lblInventoryInventoryUoM, chkInventoryInventoryUoMChange, lblInventoryValuationMethod, cbxInventoryValuationMethod, lblInventoryManageByWh, cbxInventoryManageByWh, lblInventoryRequired, chkInventoryRequiredChange, lblInventoryMinimum, chkInventoryMinimumChange, lblInventoryMaximum, chkInventoryMaximumChange, lblInventoryDefaultWh, chkInventoryDefaultWhChange);
				// The inventory edit boxes follow their checkboxes.
				txtInventoryInventoryUOM.PlaceRightTo(chkInventoryInventoryUoMChange, 1);
				txtInventoryRequired.PlaceRightTo(chkInventoryRequiredChange, 1);
				txtInventoryMinimum.PlaceRightTo(chkInventoryMinimumChange, 1);
				txtInventoryMaximum.PlaceRightTo(chkInventoryMaximumChange, 1);
				txtInventoryDefaultWh.PlaceRightTo(chkInventoryDefaultWhChange, 1);

				// The Planning pane is laid out the same way.
				lblPlanningPlanningMethod.Move(420, 75);
				// Planning pairs are laid out here.
				eventForm.PlaceItems(2, true, 15, 5, lblPlanningPlanningMethod, cbxPlanningPlanningMethod, lblPlanningProcurementMethod, cbxPlanningProcurementMethod, lblPlanningOrderInterval, cbxPlanningOrderInterval, lblPlanningOrdreMultiple, chkPlanningOrdreMultipleChange, lblPlanningMinimumOrderQty, chkPlanningMinimumOrderQtyChange, lblPlanningLeadTime, chkPlanningLeadTimeChange);
				// The planning edit boxes follow their checkboxes.
				txtPlanningOrdreMultiple.PlaceRightTo(chkPlanningOrdreMultipleChange, 1);
				txtPlanningMinimumOrderQty.PlaceRightTo(chkPlanningMinimumOrderQtyChange, 1);
				txtPlanningLeadTime.PlaceRightTo(chkPlanningLeadTimeChange, 1);

				// The properties grid takes the top-left position of its pane.
				gridProperties.Move(420, 75);
				// The three buttons are lined up with the properties grid with a spacing of 5.
				gridProperties.PlaceRelatedButtons(5, btnYesToAllProperties, btnNoToAllProperties, btnIgnoreToAllProperties);

				// Intrastat
				lblIntrastatRelevant.Move(420, 75);
				// The factor's change checkbox takes the control slot, and the factor box follows
				// it.
				eventForm.PlaceItems(2, true, 15, 5, lblIntrastatRelevant, cbxIntrastatRelevant, lblIntrastatCommodityCode, txtIntrastatCommodityCode, lblIntrastatSupplementaryUnit, txtIntrastatSupplementaryUnit, lblIntrastatFactorOfSupplementaryUnit, chkIntrastatFactorOfSupplementaryUnitChange, lblIntrastatUseWeightInCalculation, cbxIntrastatUseWeightInCalculation);
				// The factor edit box follows its checkbox with a 1-pixel gap.
				cbxIntrastatFactorOfSupplementaryUnit.PlaceRightTo(chkIntrastatFactorOfSupplementaryUnitChange, 1);
				// The Import heading is placed 20 pixels below the last general Intrastat row.
				lblImport.PlaceBelow(lblIntrastatUseWeightInCalculation, 20);
				// The import frame is placed at fixed coordinates.
				rectangleIntrastatImport.Move(417, 202);
				// The import rows start 10 below the Import heading.
				lblIntrastatDestinationRegionImport.PlaceBelow(lblImport, 10);
				// Import pairs are laid out here.
				eventForm.PlaceItems(2, true, 15, 5, lblIntrastatDestinationRegionImport, cbxIntrastatDestinationRegionCountryForImport, lblIntrastatNatureOfTransactionImport, cbxIntrastatNatureOfTransactionImport, lblIntrastatProcedureImport, cbxIntrastatProcedureImport);
				// The state combo follows the narrow country combo.
				cbxIntrastatDestinationRegionStateForImport.PlaceRightTo(cbxIntrastatDestinationRegionCountryForImport, 1);
				// The Export heading goes 20 below the import group.
				lblExport.PlaceBelow(lblIntrastatProcedureImport, 20);
				// The export frame is placed at fixed coordinates.
				rectangleIntrastatExport.Move(417, 297);
				// The export rows start 10 below the Export heading.
				lblIntrastatDestinationRegionExport.PlaceBelow(lblExport, 10);
				// Export pairs are laid out here.
				eventForm.PlaceItems(2, true, 15, 5, lblIntrastatDestinationRegionExport, cbxIntrastatDestinationRegionExport, lblIntrastatNatureOfTransactionExport, cbxIntrastatNatureOfTransactionExport, lblIntrastatProcedureExport, cbxIntrastatProcedureExport);
				// The export state combo follows its country combo.
				cbxIntrastatDestinationRegionStateForExport.PlaceRightTo(cbxIntrastatDestinationRegionExport, 1);
				// Country of origin goes 20 below the export group.
				lblIntrastatCountryOfOrigin.PlaceBelow(lblIntrastatProcedureExport, 20);
				// This last pair closes the Intrastat pane.
				eventForm.PlaceItems(2, true, 15, 5, lblIntrastatCountryOfOrigin, cbxIntrastatCountryOfOrigin);

				// Advanced
				gridAdvanced.Move(420, 75);
				// The first tip goes under the grid.
				lblAdvancedtipTip1.PlaceBelow(gridAdvanced);
				// The second tip goes under the first.
				lblAdvancedtipTip2.PlaceBelow(lblAdvancedtipTip1);

				// Udf
				gridUdf.Move(420, 75);
				// The UDF tips go under the grid.
				lblUdfTip1.PlaceBelow(gridUdf);
				// The second UDF tip goes under the first.
				lblUdfTip2.PlaceBelow(lblUdfTip1);

				// The delete button stands alone on the Special pane.
				btnDeleteSelectedItems.Move(420, 100);

				// The tab order runs through the condition fields, then the panes in folder order,
				// so keyboard users can move through the value fields in that order.
				eventForm.SetTabOrder(new[] { Combobox.SavedCondition, Edittext.ConditionName, Edittext.ConditionSql
					, Combobox.OptionInventoryItem, Combobox.OptionSalesItem, Combobox.OptionPurchaseItem, Combobox.OptionFixedAssetItem, Combobox.OptionItemType, Combobox.OptionItemGroup
					, Combobox.OptionManufacturer, Combobox.OptionShippingType, Combobox.OptionPhantomItem, Combobox.OptionIssueMethod, Combobox.OptionActiveInactive
					, Edittext.OptionPreferredVendor, Edittext.OptionPurchaseUoM, Edittext.OptionPurchasePackagingUoM
					, Combobox.OptionCustomsGroup, Combobox.OptionTaxGroupPurchase, Edittext.OptionPurchaseFactor1, Edittext.OptionPurchaseFactor2, Edittext.OptionPurchaseFactor3, Edittext.OptionPurchaseFactor4, Edittext.OptionSalesUoM, Edittext.OptionSalesPackagingUoM,
					Combobox.OptionTaxGroupSales, Edittext.OptionSalesFactor1, Edittext.OptionSalesFactor2, Edittext.OptionSalesFactor3, Edittext.OptionSalesFactor4,
					Combobox.OptionSetGlAccountBy, Edittext.OptionInventoryUoM,
					Combobox.OptionValuationMethod, Combobox.OptionManageByWh, Edittext.OptionRequired, Edittext.OptionMinimum, Edittext.OptionMaximum, Edittext.OptionDefaultWh,
					Combobox.OptionPlanningMethod, Combobox.OptionProcurementMethod, Combobox.OptionOrderInterval, Edittext.OptionOrdreMultiple, Edittext.OptionMinimumOrderQty, Edittext.OptionLeadTime,  
					Combobox.IntrastatRelevant, Combobox.CommodityCode
					, Combobox.SupplementaryUnit, Edittext.FactorOfSupplementaryUnit
					, Combobox.DestinationRegionCountryForImport, Combobox.DestinationRegionStateForImport
					, Combobox.NatureOfTransactionsImport, Combobox.StatisticalProcedureImport
					, Combobox.RegionCountryOfExport, Combobox.RegionStateOfExport
					, Combobox.NatureOfTransactionsExport, Combobox.StatisticalProcedureExport
					, Combobox.CountryOfOrigin});

				// This comes just before SaveToXML, so the saved layout includes it and later
				// GetFromXml loads skip this whole design block.
				eventForm.AddSupportForHebrewLanguage();

				// Save to xml
				eventForm.SaveToXML();
			}

			// Returns the loaded or newly designed form; OpenForm fills it afterwards.
			return eventForm;
		}

		/// <summary>
		/// Open the form
		/// </summary>
		private static void OpenForm()
		{
			// Default conditions are added before the form is designed, so the saved-condition
			// combo filled below lists them.
			ConditionController.AddDefaultConditions();

			// Designs the form from code or loads it from XML.
			var eventForm = DesignForm();
			try
			{
				// One freeze covers all the population calls below, so the form draws once at the
				// end.
				eventForm.Freeze();
				// Adds environment details to the window title.
				eventForm.AddEnviromentInformationToTitle();

				// The result grid is formatted now and again after each search, because
				// ExecuteQuery rebuilds the table's columns.
				FormatItemList(eventForm.Grids[Grid.Result]);

				// Focusing folder "BOY_18_1" opens the Header pane first.
				eventForm.Folders[Folder.Prefix + "_" + Panelevel.Header].Focus();

				// This fills the saved-conditions combo and blanks the condition fields.
				ClearAndFillSavedConditions(eventForm);

				// Each populate call fills one pane's combos, and several of them put the bound
				// data source on -999 so the pane starts on "do not change".
				PopulateHeaderOptions(eventForm);
				PopulateGeneralOptions(eventForm);
				PopulatePurchaseOptions(eventForm);
				PopulateSalesOptions(eventForm);
				PopulateInventoryOptions(eventForm);
				PopulatePlanningOptions(eventForm);
				PopulateProperties(eventForm);
				// This also loads the import and export state combos for the "X" country code.
				PopulateIntrastatComboBoxes(eventForm);
				// The advanced grid is built by reflection over IItems.
				PopulateAdvanced(eventForm);
				// The UDF rows are read from OITM.
				PopulateUdf(eventForm);
			}
			finally
			{
				// The form is unfrozen even if a populate call throws.
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Adds one UDF grid row for each user-defined field of OITM. Each row gets the field's
		/// metadata in hidden columns, Change "N" and an empty value. Execute later reads the
		/// metadata back for rows the user ticked.
		/// </summary>
		private static void PopulateUdf(B1Form f)
		{
			// This is the UDF list for OITM, the item table.
			var udfs = UdfHelper.GetUdfsFromTable("OITM");

			// The table is reached through the form's data tables.
			var gridUdf = f.DataTables[DataTable.Udf.Uid];

			// All rows are added in one call and then filled by index. With no UDFs, zero rows are
			// added and the loop is skipped.
			gridUdf.Rows.Add(udfs.Count);

			// i is both the list index and the table row.
			for (int i = 0; i < udfs.Count; i++)
			{
				gridUdf.SetValue(DataTable.Udf.Columns.Table, i, udfs[i].Table);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfAlias, i, udfs[i].Alias);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfEditType, i, udfs[i].EditType);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfId, i, udfs[i].FieldId);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfLinkedTable, i, udfs[i].LinkedTable);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfDescription, i, udfs[i].Description);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfSizeId, i, udfs[i].SizeId);
				gridUdf.SetValue(DataTable.Udf.Columns.UdfType, i, udfs[i].Type);
				// Every UDF starts unticked, so Execute skips it until the user ticks Change.
				gridUdf.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
				gridUdf.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
			}

			// Formatting hides the metadata columns after the data is in.
			FormatUdfGrid(f);
		}

		/// <summary>
		/// Builds the Advanced grid from the IItems interface: one row per property setter, sorted
		/// by name. Each row holds the property name, a "N" change flag and a type description.
		/// Enum setters also get their names joined with "|", which ChooseValue and
		/// ValidateInputAndSetChanged use.
		/// </summary>
		private static void PopulateAdvanced(B1Form f)
		{
			// Rows are added to the table bound to the Advanced grid.
			var gridAdvanced = f.DataTables[DataTable.Advanced.Uid];

			// Property setters are the methods whose names start with "set_". Ordering by name
			// gives the grid an alphabetical list.
			var methodInfos = typeof(IItems).GetMethods().Where(x => x.Name.StartsWith("set_")).OrderBy(x => x.Name).ToArray();
			// All rows are added up front; row counts alongside the loop.
			gridAdvanced.Rows.Add(methodInfos.Length);
			// row follows the position in the sorted array.
			var row = 0;
			foreach (var methodInfo in methodInfos)
			{
				// Every property starts unchanged.
				gridAdvanced.SetValue(DataTable.Advanced.Columns.Change, row, "N");
				// Remove(0, 4) strips the "set_" prefix, so "set_ItemName" becomes "ItemName".
				gridAdvanced.SetValue(DataTable.Advanced.Columns.Property, row, methodInfo.Name.Remove(0, 4));

				// A plain property setter has exactly one parameter.
				var paramInfos = methodInfo.GetParameters();
				// Setters with more than one parameter, such as indexers, get a row with no
				// description and no valid values.
				if (paramInfos.Length == 1)
				{
					// The decision below is based on the parameter's type.
					var paramInfo = paramInfos[0].ParameterType;
					// Enum setters get a list of allowed names and open the picker on
					// double-click.
					if (paramInfo.IsEnum)
					{
						// Example: a BoYesNoEnum setter stores "tNO|tYES".
						gridAdvanced.SetValue(DataTable.Advanced.Columns.ValidValuesString, row, string.Join("|", Enum.GetNames(paramInfo)));
						// This text shows in the Type column.
						gridAdvanced.SetValue(DataTable.Advanced.Columns.Description, row, "Dbl. click to choose");
					}
					else if (paramInfo == typeof(int))
					{
						// An integer setter is described as "Integer".
						gridAdvanced.SetValue(DataTable.Advanced.Columns.Description, row, "Integer");
					}
					else if (paramInfo == typeof(double))
					{
						// The description shows the expected decimal format.
						gridAdvanced.SetValue(DataTable.Advanced.Columns.Description, row, "Double (x.xx)");
					}
					else if (paramInfo == typeof(DateTime))
					{
						// The description shows the expected date format.
						gridAdvanced.SetValue(DataTable.Advanced.Columns.Description, row, "Date (yyyy-MM-dd)");
					}
					else
					{
						// Any other single parameter type is shown as string.
						gridAdvanced.SetValue(DataTable.Advanced.Columns.Description, row, "String");
					}
				}

				// Moves on to the next data table row.
				row++;
			}

			// Columns are formatted once the rows are in.
			FormatAdvancedGrid(f);
		}

		/// <summary>
		/// Sets captions, widths and editability on the Advanced grid. Property and type are
		/// read-only, Value is editable, and ValidValuesString is hidden but still readable from
		/// code.
		/// </summary>
		private static void FormatAdvancedGrid(B1Form f)
		{
			var gridAdvanced = f.Grids[Grid.Advanced];

			// The Change column shows as a checkbox over its "Y"/"N" text.
			var gridAdvancedChange = gridAdvanced.CheckBoxColumns[DataTable.Advanced.Columns.Change];
			// Sortable columns are why other code turns grid rows into data table rows.
			gridAdvancedChange.TitleObject.Sortable = true;
			gridAdvancedChange.TitleObject.Caption = Translation.Change;
			gridAdvancedChange.Width = 50;

			var gridAdvancedProperty = gridAdvanced.Columns[DataTable.Advanced.Columns.Property];
			gridAdvancedProperty.TitleObject.Sortable = true;
			gridAdvancedProperty.TitleObject.Caption = Translation.Property;
			// The property name cannot be edited.
			gridAdvancedProperty.Editable = false;
			gridAdvancedProperty.Width = 145;

			// The value is free text, checked on validate.
			var gridAdvancedValue = gridAdvanced.Columns[DataTable.Advanced.Columns.Value];
			gridAdvancedValue.TitleObject.Sortable = true;
			gridAdvancedValue.TitleObject.Caption = SboTranslation.Value;
			gridAdvancedValue.Width = 145;

			// The Description column is captioned as the type.
			var gridAdvancedDescription = gridAdvanced.Columns[DataTable.Advanced.Columns.Description];
			gridAdvancedDescription.TitleObject.Sortable = true;
			gridAdvancedDescription.Editable = false;
			gridAdvancedDescription.TitleObject.Caption = SboTranslation.Type;
			gridAdvancedDescription.Width = 95;

			// Hidden from view, but ChooseValue and validation still read this column.
			gridAdvanced.Columns[DataTable.Advanced.Columns.ValidValuesString].Visible = false;
		}

		/// <summary>
		/// Adds one properties row per property from PropertyController for "OITG". Each row has
		/// the number, the name and a starting value of -999, so every property starts as "do not
		/// change".
		/// </summary>
		private static void PopulateProperties(B1Form f)
		{
			// The properties are taken for "OITG".
			var properties = PropertyController.GetProperties("OITG");
			// This is the table behind the properties grid.
			var propertyTable = f.DataTables[DataTable.Properties.Uid];
			// All rows are added first, then filled by index.
			propertyTable.Rows.Add(properties.Count);
			for (var i = 0; i < properties.Count; i++)
			{
				propertyTable.SetValue(DataTable.Properties.Columns.Property, i, properties[i].Number);
				propertyTable.SetValue(DataTable.Properties.Columns.PropertyName, i, properties[i].Name);
				// -999 is the "do not change" code listed in the combo's valid values.
				propertyTable.SetValue(DataTable.Properties.Columns.Value, i, -999);
			}

			// The grid is formatted after the rows are filled.
			FormatPropertiesGrid(f);
		}

		/// <summary>
		/// Fills the Planning pane's combos.
		/// </summary>
		private static void PopulatePlanningOptions(B1Form f)
		{

			// These helpers also set the data source to -999.
			PopulateComboBoxSpecialPlanningMethod(f);
			PopulateComboBoxSpecialProcurementMethod(f);
			
			// Order interval values come from inventory cycles as a string combo.
			Module.PopulateComboBoxAsString(f, Combobox.OptionOrderInterval, Common.InventoryCycles, true);
		}

		/// <summary>
		/// Fills the Inventory pane's combos; manage-by-warehouse is an ignore/yes/no combo.
		/// </summary>
		private static void PopulateInventoryOptions(B1Form f)
		{
			// These helpers also set the data source to -999.
			PopulateComboBoxSpecialSetGlAccountBy(f);
			PopulateComboBoxSpecialValuationMethod(f);
			// Manage-by-warehouse uses the shared ignore/yes/no combo.
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionManageByWh);
		}

		/// <summary>
		/// Fills the sales tax group combo.
		/// </summary>
		private static void PopulateSalesOptions(B1Form f)
		{
			Module.PopulateComboBoxAsString(f, Combobox.OptionTaxGroupSales, Common.TaxGroupsSales, true);
		}

		/// <summary>
		/// Fills the purchase customs and tax group combos.
		/// </summary>
		private static void PopulatePurchaseOptions(B1Form f)
		{
			// Customs groups are keyed by integer, tax groups by string.
			Module.PopulateComboBoxAsInteger(f, Combobox.OptionCustomsGroup, Common.CustomsGroups, true);
			Module.PopulateComboBoxAsString(f, Combobox.OptionTaxGroupPurchase, Common.TaxGroupsPurchase, true);
		}

		/// <summary>
		/// Fills the General pane's combos, including a two-entry active/inactive list built here.
		/// </summary>
		private static void PopulateGeneralOptions(B1Form f)
		{
			// Manufacturers and shipping types are keyed by integer.
			Module.PopulateComboBoxAsInteger(f, Combobox.OptionManufacturer, Common.Manufacturers, true);
			Module.PopulateComboBoxAsInteger(f, Combobox.OptionShippingType, Common.ShippingTypes, true);
			// Keys are the enum values written as strings, as the integer combo helper expects.
			var dictActiveInactive = new Dictionary<string, string>
						{
							{Convert.ToInt32(ActiveInactive.Active).ToString(), SboTranslation.Active},
							{Convert.ToInt32(ActiveInactive.Inactive).ToString(), SboTranslation.Inactive},
						};
			// The same true flag is passed as on the other combos.
			Module.PopulateComboBoxAsInteger(f, Combobox.OptionActiveInactive, dictActiveInactive, true);

			// Phantom item uses the shared ignore/yes/no combo.
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionPhantomItem);
			PopulateComboBoxSpecialIssueMethod(f);
		}

		/// <summary>
		/// Fills the Header pane: four ignore/yes/no combos, the item type and the item group.
		/// </summary>
		private static void PopulateHeaderOptions(B1Form f)
		{
			// This helper is used for each yes/no option combo.
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionInventoryItem);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionSalesItem);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionPurchaseItem);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.OptionFixedAssetItem);
			PopulateComboBoxSpecialItemType(f);
			// Item groups come from Common.ItemGroups.
			Module.PopulateComboBoxAsInteger(f, Combobox.OptionItemGroup, Common.ItemGroups, true);
		}

		/// <summary>
		/// Builds a planning method combo with "do not change" as -999 plus the MRP and none codes,
		/// then puts the bound source on -999 so the combo starts on "do not change".
		/// </summary>
		private static void PopulateComboBoxSpecialPlanningMethod(B1Form f)
		{
			// Keys are strings because SetValidValues takes a string dictionary.
			var dictMethods = new Dictionary<string, string>
			                  	{
			                  		{(-999).ToString(), Translation.DoNotChangeThisField},
			                  		{Convert.ToInt32(BoPlanningSystem.bop_MRP).ToString(), Translation.Mrp},
			                  		{Convert.ToInt32(BoPlanningSystem.bop_None).ToString(), SboTranslation.None},
			                  	};
			// The combo is looked up by UID.
			var cbxPlanningMethod = f.ComboBoxes[Combobox.OptionPlanningMethod];
			// Only descriptions are shown, not the numeric codes.
			cbxPlanningMethod.ExpandType = BoExpandType.et_DescriptionOnly;
			// The three entries become the combo's valid values.
			cbxPlanningMethod.SetValidValues(dictMethods);
			// Setting the data source selects the "do not change" entry.
			f.UserDatasources[Userdatasource.OptionPlanningMethod].ValueAsInteger = -999;
		}

		/// <summary>
		/// Same pattern for procurement method: -999, buy and make.
		/// </summary>
		private static void PopulateComboBoxSpecialProcurementMethod(B1Form f)
		{
			// The -999 entry comes first, as in the other special combos.
			var dictMethods = new Dictionary<string, string>
							  {
								  {(-999).ToString(), Translation.DoNotChangeThisField},
								  {Convert.ToInt32(BoProcurementMethod.bom_Buy).ToString(), Translation.Buy},
								  {Convert.ToInt32(BoProcurementMethod.bom_Make).ToString(), Translation.Make},
							  };
			// The combo is looked up by UID.
			var cbxProcurementMethod = f.ComboBoxes[Combobox.OptionProcurementMethod];
			// Valid values are set here before ExpandType, the reverse of the other helpers.
			cbxProcurementMethod.SetValidValues(dictMethods);
			cbxProcurementMethod.ExpandType = BoExpandType.et_DescriptionOnly;
			// Starts the combo on "do not change".
			f.UserDatasources[Userdatasource.OptionProcurementMethod].ValueAsInteger = -999;
		}

		/// <summary>
		/// Same pattern for valuation method with the FIFO, moving average and standard codes.
		/// </summary>
		private static void PopulateComboBoxSpecialValuationMethod(B1Form f)
		{
			// The first entry is -999, then the three inventory systems.
			var dictMethods = new Dictionary<string, string>
							  {
							  	{(-999).ToString(), Translation.DoNotChangeThisField},
								  {Convert.ToInt32(BoInventorySystem.bis_FIFO).ToString(), Translation.Fifo},
								  {Convert.ToInt32(BoInventorySystem.bis_MovingAverage).ToString(), Translation.MovingAverage},
								  {Convert.ToInt32(BoInventorySystem.bis_Standard).ToString(), Translation.Standard},
							  };
			// The combo is looked up by UID.
			var cbxValuationMethod = f.ComboBoxes[Combobox.OptionValuationMethod];
			cbxValuationMethod.ExpandType = BoExpandType.et_DescriptionOnly;
			// The four entries become the combo's valid values.
			cbxValuationMethod.SetValidValues(dictMethods);
			// Starts the combo on "do not change".
			f.UserDatasources[Userdatasource.OptionValuationMethod].ValueAsInteger = -999;
		}

		/// <summary>
		/// Same pattern for the G/L account method, with item group, item and warehouse codes.
		/// </summary>
		private static void PopulateComboBoxSpecialSetGlAccountBy(B1Form f)
		{
			// The first entry is -999, then the three G/L methods.
			var dictMethods = new Dictionary<string, string>
			                  	{
			                  		{(-999).ToString(), Translation.DoNotChangeThisField},
			                  		{
			                  			Convert.ToInt32(BoGLMethods.glm_ItemClass).ToString(),
			                  			SboTranslation.ItemGroup
			                  		},
			                  		{Convert.ToInt32(BoGLMethods.glm_ItemLevel).ToString(), SboTranslation.Item},
			                  		{Convert.ToInt32(BoGLMethods.glm_WH).ToString(), SboTranslation.Warehouse},
			                  	};
			// The combo is looked up by UID.
			var cbxSetGlAccountBy = f.ComboBoxes[Combobox.OptionSetGlAccountBy];
			cbxSetGlAccountBy.ExpandType = BoExpandType.et_DescriptionOnly;
			// The entries become the combo's valid values.
			cbxSetGlAccountBy.SetValidValues(dictMethods);
			// Starts the combo on "do not change".
			f.UserDatasources[Userdatasource.OptionSetGlAccountBy].ValueAsInteger = -999;
		}

		/// <summary>
		/// Same pattern for issue method, with backflush and manual codes.
		/// </summary>
		private static void PopulateComboBoxSpecialIssueMethod(B1Form f)
		{
			// The first entry is -999, then the two issue methods.
			var dictMethods = new Dictionary<string, string>
			                  	{
			                  		{(-999).ToString(), Translation.DoNotChangeThisField},
			                  		{Convert.ToInt32(BoIssueMethod.im_Backflush).ToString(), Translation.Backflush},
			                  		{Convert.ToInt32(BoIssueMethod.im_Manual).ToString(), Translation.Manual},
			                  	};
			// The combo is looked up by UID.
			var cbxIssueMethod = f.ComboBoxes[Combobox.OptionIssueMethod];
			cbxIssueMethod.ExpandType = BoExpandType.et_DescriptionOnly;
			// The entries become the combo's valid values.
			cbxIssueMethod.SetValidValues(dictMethods);
			// Starts the combo on "do not change".
			f.UserDatasources[Userdatasource.OptionIssueMethod].ValueAsInteger = -999;
		}

		/// <summary>
		/// Same pattern for item type, with items, labor and travel codes.
		/// </summary>
		private static void PopulateComboBoxSpecialItemType(B1Form f)
		{
			// The first entry is -999, then the three item types.
			var dictItemType = new Dictionary<string, string>
			                   	{
			                   		{(-999).ToString(), Translation.DoNotChangeThisField},
			                   		{Convert.ToInt32(ItemTypeEnum.itItems).ToString(), SboTranslation.Items},
			                   		{Convert.ToInt32(ItemTypeEnum.itLabor).ToString(), Translation.Labor},
			                   		{Convert.ToInt32(ItemTypeEnum.itTravel).ToString(), Translation.Travel},
			                   	};
			// The combo is looked up by UID.
			var cbxItemType = f.ComboBoxes[Combobox.OptionItemType];
			cbxItemType.ExpandType = BoExpandType.et_DescriptionOnly;
			// The entries become the combo's valid values.
			cbxItemType.SetValidValues(dictItemType);
			// Starts the combo on "do not change".
			f.UserDatasources[Userdatasource.OptionItemType].ValueAsInteger = -999;
		}

		/// <summary>
		/// Fills every Intrastat combo: two ignore/yes/no combos, lookup lists for the codes, EU
		/// countries for import and export, and the state combos for "X".
		/// </summary>
		private static void PopulateIntrastatComboBoxes(B1Form f)
		{
			// Intrastat relevant and use-weight are both ignore/yes/no combos.
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.IntrastatRelevant);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, Combobox.UseWeightInCalculation);

			// Commodity codes and units are keyed by integer.
			Module.PopulateComboBoxAsInteger(f, Combobox.CommodityCode, Common.GetIntrastatCommodityCodeAsValidValues(), true);
			Module.PopulateComboBoxAsInteger(f, Combobox.SupplementaryUnit, Common.GetIntrastatSupplementaryUnitAsValidValues(), true);
			// The same nature-of-transaction list is loaded into both the import and the export
			// combo.
			Module.PopulateComboBoxAsInteger(f, Combobox.NatureOfTransactionsImport, Common.GetIntrastatNatureOfTransactionsAsValidValues(), true);
			Module.PopulateComboBoxAsInteger(f, Combobox.NatureOfTransactionsExport, Common.GetIntrastatNatureOfTransactionsAsValidValues(), true);
			// The same statistical-procedure list is loaded for both directions.
			Module.PopulateComboBoxAsInteger(f, Combobox.StatisticalProcedureImport, Common.GetIntrastatStatisticalProcedureAsValidValues(), true);
			Module.PopulateComboBoxAsInteger(f, Combobox.StatisticalProcedureExport, Common.GetIntrastatStatisticalProcedureAsValidValues(), true);
			// Country of origin is a string combo, so "X" is its neutral value.
			Module.PopulateComboBoxAsString(f, Combobox.CountryOfOrigin, Common.Countries, true);

			var destinationCountryImportComboBox = f.ComboBoxes[Combobox.DestinationRegionCountryForImport];
			// Both country combos list the EU countries.
			destinationCountryImportComboBox.SetValidValues(Common.GetEuCountries());
			// Showing the code only suits the 49-wide combo.
			destinationCountryImportComboBox.DisplayDescription = false;

			var destinationCountryExportComboBox = f.ComboBoxes[Combobox.RegionCountryOfExport];
			// The export country combo gets the same list.
			destinationCountryExportComboBox.SetValidValues(Common.GetEuCountries());
			// It also shows codes only.
			destinationCountryExportComboBox.DisplayDescription = false;

			// "X" is the same value string combos are reset to; the state combos start with
			// whatever regions that code returns.
			PopulateComboBoxDestinationStateForImport(f, "X");
			// The export state combo is loaded the same way.
			PopulateComboBoxDestinationStateForExport(f, "X");
		}

		/// <summary>
		/// Clear and fill saved conditions combobox with available conditions
		/// </summary>
		/// <param name="eventForm">the form</param>
		private static void ClearAndFillSavedConditions(B1Form eventForm)
		{
			// Rebuilds the saved-conditions list for type "4" and blanks the name and SQL sources,
			// so the boxes do not keep text from the condition picked before.
			var cbxSavedConditions = eventForm.ComboBoxes[Combobox.SavedCondition];
			// Only descriptions, the condition names, are shown.
			cbxSavedConditions.ExpandType = BoExpandType.et_DescriptionOnly;
			// Clearing first keeps deleted or renamed conditions out of the list.
			cbxSavedConditions.Clear();
			// Only conditions of type "4" are listed, the same code used when saving and removing.
			cbxSavedConditions.SetValidValues(ConditionController.GetConditionsAsValidValues("4"));

			// The saved-condition id source itself is left as it is.
			eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = string.Empty;
			eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = string.Empty;
		}

		/// <summary>
		/// Calculate where to place column, in column width etc for udf grid
		/// </summary>
		/// <param name="eventForm">the form</param>
		private static void FormatUdfGrid(B1Form eventForm)
		{
			// Hides the metadata columns and leaves only change, alias, value and description
			// visible. Alias and description are read-only, while change and value are editable.
			var result = eventForm.Grids[Grid.Udf];
			// The hidden columns are still read by Execute.
			result.Columns[DataTable.Udf.Columns.Table].Visible = false;
			result.Columns[DataTable.Udf.Columns.UdfEditType].Visible = false;
			result.Columns[DataTable.Udf.Columns.UdfId].Visible = false;
			result.Columns[DataTable.Udf.Columns.UdfLinkedTable].Visible = false;
			result.Columns[DataTable.Udf.Columns.UdfSizeId].Visible = false;
			result.Columns[DataTable.Udf.Columns.UdfType].Visible = false;

			// Change is shown as a checkbox over "Y"/"N".
			result.CheckBoxColumns[DataTable.Udf.Columns.UdfChange].TitleObject.Caption = Translation.Change;

			// The alias column is captioned as the UDF.
			var resultDescription = result.EditTextColumns[DataTable.Udf.Columns.UdfAlias];
			resultDescription.TitleObject.Caption = SboTranslation.Udf;
			resultDescription.TitleObject.Sortable = true;
			resultDescription.Editable = false;

			// The value is the only free-text column.
			var resultValue = result.EditTextColumns[DataTable.Udf.Columns.Value];
			resultValue.TitleObject.Caption = SboTranslation.Value;
			resultValue.TitleObject.Sortable = true;

			// The description is read-only.
			var resultType = result.EditTextColumns[DataTable.Udf.Columns.UdfDescription];
			resultType.TitleObject.Caption = SboTranslation.Description;
			resultType.TitleObject.Sortable = true;
			resultType.Editable = false;

			// Widths are set to fit the content after formatting.
			result.AutoResizeColumns();
		}

		/// <summary>
		/// Calculate where to place columns, in column width etc for properties grid
		/// </summary>
		/// <param name="eventForm">the form</param>
		private static void FormatPropertiesGrid(B1Form eventForm)
		{
			// Hides the property number, makes the name read-only and turns Value into a combo
			// that shows only descriptions.
			var result = eventForm.Grids[Grid.Properties];
			// The number is still read by Execute.
			result.Columns[DataTable.Properties.Columns.Property].Visible = false;

			var resultProperty = result.Columns[DataTable.Properties.Columns.PropertyName];
			resultProperty.TitleObject.Caption = SboTranslation.Property;
			resultProperty.Editable = false;

			// Value is a combo column.
			var resultValue = result.ComboBoxColumns[DataTable.Properties.Columns.Value];
			resultValue.ExpandType = BoExpandType.et_DescriptionOnly;
			resultValue.TitleObject.Caption = SboTranslation.Value;
			// The combo shows descriptions, not the codes.
			resultValue.DisplayType = BoComboDisplayType.cdt_Description;

			// Values are added only when the column has none, so formatting a column that already
			// holds them does not list them twice.
			if (resultValue.ValidValues.Count == 0)
			{
				// -999, tYES and tNO match the codes ChangeAllPropertyValues writes.
				var dictValue = new Dictionary<string, string>
				                	{
				                		{(-999).ToString(), Translation.DoNotChangeThisField},
				                		{Convert.ToInt32(BoYesNoEnum.tYES).ToString(), Translation.YesChecked},
				                		{Convert.ToInt32(BoYesNoEnum.tNO).ToString(), Translation.NoUnchecked},
				                	};
				resultValue.SetValidValues(dictValue);
			}

			// Widths are set to fit the content.
			result.AutoResizeColumns();
		}

		/// <summary>
		/// Calculate where to place columns, in column width etc for result grid
		/// </summary>
		/// <param name="gridResult">the grid to format</param>
		private static void FormatItemList(B1Grid gridResult)
		{
			// Row headers are hidden.
			gridResult.RowHeaders.Width = 0;

			// The include column is a checkbox with no caption.
			var resultSelect = gridResult.CheckBoxColumns[DataTable.Result.Columns.Include];
			resultSelect.TitleObject.Caption = string.Empty;

			var resultCode = gridResult.EditTextColumns[DataTable.Result.Columns.Code];
			resultCode.TitleObject.Caption = SboTranslation.ItemCode;
			// Turns the code column into a link to object type "4".
			resultCode.LinkedObjectType = "4";
			resultCode.TitleObject.Sortable = true;
			// Only the include column stays editable.
			resultCode.Editable = false;

			// The name column is read-only.
			var resultName = gridResult.EditTextColumns[DataTable.Result.Columns.Name];
			resultName.TitleObject.Caption = SboTranslation.Name;
			resultName.TitleObject.Sortable = true;
			resultName.Editable = false;

			// Widths are set to fit the content.
			gridResult.AutoResizeColumns();
		}

		/// <summary>
		/// Perform SQL and fill result grid with result
		/// </summary>
		/// <param name="eventForm">the form</param>
		private static void FindItems(B1Form eventForm)
		{
			// Runs the user's condition against OITM and fills the result grid. Example: the SQL
			// WHERE "ItemCode" LIKE 'A%' gives SELECT DISTINCT 'Y' AS BOY_10E, OITM."ItemCode" AS
			// BOY_10A, OITM."ItemName" AS BOY_10B FROM "OITM" WHERE "ItemCode" LIKE 'A%'. Every
			// row comes back marked.
			try
			{
				// Freezing stops the grid from redrawing while it is refilled.
				eventForm.Freeze();

				// The condition text is read from the SQL source.
				var sql = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;
				// select is assigned in both branches below.
				string select;
				// The statement is chosen by database type.
				if (Addon.IsHanaConnection)
				{
					// Aliases use the column UIDs, so the query's columns match the grid's
					// columns.
					select = "SELECT DISTINCT 'Y' AS " + DataTable.Result.Columns.Include + ", OITM.\"ItemCode\" AS " + DataTable.Result.Columns.Code + ", OITM.\"ItemName\" AS " + DataTable.Result.Columns.Name + " FROM \"OITM\" " + sql;
				}
				else
				{
					// The statement for other databases is built here.
					select = "SELECT DISTINCT 'Y' AS " + DataTable.Result.Columns.Include + ", OITM.\"ItemCode\" AS " + DataTable.Result.Columns.Code + ", OITM.\"ItemName\" AS " + DataTable.Result.Columns.Name + " FROM \"OITM\" " + sql;
				}

				// This is the result table and the grid that shows it.
				var result = eventForm.DataTables[DataTable.Result.Uid];
				var gridResult = eventForm.Grids[Grid.Result];

				// Rows are cleared first, so a failed query leaves no old rows behind.
				result.Rows.Clear();
				try
				{
					// ExecuteQuery replaces the table's contents with the query result.
					result.ExecuteQuery(select);
				}
				catch (Exception ex)
				{
					// The message includes the database error text.
					Notification.MessageBox(LRF.Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);
					// The columns are added again so the grid columns FormatItemList expects exist
					// after a failed query.
					result.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
					result.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 20);
					result.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
				}

				// The status shows the row count, which is 0 after a failure.
				eventForm.StaticTexts[StaticText.Status].Caption = string.Format(LRF.Translation.XResults, result.Rows.Count);
				// Formatting is repeated because the query rebuilt the columns.
				FormatItemList(gridResult);
			}
			finally
			{
				// The form is unfrozen even on error.
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Puts every pane back to its starting state. Text boxes are emptied, numbers set to 0 and
		/// change boxes to "N". Integer combos go to -999, the tax group, order interval and
		/// country-of-origin combos to "X", and the import and export country combos to empty.
		/// Properties, UDF and advanced rows are reset too. The result grid and the condition
		/// fields are left as they are.
		/// </summary>
		private static void ResetAllSettings(B1Form eventForm)
		{
			try
			{
				// One freeze covers all the resets.
				eventForm.Freeze();
				// Values are written through each control's data source.
				var editTexts = eventForm.EditTexts;
				editTexts[Edittext.OptionDefaultWh].SetDatasourceValue(string.Empty);
				editTexts[Edittext.OptionInventoryUoM].SetDatasourceValue(string.Empty);
				// Numeric fields go to 0.
				editTexts[Edittext.OptionLeadTime].SetDatasourceValue(0);
				editTexts[Edittext.OptionMaximum].SetDatasourceValue(0);
				editTexts[Edittext.OptionMinimum].SetDatasourceValue(0);
				editTexts[Edittext.OptionMinimumOrderQty].SetDatasourceValue(0);
				editTexts[Edittext.OptionOrdreMultiple].SetDatasourceValue(0);
				editTexts[Edittext.OptionPreferredVendor].SetDatasourceValue(string.Empty);
				editTexts[Edittext.OptionPurchasePackagingUoM].SetDatasourceValue(string.Empty);
				editTexts[Edittext.OptionPurchaseUoM].SetDatasourceValue(string.Empty);
				editTexts[Edittext.OptionRequired].SetDatasourceValue(0);
				editTexts[Edittext.OptionSalesPackagingUoM].SetDatasourceValue(string.Empty);
				editTexts[Edittext.OptionSalesUoM].SetDatasourceValue(string.Empty);

				// Factor fields go to 0, which shows as blank.
				editTexts[Edittext.OptionPurchaseFactor1].SetDatasourceValue(0);
				editTexts[Edittext.OptionPurchaseFactor2].SetDatasourceValue(0);
				editTexts[Edittext.OptionPurchaseFactor3].SetDatasourceValue(0);
				editTexts[Edittext.OptionPurchaseFactor4].SetDatasourceValue(0);
				editTexts[Edittext.OptionSalesFactor1].SetDatasourceValue(0);
				editTexts[Edittext.OptionSalesFactor2].SetDatasourceValue(0);
				editTexts[Edittext.OptionSalesFactor3].SetDatasourceValue(0);
				editTexts[Edittext.OptionSalesFactor4].SetDatasourceValue(0);

				editTexts[Edittext.FactorOfSupplementaryUnit].SetDatasourceValue(0);

				// Every change box is unticked.
				var checkBoxes = eventForm.CheckBoxes;
				checkBoxes[Checkbox.OptionDefaultWhChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionInventoryUoMChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionLeadTimeChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionMaximumChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionMinimumChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionMinimumOrderQtyChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionOrdreMultipleChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPreferredVendorChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPurchasePackagingUoMChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPurchaseUoMChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionRequiredChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionSalesPackagingUoMChange].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionSalesUoMChange].SetDatasourceValue("N");

				// Purchase
				checkBoxes[Checkbox.OptionPurchaseFactor1Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPurchaseFactor2Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPurchaseFactor3Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionPurchaseFactor4Change].SetDatasourceValue("N");
				// Sales
				checkBoxes[Checkbox.OptionSalesFactor1Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionSalesFactor2Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionSalesFactor3Change].SetDatasourceValue("N");
				checkBoxes[Checkbox.OptionSalesFactor4Change].SetDatasourceValue("N");

				checkBoxes[Checkbox.FactorChange].SetDatasourceValue("N");

				// Integer combos go back to the -999 "do not change" entry.
				var comboBoxes = eventForm.ComboBoxes;
				comboBoxes[Combobox.OptionCustomsGroup].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionIssueMethod].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionInventoryItem].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionItemGroup].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionItemType].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionIssueMethod].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionManageByWh].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionManufacturer].SetDatasourceValue(-999);
				// The order interval, tax groups and country of origin are string combos, so they
				// get "X".
				comboBoxes[Combobox.OptionOrderInterval].SetDatasourceValue("X");
				comboBoxes[Combobox.OptionPhantomItem].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionPlanningMethod].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionProcurementMethod].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionPurchaseItem].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionFixedAssetItem].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionSalesItem].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionSetGlAccountBy].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionShippingType].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionTaxGroupPurchase].SetDatasourceValue("X");
				comboBoxes[Combobox.OptionTaxGroupSales].SetDatasourceValue("X");
				comboBoxes[Combobox.OptionValuationMethod].SetDatasourceValue(-999);
				comboBoxes[Combobox.OptionActiveInactive].SetDatasourceValue(-999);

				// The Intrastat combos are reset as well.
				comboBoxes[Combobox.CommodityCode].SetDatasourceValue(-999);
				comboBoxes[Combobox.SupplementaryUnit].SetDatasourceValue(-999);
				// The country combos go to an empty string.
				comboBoxes[Combobox.DestinationRegionCountryForImport].SetDatasourceValue(string.Empty);
				comboBoxes[Combobox.DestinationRegionStateForImport].SetDatasourceValue(-999);
				comboBoxes[Combobox.NatureOfTransactionsImport].SetDatasourceValue(-999);
				comboBoxes[Combobox.StatisticalProcedureImport].SetDatasourceValue(-999);
				comboBoxes[Combobox.RegionCountryOfExport].SetDatasourceValue(string.Empty);
				comboBoxes[Combobox.RegionStateOfExport].SetDatasourceValue(-999);
				comboBoxes[Combobox.NatureOfTransactionsExport].SetDatasourceValue(-999);
				comboBoxes[Combobox.StatisticalProcedureExport].SetDatasourceValue(-999);
				// Country of origin gets "X".
				comboBoxes[Combobox.CountryOfOrigin].SetDatasourceValue("X");
				comboBoxes[Combobox.IntrastatRelevant].SetDatasourceValue(-999);
				comboBoxes[Combobox.UseWeightInCalculation].SetDatasourceValue(-999);

				// Properties go to -999 through the same helper as the ignore button.
				ChangeAllPropertyValues(eventForm, -999);
				// UDF rows are unticked and emptied.
				ResetAllUdfValues(eventForm);
				// Advanced rows are unticked and emptied.
				ResetAllAdvancedValues(eventForm);
			}
			finally
			{
				// The form is unfrozen even if a reset throws.
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Unticks every UDF row and empties its value, so Execute sends no UDFs.
		/// </summary>
		private static void ResetAllUdfValues(B1Form eventForm)
		{
			// This is the table behind the UDF grid.
			var udfGrid = eventForm.DataTables[DataTable.Udf.Uid];

			for (int i = 0; i < udfGrid.Rows.Count; i++)
			{
				// Only Change and Value are reset; the metadata stays.
				udfGrid.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
				udfGrid.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
			}
		}

		/// <summary>
		/// Unticks every Advanced row and empties its value, so Execute sends no advanced
		/// properties.
		/// </summary>
		private static void ResetAllAdvancedValues(B1Form eventForm)
		{
			// The table read here is the Advanced one, despite the variable name.
			var udfGrid = eventForm.DataTables[DataTable.Advanced.Uid];

			// The row count is read once into i, and j walks the rows.
			for (int i = udfGrid.Rows.Count, j = 0; j < i; j++)
			{
				udfGrid.SetValue(DataTable.Advanced.Columns.Change, j, "N");
				udfGrid.SetValue(DataTable.Advanced.Columns.Value, j, string.Empty);
			}
		}

		/// <summary>
		/// Opens help for this form.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			// The base handler runs first.
			base.ShowHelp(eventForm, e);
			// The topic is set after the base call, so it replaces any topic the base set.
			e.TopicId = "MasterDataManagers";
		}
	}
}
