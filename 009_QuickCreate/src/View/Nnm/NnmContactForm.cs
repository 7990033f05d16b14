/*
 * Shows the decision makers of the business partner open on another form and adds the ones the
 * user ticks to that partner's contact persons. After the BOY_23_FETCH menu action runs, the card
 * code is read from item 5 of the event form and the partner's provider id is looked up. If that
 * id exists, this form is built or restored and its grid is filled from NnmSearchController.
 * Pressing Select turns the ticked rows into contact objects, writes them to the partner through
 * the DI business partner object, hands the per-contact results to NnmImportResultForm and closes
 * this form. The card code, provider id and loaded list are instance fields that the menu event
 * sets and the item events read later, so an import uses the partner recorded by the most recent
 * fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickCreate.Control;
using QuickCreate.Control.NNM;
using QuickCreate.Model;
using QuickCreate.Model.Nnm;
using Elderix.Utilities;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using QuickCreate.LRF;

namespace QuickCreate.View.Nnm
{
    public class NnmContactForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id used both to restore the saved XML layout and to ignore item events raised
        /// by other form types.
        /// </summary>
        public const string FormType = "BOY_23_NNMCF";

        #region Components

        private struct Buttons
        {
            public const string Select = "BOY_B1";
        }

        /// <summary>
        /// Ids of the data table behind the grid and its five columns; first and last name are
        /// hidden in the grid but still carry the values the import writes to the partner.
        /// </summary>
        public struct Datatables
        {
            public struct ContactTable
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string ContactName = "BOY_DT1_A";

                    public const string Title = "BOY_DT1_B";

                    public const string IsChosen = "BOY_DT1_C";

                    public const string FirstName = "BOY_DT1_D";

                    public const string LastName = "BOY_DT1_E";
                }
            }
        }

        private struct Grids
        {
            public const string Uid = "BOY_G1";
        }

        private struct StaticTexts
        {
            public const string LoadMessage = "BOY_S1";
        }

        #endregion

        #region Constructors

        public NnmContactForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Provider id of the partner, set by EventMenu and parsed by OpenForm with
        /// Convert.ToInt32, which throws on a non-numeric value.
        /// </summary>
        private string _tdcId;

        /// <summary>
        /// Card code read from the source form in GetTdcId; ImportContacts loads the business
        /// partner by this key.
        /// </summary>
        private string _cardCode;

        /// <summary>
        /// Contacts fetched for the current provider id; LoadData copies them into the form's data
        /// table.
        /// </summary>
        private List<NnmContactObject> _objects;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the form, fetches the contacts and then either fills the grid or closes the form
        /// when the list is empty. The form stays frozen while the grid is built, and the flag
        /// records that the form was closed so the finally block skips unfreezing a form it has
        /// already closed.
        /// </summary>
        private void OpenForm()
        {
            B1Form form = DesignForm();

            var isFormOpened = false;

            try
            {
                form.Freeze();

                _objects = NnmSearchController.CompanyContactObjects(Convert.ToInt32(_tdcId), true);

                // An empty list means no grid is built at all; the user only sees the status bar
                // error.
                if (_objects.Count > 0)
                {
                    FormatGrid(form);

                    LoadData(form);
                }
                else
                {
                    isFormOpened = true;
                    form.Close();
                    Notification.StatusbarError("This business partner has no decision makers");
                }
            }
            finally
            {
                if (!isFormOpened)
                {
                    form.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Adds the single-select grid over the data table and shapes its columns. Contact name and
        /// title are shown read-only, the checkbox keeps an empty caption so its header can serve
        /// as the toggle-all click handled in EventItem, and first and last name are hidden.
        /// </summary>
        private void FormatGrid(B1Form form)
        {
            //Get the data table that will fill into the grid
            B1DataTable dataTable = form.DataTables[Datatables.ContactTable.Uid];

            //Create the Grid for the form and format it
            B1Grid grid = form.Grids.Add(Grids.Uid, dataTable, 0, 680, 400, BoMatrixSelect.ms_Single);
            grid.Move(5, 5);

            //Change checkbox title in the grid
            grid.CheckBoxColumns[Datatables.ContactTable.Columns.IsChosen].TitleObject.Caption = "";

            //Change edit column title in the grid
            B1GridColumnEditText column = grid.EditTextColumns[Datatables.ContactTable.Columns.ContactName];
            column.TitleObject.Caption = "Contact Name";
            column.Editable = false;

            //Change edit column text in the grid
            column = grid.EditTextColumns[Datatables.ContactTable.Columns.Title];
            column.TitleObject.Caption = "Title";
            column.Editable = false;

            //Set invisible, first name of the contact
            column = grid.EditTextColumns[Datatables.ContactTable.Columns.FirstName];
            column.Visible = false;
            column.Editable = false;

            //Set invisible, last name of the contact
            column = grid.EditTextColumns[Datatables.ContactTable.Columns.LastName];
            column.Editable = false;
            column.Visible = false;

            //Automaticly resise columns after loaded
            grid.AutoResizeColumns();
        }

        private void LoadData(B1Form form)
        {
            // Copies _objects into the form's data table through the library loader; OpenForm only
            // calls this when the list has at least one entry.
            B1DataTable.LoadData(form, _objects, true, B1DataTableLoadMethod.AllowEmpty);
        }

        /// <summary>
        /// Restores the form from its saved XML layout when one exists. Otherwise it creates the
        /// fixed 700 by 700 form, the data table with its five columns, the Select and Cancel
        /// buttons and the loading text, then saves the layout so later openings take the XML path.
        /// </summary>
        private B1Form DesignForm()
        {
            //Load the form from XML file if exists
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(
                                  "Decision Makers", FormType, BoFormBorderStyle.fbs_Fixed, 700,
                                  700, false);

                //Create the data table that holds the grid
                B1DataTable dataTable = form.DataTables.Add(Datatables.ContactTable.Uid);
                dataTable.Columns.Add(Datatables.ContactTable.Columns.IsChosen, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(Datatables.ContactTable.Columns.ContactName, BoFieldsType.ft_AlphaNumeric, 101);
                dataTable.Columns.Add(Datatables.ContactTable.Columns.FirstName, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(Datatables.ContactTable.Columns.LastName, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(Datatables.ContactTable.Columns.Title, BoFieldsType.ft_AlphaNumeric, 90);

                //The buttons
                B1Button select = form.Buttons.Add(Buttons.Select, "Select");
                form.Buttons.AddCancel();

                //Static text used when loading data
                form.StaticTexts.Add(StaticTexts.LoadMessage, Translation.SearchingPleaseWait, 250).Move(
                    (form.ClientWidth / 2) - 50, form.ClientHeight / 2);

                select.PlaceLeftTo("2");

                form.SaveToXML();
            }

            return form;
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles only this form type. After Select is pressed, the ticked rows are imported and
        /// the form closes. A click on the checkbox column header (row -1) sets every row to the
        /// opposite of row 0's state: with row 0 ticked all rows are cleared, otherwise all are
        /// ticked.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            if (pVal.IsItemPressed(Buttons.Select, EventState.ebeAfter))
            {
                NnmImportResultForm.OpenForm(ImportContacts(eventForm));
                // The return after closing keeps the grid branch below from running for the same
                // event.
                eventForm.Close();
                return;
            }

            if (pVal.ColUID == Datatables.ContactTable.Columns.IsChosen &&
                pVal.IsItemPressed(Grids.Uid, EventState.ebeAfter))
            {
                eventForm.Freeze();

                if (pVal.Row == -1)
                {
                    var checkBoxColumn =
                        eventForm.Grids[Grids.Uid].CheckBoxColumns[pVal.ColUID];
                    B1DataTable datatable = eventForm.DataTables[Datatables.ContactTable.Uid];

                    if (checkBoxColumn.IsChecked(0))
                    {
                        datatable.Rows.ForEach(x => x.SetValue(Datatables.ContactTable.Columns.IsChosen, false));
                    }
                    else
                    {
                        datatable.Rows.ForEach(x => x.SetValue(Datatables.ContactTable.Columns.IsChosen, true));
                    }
                }

                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Acts only after the fetch menu action has completed; before-action events and other
        /// menus get only the base handling.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.MenuUID != "BOY_23_FETCH" || pVal.BeforeAction)
            {
                return;
            }

            // GetTdcId also stores _cardCode, which ImportContacts needs later.
            _tdcId = GetTdcId(eventForm);

            if (DoesTdcIdExist(_tdcId))
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Builds the import result list. The chosen grid rows become contact objects, the partner
        /// is loaded by _cardCode and its existing contacts are gathered. Each new contact is
        /// appended and reported as a success, one already present is reported as a failure, and
        /// the partner is saved once at the end. When the key is not found, the empty collection is
        /// returned.
        /// </summary>
        private ResultEntryCollection ImportContacts(B1Form eventForm)
        {
            var result = new ResultEntryCollection();

            List<NnmContactObject> contactObjects =
                eventForm.DataTables[Datatables.ContactTable.Uid].Rows.Where(
                    x =>
                    x.GetValueAsBoolean(Datatables.ContactTable.Columns.IsChosen)).Select(
                        x =>
                        new NnmContactObject
                        {
                            FirstName = x.GetValueAsString(Datatables.ContactTable.Columns.FirstName),
                            LastName = x.GetValueAsString(Datatables.ContactTable.Columns.LastName),
                            Name = x.GetValueAsString(Datatables.ContactTable.Columns.ContactName),
                            Title = x.GetValueAsString(Datatables.ContactTable.Columns.Title)
                        }).ToList();

            // The template object is filled by GetByKey with the partner stored under _cardCode.
            IBusinessPartners bp = B1BusinessObjects.BusinessPartners.TemplateObject;

            if (bp.GetByKey(_cardCode))
            {
                var customerContacts = new List<NnmContactObject>();

                if (bp.ContactEmployees.Count > 0)
                {
                    // Walks every existing contact line; only the name is copied, so later
                    // comparisons run against objects that carry just a name.
                    for (int i = 0; i < bp.ContactEmployees.Count; i++)
                    {
                        bp.ContactEmployees.SetCurrentLine(i);
                        customerContacts.Add(new NnmContactObject {Name = bp.ContactEmployees.Name});
                    }
                }

                foreach (NnmContactObject bpContact in contactObjects)
                {
                    // Whether a chosen contact counts as present depends on NnmContactObject's
                    // equality. Adding the new contact to the list means a later chosen row equal
                    // to it takes the failure branch.
                    if (!customerContacts.Contains(bpContact))
                    {
                        customerContacts.Add(bpContact);
                        // When the current contact line already holds a name, a new line is
                        // appended first, so the values below go into it rather than over that
                        // contact.
                        if (!string.IsNullOrEmpty(bp.ContactEmployees.Name))
                        {
                            bp.ContactEmployees.Add();
                        }

                        bp.ContactEmployees.Name = bpContact.Name;
                        bp.ContactEmployees.FirstName = bpContact.FirstName;
                        bp.ContactEmployees.LastName = bpContact.LastName;
                        bp.ContactEmployees.Position = bpContact.Title;
                        bp.ContactEmployees.Add();
                        result.Add(
                                   new NnmResultEntry(
                                                      true,
                                                      string.Format("Success: {0} imported to contacts", bpContact.Name),
                                                      string.Empty, bp.CardName, bpContact.Name));
                    }
                    else
                    {
                        result.Add(
                                   new NnmResultEntry(
                                                      false,
                                                      string.Format("Failed: {0} already exists in contacts", bpContact.Name),
                                                      string.Empty, bp.CardName, bpContact.Name));
                    }
                }

                // A non-zero return from Update discards the per-contact entries and replaces them
                // with a single failure entry carrying the last DI error text.
                if (bp.Update() != 0)
                {
                    result.Clear();
                    result.Add(
                               new NnmResultEntry(
                                                  false, string.Format("Failed: {0}",
                                                  GetLastError.ErrorDescription), string.Empty,
                                                  bp.CardName, string.Empty));
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the card code from item 5 of the source form into _cardCode and asks
        /// BpUidController for the partner's id under provider code 3. A null or empty result is
        /// turned into a status bar error by DoesTdcIdExist.
        /// </summary>
        private string GetTdcId(B1Form eventform)
        {
            const string providerCode = "3";

            if (string.IsNullOrEmpty(providerCode))
            {
                return null;
            }

            _cardCode = eventform.GetItem("5").ItemValue;

            return BpUidController.GetSpecialBpUid(_cardCode, providerCode);
        }

        /// <summary>
        /// Returns false and shows a status bar error when the id is null or empty, so OpenForm
        /// only runs for partners that have an id.
        /// </summary>
        private bool DoesTdcIdExist(string providerUid)
        {
            if (string.IsNullOrEmpty(providerUid))
            {
                Notification.StatusbarError("Business partner does not have a Provider Uid");

                return false;
            }

            return true;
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
