/*
 * Opens a picker window that lists report actions from the table @BOY_85_ACTION and writes the
 * chosen code back into the field it was opened from. OpenForm builds the window (DesignForm),
 * stores the target field in user data sources, and fills the grid from a filtered query.
 * EventItem then calls Choose on the Choose button or a double click on a row. Choose reads those
 * stored targets, so every open must set them before the user can choose.
 */
using B1Print.IXVONIX;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Picker of report actions, opened from an action field holding a code that is no action. It
    /// lists the actions whose code contains the typed text ('*' works as a wildcard); the chosen code
    /// is written into the edit text or matrix cell it was opened from.
    /// </summary>
    public class CustomReportActionChooseFromList : ModuleFormAdapter
    {
        /// <summary>
        /// Window type used both to create the window and to ignore events of other windows.
        /// </summary>
        public const string FormType = "BOY_85_SELECTAC";

        public CustomReportActionChooseFromList(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            // Row -1 is skipped so a double click on the grid header does nothing; only the
            // after-action phase of the double click is handled.
            if (pVal.IsItemPressed(Button.Choose)
                || (pVal.ItemUID == Grid.Result && pVal.Row != -1 && pVal.EventType == SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction))
            {
                Choose(eventForm);
            }
        }

        /// <summary>
        /// targetCol empty means the target is an edit text; otherwise it is a matrix column, and
        /// targetRow picks its row.
        /// </summary>
        public static void OpenForm(string currentValue, string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            B1Form form = DesignForm();
            using (form.Freeze())
            {
                // These values live on the picker window itself, so Choose can find the target
                // later without any static state.
                form.UserDatasources[Userdatasource.TargetFormUid].ValueAsString = targetFormUid;
                form.UserDatasources[Userdatasource.TargetItem].ValueAsString = targetItem;
                form.UserDatasources[Userdatasource.TargetCol].ValueAsString = targetCol;
                form.UserDatasources[Userdatasource.TargetRow].ValueAsInteger = targetRow;

                // The typed text goes into the query as a LIKE pattern, its quotes doubled.
                string filter = (currentValue ?? string.Empty).Replace("*", "%").Replace("'", "''");
                // The pattern is used as written when it holds '%', so "PR*" gives LIKE N'PR%';
                // otherwise it is wrapped, so "PR" gives LIKE N'%PR%'. An empty text lists all
                // actions.
                string sql = "SELECT Code, Name FROM [@BOY_85_ACTION]";
                if (filter.Length > 0)
                {
                    sql += filter.Contains("%") ? " WHERE Code LIKE N'" + filter + "'" : " WHERE Code LIKE N'%" + filter + "%'";
                }
                form.DataTables[Datatable.Result].ExecuteQuery(sql);

                B1Grid grid = form.Grids[Grid.Result];
                // Preselecting the first row lets Choose work at once without a click; with no
                // rows nothing is selected, and Choose only closes.
                if (grid.Rows.Count > 0)
                {
                    grid.Rows.SelectedRows.Add(0);
                }
            }
        }

        private static B1Form DesignForm()
        {
            // The layout is saved as XML at the end of this method, so later opens load it from
            // there and skip building it again.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form != null)
            {
                return form;
            }

            form = new B1Form(Translation.ReportAction, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 450, 275);
            // Sizes bound what can be kept: the target item id is limited to 10 characters and the
            // column id to 20.
            form.UserDatasources.Add(Userdatasource.TargetFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 255);
            form.UserDatasources.Add(Userdatasource.TargetItem, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 10);
            form.UserDatasources.Add(Userdatasource.TargetCol, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            form.UserDatasources.Add(Userdatasource.TargetRow, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);

            var result = form.DataTables.Add(Datatable.Result);
            result.Columns.Add("Code", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
            result.Columns.Add("Name", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);

            // The grid is disabled so its cells cannot be edited; rows can still be selected.
            var grid = (B1Item)form.Grids.Add(Grid.Result, result, 420, 200, SAPbouiCOM.BoMatrixSelect.ms_Single);
            grid.Enabled = false;
            form.Buttons.AddOk(Button.Choose, SBO.QuariFen.LRF.SboTranslation.Choose);
            form.Buttons.AddCancel();
            grid.Move(5, 5);
            form.SaveToXML();
            return form;
        }

        /// <summary>Writes the selected code into the field the picker was opened from (if still open) and closes.</summary>
        private static void Choose(B1Form eventForm)
        {
            string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
            string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
            string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
            int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;

            var grid = eventForm.Grids[Grid.Result];
            B1Form target;
            if (grid.Rows.SelectedRows.Count > 0 && B1Form.IsFormOpen(targetFormUid, true, out target))
            {
                // The grid row is mapped to its data table row, so the right code is read even
                // when the grid order differs from the data table.
                int row = grid.GetDataTableRowIndex(grid.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder));
                string code = eventForm.DataTables[Datatable.Result].GetValueAsString("Code", row);
                // The target is written only while it is still open; the picker closes either way.
                if (string.IsNullOrEmpty(targetCol))
                {
                    target.EditTexts[targetItem].ValueAsString = code;
                }
                else
                {
                    target.Matrixes[targetItem].Columns[targetCol].SetValue(targetRow, code);
                }
            }
            eventForm.Close();
        }

        /// <summary>
        /// Item and data source identifiers of the picker window.
        /// </summary>
        private struct Button
        {
            public const string Choose = "BOY_5";
        }

        private struct Datatable
        {
            public const string Result = "BOY_4";
        }

        private struct Grid
        {
            public const string Result = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string TargetItem = "BOY_8";
            public const string TargetCol = "BOY_9";
            public const string TargetRow = "BOY_10";
            public const string TargetFormUid = "BOY_11";
        }
    }
}
