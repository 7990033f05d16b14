/*
 * Shows a provider's company search results in a grid and hands the row the user picks back to the
 * parent business-partner form that opened it. OpenForm builds or loads the fixed form layout,
 * records the parent form UID and the provider code in user datasources, and shows a loading
 * label. CreateAndFillSearchResultGrid later adds the data table and grid, writes one row per
 * result and formats the columns. EventItem reacts to Choose or a row double-click by rebuilding a
 * SearchResult from the selected row, optionally enriching and status-checking it per provider,
 * then filling the parent form and closing this one.
 */
using System.Collections.Generic;
using System.Linq;
using QuickCreate.Control;
using QuickCreate.Control.Common;
using QuickCreate.Control.GraydonNl;
using QuickCreate.LRF;
using QuickCreate.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace QuickCreate.View
{
    public class SearchResultForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_23_SRF";

        #endregion

        /// <summary>
        /// Column UIDs serve as data table column names and as grid column keys, so writing,
        /// formatting and reading back a row all go through these same constants.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_D1";

                public struct Columns
                {
                    public const string Unique = "BOY_D1a";
                    public const string FedTaxId = "BOY_D1b";
                    public const string FormDisplayedName = "BOY_D1c";
                    public const string BpName = "BOY_D1d";
                    public const string Address = "BOY_D1e";
                    public const string ZipCode = "BOY_D1f";
                    public const string City = "BOY_D1g";
                    public const string ContactMobile = "BOY_D1h";
                    public const string ContactPhone = "BOY_D1i";
                    public const string AdProtected = "BOY_D1j";
                    public const string CountryCode = "BOY_D1k";
                }
            }
        }

        private struct Grid
        {
            public const string SearchResult = "BOY_G1";
        }

        private struct StaticTexts
        {
            public const string LoadMessage = "BOY_S1";
        }

        private struct UserDatasource
        {
            public const string ParentFormUid = "BOY_U1";
            public const string ProviderCode = "BOY_U2";
        }

        private struct Button
        {
            public const string Choose = "BOY_B1";
        }

        public SearchResultForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Runs after the base handler for every item event; events from other form types are
        /// ignored, and the resize check at the end runs whichever branch was taken.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form f)
        {
            base.EventItem(pVal, f);

            if (pVal.FormTypeEx != FormType) return;

            // Row -1 is excluded, so only double-clicks that report a row index act; the Choose
            // button uses whatever row is currently selected.
            if (pVal.IsItemPressed(Button.Choose) || (pVal.IsDoubleClick(Grid.SearchResult) && pVal.Row != -1))
            {
                // Only the first selected row is used; the grid is created with selection mode
                // ms_None, and the single-click branch below is what switches selection on and
                // marks the clicked row.
                var selectedRow = f.Grids[Grid.SearchResult].Rows.SelectedRows.FirstOrDefault();

                if (selectedRow != null)
                {
                    // Stays true unless the company status check fails with a message and the user
                    // declines to continue; it gates the hand-off to the parent form.
                    bool showComStat = true;
                    // The provider code was stored by OpenForm and decides both the extra fill
                    // step and whether a status check runs.
                    string providerCode = f.UserDatasources[UserDatasource.ProviderCode].ValueAsString;

                    var selectedSearchResult = GetSelectedSearchResult(selectedRow);

                    // For provider code "5" the result is passed by ref to
                    // GraydonSearchController.FillResult before the status check, so the check
                    // sees whatever that call fills in.
                    if (providerCode == "5")
                    {
                        var graydonNlCompanyController = new GraydonSearchController();
                        graydonNlCompanyController.FillResult(ref selectedSearchResult);
                    }

                    // The check is skipped when the provider has it disabled or the row has no
                    // provider UID, leaving CompanyStatus unset.
                    if (ProviderController.CompanyStatusSearchIsEnabled(providerCode) && !string.IsNullOrEmpty(selectedSearchResult.ProviderUid))
                    {
                        // The returned pair carries the check outcome as Key and a status text as
                        // Value.
                        var checkResults = SearchController.CheckCompanyStatus(selectedSearchResult, providerCode);

                        bool ok = checkResults.Key;
                        string companyStatus = checkResults.Value;
                        
                        // The status is stored even when the check passes, so the parent form
                        // receives it either way.
                        selectedSearchResult.CompanyStatus = companyStatus;

                        // A failed check with an empty status text does not prompt and still
                        // proceeds; a non-empty one asks the user, and only a negative answer
                        // stops the hand-off.
                        if (!ok && !string.IsNullOrEmpty(companyStatus) && !Notification.Prompt(checkResults.Value + "\n" + Translation.DoYouWishToContinue))                        
                            showComStat = false;                        
                    }

                    if (showComStat)
                        AddSelectedValueToQuickCreateBpForm(f, selectedSearchResult);
                }
                else
                    Notification.StatusbarError(Translation.NothingSelected);
            }
            else if (pVal.IsItemPressed(Grid.SearchResult) && pVal.Row != -1)
            {
                // A single click on a data row turns on automatic selection and selects that row,
                // which gives Choose and the double-click a row to read.
                f.Grids[Grid.SearchResult].SelectionMode = BoMatrixSelect.ms_Auto;
                f.Grids[Grid.SearchResult].Rows.SelectedRows.Add(pVal.Row);
            }

            // Column widths are recomputed after every resize of this form.
            if (pVal.IsFormResized(f))
                f.Grids[Grid.SearchResult].AutoResizeColumns();
        }

        /// <summary>
        /// Finds the parent form by the UID saved in OpenForm; if it is still open its fields are
        /// filled and this form closes, otherwise an error is shown and this form stays open.
        /// </summary>
        private static void AddSelectedValueToQuickCreateBpForm(B1Form eventForm, SearchResult selectedSearchResult)
        {
            B1Form frmParent;
            if (B1Form.IsFormOpen(eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString, false, out frmParent))
            {
                QuickCreateBusinessPartnerForm.FillFieldsWithSearchResult(frmParent, selectedSearchResult);
                eventForm.Close();
            }
            else
            {
                Notification.StatusbarError(Translation.CantAddValuesToParentFormParentFormHasBeenClosed);
            }
        }

        /// <summary>
        /// Rebuilds a SearchResult from the cells of one grid row; FormDisplayedName is not read
        /// back, and CompanyStatus is left for EventItem to set. The hidden Unique, BpName and
        /// CountryCode columns are what carry those values into the selection.
        /// </summary>
        private static SearchResult GetSelectedSearchResult(B1GridRow selectedRow)
        {
            return new SearchResult
            {
                ProviderUid = selectedRow.GetValueAsString(DataTable.Result.Columns.Unique),
                BpName = selectedRow.GetValueAsString(DataTable.Result.Columns.BpName),
                Street = selectedRow.GetValueAsString(DataTable.Result.Columns.Address),
                ZipCode = selectedRow.GetValueAsString(DataTable.Result.Columns.ZipCode),
                City = selectedRow.GetValueAsString(DataTable.Result.Columns.City),
                CountryCode = selectedRow.GetValueAsString(DataTable.Result.Columns.CountryCode),
                Mobile = selectedRow.GetValueAsString(DataTable.Result.Columns.ContactMobile),
                Phone = selectedRow.GetValueAsString(DataTable.Result.Columns.ContactPhone),
                FederalTaxId = selectedRow.GetValueAsString(DataTable.Result.Columns.FedTaxId),
                AdProtected = selectedRow.GetValueAsBoolean(DataTable.Result.Columns.AdProtected)
            };
        }

        /// <summary>
        /// Populates a form returned by OpenForm: hides the loading label, adds the data table and
        /// grid, writes each result at its own row index, then formats columns. The freeze is
        /// undone in finally so the form redraws even if a step throws; an empty list yields an
        /// empty grid with formatted headers.
        /// </summary>
        public static void CreateAndFillSearchResultGrid(B1Form f, List<SearchResult> searchResults, string providerCode)
        {
            try
            {
                f.Freeze();

                // The label added by OpenForm is moved off screen rather than removed.
                f.StaticTexts[StaticTexts.LoadMessage].MoveOffScreen();

                // The data table and grid are added here, not in DesignForm, so this expects a
                // form on which they do not exist yet.
                CreateGridAndDataTable(f);

                var datatable = f.DataTables[DataTable.Result.Uid];

                // Rows are preallocated in one call and then filled by index, e.g. three results
                // give rows 0, 1 and 2.
                datatable.Rows.Add(searchResults.Count);

                for (int i = 0; i < searchResults.Count; i++)
                {
                    datatable.SetValue(DataTable.Result.Columns.Unique, i, searchResults[i].ProviderUid);
                    datatable.SetValue(DataTable.Result.Columns.FormDisplayedName, i, searchResults[i].FormDisplayedName);
                    datatable.SetValue(DataTable.Result.Columns.BpName, i, searchResults[i].BpName);
                    datatable.SetValue(DataTable.Result.Columns.Address, i, searchResults[i].Street);
                    datatable.SetValue(DataTable.Result.Columns.ZipCode, i, searchResults[i].ZipCode);
                    datatable.SetValue(DataTable.Result.Columns.City, i, searchResults[i].City);
                    datatable.SetValue(DataTable.Result.Columns.CountryCode, i, searchResults[i].CountryCode);
                    datatable.SetValue(DataTable.Result.Columns.ContactMobile, i, searchResults[i].Mobile);
                    datatable.SetValue(DataTable.Result.Columns.ContactPhone, i, searchResults[i].Phone);
                    datatable.SetValue(DataTable.Result.Columns.FedTaxId, i, searchResults[i].FederalTaxId);
                    // The bool goes into a one-character column that FormatSearchResultGrid shows
                    // as a checkbox.
                    datatable.SetValue(DataTable.Result.Columns.AdProtected, i, searchResults[i].AdProtected);
                }

                FormatSearchResultGrid(f, providerCode);

                f.Grids[Grid.SearchResult].AutoResizeColumns();
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Sets captions, read-only state and sorting per column; Unique, BpName and CountryCode
        /// are hidden but kept so GetSelectedSearchResult can read them.
        /// </summary>
        private static void FormatSearchResultGrid(B1Form f, string providerCode)
        {
            var grdResult = f.Grids[Grid.SearchResult];

            grdResult.EditTextColumns[DataTable.Result.Columns.Unique].Visible = false;

            var fedTaxId = grdResult.EditTextColumns[DataTable.Result.Columns.FedTaxId];
            fedTaxId.Editable = false;
            fedTaxId.TitleObject.Sortable = true;
            fedTaxId.TitleObject.Caption = Translation.Cvr;

            var formDisplayedName = grdResult.EditTextColumns[DataTable.Result.Columns.FormDisplayedName];
            formDisplayedName.Editable = false;
            formDisplayedName.TitleObject.Sortable = true;
            formDisplayedName.TitleObject.Caption = SboTranslation.Name;

            var bpName = grdResult.EditTextColumns[DataTable.Result.Columns.BpName];
            bpName.Editable = false;
            bpName.Visible = false;

            var street = grdResult.EditTextColumns[DataTable.Result.Columns.Address];
            street.Editable = false;
            street.TitleObject.Sortable = true;
            street.TitleObject.Caption = SboTranslation.Address;

            var zipCode = grdResult.EditTextColumns[DataTable.Result.Columns.ZipCode];
            zipCode.Editable = false;
            zipCode.TitleObject.Sortable = true;
            zipCode.TitleObject.Caption = SboTranslation.ZipCode;

            var city = grdResult.EditTextColumns[DataTable.Result.Columns.City];
            city.Editable = false;
            city.TitleObject.Sortable = true;
            city.TitleObject.Caption = SboTranslation.City;

            grdResult.EditTextColumns[DataTable.Result.Columns.CountryCode].Visible = false;

            var contactMobile = grdResult.EditTextColumns[DataTable.Result.Columns.ContactMobile];
            contactMobile.Editable = false;
            contactMobile.TitleObject.Sortable = true;
            contactMobile.TitleObject.Caption = Translation.Mobile;

            var contactPhone = grdResult.EditTextColumns[DataTable.Result.Columns.ContactPhone];
            contactPhone.Editable = false;
            contactPhone.TitleObject.Sortable = true;
            contactPhone.TitleObject.Caption = SboTranslation.Phone;

            var adprotected = grdResult.CheckBoxColumns[DataTable.Result.Columns.AdProtected];
            adprotected.Editable = false;
            adprotected.TitleObject.Caption = Translation.AdProtected;
            // The AdProtected column is hidden only for provider code "2"; its values are still
            // written and read back.
            if (providerCode == "2")
                adprotected.Visible = false;

            grdResult.AutoResizeColumns();
        }


        /// <summary>
        /// Builds or loads the form, records which parent form and provider it serves, and shows a
        /// waiting label; the grid does not exist until CreateAndFillSearchResultGrid runs on the
        /// returned form.
        /// </summary>
        public static B1Form OpenForm(string parentFormUid, string providerCode)
        {
            B1Form f = DesignForm();
            try
            {
                f.Freeze();

                // These two values are read back in EventItem and
                // AddSelectedValueToQuickCreateBpForm, so they are set before the form is handed
                // to the caller.
                f.UserDatasources[UserDatasource.ParentFormUid].ValueAsString = parentFormUid;
                f.UserDatasources[UserDatasource.ProviderCode].ValueAsString = providerCode;

                var lblLoadMessage = f.StaticTexts.Add(StaticTexts.LoadMessage, Translation.SearchingPleaseWait, 150);
                // Position 350,240 puts the 150-wide label near the middle of the 950 by 500 form
                // defined in DesignForm.
                lblLoadMessage.Move(350, 240);
            }
            finally
            {
                f.UnFreeze(); 
            }

            return f;
        }

        /// <summary>
        /// Loads the layout saved under FormType if present; otherwise builds it and saves it so
        /// later calls take the XML path. Only the datasources and buttons belong to the saved
        /// layout.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.SearchResults, FormType, BoFormBorderStyle.fbs_Fixed, 950, 500);

                // Both user datasources hold short text of up to 100 characters for the parent UID
                // and provider code written by OpenForm.
                form.UserDatasources.Add(UserDatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasource.ProviderCode, BoDataType.dt_SHORT_TEXT, 100);

                B1Button btnCancel = form.Buttons.AddCancel();
                B1Button btnChoose = form.Buttons.Add(Button.Choose, SboTranslation.Choose);
                // Choose sits to the left of the standard cancel button.
                btnChoose.PlaceLeftTo(btnCancel);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Column add order sets the grid's column order; Unique and FedTaxId use text columns, the
        /// rest 254-character alphanumeric, and AdProtected a single character.
        /// </summary>
        private static void CreateGridAndDataTable(B1Form f)
        {
            var datatable = f.DataTables.Add(DataTable.Result.Uid);

            datatable.Columns.Add(DataTable.Result.Columns.Unique, BoFieldsType.ft_Text, 254);
            datatable.Columns.Add(DataTable.Result.Columns.FormDisplayedName, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.Address, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.ZipCode, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.City, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.CountryCode, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.ContactMobile, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.ContactPhone, BoFieldsType.ft_AlphaNumeric, 254);
            datatable.Columns.Add(DataTable.Result.Columns.FedTaxId, BoFieldsType.ft_Text, 254);
            datatable.Columns.Add(DataTable.Result.Columns.AdProtected, BoFieldsType.ft_AlphaNumeric, 1);

            // The 900 by 430 grid at 5,5 fits inside the 950 by 500 form; with ms_None, rows
            // become selectable only after EventItem switches the mode on a click.
            var grdResult = f.Grids.Add(Grid.SearchResult, datatable, 900, 430, BoMatrixSelect.ms_None);
            grdResult.Move(5, 5);
        }

        /// <summary>
        /// Calls the base handler first, then points the help topic at the QuickCreate entry.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
    }
}
