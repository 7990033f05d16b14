/*
 * Drives an SAP Business One form that lists business partners of a chosen card type and group and
 * looks each one up with the selected data provider. The user can then review newer address,
 * contact, tax-id and status values and write them back. The menu event opens the form, and item
 * events send combo, grid, edit and button actions to static helpers that work on the form passed
 * in. Searches and updates run on background threads through WorkerClass, which disables the
 * search and update buttons while it works. The static ParentAlive flag lets closing the form or
 * pressing stop end a running search between partners. EditFieldsHaveUnsavedValues records hand
 * edits copied into grid rows, so a new search can warn before it discards them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SAPbouiCOM;
using System.Threading;
using QuickCreate.Control.Brønnøy;
using QuickCreate.Control.NNM;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using QuickCreate.Control;

namespace QuickCreate.View
{
    /// <summary>
    /// Form module that owns every item id used on the data cleaner form; all helpers are static
    /// and receive the B1Form to act on, so the form itself is the only per-window state apart from
    /// the two static flags.
    /// </summary>
    public class DataCleanerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Static, so it is shared by every open instance; SaveEnteredValues sets it true, while
        /// opening the form, finishing a search and any update attempt set it false, and
        /// ExecuteSearch reads it to decide whether to ask before clearing the grid.
        /// </summary>
        public static bool EditFieldsHaveUnsavedValues { get; set; }

        /// <summary>
        /// Used both as the form type checked in EventItem and as the key passed to
        /// B1Form.GetFromXml in DesignForm, so changing it also abandons any layout saved under the
        /// old value.
        /// </summary>
        public const string FormType = "BOY_23_DWF";

        /// <summary>
        /// Ids of the two plain buttons; StopSearch is deliberately left out of SetButtonsEnabled,
        /// so it stays clickable while a background search runs.
        /// </summary>
        private struct Button
        {
            public const string UpdateSelected = "BOY_B1";
            public const string StopSearch = "BOY_B2";
        }

        /// <summary>
        /// The search control is a button combobox whose selected value is bound to the
        /// ProviderCode user datasource, so pressing it both starts a search and fixes which
        /// provider the search loop uses.
        /// </summary>
        public struct ButtonComboboxes
        {
            public const string SearchWithProvider = "BOY_BC1";
        }

	    /// <summary>
	    /// The card type combo is bound to the BpType datasource and the group combo to BpGroup;
	    /// selecting a card type repopulates the group combo.
	    /// </summary>
	    private struct ComboBoxes
	    {
		    public const string CardType = "BOY_CB1";
		    public const string Group = "BOY_CB2";
	    }

        /// <summary>
        /// The grid's single data table; each row carries the partner's identifiers plus both the
        /// stored (Old) and the looked-up or hand-edited (New) values, most of them in hidden
        /// columns.
        /// </summary>
        private struct DataTables
	    {
		    /// <summary>
		    /// Uid is the data table id that ClearGrid, PopulateBpGrid and
		    /// GetSelectedBusinessPartners read and write.
		    /// </summary>
		    public struct BusinessPartners
		    {
			    public const string Uid = "BOY_DT1";
			    /// <summary>
			    /// Select is the check box column that drives bulk update; only Select, BpCode and
			    /// BpName are visible after FormatBpGrid, the remaining columns hold data for the
			    /// edit fields and for the update.
			    /// </summary>
			    public struct Columns
			    {
				    public const string Select = "BOY_DT1A";
				    public const string BpCode = "BOY_DT1B";
				    public const string BpName = "BOY_DT1C";
				    public const string ProviderCode = "BOY_DT1D";
				    public const string ProviderUid = "BOY_DT1E";
				    public const string OldStreet = "BOY_DT1F";
				    public const string OldCity = "BOY_DT1G";
				    public const string OldZipCode = "BOY_DT1H";
				    public const string OldPhone = "BOY_DT1I";
				    public const string OldEmail = "BOY_DT1J";
				    public const string OldCompanyStatus = "BOY_DT1K";
				    public const string OldLastUpdate = "BOY_DT1L";
                    public const string OldFedTaxId = "BOY_DT1M";
				    public const string NewStreet = "BOY_DT1N";
				    public const string NewCity = "BOY_DT1O";
				    public const string NewZipCode = "BOY_DT1P";
				    public const string NewPhone = "BOY_DT1Q";
				    public const string NewEmail = "BOY_DT1R";
				    public const string NewCompanyStatus = "BOY_DT1S";
                    public const string NewLastUpdate = "BOY_DT1T";
                    public const string NewFedTaxId = "BOY_DT1U";
			    }
		    }
        }

	    /// <summary>
	    /// Edit fields showing the selected row; the Old fields are created disabled and stay
	    /// read-only, the New fields are enabled only while a row is selected and their edits are
	    /// copied back to that row.
	    /// </summary>
	    private struct EditTexts
	    {
		    public const string OldStreet = "BOY_E1";
		    public const string OldCity = "BOY_E2";
		    public const string OldZipCode = "BOY_E3";
		    public const string OldPhone = "BOY_E4";
		    public const string OldEmail = "BOY_E5";
		    public const string OldCompanyStatus = "BOY_E6";
            public const string OldFedTaxId = "BOY_E7";
		    public const string NewStreet = "BOY_E8";
		    public const string NewCity = "BOY_E9";
		    public const string NewZipCode = "BOY_E10";
		    public const string NewPhone = "BOY_E11";
		    public const string NewEmail = "BOY_E12";
		    public const string NewCompanyStatus = "BOY_E13";
            public const string NewFedTaxId = "BOY_E14";
	    }

	    /// <summary>
	    /// The single grid, bound to the BusinessPartners data table when DesignForm builds the
	    /// form.
	    /// </summary>
	    private struct Grids
	    {
		    public const string BusinessPartners = "BOY_G1";
	    }

	    /// <summary>
	    /// Frames drawn around the old-values and new-values edit field columns.
	    /// </summary>
	    private struct Rectangle
	    {
		    public const string OldValues = "BOY_R1";
		    public const string NewValues = "BOY_R2";
	    }

	    /// <summary>
	    /// Labels; OldValues and NewValues are also reused to show the last-update values of the
	    /// selected row and are reset to their translated titles by ClearEditTextFields.
	    /// </summary>
	    private struct StaticTexts
	    {
		    public const string Street = "BOY_S1";
		    public const string City = "BOY_S2";
		    public const string ZipCode = "BOY_S3";
		    public const string Phone = "BOY_S4";
		    public const string Email = "BOY_S5";
		    public const string CompanyStatus = "BOY_S6";
            public const string OldValues = "BOY_S7";
		    public const string NewValues = "BOY_S8";
		    public const string CardType = "BOY_S9";
		    public const string Group = "BOY_S10";
            public const string FedTaxId = "BOY_S11";
	    }

        /// <summary>
        /// Each edit field and combo is bound to one of these datasources, so SaveEnteredValues and
        /// the GetSelected helpers read the values through the datasource rather than through the
        /// item.
        /// </summary>
        private struct UserDatasources
        {
            public const string BpType = "BOY_U1";
            public const string BpGroup = "BOY_U2";
            public const string OldStreet = "BOY_U3";
            public const string OldCity = "BOY_U4";
            public const string OldZipCode = "BOY_U5";
            public const string OldPhone = "BOY_U6";
            public const string OldEmail = "BOY_U7";
            public const string OldCompanyStatus = "BOY_U8";
            public const string OldFedTaxId = "BOY_U9";
            public const string NewStreet = "BOY_U10";
            public const string NewCity = "BOY_U11";
            public const string NewZipCode = "BOY_U12";
            public const string NewPhone = "BOY_U13";
            public const string NewEmail = "BOY_U14";
            public const string NewCompanyStatus = "BOY_U15";
            public const string NewFedTaxId = "BOY_U16";
            public const string ProviderCode = "BOY_U17";
        }

        /// <summary>
        /// Form constructor.
        /// </summary>
        public DataCleanerForm(AddonData addonData) : base(addonData)
        {
            // Ties this module to the form type so the base adapter can match events and forms to
            // it.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Opens the form from its menu entry; the check runs only after the menu action and only
        /// when no form of this type is already open, so repeated clicks do not create duplicates.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);

            switch (pVal.MenuUID)
            {
                case "BOY_23_DC":
                    if (!pVal.BeforeAction && !B1Form.IsFormOpen(FormType, true))
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Event handler for all item events
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form f)
        {
            // Base handling runs first for every event, including events from other forms, before
            // the form-type filter below.
            base.EventItem(pVal, f);
            
            ///////////////////////////////////////////////////////////////////
        	// Exit if other form is the active one
        	///////////////////////////////////////////////////////////////////
            if (pVal.FormTypeEx != FormType)
            {
                // The branches below form one if-else chain, so for each event at most one branch
                // runs, in the order written.
                return;
            }

            // A new card type changes which groups are valid, so the group combo is rebuilt and
            // reset to its first entry.
            if (pVal.IsComboSelect(ComboBoxes.CardType))
            {
                FormatBpGroupComboBox(f);
            }


            ///////////////////////////////////////////////////////////////////
            // Buttons
            ///////////////////////////////////////////////////////////////////
            else if (pVal.IsItemPressed(ButtonComboboxes.SearchWithProvider))
            {
                // Starting a search goes through ExecuteSearch, which may prompt about unsaved
                // edits before the grid is cleared.
                ExecuteSearch(f);
            }

            else if (pVal.IsItemPressed(Grids.BusinessPartners) && pVal.ColUID == "RowsHeader")
            {
                // A click on a row header with Row -1 is the header cell itself, so it clears the
                // edit fields; any real row loads that row's values into them.
                if (pVal.Row != -1)
                {
                    DisplaySelectedBpValues(f);
                }
                else
                {
                    // No row is selected, so the edit fields are emptied and the New fields are
                    // disabled again.
                    ClearEditTextFields(f);
                }
            }

            else if (pVal.IsItemPressed(Grids.BusinessPartners, DataTables.BusinessPartners.Columns.Select) && pVal.Row == -1)
            {
                // Row -1 on the Select column is the column title, which toggles all check boxes;
                // FormatBpGrid then reapplies the column captions, visibility and sizes.
                Module.HandleSelectAll(f, f.Grids[pVal.ItemUID], pVal.ColUID);
                FormatBpGrid(f);
            }

            //Enter new address data
            else if (pVal.IsValidate(EditTexts.NewStreet) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewStreet].ValueAsString))
            {
                // Each New field branch fires only when validation reports a change and the field
                // is not empty, so clearing a field to empty is not copied into the row;
                // SaveEnteredValues then copies all seven New fields, not only the changed one.
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewCity) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewCity].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewZipCode) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewZipCode].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewPhone) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewPhone].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewEmail) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewEmail].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewCompanyStatus) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewCompanyStatus].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsValidate(EditTexts.NewFedTaxId) && pVal.ItemChanged && !string.IsNullOrEmpty(f.EditTexts[EditTexts.NewFedTaxId].ValueAsString))
            {
                SaveEnteredValues(f);
            }

            else if (pVal.IsItemPressed(Button.UpdateSelected))
            {
                // Updates every checked row, not the row shown in the edit fields, after a
                // confirmation prompt.
                UpdateBusinessPartnerData(f);
            }

            else if (pVal.IsFormClosed())
            {
                // Clearing the shared flag makes a running search loop stop after its current
                // partner and skip filling the grid.
                WorkerClass.ParentAlive = false;
            }

            else if (pVal.IsItemPressed(Button.StopSearch))
            {
                // Same effect as closing the form, but the form stays open; the worker then posts
                // the search-canceled message and re-enables the buttons.
                WorkerClass.ParentAlive = false;
            }
        }

		/// <summary>
		/// Validates there are no unsaved changed before executing search
		/// </summary>
		/// <param name="f">Form that executes whole search</param>
        private static void ExecuteSearch(B1Form f)
        {
            // Filters are read before any prompt, so the search uses the values shown when the
            // button was pressed.
            var bpGroup = GetSelectedBpGroup(f);
            var bpType = GetSelectedBpType(f);
            var selectedProvider = GetSelectedProvider(f);

            // When the user declines the prompt nothing happens, and the grid and its unsaved
            // edits remain.
            if (EditFieldsHaveUnsavedValues)
            {
                if (Notification.Prompt(LRF.Translation.UnsavedDataWilBeLostDoYouWantToContinueWithoutSaving))
                {
                    // The user accepted losing the edits; the search clears the grid and later
                    // resets the unsaved flag.
                    ExecuteOutdatedDataSearch(f, bpType, bpGroup, selectedProvider);
                }
            }

            else
            {
                ExecuteOutdatedDataSearch(f, bpType, bpGroup, selectedProvider);
            }
        }

		/// <summary>
		/// Gets the B1Form's selected Business Partner card type as a string.
		/// </summary>
		/// <param name="f">The B1Form to get the selected Business Partner card type from.</param>
		/// <returns>The B1Form's selected Business Partner card type as a string, e.g: "C".</returns>
		private static string GetSelectedBpType(B1Form f)
		{
			// Reads the bound datasource rather than the combo, so the result is the stored key
			// such as "C", not its description.
			return f.UserDatasources[UserDatasources.BpType].ValueAsString;
		}

		/// <summary>
		/// Gets the B1Form's selected Business Partner group as a string.
		/// </summary>
		/// <param name="f">The B1Form to get the selected Business Partner group from.</param>
		/// <returns>The B1Form's selected Business Partner group as a string, e.g: "101".</returns>
        private static string GetSelectedBpGroup(B1Form f)
        {
            // Empty string when the prepended All entry is chosen, since that entry is added with
            // an empty key.
            return f.UserDatasources[UserDatasources.BpGroup].ValueAsString;
        }

        /// <summary>
        /// Fills the card type combo with every business partner type, using the Any key option.
        /// </summary>
        public static void PopulateBpTypeComboBox(B1Form f)
        {
            f.ComboBoxes[ComboBoxes.CardType].SetValidValues(ValidValuesHelper.Common.GetBpTypes(BpTypeValidValueKeyOption.Any));
        }

        /// <summary>
        /// Populate card type combobox with possible card types (valid values)
        /// </summary>
        private static void FormatBpTypeComboBox(B1Form f)
        {
            // Valid values must exist before SelectByIndex(0), otherwise there is no first entry
            // to select.
            PopulateBpTypeComboBox(f);
            var comboBox = f.ComboBoxes[ComboBoxes.CardType];
            comboBox.ExpandType = BoExpandType.et_ValueDescription;
            // Selecting index 0 writes the first type into the BpType datasource, which OpenForm
            // relies on when it builds the group combo afterwards.
            comboBox.SelectByIndex(0);
        }

        /// <summary>
        /// Populate group combobox with possible groups (valid values), based on the chosen type
        /// </summary>
        public static void PopulateBpGroupComboBox(B1Form f, string type)
        {
            // Clear removes the previous type's groups, so a card type other than S, C or L leaves
            // the group combo empty.
            var comboBox = f.ComboBoxes[ComboBoxes.Group];
            comboBox.Clear();

            // Each known type gets its group list with an extra entry of empty key and the
            // translated All text passed to the helper by ref.
            switch (type)
            {
                case "S":
                    var suppGroups = ValidValuesHelper.Common.BpSupplierGroups;
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SBO.QuariFen.LRF.SboTranslation.All), ref suppGroups);
                    comboBox.SetValidValues(suppGroups);
                    break;

                case "C":
                    var custGroups = ValidValuesHelper.Common.BpCustomerGroups;
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SBO.QuariFen.LRF.SboTranslation.All), ref custGroups);
                    comboBox.SetValidValues(custGroups);
                    break;

                // Type L is filled from the customer group list, the same source as type C.
                case "L":
                    var leadGroups = ValidValuesHelper.Common.BpCustomerGroups;
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SBO.QuariFen.LRF.SboTranslation.All), ref leadGroups);
                    comboBox.SetValidValues(leadGroups);
                    break;
            }
          
            // FormatBpGroupComboBox overrides this to value-and-description right after
            // populating.
            comboBox.ExpandType = BoExpandType.et_DescriptionOnly;
        }

        /// <summary>
        /// Rebuilds the group combo for the currently selected card type and selects its first
        /// entry, writing it to the BpGroup datasource.
        /// </summary>
        private static void FormatBpGroupComboBox(B1Form f)
        {
            var selectedType = GetSelectedBpType(f);
            PopulateBpGroupComboBox(f, selectedType);

            var comboBox = f.ComboBoxes[ComboBoxes.Group];
            comboBox.ExpandType = BoExpandType.et_ValueDescription;
            comboBox.SelectByIndex(0);
        }

        /// <summary>
        /// Format the grid columns
        /// </summary>
        private static void FormatBpGrid(B1Form f)
        {
            // Freeze batches the many column changes into one redraw; the finally block unfreezes
            // even if a column lookup throws.
            try
            {
                f.Freeze();

	            B1Grid grid = f.Grids[Grids.BusinessPartners];

				// The check box column gets no caption, leaving only the boxes and the select-all
				// click on its title.
				grid.CheckBoxColumns[DataTables.BusinessPartners.Columns.Select].TitleObject.Caption = string.Empty;

                // Code and name are the only columns left visible; both are read-only and
                // sortable, and the code column gets a linked object type so it shows a link
                // arrow.
                var bpCodeDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.BpCode];
	            bpCodeDataCol.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.BpCode;
	            bpCodeDataCol.Editable = false;
	            bpCodeDataCol.LinkedObjectType = "2";
	            bpCodeDataCol.TitleObject.Sortable = true;

                var bpNameDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.BpName];
	            bpNameDataCol.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.BpName;
                bpNameDataCol.Editable = false;
				bpNameDataCol.TitleObject.Sortable = true;

                // Provider columns are kept hidden; GetSelectedBusinessPartners still reads them
                // for the update.
                var providerCodeDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.ProviderCode];
                providerCodeDataCol.TitleObject.Caption = string.Empty;
                providerCodeDataCol.Editable = false;
                providerCodeDataCol.Visible = false;

                var providerUidDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.ProviderUid];
                providerUidDataCol.TitleObject.Caption = string.Empty;
                providerUidDataCol.Editable = false;
                providerUidDataCol.Visible = false;

                // All Old and New value columns are hidden and read-only in the grid; they are
                // shown and edited only through the edit fields beside it.
                var oldStreetDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldStreet];
	            oldStreetDataCol.TitleObject.Caption = string.Empty;
	            oldStreetDataCol.Editable = false;
	            oldStreetDataCol.Visible = false;

                var oldCityDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldCity];
	            oldCityDataCol.TitleObject.Caption = string.Empty;
	            oldCityDataCol.Editable = false;
	            oldCityDataCol.Visible = false;

                var oldZipCodeDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldZipCode];
	            oldZipCodeDataCol.TitleObject.Caption = string.Empty;
	            oldZipCodeDataCol.Editable = false;
	            oldZipCodeDataCol.Visible = false;

                var oldPhoneDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldPhone];
	            oldPhoneDataCol.TitleObject.Caption = string.Empty;
	            oldPhoneDataCol.Editable = false;
	            oldPhoneDataCol.Visible = false;

                var oldEmailDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldEmail];
	            oldEmailDataCol.TitleObject.Caption = string.Empty;
	            oldEmailDataCol.Editable = false;
	            oldEmailDataCol.Visible = false;

                var oldCompanyStatusDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldCompanyStatus];
	            oldCompanyStatusDataCol.TitleObject.Caption = string.Empty;
	            oldCompanyStatusDataCol.Editable = false;
	            oldCompanyStatusDataCol.Visible = false;

                var oldLastUpdatedDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldLastUpdate];
                oldLastUpdatedDataCol.TitleObject.Caption = string.Empty;
                oldLastUpdatedDataCol.Editable = false;
                oldLastUpdatedDataCol.Visible = false;

                var oldFedTaxIdDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.OldFedTaxId];
                oldFedTaxIdDataCol.TitleObject.Caption = string.Empty;
                oldFedTaxIdDataCol.Editable = false;
                oldFedTaxIdDataCol.Visible = false;

                var newStreetDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewStreet];
                newStreetDataCol.TitleObject.Caption = string.Empty;
                newStreetDataCol.Editable = false;
                newStreetDataCol.Visible = false;

                var newCityDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewCity];
                newCityDataCol.TitleObject.Caption = string.Empty;
                newCityDataCol.Editable = false;
                newCityDataCol.Visible = false;

                var newZipCodeDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewZipCode];
                newZipCodeDataCol.TitleObject.Caption = string.Empty;
                newZipCodeDataCol.Editable = false;
                newZipCodeDataCol.Visible = false;

                var newPhoneDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewPhone];
                newPhoneDataCol.TitleObject.Caption = string.Empty;
                newPhoneDataCol.Editable = false;
                newPhoneDataCol.Visible = false;

                var newEmailDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewEmail];
                newEmailDataCol.TitleObject.Caption = string.Empty;
                newEmailDataCol.Editable = false;
                newEmailDataCol.Visible = false;
                
                var newCompanyStatusDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewCompanyStatus];
                newCompanyStatusDataCol.TitleObject.Caption = string.Empty;
                newCompanyStatusDataCol.Editable = false;
                newCompanyStatusDataCol.Visible = false;

                var newLastUpdatedDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewLastUpdate];
                newLastUpdatedDataCol.TitleObject.Caption = string.Empty;
                newLastUpdatedDataCol.Editable = false;
                newLastUpdatedDataCol.Visible = false;

                var newFedTaxIdDataCol = grid.EditTextColumns[DataTables.BusinessPartners.Columns.NewFedTaxId];
                newFedTaxIdDataCol.TitleObject.Caption = string.Empty;
                newFedTaxIdDataCol.Editable = false;
                newFedTaxIdDataCol.Visible = false;

                // Runs after hiding columns so widths fit the two visible text columns.
                grid.AutoResizeColumns();
            }

            finally
            {
                // Unfreeze in finally keeps the form usable even when formatting fails part way.
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Removes all rows from the data table, which also empties the grid bound to it.
        /// </summary>
        private static void ClearGrid(B1Form f)
        {
            f.DataTables[DataTables.BusinessPartners.Uid].Rows.Clear();
        }

        /// <summary>
        /// Runs on the UI thread: clears the grid first so old rows are gone before the worker
        /// starts, then hands the filters to a new thread and returns at once.
        /// </summary>
        private static void ExecuteOutdatedDataSearch(B1Form f, string bpType, string bpGroup, string providerCode)
        {
            try
            {
                // Clearing here, before the thread starts, means a search canceled later leaves an
                // empty grid rather than stale results.
                ClearGrid(f);
                // This constructor also sets WorkerClass.ParentAlive to true, so a stop pressed
                // during an earlier search does not cancel the new one.
                WorkerClass doWork = new WorkerClass(f, bpType, bpGroup, providerCode);
                Thread oThread = new Thread(doWork.ExecuteOutdatedDataSearch);
                oThread.Start();
            }

            catch (Exception exception)
            {
                // Only failures while creating or starting the thread are caught here; errors
                // inside the search are reported by the worker itself.
                Notification.MessageBox("Unexpected error: " + exception);
            }
        }
		
        /// <summary>
        /// Looks up each partner with the provider currently selected on the form and returns only
        /// the partners whose provider data differs. Partners that the provider returns nothing for
        /// are collected apart and can be shown in UpdateBPDataErrorForm. parentAlive is taken by
        /// ref, so each loop check reads the live static flag and a stop ends the loop early.
        /// </summary>
        public static List<BpDataToCompare> SearchBusinessPartnersForOutdatedData(B1Form f, List<BpDataToCompare> businessPartners, ref bool parentAlive)
        {
            var bpsWithNewInfo = new List<BpDataToCompare>();
            var businessPartnersWithMissingInfo = new List<BpDataToCompare>();
            // The total is fixed at the start, so the status text shows progress against the full
            // input count even when the loop is stopped early.
            var bpsTotal = businessPartners.Count;
            string summery = string.Empty;

            // Four counters feed the status text; each processed partner adds to bpsFound and to
            // exactly one of up-to-date, outdated or invalid provider uid.
            var bpsFound = 0;
            var bpsUpToDate = 0;
            var bpsOutdated = 0;
            var bpsWithInvalidProviderUid = 0;

            // Calls the provider once for each partner, in list order; an empty list skips the
            // loop and leaves summery empty.
            foreach (var businessPartner in businessPartners)
            {
                // Checked before each lookup, so a stop takes effect after the partner in progress
                // finishes.
                if (!parentAlive)
                {
                    break;
                }

                BpDataToCompare selectedBpData = null;
                // Read again from the form on each pass, so changing the provider selection during
                // a search affects the remaining partners.
                var selectedProvider = GetSelectedProvider(f);

                // Only provider codes "3" and "2" have a lookup; any other code leaves
                // selectedBpData null, and the partner is counted as having an invalid provider
                // uid.
                switch (selectedProvider)
                {
                    case "3":
                        selectedBpData = NnmSearchController.SearchByTdcIdPeopleCompanySwitch(businessPartner.BpProviderUid);
                        break;

                    case "2":
                        selectedBpData = BrønnøyBpMatchAndCleanSearchController.DataCleanerSearch(businessPartner.BpProviderUid);
                        break;
                }

                // A null result means no data came back for this provider uid, so only the stored
                // Old values are kept for the missing-info list.
                if (selectedBpData == null)
                {
                    var newBpData = new BpDataToCompare
                    {
                        BpCode = businessPartner.BpCode,
                        BpName = businessPartner.BpName,
                        ProviderCode = businessPartner.ProviderCode,
                        BpProviderUid = businessPartner.BpProviderUid,
                        OldStreet = businessPartner.OldStreet,
                        OldCity = businessPartner.OldCity,
                        OldZipCode = businessPartner.OldZipCode,
                        OldPhone = businessPartner.OldPhone,
                        OldEmail = businessPartner.OldEmail,
                        OldFedTaxId = businessPartner.OldFedTaxId,
                        OldCompanyStatus = businessPartner.OldCompanyStatus,
                        OldLastUpdated = businessPartner.OldLastUpdated
                    };

                    // Missing-info partners never reach the returned list and never appear in the
                    // grid.
                    businessPartnersWithMissingInfo.Add(newBpData);
                    bpsWithInvalidProviderUid++;
                }

                else
                {
                    // For provider "3" a partner whose provider update date is not newer than the
                    // stored one counts as up to date without comparing fields; other providers
                    // always go on to the field comparison.
                    if ((selectedProvider == "3") && !(DataCleanerController.BpHasNewUpdateDate(businessPartner.OldLastUpdated, selectedBpData.NewLastUpdated)))
                    {
                        bpsUpToDate++;
                    }
                    else
                    {
                        // Merges the stored Old values with the provider's New values so
                        // BpDataIsUpToDate can compare both sides of the same record.
                        var updatedBpData = new BpDataToCompare
                        {
                            BpCode = businessPartner.BpCode,
                            BpName = businessPartner.BpName,
                            ProviderCode = businessPartner.ProviderCode,
                            BpProviderUid = businessPartner.BpProviderUid,
                            OldStreet = businessPartner.OldStreet,
                            OldCity = businessPartner.OldCity,
                            OldZipCode = businessPartner.OldZipCode,
                            OldPhone = businessPartner.OldPhone,
                            OldEmail = businessPartner.OldEmail,
                            OldFedTaxId = businessPartner.OldFedTaxId,
                            OldCompanyStatus = businessPartner.OldCompanyStatus,
                            OldLastUpdated = businessPartner.OldLastUpdated,
                            NewStreet = selectedBpData.NewStreet,
                            NewCity = selectedBpData.NewCity,
                            NewZipCode = selectedBpData.NewZipCode,
                            NewPhone = selectedBpData.NewPhone,
                            NewEmail = selectedBpData.NewEmail,
                            NewFedTaxId = selectedBpData.NewFedTaxId,
                            NewCompanyStatus = selectedBpData.NewCompanyStatus,
                            NewLastUpdated = selectedBpData.NewLastUpdated
                        };

                        // Only partners whose merged record is judged not up to date are returned
                        // and shown in the grid.
                        if (!DataCleanerController.BpDataIsUpToDate(updatedBpData))
                        {
                            bpsWithNewInfo.Add(updatedBpData);
                            bpsOutdated++;
                        }

                        else
                        {
                            bpsUpToDate++;
                        }
                    }
                }

                // Counted for every processed partner, whatever the result, so bpsFound equals the
                // sum of the other three counters.
                bpsFound++;

                // For example with 10 partners, after 4 where 2 matched, 1 differed and 1 had no
                // data, the text reads "4/10 of BP processed. 2 BP are up to date. 1 BP are
                // outdated. 1 BP have invalid provider Uid."
                summery = bpsFound + "/" + bpsTotal + " of BP processed. ";
                summery += bpsUpToDate + " BP are up to date. ";
                summery += bpsOutdated + " BP are outdated. ";
                summery += bpsWithInvalidProviderUid + " BP have invalid provider Uid.";
                
				Notification.StatusbarWarning(summery);
            }

            // After the loop the last progress text is shown again as a success message; it stays
            // empty only when no partner was processed.
            if (!string.IsNullOrEmpty(summery))
            {
                Notification.StatusbarSuccess(summery);
            }

            // Both conditions must hold, so a stopped or closed search never asks about missing
            // partners.
            if ((businessPartnersWithMissingInfo.Count > 0) & parentAlive)
            {
                var message = string.Empty;
                var businessPartnersNotAdded = businessPartnersWithMissingInfo.Count;

                // Picks a singular or plural message; in the plural case the count is put in front
                // of the translated text.
                if (businessPartnersNotAdded == 1)
                {
                    message += LRF.Translation.OneBusinessPartnerWasNotAddedDueToMissingInformationForTheNecessaryLookup;
                    message = message + " \n" + LRF.Translation.WouldYouLikeToSeeTheBusinessPartner;
                }

                else
                {
                    message += businessPartnersNotAdded + LRF.Translation.BusinessPartnersWereNotAddedDueToMissingInformationForTheNecessaryLookup;
                    message = message + " \n" + LRF.Translation.WouldYouLikeToSeeTheBusinessPartners;
                }

                // The list of missing-info partners is shown only if the user agrees.
                if (Notification.Prompt(message))
                {
                    UpdateBPDataErrorForm.OpenForm(businessPartnersWithMissingInfo);
                }
            }

            // May be empty when every partner was up to date or lacked data; PopulateBpGrid then
            // leaves an empty grid.
            return bpsWithNewInfo;
        }

        /// <summary>
        /// Populate the grid with the search results
        /// </summary>
        private static void PopulateBpGrid(B1Form f, List<BpDataToCompare> businessPartners)
        {
            try
            {
                // Freeze hides the row by row filling until all values are set.
                f.Freeze();

                B1DataTable dataTable = f.DataTables[DataTables.BusinessPartners.Uid];

                // Clearing and then adding Count rows gives exactly one row for each partner,
                // indexed 0 to Count-1 in list order.
                dataTable.Rows.Clear();
                dataTable.Rows.Add(businessPartners.Count);

                var index = 0;
                foreach (var businessPartner in businessPartners)
                {
                    // Every result row starts checked, so Update Selected acts on all found
                    // partners unless the user unchecks some.
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.Select, index, true);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.BpCode, index, businessPartner.BpCode);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.BpName, index, businessPartner.BpName);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.ProviderCode, index, businessPartner.ProviderCode);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.ProviderUid, index, businessPartner.BpProviderUid);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldStreet, index, businessPartner.OldStreet);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldCity, index, businessPartner.OldCity);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldZipCode, index, businessPartner.OldZipCode);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldPhone, index, businessPartner.OldPhone);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldEmail, index, businessPartner.OldEmail);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldFedTaxId, index, businessPartner.OldFedTaxId);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldCompanyStatus, index, businessPartner.OldCompanyStatus);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.OldLastUpdate, index, businessPartner.OldLastUpdated);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewStreet, index, businessPartner.NewStreet);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewCity, index, businessPartner.NewCity);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewZipCode, index, businessPartner.NewZipCode);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewPhone, index, businessPartner.NewPhone);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewEmail, index, businessPartner.NewEmail);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewFedTaxId, index, businessPartner.NewFedTaxId);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewCompanyStatus, index, businessPartner.NewCompanyStatus);
                    dataTable.SetValue(DataTables.BusinessPartners.Columns.NewLastUpdate, index, businessPartner.NewLastUpdated);
                    index++;
                }

                // The rows have changed, so values still shown in the edit fields no longer match
                // any selection and are cleared.
                ClearEditTextFields(f);
            }

            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Resets the detail area to its empty state: resizes the grid columns, restores the
        /// translated Old/New titles that DisplaySelectedBpValues replaces, empties every field and
        /// disables the New fields.
        /// </summary>
        private static void ClearEditTextFields(B1Form f)
        {
            try
            {
                f.Freeze();

                f.Grids[Grids.BusinessPartners].AutoResizeColumns();

                // DisplaySelectedBpValues reuses these labels for last-update values, so the
                // titles have to be put back here.
                f.StaticTexts[StaticTexts.OldValues].Caption = LRF.Translation.OldValues;
                f.StaticTexts[StaticTexts.NewValues].Caption = LRF.Translation.NewValues;

                //OLD VALUES
                f.EditTexts[EditTexts.OldStreet].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldCity].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldZipCode].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldPhone].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldEmail].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldFedTaxId].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.OldCompanyStatus].SetDatasourceValue(string.Empty);

                //NEW VALUES
                f.EditTexts[EditTexts.NewStreet].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewCity].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewZipCode].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewPhone].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewEmail].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewFedTaxId].SetDatasourceValue(string.Empty);
                f.EditTexts[EditTexts.NewCompanyStatus].SetDatasourceValue(string.Empty);

                // The New fields stay disabled until a row is selected again, so no edit can be
                // made without a target row.
                SetNewValueEditTextsEnabled(f, false);
            }

            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Toggles only the seven New edit fields; the Old fields keep the disabled state set when
        /// the form was designed.
        /// </summary>
        private static void SetNewValueEditTextsEnabled(B1Form f, bool enabled)
        {
            f.EditTexts[EditTexts.NewStreet].Enabled = enabled;
            f.EditTexts[EditTexts.NewCity].Enabled = enabled;
            f.EditTexts[EditTexts.NewZipCode].Enabled = enabled;
            f.EditTexts[EditTexts.NewPhone].Enabled = enabled;
            f.EditTexts[EditTexts.NewEmail].Enabled = enabled;
            f.EditTexts[EditTexts.NewFedTaxId].Enabled = enabled;
            f.EditTexts[EditTexts.NewCompanyStatus].Enabled = enabled;
        }

        /// <summary>
        /// Disables the search button combobox and the update button during background work; the
        /// stop button is not touched, so a search can still be canceled.
        /// </summary>
        private static void SetButtonsEnabled(B1Form f, bool enabled)
        {
            f.Buttons[ButtonComboboxes.SearchWithProvider].Enabled = enabled;
            f.Buttons[Button.UpdateSelected].Enabled = enabled;
        }

        /// <summary>
        /// Change the data sources for the edit texts when the selected business object's data are changed
        /// </summary>
        private static void DisplaySelectedBpValues(B1Form f)
        {
            try
            {
                f.Freeze();

                // Enables the New fields first so the user can edit the values loaded below.
                SetNewValueEditTextsEnabled(f, true);

                // Takes the first selected grid row and copies its Old and New columns into the
                // bound edit fields.
                var selectedRow = f.Grids[Grids.BusinessPartners].Rows.SelectedRows.FirstOrDefault();

                //OLD VALUES
                f.EditTexts[EditTexts.OldStreet].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldStreet));
                f.EditTexts[EditTexts.OldCity].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldCity));
                f.EditTexts[EditTexts.OldZipCode].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldZipCode));
                f.EditTexts[EditTexts.OldPhone].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldPhone));
                f.EditTexts[EditTexts.OldEmail].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldEmail));
                f.EditTexts[EditTexts.OldFedTaxId].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldFedTaxId));
                f.EditTexts[EditTexts.OldCompanyStatus].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldCompanyStatus));

                //NEW VALUES
                f.EditTexts[EditTexts.NewStreet].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewStreet));
                f.EditTexts[EditTexts.NewCity].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewCity));
                f.EditTexts[EditTexts.NewZipCode].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewZipCode));
                f.EditTexts[EditTexts.NewPhone].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewPhone));
                f.EditTexts[EditTexts.NewEmail].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewEmail));
                f.EditTexts[EditTexts.NewFedTaxId].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewFedTaxId));
                f.EditTexts[EditTexts.NewCompanyStatus].SetDatasourceValue(selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewCompanyStatus));

                // These two values come from the last-update columns; the old one falls back to a
                // translated "no date found" text when empty.
                var taxStatus = selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.OldLastUpdate);
                var newTaxStatus = selectedRow.GetValueAsString(DataTables.BusinessPartners.Columns.NewLastUpdate);
                if (!string.IsNullOrEmpty(taxStatus))
                {
                    f.StaticTexts[StaticTexts.OldValues].Caption = taxStatus;
                }
                else
                {
                    f.StaticTexts[StaticTexts.OldValues].Caption = LRF.Translation.NoLastUpdateDateFound;
                }

                // The new-values label always shows the provider's last-update value, and is left
                // blank if that value is empty.
                f.StaticTexts[StaticTexts.NewValues].Caption = newTaxStatus;

            }

            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// When a new value is entered, the new values are saved in the selected grid row
        /// </summary>
        /// <param name="f"></param>
        private static void SaveEnteredValues(B1Form f)
        {
            try
            {
                f.Freeze();

                // Values are read from the bound datasources, so they reflect what the user typed
                // once the field has validated.
                var street = f.UserDatasources[UserDatasources.NewStreet].ValueAsString;
                var city = f.UserDatasources[UserDatasources.NewCity].ValueAsString;
                var zipCode = f.UserDatasources[UserDatasources.NewZipCode].ValueAsString;
                var phone = f.UserDatasources[UserDatasources.NewPhone].ValueAsString;
                var email = f.UserDatasources[UserDatasources.NewEmail].ValueAsString;
                var companyStatus = f.UserDatasources[UserDatasources.NewCompanyStatus].ValueAsString;
                var fedTaxId = f.UserDatasources[UserDatasources.NewFedTaxId].ValueAsString;
                // Writes go to the selected grid row; if no row is selected nothing is written,
                // but the unsaved flag is still set.
                var selectedRow = f.Grids[Grids.BusinessPartners].Rows.SelectedRows.FirstOrDefault();

                // All seven New columns are overwritten from the edit fields together, keeping the
                // row consistent with what is shown.
                if (selectedRow != null)
                {
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewStreet, street);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewCity, city);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewZipCode, zipCode);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewPhone, phone);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewEmail, email);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewCompanyStatus, companyStatus);
                    selectedRow.SetValue(DataTables.BusinessPartners.Columns.NewFedTaxId, fedTaxId);
                }

                // Marks hand edits as pending so a new search asks before the grid is cleared.
                EditFieldsHaveUnsavedValues = true;
            }

            finally
            {
                f.UnFreeze();
            }
        }

		/// <summary>
		/// Gets the checked rows (BPs) from the Business Partner data table.
		/// </summary>
		/// <param name="f">The B1Form to get the the Business Partners from.</param>
		/// <returns>A list of type <see cref="BpDataToCompare"/> with the checked Business Partner rows from the Business Partner data table.</returns>
		private static List<BpDataToCompare> GetSelectedBusinessPartners(B1Form f)
        {
            var retArray = new List<BpDataToCompare>();

            foreach (B1DataRow row in f.DataTables[DataTables.BusinessPartners.Uid].Rows)
            {
                // Only checked rows are taken; their identifiers and New values are copied, while
                // the Old values are not read.
                if (row.GetValueAsBoolean(DataTables.BusinessPartners.Columns.Select))
                {
                    // Each checked row becomes a fresh BpDataToCompare that the update worker can
                    // use after the grid is cleared.
                    retArray.Add(new BpDataToCompare
                    {
                        BpCode = row.GetValueAsString(DataTables.BusinessPartners.Columns.BpCode),
                        BpName = row.GetValueAsString(DataTables.BusinessPartners.Columns.BpName),
                        ProviderCode = row.GetValueAsString(DataTables.BusinessPartners.Columns.ProviderCode),
                        BpProviderUid = row.GetValueAsString(DataTables.BusinessPartners.Columns.ProviderUid),
                        NewLastUpdated = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewLastUpdate),
                        NewStreet = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewStreet),
                        NewCity = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewCity),
                        NewZipCode = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewZipCode),
                        NewPhone = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewPhone),
                        NewEmail = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewEmail),
                        NewFedTaxId = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewFedTaxId),
                        NewCompanyStatus = row.GetValueAsString(DataTables.BusinessPartners.Columns.NewCompanyStatus)
                    });
                }
            }

            return retArray;
        }

		/// <summary>
		/// Updates the selected Business Partner(s) in the data table with the new information.
		/// </summary>
		/// <param name="eventForm">The B1Form to update the checked Business Partners in.</param>
		private static void UpdateBusinessPartnerData(B1Form eventForm)
        {
            //Selected Bp
            var selectedBusinessPartners = GetSelectedBusinessPartners(eventForm);
            // Zero checked rows skips the prompt and shows an error in the status bar instead.
            var selectedBpCount = selectedBusinessPartners.Count;
            
            if (selectedBpCount > 0)
            {
                var message = string.Empty;

                // The confirmation text uses the singular form for one partner and the plural form
                // otherwise.
                if (selectedBpCount == 1)
                {
                    message = LRF.Translation.AreYouSureYouWishToUpdateTheSelectedBusinessPartner;
                }

                else
                {
                    message = LRF.Translation.AreYouSureYouWishToUpdateTheSelectedBusinessPartners;
                }

                // On confirmation the update runs on a background thread; declining leaves the
                // grid unchanged.
                if (Notification.Prompt(message))
                {
                    Notification.StatusbarWarning(LRF.Translation.UpdatingBusinessPartners);
                    
                    try
                    {
                        // The update uses the default provider from ProviderController, not the
                        // provider currently chosen in the search combobox.
                        var provider = ProviderController.GetDefaultProvider();
                        var doWork = new WorkerClass(eventForm, selectedBusinessPartners, provider);
                        var oThread = new Thread(doWork.ExecuteUpdate);
                        oThread.Start();
                    }

                    catch (Exception exception)
                    {
                        Notification.MessageBox("Unexpected error: " + exception);
                    }
                }

            }
            else //If no bp are selected
            {
	            Notification.StatusbarError(LRF.Translation.NoBusinessPartnerSelcted);
            }

            // Reset on every path, including a declined prompt and an empty selection, so the next
            // search no longer warns about earlier edits.
            EditFieldsHaveUnsavedValues = false;
        }

        /// <summary>
        /// Shows the provider search control only when at least one provider is active; the visible
        /// count comes from GetActiveProviders while the listed values come from
        /// GetActiveProvidersForDataCleanAndBpMatch.
        /// </summary>
        private static void PopulateProviderButtonCombobox(B1Form f)
        {
            var numbersOfActiveProviders = ProviderController.GetActiveProviders().Count;
            var providerComboBox = f.ButtonComboboxes[ButtonComboboxes.SearchWithProvider];

            // With active providers the search control becomes the form's default button, gets its
            // provider list and has the default provider preselected.
            if (numbersOfActiveProviders > 0)
            {
                f.DefButton = ButtonComboboxes.SearchWithProvider;
                providerComboBox.Visible = true;
                f.ButtonComboboxes[ButtonComboboxes.SearchWithProvider].SetValidValues(ProviderController.GetActiveProvidersForDataCleanAndBpMatch());
                f.ButtonComboboxes[ButtonComboboxes.SearchWithProvider].ExpandType = BoExpandType.et_ValueDescription;
                SetDefaultProvider(f);
            }
            else
            {
                // With no active providers the search control is hidden, so no search can be
                // started from this form.
                providerComboBox.Visible = false;
            }
        }

        /// <summary>
        /// Preselects a provider by writing to the ProviderCode datasource that the search control
        /// is bound to.
        /// </summary>
        private static void SetDefaultProvider(B1Form f)
        {
            var defaultProvider = ProviderController.GetDefaultProvider();

            // A non-empty default provider code is written as is.
            if (!defaultProvider.Equals(string.Empty))
            {
                f.UserDatasources[UserDatasources.ProviderCode].ValueAsString = defaultProvider;
            }

            else
            {
                // Without a default provider the datasource holds the translated Provider label
                // instead of a provider code.
                f.UserDatasources[UserDatasources.ProviderCode].ValueAsString = LRF.Translation.Provider;
            }
        }

        /// <summary>
        /// Returns the bound provider value; the search loop compares it with "3" and "2" to choose
        /// a lookup.
        /// </summary>
        private static string GetSelectedProvider(B1Form f)
        {
            return f.UserDatasources[UserDatasources.ProviderCode].ValueAsString;
        }

        /// <summary>
        /// Builds or loads the form, then sets up grid, combos, provider control and edit field
        /// state inside one freeze.
        /// </summary>
        private static void OpenForm()
        {
            // DesignForm either returns the saved layout or builds it from scratch and saves it.
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // Formatting runs each time the form opens, since the saved layout does not cover
                // column settings or combo values.
                FormatBpGrid(eventForm);
                FormatBpTypeComboBox(eventForm);
                PopulateProviderButtonCombobox(eventForm);
                SetNewValueEditTextsEnabled(eventForm, false);

                // A new form starts with no pending edits, clearing any value left in the static
                // flag by a previous window.
                EditFieldsHaveUnsavedValues = false;
            }
            finally
            {
                eventForm.UnFreeze();
            }

            // Runs after FormatBpTypeComboBox has written the first card type to BpType, which it
            // reads to choose the group list.
            FormatBpGroupComboBox(eventForm);
        }

        /// <summary>
        /// Returns the layout loaded from XML when it exists; otherwise it builds every datasource,
        /// item, data table and position by code and saves the result, so later opens take the
        /// first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A non-null form here skips the whole builder block below.
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                // Fixed border, 890 by 450, titled with the translated data cleaner caption.
                eventForm = new B1Form(LRF.Translation.QuickCreateDataCleaner, FormType, BoFormBorderStyle.fbs_Fixed, 890, 450, false);

                // The Old and New text datasources are 254 characters each; the edit fields below
                // are bound to them by id.
                eventForm.UserDatasources.Add(UserDatasources.OldStreet, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldCity, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldZipCode, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldPhone, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldCompanyStatus, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.OldFedTaxId, BoDataType.dt_SHORT_TEXT, 254);

                eventForm.UserDatasources.Add(UserDatasources.NewStreet, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewCity, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewZipCode, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewPhone, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewCompanyStatus, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasources.NewFedTaxId, BoDataType.dt_SHORT_TEXT, 254);

                // Shorter datasources for the card type, group and provider selections, 50, 50 and
                // 100 characters.
                eventForm.UserDatasources.Add(UserDatasources.BpType, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasources.BpGroup, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasources.ProviderCode, BoDataType.dt_SHORT_TEXT, 100);

                // The last number is the label width; the Old/New value labels get 150 to fit
                // last-update text shown there later.
                var cardTypeStaticText = eventForm.StaticTexts.Add(StaticTexts.CardType, SBO.QuariFen.LRF.SboTranslation.BpType, 50);
                var groupStaticText = eventForm.StaticTexts.Add(StaticTexts.Group, SBO.QuariFen.LRF.SboTranslation.BpGroup, 88);
                var streetStaticText = eventForm.StaticTexts.Add(StaticTexts.Street, LRF.Translation.Street, 60);
				var cityStaticText = eventForm.StaticTexts.Add(StaticTexts.City, SBO.QuariFen.LRF.SboTranslation.City, 60);
				var zipCodeStaticText = eventForm.StaticTexts.Add(StaticTexts.ZipCode, SBO.QuariFen.LRF.SboTranslation.ZipCode, 60);
				var phoneStaticText = eventForm.StaticTexts.Add(StaticTexts.Phone, SBO.QuariFen.LRF.SboTranslation.Phone, 60);
				var emailStaticText = eventForm.StaticTexts.Add(StaticTexts.Email, SBO.QuariFen.LRF.SboTranslation.Email, 60);
				var statusStaticText = eventForm.StaticTexts.Add(StaticTexts.CompanyStatus, SBO.QuariFen.LRF.SboTranslation.Status, 60);
                var oldValuesRectStaticText = eventForm.StaticTexts.Add(StaticTexts.OldValues, LRF.Translation.OldValues, 150);
                var newValuesRectStaticText = eventForm.StaticTexts.Add(StaticTexts.NewValues, LRF.Translation.NewValues, 150);
                var taxInfoStaticText = eventForm.StaticTexts.Add(StaticTexts.FedTaxId, LRF.Translation.FedTaxId, 60);

                //OLD VALUES
                var oldBoxStreetEditText = eventForm.EditTexts.Add(EditTexts.OldStreet, string.Empty, UserDatasources.OldStreet, 150);
                var oldBoxCityEditText = eventForm.EditTexts.Add(EditTexts.OldCity, string.Empty, UserDatasources.OldCity, 150);
                var oldBoxZipCodeEditText = eventForm.EditTexts.Add(EditTexts.OldZipCode, string.Empty, UserDatasources.OldZipCode, 150);
                var oldBoxPhoneEditText = eventForm.EditTexts.Add(EditTexts.OldPhone, string.Empty, UserDatasources.OldPhone, 150);
                var oldBoxEmailEditText = eventForm.EditTexts.Add(EditTexts.OldEmail, string.Empty, UserDatasources.OldEmail, 150);
                var oldBoxCompanyStatusEditText = eventForm.EditTexts.Add(EditTexts.OldCompanyStatus, string.Empty, UserDatasources.OldCompanyStatus, 150);
                var oldBoxTaxStatusEditText = eventForm.EditTexts.Add(EditTexts.OldFedTaxId, string.Empty, UserDatasources.OldFedTaxId, 150);
                // Old fields are disabled here once and never re-enabled, so stored values are
                // shown read-only.
                oldBoxStreetEditText.Enabled = false;
                oldBoxCityEditText.Enabled = false;
                oldBoxZipCodeEditText.Enabled = false;
                oldBoxPhoneEditText.Enabled = false;
                oldBoxEmailEditText.Enabled = false;
                oldBoxCompanyStatusEditText.Enabled = false;
                oldBoxTaxStatusEditText.Enabled = false;

                //NEW VALUES
                var newBoxStreetEditText = eventForm.EditTexts.Add(EditTexts.NewStreet, string.Empty, UserDatasources.NewStreet, 150);
                var newBoxCityEditText = eventForm.EditTexts.Add(EditTexts.NewCity, string.Empty, UserDatasources.NewCity, 150);
                var newBoxZipCodeEditText = eventForm.EditTexts.Add(EditTexts.NewZipCode, string.Empty, UserDatasources.NewZipCode, 150);
                var newBoxPhoneEditText = eventForm.EditTexts.Add(EditTexts.NewPhone, string.Empty, UserDatasources.NewPhone, 150);
                var newBoxEmailEditText = eventForm.EditTexts.Add(EditTexts.NewEmail, string.Empty, UserDatasources.NewEmail, 150);
                var newBoxCompanyStatusEditText = eventForm.EditTexts.Add(EditTexts.NewCompanyStatus, string.Empty, UserDatasources.NewCompanyStatus, 150);
                var newBoxTaxStatusEditText = eventForm.EditTexts.Add(EditTexts.NewFedTaxId, string.Empty, UserDatasources.NewFedTaxId, 150);

                // Both combos are bound to the BpType and BpGroup datasources that the GetSelected
                // helpers read.
                var typeComboBox = eventForm.ComboBoxes.Add(ComboBoxes.CardType, true, UserDatasources.BpType, 125);
                var groupComboBox = eventForm.ComboBoxes.Add(ComboBoxes.Group, true, UserDatasources.BpGroup, 125);

                // Stop Search is created 110 by 14; its later offset uses this width.
                var stopSearchButton = eventForm.Buttons.Add(Button.StopSearch, LRF.Translation.StopSearch, 110, 14);
                var updateSelectedButton = eventForm.Buttons.Add(Button.UpdateSelected, LRF.Translation.UpdateSelected, 110);
                var cancelButton = eventForm.Buttons.AddCancel();
                // The provider search control is bound to the ProviderCode datasource read by
                // GetSelectedProvider.
                var providerCombobox = eventForm.ButtonComboboxes.Add(ButtonComboboxes.SearchWithProvider, true, UserDatasources.ProviderCode, 128, 14);

				// Column ids must match the DataTables.BusinessPartners.Columns constants, since
				// all reads and writes go through them.
				var defaultDataTable = eventForm.DataTables.Add(DataTables.BusinessPartners.Uid);
				// Select is a one-character alphanumeric column, which the grid shows as a check
				// box column in FormatBpGrid.
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.BpCode, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.BpName, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.ProviderCode, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.ProviderUid, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldStreet, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldCity, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldZipCode, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldPhone, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldEmail, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldCompanyStatus, BoFieldsType.ft_Text, 254);
                defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldLastUpdate, BoFieldsType.ft_Text, 254);
                defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.OldFedTaxId, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewStreet, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewCity, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewZipCode, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewPhone, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewEmail, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewCompanyStatus, BoFieldsType.ft_Text, 254);
				defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewLastUpdate, BoFieldsType.ft_Text, 254);
	            defaultDataTable.Columns.Add(DataTables.BusinessPartners.Columns.NewFedTaxId, BoFieldsType.ft_Text, 254);

				// Auto selection mode lets the user select a row by its header, which is what
				// triggers DisplaySelectedBpValues.
				var defaultGrid = eventForm.Grids.Add(Grids.BusinessPartners, defaultDataTable, width: 450, height: 350, selectionMode: BoMatrixSelect.ms_Auto);
                var oldValRectangle = eventForm.Rectangles.Add(Rectangle.OldValues, 162, 145);
                var newValRectangle = eventForm.Rectangles.Add(Rectangle.NewValues, 162, 145);

                // Layout starts at the top-left card type label; every later item is placed
                // relative to items placed before it.
                cardTypeStaticText.Move(5, 5);

                eventForm.PlaceItems(6, false, cardTypeStaticText, typeComboBox, groupStaticText, groupComboBox);

                defaultGrid.PlaceBelow(cardTypeStaticText, 10);

                // The detail labels go right of the grid and 30 down, then the seven labels are
                // stacked under the street label.
                streetStaticText.PlaceRightTo(defaultGrid);
                streetStaticText.Move(0, 30);

                // The label order here must match the edit field rows below, or each label would
                // sit beside the wrong field.
                eventForm.PlaceItems(1, false, 0, 5, streetStaticText, cityStaticText, zipCodeStaticText, phoneStaticText, emailStaticText, taxInfoStaticText, statusStaticText);

                // Edit fields are laid out in pairs, Old then New, row by row, in the same order
                // as the labels.
                oldBoxStreetEditText.PlaceRightTo(streetStaticText, 10);
                eventForm.PlaceItems(2, false, 20, 5, oldBoxStreetEditText, newBoxStreetEditText, oldBoxCityEditText, 
                    newBoxCityEditText, oldBoxZipCodeEditText, newBoxZipCodeEditText, oldBoxPhoneEditText, newBoxPhoneEditText, 
                    oldBoxEmailEditText, newBoxEmailEditText, oldBoxTaxStatusEditText, newBoxTaxStatusEditText,
                    oldBoxCompanyStatusEditText, newBoxCompanyStatusEditText);

                // The Old/New titles sit above the first field of each column, and each rectangle
                // is placed under its title and shifted 6 left to frame the column.
                oldValuesRectStaticText.PlaceAboveEx(oldBoxStreetEditText, 10);
                newValuesRectStaticText.PlaceAboveEx(newBoxStreetEditText, 10);
                
                // The rectangle is moved after placement so its left edge clears the fields it
                // frames.
                oldValRectangle.PlaceBelow(oldValuesRectStaticText);
                oldValRectangle.Move(-6, 0);

                newValRectangle.PlaceBelow(newValuesRectStaticText);
                newValRectangle.Move(-6, 0);

                // The stop button is placed above the new-values rectangle at a 31 offset.
                stopSearchButton.PlaceAboveEx(newValRectangle, 31);
                // Shifts the button right by rectangle width minus button width, 162 - 110 = 52,
                // so its right edge lines up with the rectangle's.
                stopSearchButton.Move(newValRectangle.Width - stopSearchButton.Width, 0);

                // The provider search control sits directly left of the stop button.
                providerCombobox.PlaceLeftTo(stopSearchButton);

                // Update and Cancel sit under the grid, with Cancel 1 to the right of Update.
                updateSelectedButton.PlaceBelow(defaultGrid);
                cancelButton.PlaceRightTo(updateSelectedButton, 1);

                // Tab order covers the two combos and the New street, city, phone and email
                // fields, in that order.
                eventForm.SetTabOrder(typeComboBox, groupComboBox, newBoxStreetEditText, newBoxCityEditText, newBoxPhoneEditText, newBoxEmailEditText);

                // Saves the built layout so the next open can load it through GetFromXml.
                eventForm.SaveToXML();
            }

            // Returned frozen or not as built; OpenForm applies its own freeze around formatting.
            return eventForm;
        }

        /// <summary>
        /// Points help at this form's topic after the base handler runs.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreateDataCleaner";
        }

        /// <summary>
        /// Holds the inputs of one background run, either an update of chosen partners or a search
        /// by card type and group, and exposes the thread entry methods for each. Both entry points
        /// disable the search and update buttons on start and re-enable them in finally only if the
        /// form is still open.
        /// </summary>
        private class WorkerClass
	    {
			/// <summary>
			/// Static and passed by ref into the search loop, so the event handlers stop a running
			/// search by setting it false; only the search constructor sets it true.
			/// </summary>
			public static bool ParentAlive;
		    /// <summary>
		    /// Form the worker reads from and writes to from its own thread; it is checked for
		    /// being open before the final UI changes.
		    /// </summary>
		    private readonly B1Form _eventForm;
			private readonly List<BpDataToCompare> _selectedBusinessPartners;
		    private readonly string _cardType;
		    private readonly string _group;
            private readonly string _providerCode;

			/// <summary>
			/// Update constructor: keeps the checked partners and provider, leaves card type and
			/// group unset and does not touch ParentAlive.
			/// </summary>
			public WorkerClass(B1Form eventForm, List<BpDataToCompare> selectedBusinessPartners, string providerCode)
			{
				_eventForm = eventForm;
				_selectedBusinessPartners = selectedBusinessPartners;
                _providerCode = providerCode;
			}

            /// <summary>
            /// Search constructor: keeps the filters and provider and arms ParentAlive, so the new
            /// search is not canceled by an earlier stop.
            /// </summary>
            public WorkerClass(B1Form eventForm, string cardType, string group, string providerCode)
		    {
			    _eventForm = eventForm;
			    _cardType = cardType;
			    _group = group;
                _providerCode = providerCode;
                // Set here rather than in ExecuteOutdatedDataSearch, so the flag is true before
                // the thread starts.
                ParentAlive = true;
		    }

			/// <summary>
			/// Thread entry for Update Selected: disables the buttons, updates the partners and
			/// opens the result form with the outcome.
			/// </summary>
			public void ExecuteUpdate()
			{
				try
				{
					SetButtonsEnabled(_eventForm, false);
					// The result form opens only if the update returns without throwing; any
					// exception goes to Addon.ShowError instead.
					UpdateResultForm.OpenForm(DataCleanerController.UpdateBusinessPartners(_selectedBusinessPartners, _providerCode));
				}
				
				catch (Exception e)
				{
					Addon.ShowError(e);
				}

				finally
				{
					// Whether the update worked or failed, an open form gets an empty grid and
					// cleared fields, since the grid rows no longer reflect the database.
					if(B1Form.IsFormOpen(_eventForm.UniqueID, false))
					{
						ClearGrid(_eventForm);
						ClearEditTextFields(_eventForm);
						SetButtonsEnabled(_eventForm, true);
					}
				}
			}
			
		    /// <summary>
		    /// Thread entry for a search: loads partners matching provider, card type and group,
		    /// compares them with the provider, and fills the grid with the differing ones.
		    /// </summary>
		    public void ExecuteOutdatedDataSearch()
		    {
		        try
			    {
			        // Buttons are disabled before the database read, so a second search or update
			        // cannot start during this run.
			        SetButtonsEnabled(_eventForm, false);
			        // Partners are selected by provider uid, card type and group, where an empty
			        // group comes from the All entry.
			        var businessPartners = DataCleanerController.GetBusinessPartnersByProviderUidCardTypeAndGroup(_providerCode, _cardType, _group);
			        
                    // An empty result only posts a status message and leaves the grid empty, as
                    // ExecuteOutdatedDataSearch cleared it before starting.
                    if (businessPartners.Count > 0)
			        {
				        Notification.StatusbarWarning(LRF.Translation.GatheringBusinessPartnerDataFromDatabase);

                        // A stop pressed during the database read ends the run here; finally still
                        // re-enables the buttons.
                        if (!ParentAlive)
                        {
                            return;
                        }

                        // ParentAlive is passed by ref so the loop sees changes made by the event
                        // handlers while it runs.
                        var updatedBusinessPartners = SearchBusinessPartnersForOutdatedData(_eventForm, businessPartners, ref ParentAlive);

                        // After a stop no results are shown, even those compared before the stop.
                        if (!ParentAlive)
                        {
                            Notification.StatusbarWarning(LRF.Translation.SearchCanceled);
                            return;
                        }

                        // Only partners found outdated reach the grid, all of them checked.
                        PopulateBpGrid(_eventForm, updatedBusinessPartners);

				        // The grid now holds fresh provider values, so no hand edits are pending.
				        EditFieldsHaveUnsavedValues = false;
				    }

				    else
				    {
					    // Status message shown when no partner matched the chosen card type and
					    // group.
					    Notification.StatusbarWarning(LRF.Translation.NoBusinessPartnersWithTheChosenCardTypeAndGroupFound);
				    }
			    }
			
			    catch (Exception exception)
			    {
				    Addon.ShowError(exception);
				}

			    finally
			    {
                    // Runs after normal completion, cancel, early return or error, so buttons come
                    // back whenever the form is still open.
                    if (B1Form.IsFormOpen(_eventForm.UniqueID, false))
                    {
                        SetButtonsEnabled(_eventForm, true);
                    }
                }
		    }
	    }
    }
}
