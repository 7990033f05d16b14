/*
 * Shows search results as a grid of companies with their contacts, lets the user tick companies or
 * single contacts, and passes the ticked entries, grouped by company id, to NnmCampaignForm.
 * OpenForm expands the given results through NnmSearchController and stores the expanded list in a
 * static dictionary under the new form's UniqueID. LoadData then lays the list out as one header
 * row per company id followed by a row per contact. The item handler keeps header and contact
 * check boxes in step, and on Import, RetrieveSelectedObjects maps the ticked rows back to entries
 * of the list stored for the same form. Because lists are keyed by form id, several open result
 * forms each keep their own data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickCreate.Control.NNM;
using QuickCreate.Model.Nnm;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using QuickCreate.LRF;

namespace QuickCreate.View.Nnm
{
    public class NnmFullLoadForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id used to restore the saved XML layout and to ignore events from other form
        /// types.
        /// </summary>
        public const string FormType = "BOY_23_NFLF";

        #region Components

        private struct Buttons
        {
            public const string Import = "BOY_B1";
        }

        /// <summary>
        /// Ids of the grid's data table and its columns. Name holds the company name on header rows
        /// and is empty on contact rows, while ContactName is empty on header rows; the code uses
        /// both to tell the two row kinds apart.
        /// </summary>
        public struct DataTables
        {
            public struct CompanyContact
            {
                public const string Uid = "BOY_DT2";

                public struct Rows
                {
                    public const string Choose = "BOY_DT2_A";

                    public const string Title = "BOY_DT2_B";

                    public const string Name = "BOY_DT2_C";

                    public const string FirstName = "BOY_DT2_D";

                    public const string LastName = "BOY_DT2_E";

                    public const string ContactName = "BOY_DT2_F";

                    public const string Street = "BOY_DT2_G";

                    public const string ZipCode = "BOY_DT2_H";

                    public const string TdcId = "BOY_DT2_I";
                }
            }
        }

        private struct Grids
        {
            public const string CompanyUid = "BOY_G1";
        }

        private struct StaticTexts
        {
            public const string CompanyField = "BOY_S1";

            public const string ContactField = "BOY_S2";

            public const string LoadMessage = "BOY_S3";
        }

        #endregion

        #region Constructors

        public NnmFullLoadForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Fields

        private const string Title = "Search Results ";

        /// <summary>
        /// The list each form was opened with, by the form's UniqueID; the import reads its own
        /// form's list back to match grid rows.
        /// </summary>
        private static readonly Dictionary<string, List<NnmCompanyBasicFullObject>> _companyLists = new Dictionary<string, List<NnmCompanyBasicFullObject>>();

        /// <summary>
        /// Number of grid rows: one company header per distinct id plus one row per entry that has
        /// a contact. Example: a company with 2 contacts and one entry without gives 1 header and
        /// 2 contact rows, so 3 rows, as written by LoadData.
        /// </summary>
        private static readonly Func<List<NnmCompanyBasicFullObject>, int> CountList =
            list =>
            list.Count(x => !string.IsNullOrEmpty(x.ContactName)) +
            list.GroupBy(x => x.TdcId).Count();

        #endregion

        #region Methods

        /// <summary>
        /// Static entry point. It builds or restores the form and adds the grid before any data is
        /// loaded, so the columns exist. It then stores the expanded list for this form, fills the
        /// rows, puts the row count in the title and moves the loading text off screen. Example: 2
        /// companies with 3 contacts in total give the title "Search Results (5)". The form is
        /// unfrozen in finally even if loading throws.
        /// </summary>
        public static void OpenForm(List<NnmCompanyBasicObject> results)
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                FormatGrid(form);

                // FillObjects and then FillFullCompanyObject turn the basic results into full
                // objects; the entry replaces any list stored earlier under the same UniqueID.
                _companyLists[form.UniqueID] = NnmSearchController.FillFullCompanyObject(NnmSearchController.FillObjects(results));

                LoadData(form);

                form.Title = "Search Results (" + CountList(_companyLists[form.UniqueID]) + ")";
                form.StaticTexts[StaticTexts.LoadMessage].MoveOffScreen();

                form.Grids[Grids.CompanyUid].AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Restores the saved XML layout if any. Otherwise it creates the fixed 800 by 500 form,
        /// the nine-column data table, the loading text and the Cancel and Import buttons, then
        /// saves the layout so later calls take the XML path.
        /// </summary>
        private static B1Form DesignForm()
        {
            //Load the form from XML file if exists
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(
                                  "Search Result", FormType, BoFormBorderStyle.fbs_Fixed, 800,
                                  500, false);

                //Create the data table that holds the grid
                B1DataTable dataTable = form.DataTables.Add(DataTables.CompanyContact.Uid);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.Name, BoFieldsType.ft_AlphaNumeric, 120);

                dataTable.Columns.Add(DataTables.CompanyContact.Rows.Choose, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.Street, BoFieldsType.ft_AlphaNumeric, 50);
                // ZipCode and TdcId are integer columns, so LoadData writes numbers into them and
                // RetrieveSelectedObjects reads the id back as an integer.
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.ZipCode, BoFieldsType.ft_Integer, 4);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.TdcId, BoFieldsType.ft_Integer, 20);

                dataTable.Columns.Add(DataTables.CompanyContact.Rows.FirstName, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.LastName, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.ContactName, BoFieldsType.ft_AlphaNumeric, 101);
                dataTable.Columns.Add(DataTables.CompanyContact.Rows.Title, BoFieldsType.ft_AlphaNumeric, 90);

                //Static text used when loading data
                form.StaticTexts.Add(StaticTexts.LoadMessage, Translation.SearchingPleaseWait, 250).Move(
                    (form.ClientWidth / 2) - 50, form.ClientHeight / 2);

                //The buttons
                form.Buttons.AddCancel();
                B1Button import = form.Buttons.Add(Buttons.Import, "Import");

                import.PlaceLeftTo("2");

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Writes the stored list into the data table in company id order. All rows are added up
        /// front using CountList. Each entry then writes a header row when its id differs from the
        /// previous one, and a contact row when it has a contact name. Example: entries (7, A), (7,
        /// B) and (9, no contact) give header 7, A, B, header 9, which is 4 rows, matching
        /// CountList's 2 contacts plus 2 ids.
        /// </summary>
        private static void LoadData(B1Form form)
        {
            //Getting the form datatable
            B1DataTable dataTable = form.DataTables[DataTables.CompanyContact.Uid];
            var companyList = _companyLists[form.UniqueID];

            // Holds the id of the last header written; the sort keeps all entries of one company
            // together, so each id gets a single header.
            int currentCompanyId = 0;
            int formRow = 0;
            //Insert all the rows in the datatable
            dataTable.Rows.Add(CountList(companyList));

            foreach (
                NnmCompanyBasicFullObject cbo in
                    companyList.OrderBy(x => x.TdcId))
            {
                if (currentCompanyId != cbo.TdcId)
                {
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Name, formRow, cbo.Name);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Choose, formRow, cbo.Chosen);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.TdcId, formRow, cbo.TdcId);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Street, formRow, cbo.Street);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.ZipCode, formRow, cbo.ZipCode);
                    currentCompanyId = cbo.TdcId;
                    formRow++;
                }
                // An entry without a contact name adds no row of its own; its company appears only
                // through the header.
                if (!string.IsNullOrEmpty(cbo.ContactName))
                {
                    // Contact rows leave Name empty and carry the company's id; both the click
                    // handler and RetrieveSelectedObjects rely on this.
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Name, formRow, "");
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Choose, formRow, cbo.Chosen);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.TdcId, formRow, cbo.TdcId);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.FirstName, formRow, cbo.FirstName);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.LastName, formRow, cbo.LastName);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.ContactName, formRow, cbo.ContactName);
                    dataTable.SetValue(DataTables.CompanyContact.Rows.Title, formRow, cbo.Title);
                    formRow++;
                }
            }
        }

        /// <summary>
        /// Adds the 750 by 400 single-select grid over the data table and sets captions and
        /// read-only state. The checkbox caption is left empty, and TdcId, first name and last name
        /// are hidden but stay in the rows for selection matching.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            //Get the data table that will fill into the grid
            B1DataTable dataTable = form.DataTables[DataTables.CompanyContact.Uid];

            //Create the Grid for the form and format it
            B1Grid grid = form.Grids.Add(Grids.CompanyUid, dataTable, 0, 750, 400, BoMatrixSelect.ms_Single);
            grid.Move(5, 5);

            //Change checkbox title in the grid
            grid.CheckBoxColumns[DataTables.CompanyContact.Rows.Choose].TitleObject.Caption = "";

            //Change edit column title in the grid
            B1GridColumnEditText column = grid.EditTextColumns[DataTables.CompanyContact.Rows.Name];
            column.TitleObject.Caption = "Name";
            column.Editable = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.Street];
            column.TitleObject.Caption = "Street";
            column.Editable = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.ZipCode];
            column.TitleObject.Caption = "Zip Code";
            column.Editable = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.TdcId];
            column.Editable = false;
            column.Visible = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.ContactName];
            column.TitleObject.Caption = "Contact";
            column.Editable = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.FirstName];
            column.TitleObject.Caption = "First Name";
            column.Editable = false;
            column.Visible = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.LastName];
            column.TitleObject.Caption = "Last Name";
            column.Editable = false;
            column.Visible = false;

            column = grid.EditTextColumns[DataTables.CompanyContact.Rows.Title];
            column.TitleObject.Caption = "Title";
            column.Editable = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles only this form type and ignores resize events. Import is handled before the
        /// press completes, so an empty selection can cancel it; otherwise the grouped selection
        /// goes to NnmCampaignForm and this form stays open. Clicks in the Choose column are also
        /// handled before the grid applies them.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            if (pVal.IsFormResized(eventForm))
            {
                return;
            }

            if (pVal.IsItemPressed(Buttons.Import, EventState.ebeBefore))
            {
                IEnumerable<IGrouping<int, NnmCompanyBasicFullObject>> selectedCompanies =
                    RetrieveSelectedObjects(eventForm);

                // GroupBy yields a lazy sequence, so it is made into a list once here, and both
                // Any and the campaign form work on the same groups.
                IList<IGrouping<int, NnmCompanyBasicFullObject>> selectedList =
                    selectedCompanies as IList<IGrouping<int, NnmCompanyBasicFullObject>> ?? selectedCompanies.ToList();
                if (!selectedList.Any())
                {
                    Notification.StatusbarError("Selection is empty");
                    // Setting BubbleEvent to false stops the Import press from going ahead.
                    pVal.BubbleEvent = false;
                    return;
                }

                NnmCampaignForm.OpenForm(selectedList);
                return;
            }

            if (pVal.IsItemPressed(Grids.CompanyUid, EventState.ebeBefore))
            {
                if (pVal.ColUID == DataTables.CompanyContact.Rows.Choose)
                {
                    eventForm.Freeze();

                    // A header click (row -1) sets every row to the opposite of row 0's current
                    // state: with row 0 ticked all rows are cleared, otherwise all are ticked.
                    if (pVal.Row == -1)
                    {
                        var checkBoxColumn =
                            eventForm.Grids[Grids.CompanyUid].CheckBoxColumns[pVal.ColUID];
                        B1DataTable dataTable = eventForm.DataTables[DataTables.CompanyContact.Uid];

                        if (checkBoxColumn.IsChecked(0))
                        {
                            dataTable.Rows.ForEach(
                                                   x =>
                                                   x.SetValue(
                                                              DataTables.CompanyContact.Rows.Choose, false));
                        }
                        else
                        {
                            dataTable.Rows.ForEach(
                                                   x =>
                                                   x.SetValue(
                                                              DataTables.CompanyContact.Rows.Choose, true));
                        }
                    }
                    else
                    {
                        // A row with a name is a company header; clicking it sets the toggled
                        // checked state on itself and every contact row of the same id.
                        string cellUid = eventForm.Grids[Grids.CompanyUid].Rows[pVal.Row].GetValueAsString(
                            DataTables.CompanyContact.Rows.Name);
                        string contactName = eventForm.Grids[Grids.CompanyUid].Rows[pVal.Row].GetValueAsString(
                            DataTables.CompanyContact.Rows.ContactName);

                        if (!string.IsNullOrEmpty(cellUid))
                        {
                            string tdcId =
                                eventForm.Grids[Grids.CompanyUid].Rows[pVal.Row].GetValueAsString(
                                    DataTables.CompanyContact.Rows.TdcId);
                            bool choose =
                                !eventForm.Grids[Grids.CompanyUid].Rows[pVal.Row].GetValueAsBoolean(
                                    DataTables.CompanyContact.Rows.Choose);

                            // Matches rows with the same id whose Name is empty (the company's
                            // contacts) or equal to the clicked name (the header itself); the id
                            // is compared as the string read from the grid.
                            eventForm.DataTables[DataTables.CompanyContact.Uid].Rows.Where(
                                x =>
                                x.GetValueAsString(DataTables.CompanyContact.Rows.TdcId) == tdcId &&
                                (string.IsNullOrEmpty(x.GetValueAsString(DataTables.CompanyContact.Rows.Name)) ||
                                 x.GetValueAsString(DataTables.CompanyContact.Rows.Name) == cellUid)).
                                ForEach(x => x.SetValue(DataTables.CompanyContact.Rows.Choose, choose));
                            // The rows were set here, so the event is cancelled to keep the grid
                            // from toggling the clicked box a second time; a click on a contact
                            // row is left to the grid.
                            pVal.BubbleEvent = false;
                        }
                    }

                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Maps each ticked row back to entries of the list stored for this form and groups them by
        /// company id. A ticked header row yields the entry of that id without a contact. When
        /// every entry of that company has a contact, it yields a copy of the first entry with
        /// company fields only. A ticked contact row yields the entry with the same id and contact
        /// name. Example: ticking header 7 and contact A of company 7 gives one group 7 with two
        /// entries.
        /// </summary>
        private IEnumerable<IGrouping<int, NnmCompanyBasicFullObject>> RetrieveSelectedObjects(
            B1Form eventForm)
        {
            //Get datatable for the form
            B1DataTable dataTable = eventForm.DataTables[DataTables.CompanyContact.Uid];

            var selectedList = new List<NnmCompanyBasicFullObject>();
            var companyList = _companyLists[eventForm.UniqueID];

            //Loop through datatable and save selected columns to a new list
            foreach (
                B1DataRow row in
                    dataTable.Rows.Where(
                                         x =>
                                         x.GetValueAsBoolean(DataTables.CompanyContact.Rows.Choose)).
                        Select(x => x))
            {
                if (string.IsNullOrEmpty(row.GetValueAsString(DataTables.CompanyContact.Rows.ContactName)))
                {
                    NnmCompanyBasicFullObject cbo =
                        companyList.FirstOrDefault(
                                                    x =>
                                                    x.TdcId ==
                                                    row.GetValueAsInteger(DataTables.CompanyContact.Rows.TdcId) &&
                                                    string.IsNullOrEmpty(x.ContactName));
                    if (cbo != null)
                    {
                        //Add selected contacts into the list
                        selectedList.Add(cbo);
                    }
                    else
                    {
                        // Only company fields are copied, so the new object leaves contact name,
                        // first name, last name and title unset.
                        var cboNoContact = new NnmCompanyBasicFullObject();

                        cbo = companyList.FirstOrDefault(
                                                          x =>
                                                          x.TdcId ==
                                                          row.GetValueAsInteger(
                                                                                DataTables.CompanyContact.Rows.
                                                                                           TdcId));

                        cboNoContact.Chosen = cbo.Chosen;
                        cboNoContact.Email = cbo.Email;
                        cboNoContact.Fax = cbo.Fax;
                        cboNoContact.Name = cbo.Name;
                        cboNoContact.Street = cbo.Street;
                        cboNoContact.TdcId = cbo.TdcId;
                        cboNoContact.TdfName = cbo.TdfName;
                        cboNoContact.Tlf = cbo.Tlf;
                        cboNoContact.WebPage = cbo.WebPage;
                        cboNoContact.ZipCode = cbo.ZipCode;

                        selectedList.Add(cboNoContact);
                    }
                }
                else
                {
                    //Add selected contacts into the list
                    NnmCompanyBasicFullObject cbo =
                        companyList.FirstOrDefault(
                                                    x =>
                                                    x.TdcId ==
                                                    row.GetValueAsInteger(DataTables.CompanyContact.Rows.TdcId)
                                                    && x.ContactName ==
                                                    row.GetValueAsString(DataTables.CompanyContact.Rows.ContactName
                                                        ));
                    selectedList.Add(cbo);
                }
            }

            return selectedList.GroupBy(x => x.TdcId);
        }

        /// <summary>
        /// Points this form's help request at the QuickCreate topic after the base handler has run.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "QuickCreate";
        }

        #endregion
    }
}
