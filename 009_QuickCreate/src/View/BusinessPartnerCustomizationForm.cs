/*
 * Lets the user choose which business partner fields are included and in what order, using a
 * checkbox grid backed by a form data table. OpenForm builds or loads the form layout through
 * DesignForm, then FillGrid loads the fields from BusinessPartnerFieldsController: included fields
 * first, then excluded ones. The move buttons swap whole data table rows in place and put the form
 * into update mode. When the form is saved in update mode, UpdateData reads the table top to
 * bottom and sends only the checked rows, renumbered from zero, back to the controller. A Position
 * of 999 is how this code tells an excluded field from an included one, in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickCreate.Control;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using BoFormMode = SAPbouiCOM.BoFormMode;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using Translation = QuickCreate.LRF.Translation;

namespace QuickCreate.View
{
    /// <summary>
    /// Form adapter that routes item events for the form type below to the grid helpers; all
    /// helpers are static and act only on the form passed to them.
    /// </summary>
    public class BusinessPartnerCustomizationForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_23_BPCF";

        private struct Grid
        {
            public const string Selection = "BOY_4";
        }

        /// <summary>
        /// Column ids of the one data table that backs the grid; ItemUid and Udf are stored in the
        /// table but hidden in the grid.
        /// </summary>
        private struct DataTable
        {
            public struct Selection
            {
                public const string Uid = "BOY_5";

                public struct Columns
                {
                    public const string Include = "BOY_6";
                    public const string Name = "BOY_7";
                    public const string ItemUid = "BOY_8";
                    public const string Udf = "BOY_9";
                }
            }
        }

        private struct Button
        {
            public const string MoveUp = "BOY_1";
            public const string MoveDown = "BOY_2";
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_3";
        }

        #endregion Constants

        #region Constructors

        public BusinessPartnerCustomizationForm(AddonData addonData)
            : base(addonData)
        {
            // Registers the form type so the base adapter can match events to this handler.
            DefinedFormType = FormType;
        }

        #endregion Constructors

        #region Event Handling

        public override void EventItem(B1ItemEvent pVal, SBO.UI.B1Form f)
        {
            base.EventItem(pVal, f);

            // Runs for every item event passed to this adapter, before the form type check below.
            pVal.DisableGridColumnSelect(FormType, Grid.Selection);

            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" pressed in update mode during the bubble phase is the save action, so
                // the new order is written before the form leaves update mode.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Bubble))
                {
                    UpdateData(f);
                }
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveDown(f);
                }
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveUp(f);
                }
            }
        }

        #endregion Event Handling

        #region Private Methods

        /// <summary>
        /// Swaps the first selected row with the one above it, moving all four column values, and
        /// keeps that row selected at its new index.
        /// </summary>
        private static void MoveUp(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1Grid grid = eventForm.Grids[Grid.Selection];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    // Only the first row in selection order is moved, even if several rows are
                    // selected.
                    int firstSelectedRowId = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_SelectionOrder);

                    int dtIndex = grid.GetDataTableRowIndex(firstSelectedRowId);
                    // Index 0 is already the top row, so there is nothing to swap with.
                    if (dtIndex > 0)
                    {
                        B1DataTable datasource = eventForm.DataTables[DataTable.Selection.Uid];

                        BusinessPartnerField bfPrev = GetDatatableRowAsSelectionOrderElement(datasource, dtIndex - 1);
                        BusinessPartnerField bfCurr = GetDatatableRowAsSelectionOrderElement(datasource, dtIndex);
                        // Both rows are read into objects before either is written, so the second
                        // write does not see values already overwritten by the first.
                        SetDataTableRowFromSelectionOrderElement(datasource, dtIndex - 1, bfCurr);
                        SetDataTableRowFromSelectionOrderElement(datasource, dtIndex, bfPrev);

                        grid.Rows.SelectedRows.Clear();
                        grid.Rows.SelectedRows.Add(dtIndex - 1);
                    }

                    // Switches an unchanged form into update mode so that pressing "1" saves the
                    // new order through UpdateData.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void MoveDown(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1Grid grid = eventForm.Grids[Grid.Selection];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    int firstSelectedRowId = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_SelectionOrder);
                    int dtIndex = grid.GetDataTableRowIndex(firstSelectedRowId);
                    B1DataTable dataSource = eventForm.DataTables[DataTable.Selection.Uid];

                    // The last data table row has no row below it, e.g. with 5 rows an index of 4
                    // is not moved.
                    if (dtIndex < dataSource.Rows.Count - 1)
                    {
                        BusinessPartnerField bfNext = GetDatatableRowAsSelectionOrderElement(dataSource, dtIndex + 1);
                        BusinessPartnerField bfCurr = GetDatatableRowAsSelectionOrderElement(dataSource, dtIndex);
                        SetDataTableRowFromSelectionOrderElement(dataSource, dtIndex + 1, bfCurr);
                        SetDataTableRowFromSelectionOrderElement(dataSource, dtIndex, bfNext);

                        grid.Rows.SelectedRows.Clear();
                        grid.Rows.SelectedRows.Add(dtIndex + 1);
                    }

                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Writes one field into a data table row. The include flag comes from Position, so this is
        /// the inverse of GetDatatableRowAsSelectionOrderElement.
        /// </summary>
        private static void SetDataTableRowFromSelectionOrderElement(B1DataTable dt, int dtIndex, BusinessPartnerField element)
        {
            dt.SetValue(DataTable.Selection.Columns.Include, dtIndex, element.Position != 999 ? "Y" : "N");
            dt.SetValue(DataTable.Selection.Columns.ItemUid, dtIndex, element.ItemUid);
            dt.SetValue(DataTable.Selection.Columns.Udf, dtIndex, element.Udf);
            dt.SetValue(DataTable.Selection.Columns.Name, dtIndex, element.Name);
        }

        /// <summary>
        /// Reads a data table row into a field object. A checked row gets Position 0 and an
        /// unchecked one gets 999; the exact order is not kept here, only the include flag, which
        /// is all the writer needs.
        /// </summary>
        private static BusinessPartnerField GetDatatableRowAsSelectionOrderElement(B1DataTable dt, int dtIndex)
        {
            int pos = 999;
            if (dt.GetValueAsString(DataTable.Selection.Columns.Include, dtIndex) == "Y")
            {
                pos = 0;
            }
            string itemUid = dt.GetValueAsString(DataTable.Selection.Columns.ItemUid, dtIndex);
            string udf = dt.GetValueAsString(DataTable.Selection.Columns.Udf, dtIndex);
            string name = dt.GetValueAsString(DataTable.Selection.Columns.Name, dtIndex);

            return new BusinessPartnerField(itemUid, pos, udf, name);
        }

        /// <summary>
        /// Builds the saved order from the checked rows only, in the order they stand in the table.
        /// </summary>
        private static void UpdateData(B1Form eventForm)
        {
            B1DataTable dt = eventForm.DataTables[DataTable.Selection.Uid];
            var order = new List<BusinessPartnerField>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(DataTable.Selection.Columns.Include, i) == "Y")
                {
                    string businessPartnerPropertyCode = dt.GetValueAsString(DataTable.Selection.Columns.ItemUid, i);
                    string businessPartnerPropertyName = dt.GetValueAsString(DataTable.Selection.Columns.Udf, i);

                    // order.Count gives consecutive positions in table order: rows checked Y, N, Y
                    // become positions 0 and 1. The Udf column goes into the third argument and
                    // the name is left empty.
                    order.Add(new BusinessPartnerField(businessPartnerPropertyCode, order.Count, businessPartnerPropertyName, string.Empty));
                }
            }

            // Hands the complete list to the controller; unchecked fields are not in the list at
            // all.
            BusinessPartnerFieldsController.UpdateFieldOrder(order);
        }

        public static void OpenForm(string parentFormUid)
        {
            // DesignForm either loads the stored layout or builds it, so the grid and data table
            // exist before they are filled.
            B1Form f = DesignForm();
            try
            {
                f.Freeze();
                f.AddEnviromentInformationToTitle();

                FillGrid(f);

                B1Grid grid = f.Grids[Grid.Selection];

                B1GridColumnCheckBox chkColumn = grid.CheckBoxColumns[DataTable.Selection.Columns.Include];
                chkColumn.Editable = true;
                chkColumn.TitleObject.Caption = SboTranslation.Include;
                chkColumn.TitleObject.Sortable = false;

                B1GridColumnEditText txtColumn = grid.EditTextColumns[DataTable.Selection.Columns.Name];
                txtColumn.Editable = false;
                txtColumn.TitleObject.Caption = SboTranslation.Description;
                txtColumn.TitleObject.Sortable = false;

                // The include checkbox and the description are the only columns the user sees; the
                // other two carry the values that UpdateData needs.
                grid.EditTextColumns[DataTable.Selection.Columns.ItemUid].Visible = false;
                grid.EditTextColumns[DataTable.Selection.Columns.Udf].Visible = false;

                grid.AutoResizeColumns();

                // Keeps the uid of the form that opened this one in a user data source on this
                // form.
                f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Fills the data table from the controller's field list: included fields by ascending
        /// Position, then excluded fields by Name. Fields at positions 2, 999 and 0 appear as 0, 2,
        /// then the 999 one.
        /// </summary>
        private static void FillGrid(B1Form eventForm)
        {
            var order = new List<BusinessPartnerField>();

            IEnumerable<BusinessPartnerField> bpFields = QuickCreate.Control.BusinessPartnerFieldsController.GetBpFields();

            order.AddRange(bpFields.Where(x => x.Position != 999).OrderBy(x => x.Position));
            order.AddRange(bpFields.Where(x => x.Position == 999).OrderBy(x => x.Name));

            B1DataTable dt = eventForm.DataTables[DataTable.Selection.Uid];
            // All rows are added up front so that SetValue can address each index in the loop.
            dt.Rows.Add(order.Count);

            for (int i = 0; i < order.Count; i++)
            {
                dt.SetValue(DataTable.Selection.Columns.Include, i, order[i].Position != 999 ? "Y" : "N");
                dt.SetValue(DataTable.Selection.Columns.ItemUid, i, order[i].ItemUid);
                dt.SetValue(DataTable.Selection.Columns.Udf, i, order[i].Udf);
                dt.SetValue(DataTable.Selection.Columns.Name, i, order[i].Name);
            }
        }

        /// <summary>
        /// Returns the form built from its stored XML definition. Only when none exists is the
        /// layout built in code and then saved, so later opens take the XML path.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                //FORM - Start
                form = new B1Form(Translation.QuickCreateBusinessPartnerCustomization, FormType, BoFormBorderStyle.fbs_Fixed, 500, 470, true);

                //Userdatasources - Start
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                //Userdatasources - End

                //DataTables - Start
                B1DataTable dataTable = form.DataTables.Add(DataTable.Selection.Uid);

                dataTable.Columns.Add(DataTable.Selection.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Selection.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Selection.Columns.ItemUid, BoFieldsType.ft_AlphaNumeric, 10);
                dataTable.Columns.Add(DataTable.Selection.Columns.Udf, BoFieldsType.ft_AlphaNumeric, 254);
                //DataTables - End

                //GRIDS - Start
                B1Grid grid = form.Grids.Add(Grid.Selection, dataTable, 395, 400, BoMatrixSelect.ms_Auto);
                //GRIDS - End

                //BUTTONS - Start
                B1Button btnOrder2 = form.Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
                B1Button btnOrder1 = form.Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);
                //BUTTONS - End

                //ITEMS - Start
                grid.Move(5, 5);

                grid.PlaceRelatedButtons(5, btnOrder1, btnOrder2);
                //ITEMS - End

                form.AddSupportForHebrewLanguage();
                // Saves the layout that was just built so that the next call to GetFromXml finds
                // it.
                form.SaveToXML();
            }

            return form;
        }

        #endregion Private Methods

        #region Help Support

        /// <summary>
        /// Show help with the 'Help from application'
        /// </summary>
        /// <param name="eventForm">The form the help will be shown with</param>
        /// <param name="e">The event containing the strings for the help</param>
        public override void ShowHelp(SBO.UI.B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Replaces whatever topic the base class set with the topic for this form.
            e.TopicId = "QuickCreateConfiguration";
        }

        #endregion Help Support
    }
}
