/*
 * Builds a dialog that adds a new tab to a parent form. The constructor creates the form, or loads
 * it from saved XML, and seeds the tab-position and items-per-column fields from its arguments. It
 * then fills a grid with one row per non-image user-defined field of the given table, with every
 * row initially excluded. The user ticks fields, reorders them with the up/down buttons, or ticks
 * or clears all of them at once. Pressing OK passes the ticked aliases, in grid order, together
 * with the form's settings to AddTabController, which creates the tab, and then the dialog closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Elderix.Utilities;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.View
{
    [B1Form(FormType,
        B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_VALIDATE, B1EventTypes.ET_CLICK)]
    public class AddTabForm : ModuleFormAdapterEx
    {
        #region -- static --

        public const string FormType = "BOY_40_ADDTAB";
        private readonly string _parrentFormType;
        private readonly string _tableName;

        private struct DataTable
        {
            public struct Content
            {
                public const string Uid = "BOY_40_03";

                public struct Column
                {
                    public const string Include = "BOY_40_03a";
                    public const string UdfUid = "BOY_40_03b";
                    public const string Description = "BOY_40_03c";
                }
            }
        }

        private struct UserDatasource
        {
            public const string TabName = "BOY_40_05";
            public const string OpenConfiguration = "BOY_40_14";
            public const string PlacementOfLeftTab = "BOY_40_15";
            public const string TabPosition = "BOY_40_16";
            public const string NumberofItemsPerColumn = "BOY_U1";
        }

        private struct StaticText
        {
            public const string TabName = "BOY_40_06";
            public const string AddContent = "BOY_40_07";
            public const string NumberofItemsPerColumn = "BOY_S1";
            public const string TabPosition = "BOY_S2";
        }

        private struct Button
        {
            public const string GridUp = "BOY_40_10";
            public const string GridDown = "BOY_40_11";
            public const string AddOk = "BOY_40_13";
            public const string All = "BOY_40_17";
            public const string None = "BOY_40_18";
        }

        private struct CheckBox
        {
            public const string OpenConfig = "BOY_40_12";
        }

        private struct Grid
        {
            public const string Content = "BOY_40_04";
        }

        internal struct EditText
        {
            public const string TabName = "BOY_40_08";
            public const string NumberofItemsPerColumn = "BOY_E1";
            public const string TabPosition = "BOY_E2";
        }

        #endregion

        /// <summary>
        /// DesignForm must run before the user datasources and data table are touched, because it
        /// is what registers them when the form is not loaded from XML.
        /// </summary>
        public AddTabForm(string parrentFormType, int tapPosition, string tableName, int defaultnumberOfRowsInTab) :
            base(ItemPlacementTool.LRF.Translation.AddNewTab, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 590, 435, null)
        {
            _parrentFormType = parrentFormType;
            _tableName = tableName;
            DesignForm();

            // Freeze suspends redrawing while the datasources are set and the grid is filled, and
            // the using block lifts it even if loading throws.
            using (Freeze())
            {
                UserDatasourceTabPosition.ValueAsInteger = tapPosition;
                UserDatasourceNumberOfItemsPerColumn.ValueAsInteger = defaultnumberOfRowsInTab;

                List<B1DataTableRow> lstUdfs = new List<B1DataTableRow>();
                // If the table name is blank, no fields are read and an empty list is loaded, so
                // the grid shows no rows but is still formatted.
                if (!string.IsNullOrWhiteSpace(tableName))
                {
                    List<UdfHelper.Udf> udfs = UdfHelper.GetUdfsFromTable(tableName).ToList();

                    foreach (UdfHelper.Udf current in udfs)
                    {
                        // Image fields are skipped entirely. Each kept field starts unticked, and
                        // its description is cut to 250 characters so it fits the 254-character
                        // Description column.
                        if (current.UdfType != UdfType.Image)
                        {
                            List<B1DataTableColumn> columns = new List<B1DataTableColumn>
                            {
                                new B1DataTableColumn(DataTable.Content.Column.Include, false),
                                new B1DataTableColumn(DataTable.Content.Column.UdfUid, current.Alias),
                                new B1DataTableColumn(DataTable.Content.Column.Description, current.Description.ShortenString(250))
                            };
                            lstUdfs.Add(new B1DataTableRow(columns));
                        }
                    }
                }
                DataTableContent.LoadData(lstUdfs);

                FormatGrid();
            }
        }

        private B1UserDatasource UserDatasourceNumberOfItemsPerColumn
        {
            get { return UserDatasources[UserDatasource.NumberofItemsPerColumn]; }
        }

        /// <summary>
        /// Routes item events for this form. The grid column-select call runs before the form-type
        /// filter, so it runs for every item event that reaches this method.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            pVal.DisableGridColumnSelect(FormType, Grid.Content, "RowsHeader");

            if (pVal.FormTypeEx != FormType) return;

            // OK is handled only in the before phase, so that AddTab can cancel the press through
            // BubbleEvent when no tab name has been entered.
            if (pVal.IsItemPressed(Button.AddOk, EventState.Before))
            {
                AddTab(pVal);
            }
            else if (pVal.IsItemPressed(Button.GridDown))
            {
                MoveDown();
            }
            else if (pVal.IsItemPressed(Button.GridUp))
            {
                MoveUp();
            }
            // The All and None buttons return right away, which skips the items-per-column
            // validation below.
            if (pVal.IsItemPressed(Button.All))
            {
                IncludeExcludeAll(true);
                return;
            }
            if (pVal.IsItemPressed(Button.None))
            {
                IncludeExcludeAll(false);
                return;
            }
            // Only validation of the items-per-column field goes past this point. The accepted
            // range of 1 to 99 matches the two-digit LONG_NUMBER datasource created in DesignForm.
            // For example, a value of 0 or 120 shows the error and cancels the validation.
            if (!pVal.IsValidate(EditText.NumberofItemsPerColumn)) return;

            int value = EditTextNumberofItemsPerColumn.ValueAsInteger;
            if (value <= 0 || value > 99)
            {
                Notification.StatusbarError("Invalid number of Items per column (1-99)");
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Writes "Y" or "N" into the Include column of every data table row. The grid shows this
        /// column as a checkbox.
        /// </summary>
        private void IncludeExcludeAll(bool include)
        {
            using (Freeze())
            {
                for (int r = 0; r < DataTableContent.Rows.Count; r++)
                {
                    DataTableContent.SetValue(DataTable.Content.Column.Include, r, include ? "Y" : "N");
                }
            }
        }

        /// <summary>
        /// Swaps the first selected row with the row above it, then selects the moved row. For
        /// example, with row 3 selected, rows 2 and 3 trade contents and row 2 becomes selected.
        /// The top row is not moved, but a form in OK mode still switches to update mode.
        /// </summary>
        private void MoveUp()
        {
            using (Freeze())
            {
                if (GridContent.Rows.SelectedRows.Count > 0)
                {
                    // The grid row number is translated into a data table row index, because the
                    // swap reads and writes the data table and not the grid.
                    int gridRowIndex = GridContent.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    int index = GridContent.GetDataTableRowIndex(gridRowIndex);

                    if (index > 0)
                    {
                        // Both rows are read into UdfField values before either is overwritten.
                        // Otherwise the second write would copy data that had already been
                        // changed.
                        UdfField selectionOrder1 = GetDatatableRowAsSelectionOrderElement(index - 1);
                        UdfField selectionOrder2 = GetDatatableRowAsSelectionOrderElement(index);

                        SetDataTableRowFromSelectionOrderElement(index - 1, selectionOrder2);
                        SetDataTableRowFromSelectionOrderElement(index, selectionOrder1);

                        GridContent.Rows.SelectedRows.Add(index - 1);
                    }
                    if (Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        SwitchToUpdate();
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
        }

        /// <summary>
        /// Mirrors MoveUp, swapping the first selected row with the row below it. For example, with
        /// row 3 of 5 selected, rows 3 and 4 trade contents and row 4 becomes selected. The last
        /// row (index Count - 1) is not moved.
        /// </summary>
        private void MoveDown()
        {
            using (Freeze())
            {
                if (GridContent.Rows.SelectedRows.Count > 0)
                {
                    int gridRowIndex = GridContent.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    int index = GridContent.GetDataTableRowIndex(gridRowIndex);

                    if (index < DataTableContent.Rows.Count - 1)
                    {
                        UdfField selectionOrder1 = GetDatatableRowAsSelectionOrderElement(index + 1);
                        UdfField selectionOrder2 = GetDatatableRowAsSelectionOrderElement(index);

                        SetDataTableRowFromSelectionOrderElement(index + 1, selectionOrder2);
                        SetDataTableRowFromSelectionOrderElement(index, selectionOrder1);
                        GridContent.Rows.SelectedRows.Add(index + 1);
                    }
                    if (Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        SwitchToUpdate();
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
        }

        /// <summary>
        /// Writes all three columns of one data table row from a UdfField, turning Include back
        /// into the "Y"/"N" text stored in the one-character column.
        /// </summary>
        private void SetDataTableRowFromSelectionOrderElement(int dtIndex, UdfField udfField)
        {
            DataTableContent.SetValue(DataTable.Content.Column.Include, dtIndex, udfField.Include ? "Y" : "N");
            DataTableContent.SetValue(DataTable.Content.Column.UdfUid, dtIndex, udfField.Alias);
            DataTableContent.SetValue(DataTable.Content.Column.Description, dtIndex, udfField.Description);
        }

        /// <summary>
        /// Reads one data table row into a UdfField. Include is true only for the exact text "Y",
        /// so any other value counts as not included.
        /// </summary>
        private UdfField GetDatatableRowAsSelectionOrderElement(int dtIndex)
        {
            bool include = DataTableContent.GetValueAsString(DataTable.Content.Column.Include, dtIndex) == "Y";
            string alias = DataTableContent.GetValueAsString(DataTable.Content.Column.UdfUid, dtIndex);
            string description = DataTableContent.GetValueAsString(DataTable.Content.Column.Description, dtIndex);

            return new UdfField(include, alias, description);
        }

        /// <summary>
        /// Collects the aliases of the ticked rows in their current data table order, so the order
        /// set with the up/down buttons is the order passed on. It then hands the aliases and the
        /// form's settings to AddTabController and closes the dialog. An empty tab name cancels the
        /// press and leaves the dialog open. A name made only of spaces is not rejected.
        /// </summary>
        private void AddTab(B1ItemEvent pVal)
        {
            string tabName = UserDatasources[UserDatasource.TabName].ValueAsString;
            if (!string.IsNullOrEmpty(tabName))
            {
                Notification.StatusbarWarning(ItemPlacementTool.LRF.Translation.CreatingConfigurationPleaseWait);

                List<string> udfAliases = new List<string>();
                for (int i = 0; i < DataTableContent.Rows.Count; i++)
                {
                    if (DataTableContent.GetValueAsString(DataTable.Content.Column.Include, i) == "Y")
                    {
                        string udfAlias = DataTableContent.GetValueAsString(DataTable.Content.Column.UdfUid, i);
                        udfAliases.Add(udfAlias);
                    }
                }

                // The open-configuration checkbox, tab position, items per column and the parent
                // form type and table name from the constructor are all forwarded with the
                // aliases.
                new AddTabController().GatherAndCreateTab(tabName, udfAliases, _parrentFormType,
                    UserDatasourceOpenConfiguration.ValueAsBoolean, UserDatasourceTabPosition.ValueAsInteger,
                    UserDatasourceNumberOfItemsPerColumn.ValueAsInteger, _tableName);

                Notification.StatusbarSuccess(ItemPlacementTool.LRF.Translation.TabCreatedSuccessfullyPleaseCloseTheWindowWhereTheTabHasBeenCreated);
                Close();
            }
            else
            {
                Notification.StatusbarError(ItemPlacementTool.LRF.Translation.PleaseEnterNameOfTab);
                pVal.BubbleEvent = false;
            }
        }

        private B1UserDatasource UserDatasourceOpenConfiguration
        {
            get { return UserDatasources[UserDatasource.OpenConfiguration]; }
        }

        /// <summary>
        /// Returns early when LoadedFromXml reports that the form came from saved XML. Otherwise it
        /// creates the datasources, controls and grid, lays them out, and saves the result with
        /// SaveToXML, so a later open can take the early return.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            //Create Datasources
            UserDatasources.Add(UserDatasource.TabName, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            // The open-configuration flag is stored as one character, which is the width created
            // here for the checkbox's datasource.
            UserDatasources.Add(UserDatasource.OpenConfiguration, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.PlacementOfLeftTab, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 10);
            UserDatasources.Add(UserDatasource.TabPosition, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 4);
            UserDatasources.Add(UserDatasource.NumberofItemsPerColumn, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 2);

            B1StaticText staticTextTabName = StaticTexts.Add(StaticText.TabName, ItemPlacementTool.LRF.Translation.NameOfTab, 100);
            B1StaticText staticTextAddContent = StaticTexts.Add(StaticText.AddContent, ItemPlacementTool.LRF.Translation.AddContent, 100);
            B1StaticText staticTextNumberOfItemsPerColumn = StaticTexts.Add(StaticText.NumberofItemsPerColumn, ItemPlacementTool.LRF.Translation.NumberOfItemsPerColumn, 196);
            B1StaticText staticTextTabPosition = StaticTexts.Add(StaticText.TabPosition, ItemPlacementTool.LRF.Translation.TabLeftPixelPosition, 196);

            B1EditText editNumberOfItemsPerColumn = EditTexts.Add(EditText.NumberofItemsPerColumn, ItemPlacementTool.LRF.Translation.NumberOfItemsPerColumn, UserDatasource.NumberofItemsPerColumn, 50);
            B1EditText editTabName = EditTexts.Add(EditText.TabName, ItemPlacementTool.LRF.Translation.TabName, UserDatasource.TabName, 335);
            B1EditText editTabPosition = EditTexts.Add(EditText.TabPosition, ItemPlacementTool.LRF.Translation.TabLeftPixelPosition, UserDatasource.TabPosition, 50);

            B1Button buttonUp = Buttons.Add(Button.GridUp, SboTranslation.MoveUp);
            B1Button buttonDown = Buttons.Add(Button.GridDown, SboTranslation.MoveDown);

            B1CheckBox checkBoxOpenConfiguration = CheckBoxes.Add(CheckBox.OpenConfig,
                ItemPlacementTool.LRF.Translation.OpenConfigurationAfterCreateForAdvancedOptions, UserDatasource.OpenConfiguration, 300);

            // The Include column holds one character ("Y" or "N"). The alias and description
            // columns each hold up to 254 characters.
            B1DataTable datatableUdfFields = DataTables.Add(DataTable.Content.Uid);
            datatableUdfFields.Columns.Add(DataTable.Content.Column.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
            datatableUdfFields.Columns.Add(DataTable.Content.Column.UdfUid, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            datatableUdfFields.Columns.Add(DataTable.Content.Column.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

            B1Grid gridUdfFields = Grids.Add(Grid.Content, datatableUdfFields, 350, 285, SAPbouiCOM.BoMatrixSelect.ms_Auto);


            //Place Elements
            staticTextTabName.Move(5, 5);
            staticTextAddContent.PlaceBelow(staticTextTabName, 10);
            editTabName.PlaceRightTo(staticTextTabName);
            // Placement calls position each control relative to one created earlier, so the order
            // of these calls decides the layout.
            gridUdfFields.PlaceRightTo(staticTextAddContent);
            gridUdfFields.PlaceRelatedButtons(5, buttonUp, buttonDown);
            //place Left Tab options
            staticTextTabPosition.PlaceBelow(gridUdfFields);
            editTabPosition.PlaceRightTo(staticTextTabPosition);
            staticTextNumberOfItemsPerColumn.PlaceBelow(staticTextTabPosition);
            editNumberOfItemsPerColumn.PlaceRightTo(staticTextNumberOfItemsPerColumn);

            checkBoxOpenConfiguration.PlaceBelow(staticTextNumberOfItemsPerColumn);

            B1Button buttonAll = Buttons.Add(Button.All, SboTranslation.All);
            // None is anchored at the bottom right, and All is then placed to its left.
            B1Button buttonNone = Buttons.AddBottomRight(Button.None, SboTranslation.None);
            buttonAll.PlaceLeftTo(buttonNone);

            //Place Default Buttons (normally bottom right)
            Buttons.AddCancel();
            Buttons.AddOk(Button.AddOk, SboTranslation.Ok);

            // Help buttons are attached to the tab-position and items-per-column fields.
            Buttons.AddHelpButton(EditText.TabPosition, true);
            Buttons.AddHelpButton(EditText.NumberofItemsPerColumn, true);

            // For TabOrder
            SetTabOrder(new[] { EditText.TabName, EditText.TabPosition, EditText.NumberofItemsPerColumn });

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        /// <summary>
        /// Captions the grid columns and makes alias and description read-only, which leaves the
        /// Include checkbox as the only thing the user can change in a row.
        /// </summary>
        private void FormatGrid()
        {
            B1GridColumnCheckBox columnInclude = GridContent.CheckBoxColumns[DataTable.Content.Column.Include];
            columnInclude.TitleObject.Caption = SboTranslation.Include;
            B1GridColumnEditText columnAlias = GridContent.EditTextColumns[DataTable.Content.Column.UdfUid];
            columnAlias.TitleObject.Caption = SboTranslation.GuiItemUid;
            columnAlias.Editable = false;

            B1GridColumnEditText columnDescription = GridContent.EditTextColumns[DataTable.Content.Column.Description];
            columnDescription.TitleObject.Caption = SboTranslation.Description;
            columnDescription.Editable = false;

            GridContent.AutoResizeColumns();
        }

        private B1Grid GridContent
        {
            get { return Grids[Grid.Content]; }
        }

        private B1UserDatasource UserDatasourceTabPosition
        {
            get { return UserDatasources[UserDatasource.TabPosition]; }
        }

        private B1EditText EditTextNumberofItemsPerColumn
        {
            get { return EditTexts[EditText.NumberofItemsPerColumn]; }
        }

        private B1DataTable DataTableContent
        {
            get { return DataTables[DataTable.Content.Uid]; }
        }
        /// <summary>
        /// The topic is set after the base call, so this value replaces anything the base class
        /// assigned.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "TabWizard";
        }
    }
}
