/*
 * Builds or reloads the layout, fills a data table with included fields ordered by position
 * followed by the rest ordered by name, and sets up the grid columns over that table. Move swaps
 * rows in the data table through GetRow and SetRow. Move also switches an unchanged form to update
 * mode, so that pressing "1" afterwards runs UpdateData, which writes the checked rows back
 * through ItemFieldsController.UpdateFieldOrder. The data table is the only state these steps
 * share, and position 999 is the not-included marker throughout.
 */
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
    /// Chooses and orders the fields of the quick-create item window (@BOY_23_QCCIF), as
    /// BusinessPartnerCustomizationForm does for the business partner window: checked rows are
    /// stored in their row order, moved with the up and down buttons.
    /// </summary>
    public class ItemCustomizationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_23_ICF";

        private const string GridUid = "BOY_5";
        private const string DataTableUid = "BOY_DT1";
        /// <summary>
        /// Each ID serves as both the data table column name and the grid column key.
        /// </summary>
        private const string Include = "BOY_6";
        private const string Name = "BOY_7";
        private const string ItemUid = "BOY_8";
        private const string Udf = "BOY_9";
        private const string MoveUpButton = "BOY_1";
        private const string MoveDownButton = "BOY_2";
        /// <summary>
        /// A user data source holding the parent configuration form's UID.
        /// </summary>
        private const string ParentFormUid = "BOY_3";

        /// <summary>
        /// Only sets the form type and opens no form.
        /// </summary>
        public ItemCustomizationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>Opens the form for the configuration form with the given UID.</summary>
        public ItemCustomizationForm(string parentFormUid)
            : base(null)
        {
            DefinedFormType = FormType;
            B1Form f = DesignForm();
            try
            {
                // The finally block unfreezes the form even when setup throws.
                f.Freeze();
                f.AddEnviromentInformationToTitle();
                FillGrid(f);

                B1Grid grid = f.Grids[GridUid];
                B1GridColumnCheckBox chkColumn = grid.CheckBoxColumns[Include];
                chkColumn.Editable = true;
                chkColumn.TitleObject.Caption = SboTranslation.Include;
                // Sorting is off because the row order shown is the order that gets stored.
                chkColumn.TitleObject.Sortable = false;
                B1GridColumnEditText txtColumn = grid.EditTextColumns[Name];
                txtColumn.Editable = false;
                txtColumn.TitleObject.Caption = SboTranslation.Description;
                txtColumn.TitleObject.Sortable = false;
                // ItemUid and Udf stay hidden but are kept because UpdateData saves them.
                grid.EditTextColumns[ItemUid].Visible = false;
                grid.EditTextColumns[Udf].Visible = false;
                grid.AutoResizeColumns();

                f.UserDatasources[ParentFormUid].ValueAsString = parentFormUid;
            }
            finally
            {
                f.UnFreeze();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form f)
        {
            base.EventItem(pVal, f);
            pVal.DisableGridColumnSelect(FormType, GridUid);

            if (pVal.FormTypeEx == FormType)
            {
                // Saving happens only on "1" in update mode during the bubble phase, so nothing is
                // written while the form is still unchanged.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Bubble))
                {
                    UpdateData(f);
                }
                else if (pVal.IsItemPressed(MoveDownButton))
                {
                    Move(f, 1);
                }
                else if (pVal.IsItemPressed(MoveUpButton))
                {
                    Move(f, -1);
                }
            }
        }

        /// <summary>Swaps the first selected row with its neighbour (-1 above, 1 below).</summary>
        private static void Move(B1Form eventForm, int step)
        {
            try
            {
                eventForm.Freeze();
                B1Grid grid = eventForm.Grids[GridUid];
                // When no row is selected, an error goes to the status bar and the method returns;
                // the finally block still unfreezes the form.
                if (grid.Rows.SelectedRows.Count == 0)
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                    return;
                }

                // Converts the grid row index to the data table row index before any row is read
                // or written.
                int dtIndex = grid.GetDataTableRowIndex(grid.Rows.SelectedRows.Item(0, BoOrderType.ot_SelectionOrder));
                B1DataTable dt = eventForm.DataTables[DataTableUid];
                int other = dtIndex + step;
                // A move past either end is skipped. For example, step -1 on row 0 gives -1, so
                // nothing moves, although the mode below still switches.
                if (other >= 0 && other < dt.Rows.Count)
                {
                    // The current row is read first because the next line overwrites it.
                    ItemField current = GetRow(dt, dtIndex);
                    SetRow(dt, dtIndex, GetRow(dt, other));
                    SetRow(dt, other, current);
                    // Selects the moved row at its new index, so pressing the button again keeps
                    // moving the same field.
                    grid.Rows.SelectedRows.Add(other);
                }

                // Entering update mode is what lets the "1" press reach UpdateData.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void SetRow(B1DataTable dt, int dtIndex, ItemField element)
        {
            // Any position other than 999 shows as checked.
            dt.SetValue(Include, dtIndex, element.Position != 999 ? "Y" : "N");
            dt.SetValue(ItemUid, dtIndex, element.ItemUid);
            dt.SetValue(Udf, dtIndex, element.Udf);
            dt.SetValue(Name, dtIndex, element.Name);
        }

        /// <summary>Position 999 marks a field as not included.</summary>
        private static ItemField GetRow(B1DataTable dt, int dtIndex)
        {
            // Only inclusion survives the round trip: a checked row becomes 0 and an unchecked one
            // 999, while the row index carries the order.
            return new ItemField(dt.GetValueAsString(ItemUid, dtIndex),
                                 dt.GetValueAsString(Include, dtIndex) == "Y" ? 0 : 999,
                                 dt.GetValueAsString(Udf, dtIndex),
                                 dt.GetValueAsString(Name, dtIndex));
        }

        /// <summary>Stores the checked rows, each at its index among the checked rows.</summary>
        private static void UpdateData(B1Form eventForm)
        {
            B1DataTable dt = eventForm.DataTables[DataTableUid];
            var order = new List<ItemField>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(Include, i) == "Y")
                {
                    // The position is order.Count before the add. For example, checked rows at
                    // indexes 0, 2 and 5 get positions 0, 1 and 2. The name is left empty.
                    order.Add(new ItemField(dt.GetValueAsString(ItemUid, i), order.Count, dt.GetValueAsString(Udf, i), string.Empty));
                }
            }

            // Unchecked rows are not passed at all.
            ItemFieldsController.UpdateFieldOrder(order);
        }

        /// <summary>Included fields first by position, then the others by name.</summary>
        private static void FillGrid(B1Form eventForm)
        {
            List<ItemField> fields = ItemFieldsController.GetItemFields();
            // For example, positions 3, 999 ("B"), 1 and 999 ("A") give the order 1, 3, A, B.
            var order = fields.Where(x => x.Position != 999).OrderBy(x => x.Position)
                              .Concat(fields.Where(x => x.Position == 999).OrderBy(x => x.Name)).ToList();

            B1DataTable dt = eventForm.DataTables[DataTableUid];
            // All rows are added in one call before SetRow fills each one by index.
            dt.Rows.Add(order.Count);
            for (int i = 0; i < order.Count; i++)
            {
                SetRow(dt, i, order[i]);
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a layout saved earlier as XML. Otherwise it builds the layout and saves it,
            // so later opens take the XML path.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.QuickCreateItemCustomization, FormType, BoFormBorderStyle.fbs_Fixed, 500, 470, true);
                form.UserDatasources.Add(ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);

                B1DataTable dataTable = form.DataTables.Add(DataTableUid);
                // Width 1 holds the "Y" or "N" that SetRow writes.
                dataTable.Columns.Add(Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(Name, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(ItemUid, BoFieldsType.ft_AlphaNumeric, 10);
                dataTable.Columns.Add(Udf, BoFieldsType.ft_AlphaNumeric, 254);

                B1Grid grid = form.Grids.Add(GridUid, dataTable, 395, 400, BoMatrixSelect.ms_Auto);
                B1Button moveDown = form.Buttons.Add(MoveDownButton, SboTranslation.MoveDown);
                B1Button moveUp = form.Buttons.Add(MoveUpButton, SboTranslation.MoveUp);
                grid.Move(5, 5);
                // Places the move buttons beside the grid, 5 units from it.
                grid.PlaceRelatedButtons(5, moveUp, moveDown);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
    }
}
