/*
 * Shows a fixed-size picker listing a set of menu UIDs with their current titles and writes the
 * chosen UID back into a cell of another form's matrix. OpenForm builds or loads the form layout
 * through DesignForm, saves the calling form, matrix, column and row into user data sources, and
 * fills the grid from generated XML. A click on a grid row selects it; the Select button or a
 * double click then calls SelectBack, which reads the selected UID, writes it into the stored
 * parent cell if that form is still open, and closes the picker. The nested structs hold the item
 * ids, and OpenForm, DesignForm and the event handlers must all use the same ones.
 */
namespace AddAndEditMenus.View
{
    using System.Collections.Generic;
    using System.Text;
    using SBO.DI.Metadata;
    using SBO.Enviroment;
    using AddAndEditMenus.LRF;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen;    
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using SBO.UI;
    using SBO.UI.Events;

    public class ChooseMenuUidForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_60_CMI";

        public ChooseMenuUidForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // This runs for every item event before the form type check below.
            pVal.DisableGridColumnSelect(FormType, Grid.MenuItems);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Select))
                {
                    SelectBack(eventForm);
                }
                else if (pVal.IsClick(Grid.MenuItems) && pVal.Row != -1)
                {
                    eventForm.Grids[Grid.MenuItems].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (pVal.IsDoubleClick(Grid.MenuItems) && pVal.Row != -1)
                {
                    // Double click relies on the row selection made by the click handling above.
                    SelectBack(eventForm);
                }
            }
        }

        private static void SelectBack(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.MenuItems];

            // With no selected row nothing is written and the picker stays open.
            if (grid.Rows.SelectedRows.Count > 0)
            {
                // Only the first selected row in row order is used, and the grid row is mapped to
                // its data table row because the two indexes can differ.
                int selectedRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                int dataTableRowIndex = grid.GetDataTableRowIndex(selectedRow);

                string value = grid.DataTable.GetValueAsString(DataTable.MenuItems.Columns.MenuUid, dataTableRowIndex);

                string parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;

                // If the calling form was closed meanwhile, the value is dropped, but the picker
                // still closes below.
                if (B1Form.IsFormOpen(parentFormUid, true))
                {
                    B1Form addFormAndEdit = B1Form.GetForm(parentFormUid);

                    string parentItemUid = eventForm.UserDatasources[UserDataSource.ParentItemUid].ValueAsString;
                    B1Matrix matrix = addFormAndEdit.Matrixes[parentItemUid];

                    string parentColumnUid = eventForm.UserDatasources[UserDataSource.ParentColumnUid].ValueAsString;
                    int parentRow = eventForm.UserDatasources[UserDataSource.ParentRow].ValueAsInteger;

                    // Writes the chosen UID into the matrix cell that OpenForm recorded for this
                    // picker.
                    matrix.Columns[parentColumnUid].SetValue(parentRow, value);
                }

                eventForm.Close();
            }
        }

        public static void OpenForm(string parentFormUid, string parentItemUid, string parentColumnUid, int parentRow)
        {
            B1Form form = DesignForm();

            // The form is frozen while context and rows are filled, so the updates are applied
            // together.
            using (form.Freeze())
            {
                // The parent context must be stored before any selection, because SelectBack reads
                // these four values to find its target cell.
                form.UserDatasources[UserDataSource.ParentColumnUid].ValueAsString = parentColumnUid;
                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[UserDataSource.ParentItemUid].ValueAsString = parentItemUid;
                form.UserDatasources[UserDataSource.ParentRow].ValueAsInteger = parentRow;

                B1Grid grid = form.Grids[Grid.MenuItems];
                B1DataTable dataTable = grid.DataTable;

                // Fixed UIDs that always appear, in this display order.
                List<string> menuUids = new List<string>() { 
                    "512",
                    "768",
                    "40960",
                    "1280",
                    "43520",
                    "4864",
                    "1024",
                    "43564",
                    "3328",
                    "1536",
                    "2560",
                    "2048",
                    "2304",
                    "43535",
                    "43537",
                    "3072"
                };

                // Two more UIDs are listed only when the company settings do not hide those
                // functions, so the list has 19 to 21 rows.
                B1CompanyInfo info = B1CompanyInfo.GetCompanyInfo();
                if (!info.HiddenFunctions.IsProductionHidden)
                    menuUids.Add("4352"); // Produktion

                if(!info.HiddenFunctions.IsMrpHidden)
                    menuUids.Add("43543"); // MRP

                // These three are appended after the optional ones and are always shown.
                menuUids.Add("3584");
                menuUids.Add("43544");
                menuUids.Add("43545");

                // A data-only load fills rows into the columns that DesignForm already created;
                // the column UIDs in the XML must match them.
                dataTable.LoadSerializedXml(
                    BoDataTableXmlSelect.dxs_DataOnly,
                    CreateDataTableEntriesAsXml(menuUids, DataTable.MenuItems.Uid, DataTable.MenuItems.Columns.MenuUid, DataTable.MenuItems.Columns.Title));

                // Column captions are set on every open.
                grid.Columns[DataTable.MenuItems.Columns.MenuUid].TitleObject.Caption = SboTranslation.MenuUid;
                grid.Columns[DataTable.MenuItems.Columns.Title].TitleObject.Caption = SboTranslation.Title;

                grid.AutoResizeColumns();         
            }
        }

        /// <summary>
        /// Creates the form in designer mode as viewable
        /// </summary>
        private static B1Form DesignForm()
        {
            // After the first build the layout is saved to XML, so later calls load it here and
            // skip the construction below.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(
                    Translation.CommonMenuitems,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    410,
                    500,
                    false);

                form.UserDatasources.Add(UserDataSource.ParentColumnUid, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDataSource.ParentItemUid, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDataSource.ParentRow, BoDataType.dt_LONG_NUMBER);

                B1DataTable dataTable = form.DataTables.Add(DataTable.MenuItems.Uid);
                
                dataTable.Columns.Add(DataTable.MenuItems.Columns.MenuUid, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.MenuItems.Columns.Title, BoFieldsType.ft_AlphaNumeric, 254);
                
                B1Grid grid = form.Grids.Add(Grid.MenuItems, dataTable, 380, 430, BoMatrixSelect.ms_Auto);
                // The grid is disabled so cells cannot be edited; rows are selected through the
                // click handler in EventItem.
                grid.Enabled = false;
                grid.Move(5, 5);

                form.Buttons.AddCancel();
                // The Select button gets the id that EventItem checks for item presses.
                form.Buttons.AddOk(Button.Select, SboTranslation.Select);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <param name="colMenuUid">Menu item uid XML column Uid</param>
        /// <param name="colTitle">Menu item title/string XML column Uid</param>
        private static string CreateDataTableEntriesAsXml(IEnumerable<string> menuUids, string dataTableUid, string colMenuUid, string colTitle)
        {
            // Produces one Row per UID with two Cells, the UID and the menu's current caption,
            // wrapped in a DataTable element named after the table UID. Both values pass through
            // the XML helper so special characters do not break the markup. A caption "&File"
            // becomes "File" after the ampersand is removed.
            StringBuilder xmlBuilder = new StringBuilder();

            xmlBuilder.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\" ?>");
            xmlBuilder.AppendFormat("<DataTable Uid=\"{0}\">", dataTableUid);
            xmlBuilder.AppendFormat("<Rows>");

            foreach (string uid in menuUids)
            {
                xmlBuilder.AppendFormat("<Row>");
                xmlBuilder.AppendFormat("<Cells>");

                xmlBuilder.AppendFormat("<Cell>");
                xmlBuilder.AppendFormat("<ColumnUid>{0}</ColumnUid>", colMenuUid);
                xmlBuilder.AppendFormat("<Value>{0}</Value>", Elderix.Utilities.XmlHelper.TransformIllegalXmlChars(uid));
                xmlBuilder.AppendFormat("</Cell>");

                xmlBuilder.AppendFormat("<Cell>");
                xmlBuilder.AppendFormat("<ColumnUid>{0}</ColumnUid>", colTitle);                                
                xmlBuilder.AppendFormat("<Value>{0}</Value>", Elderix.Utilities.XmlHelper.TransformIllegalXmlChars(B1MenuItem.GetMenuItem(uid).String.Replace("&", string.Empty))); // The '&' is used for keyboard access, we dont need it
                xmlBuilder.AppendFormat("</Cell>");
                
                xmlBuilder.AppendFormat("</Cells>");
                xmlBuilder.AppendFormat("</Row>");
            }

            xmlBuilder.AppendFormat("</Rows>");
            xmlBuilder.AppendFormat("</DataTable>");

            return xmlBuilder.ToString();
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Set after the base call so that this topic is the one used.
            e.TopicId = "AddAndEditMenusWindow";
        }

        private struct Button
        {
            /// <summary>
            /// Must match the id passed to AddOk in DesignForm.
            /// </summary>
            public const string Select = "BOY_7";
        }

        private struct DataTable
        {
            public struct MenuItems
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string MenuUid = "BOY_1a";
                    public const string Title = "BOY_1b";
                }
            }
        }

        private struct Grid
        {
            public const string MenuItems = "BOY_2";
        }

        private struct UserDataSource
        {
            /// <summary>
            /// Keys shared by OpenForm, which writes them, and SelectBack, which reads them;
            /// ParentRow is the only numeric one.
            /// </summary>
            public const string ParentFormUid = "BOY_3";
            public const string ParentItemUid = "BOY_4";
            public const string ParentColumnUid = "BOY_5";
            public const string ParentRow = "BOY_6";
        }
    }
}
