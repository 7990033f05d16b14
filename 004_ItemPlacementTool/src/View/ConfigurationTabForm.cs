/*
 * Shows a fixed-size SAP Business One dialog where a user sets up extra tabs for a parent form:
 * SQL report tabs, each tied to a universal function code, and custom tabs, each tied to an item
 * uid. The constructor builds or reloads the layout, fills two grids from the passed view-model
 * lists, limits the choose-from-list to eligible function codes and opens the first pane. Add and
 * Remove act on whichever pane is showing. Ok checks the custom tab item uids, reads both grids
 * back into view models, passes them to the parent ConfigurationForm through
 * SelectBackSqlReportData and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using UniversalFunctions.Control;
using ItemPlacementTool.Control;
using ItemPlacementTool.ViewModel;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Constraints;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoFormMode = SAPbouiCOM.BoFormMode;
using ConfigurationController = UniversalFunctions.Control.ConfigurationController;

namespace ItemPlacementTool.View
{
    /// <summary>
    /// Binds the form type to the event types that the handlers set up in EventItem react to:
    /// choose-from-list, item presses, clicks, matrix link presses and validation.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ChooseFromList, B1EventTypes.ItemPressed, B1EventTypes.Click, B1EventTypes.MatrixLinkPressed, B1EventTypes.Validate)]
    public class ConfigurationTabForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Called with a custom tab's pane level and the open parent form when that tab is removed,
        /// so the items placed on that pane can be taken off the parent form.
        /// </summary>
        private readonly Action<int, B1Form> _removeItemsOnTab;
        /// <summary>
        /// Uid of the form that opened this dialog; used both to remove items for a deleted custom
        /// tab and to hand the finished configuration back.
        /// </summary>
        private readonly string _parentFormUid;
        public const string FormType = "BOY_IPT_SQLREPORTS";

        /// <summary>
        /// tabToGroupWithUid may be null or empty, and only in that case is
        /// formTypeForConfiguration used to look up a default folder uid.
        /// </summary>
        public ConfigurationTabForm(string formTypeForConfiguration, string tabToGroupWithUid, string parentFormUid, List<SqlReportViewModelConfiguration> sqlReports, List<CustomTabViewModelConfiguration> customTabs, Action<int, B1Form> removeItemsOnTab)
            : base(LRF.Translation.Tabs, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 630, 350)
        {
            _removeItemsOnTab = removeItemsOnTab;
            _parentFormUid = parentFormUid;

            // The data tables, grids and user datasource must exist before the freeze block writes
            // values and loads rows into them.
            DesignForm();

            using (Freeze())
            {
                AddEnviromentInformationToTitle();

                if (string.IsNullOrEmpty(tabToGroupWithUid))
                {
                    // Falls back to the first folder uid known for the configured form type, so
                    // the edit field starts filled.
                    tabToGroupWithUid = new FormTypeToFolderMapper().GetFirstFolderUid(formTypeForConfiguration);
                }

                UserDatasourceTabToGroupWith.ValueAsString = tabToGroupWithUid;

                B1DataTable.LoadData(this, sqlReports, true);
                B1DataTable.LoadData(this, customTabs, true);

                // Captions, links and visibility are set only after the rows are loaded into both
                // grids.
                FormatSqlReports();
                FormatCustomTabs();

                // Materialised once, because the list is both counted and passed into the
                // choose-from-list condition.
                var validUfCodes = GetValidUfCodesToUse().ToList();

                // With no eligible universal function, the code column is made read-only so no
                // unusable code can be chosen. Otherwise the choose-from-list only offers the
                // eligible codes.
                if (validUfCodes.Count == 0)
                {
                    GridSqlReports.Columns[DataTable.SqlReports.Columns.UfCode].Editable = false;
                    Notification.StatusbarWarning(LRF.Translation.NoSqlReportsFoundInTheDatabase);
                }
                else
                {
                    ChooseFromListUniversalFunction.SetConditions(new B1Conditions("Code", validUfCodes));
                }

                // The folder uid is the prefix plus "_" plus the folder number, e.g. "BOY_F1_1".
                // This matches the keys given to AddRangeEx in DesignForm, so the SQL report pane
                // opens first.
                PaneLevel = 1;
                Folders[Folder.FolderPrefix + "_" + 1].Click();
            }
        }

        /// <summary>
        /// Keeps configurations whose Function equals 3 padded to eight digits ("00000003"), whose
        /// SQL contains no input variables, and whose report view type is ListView. Returns only
        /// their codes.
        /// </summary>
        private static IEnumerable<string> GetValidUfCodesToUse()
        {
            return
                ConfigurationController.GetConfigurations().Values.Where(
                    x =>
                    x.Function == 3.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0') &&
                    !Shared.Function.InputVars.Controller.InputVarController.DoesStringContainVars(x.SqlReport.Sql) &&
                    x.SqlReport.SqlReportViewTypeSelection == UniversalFunctions.Functions.SqlReport.Model.SqlReportViewType.ListView)
                    .Select(x => x.Code);
        }

        /// <summary>
        /// Returns the choose-from-list created in DesignForm under the universal function uid.
        /// </summary>
        private B1ChooseFormList ChooseFromListUniversalFunction
        {
            get
            {
                return ChooseFromLists[ChooseFromList.UniversalFunction];
            }
        }

        /// <summary>
        /// The code column gets a linked object type and the choose-from-list, returning the "Code"
        /// field. The description column is read-only because ChooseUniversalFunction fills it from
        /// the chosen function's form title. Left, Top, Width and Height are marked optional in
        /// their captions. The Guid column stays hidden but remains in the data table.
        /// </summary>
        private void FormatSqlReports()
        {
            GridSqlReports.CheckBoxColumns[DataTable.SqlReports.Columns.Active].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Active;

            var ufCode = GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.UfCode];
            ufCode.TitleObject.Caption = LRF.Translation.SqlReportUf;
            ufCode.LinkedObjectType = "143";
            ufCode.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

            var sqlReportName = GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.TabCaption];
            sqlReportName.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
            sqlReportName.Editable = false;

            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.TabPosition].TitleObject.Caption = LRF.Translation.TabLeftPixelPosition;
            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.Panelevel].TitleObject.Caption = LRF.Translation.Panelevel;
            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.Left].TitleObject.Caption = LRF.Translation.Left + " (" + LRF.Translation.Optional + ")";
            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.Top].TitleObject.Caption = LRF.Translation.Top + " (" + LRF.Translation.Optional + ")";
            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.Width].TitleObject.Caption = LRF.Translation.Width + " (" + LRF.Translation.Optional + ")";
            GridSqlReports.EditTextColumns[DataTable.SqlReports.Columns.Height].TitleObject.Caption = LRF.Translation.Height + " (" + LRF.Translation.Optional + ")";
            GridSqlReports.Columns[DataTable.SqlReports.Columns.Guid].Visible = false;
            GridSqlReports.AutoResizeColumns();
        }

        /// <summary>
        /// Unlike the SQL report grid, the caption here is editable, because no function supplies
        /// it and the user types it in.
        /// </summary>
        private void FormatCustomTabs()
        {
            GridCustomTabs.CheckBoxColumns[DataTable.CustomTabs.Columns.Active].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Active;
            GridCustomTabs.EditTextColumns[DataTable.CustomTabs.Columns.ItemUid].TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.GuiItemUid;
            var tabCaptionColumn = GridCustomTabs.EditTextColumns[DataTable.CustomTabs.Columns.TabCaption];
            tabCaptionColumn.TitleObject.Caption = LRF.Translation.Caption;
            tabCaptionColumn.Editable = true;
            GridCustomTabs.EditTextColumns[DataTable.CustomTabs.Columns.TabPosition].TitleObject.Caption = LRF.Translation.TabLeftPixelPosition;
            GridCustomTabs.EditTextColumns[DataTable.CustomTabs.Columns.Panelevel].TitleObject.Caption = LRF.Translation.Panelevel;
            GridCustomTabs.Columns[DataTable.CustomTabs.Columns.Guid].Visible = false;
            GridCustomTabs.AutoResizeColumns();
        }

        /// <summary>
        /// Holds the uid of the existing tab that the new tabs are grouped with. The edit text
        /// added in DesignForm is bound to it.
        /// </summary>
        private B1UserDatasource UserDatasourceTabToGroupWith
        {
            get
            {
                return UserDatasources[Userdatasource.TabToGroupWith];
            }
        }

        /// <summary>
        /// When the layout was already saved as XML, the form is loaded from it and nothing is
        /// rebuilt. Otherwise every item is created here and saved with SaveToXML at the end for
        /// later openings.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // The datasource holds at most 10 characters, so longer tab uids do not fit.
            UserDatasources.Add(Userdatasource.TabToGroupWith, BoDataType.dt_SHORT_TEXT, 10);
            ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS", false);

            var tabToGroupWithLabel = StaticTexts.Add(StaticText.TabToGroupWith, LRF.Translation.FirstExistingTabUidToGroupWith, 180);
            var tabToGroupWithEditText = EditTexts.Add(EditText.TabToGroupWith, LRF.Translation.FirstExistingTabUidToGroupWith, Userdatasource.TabToGroupWith);

            var dataTableSqlReports = DataTables.Add(DataTable.SqlReports.Uid);
            // The one-character alphanumeric Active column is shown as a checkbox column by the
            // format methods.
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.UfCode, BoFieldsType.ft_AlphaNumeric, 50);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.TabCaption, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.TabPosition, BoFieldsType.ft_Integer, 4);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Panelevel, BoFieldsType.ft_Integer, 3);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Left, BoFieldsType.ft_Integer, 4);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Top, BoFieldsType.ft_Integer, 4);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Width, BoFieldsType.ft_Integer, 4);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Height, BoFieldsType.ft_Integer, 4);
            dataTableSqlReports.Columns.Add(DataTable.SqlReports.Columns.Guid, BoFieldsType.ft_AlphaNumeric, 254);
            // Pane 1 holds the SQL report grid. Pane 2 holds the custom tab grid. Both are placed
            // at the same spot below, so only the grid of the current pane is visible.
            var gridSqlReports = Grids.AddToPane(1, Grid.SqlReports, dataTableSqlReports, 500, 220, BoMatrixSelect.ms_Auto);

            var dataTableCustomTabs = DataTables.Add(DataTable.CustomTabs.Uid);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.TabCaption, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.TabPosition, BoFieldsType.ft_Integer, 4);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.Panelevel, BoFieldsType.ft_Integer, 3);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.ItemUid, BoFieldsType.ft_AlphaNumeric, 10);
            dataTableCustomTabs.Columns.Add(DataTable.CustomTabs.Columns.Guid, BoFieldsType.ft_AlphaNumeric, 254);
            var gridCustomTabs = Grids.AddToPane(2, Grid.CustomTabs, dataTableCustomTabs, 500, 220, BoMatrixSelect.ms_Auto);

            // The keys 1 and 2 match PaneLevels.SqlReportTab and PaneLevels.CustomTab, which
            // AddLine and RemoveLine switch on.
            var folders = new Dictionary<int, string> { { 1, LRF.Translation.SqlReportTabs }, { 2, LRF.Translation.CustomTabs } };
            Folders.AddRangeEx(Folder.FolderPrefix, folders, 595, 230, 5, 30);

            Buttons.Add(Button.AddLine, SBO.QuariFen.LRF.SboTranslation.Add);
            Buttons.Add(Button.RemoveLine, SBO.QuariFen.LRF.SboTranslation.Remove);
            Buttons.AddOk(Button.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);
            Buttons.AddCancel();

            tabToGroupWithLabel.Move(5, 5);
            tabToGroupWithEditText.PlaceRightTo(tabToGroupWithLabel);
            gridSqlReports.PlaceBelow(tabToGroupWithLabel, 35);
            gridSqlReports.Move(5, 0);
            gridCustomTabs.PlaceBelow(tabToGroupWithLabel, 35);
            gridCustomTabs.Move(5, 0);


            // Add and Remove are placed relative to the SQL report grid only. They serve both
            // panes, because their handlers check PaneLevel.
            gridSqlReports.PlaceRelatedButtons(5, Button.AddLine, Button.RemoveLine);
            Buttons.AddHelpButton(EditText.TabToGroupWith, true);
            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        /// <summary>
        /// The base handler runs first. The Setup and Disable calls then run for every event, each
        /// handling only events that match its own form type, grid and column.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.HandleFolderPaneSwitch(this, Folder.FolderPrefix);
            pVal.DisableGridColumnSelect(FormType, Grid.SqlReports, "RowsHeader");
            pVal.DisableGridColumnSelect(FormType, Grid.CustomTabs, "RowsHeader");
            pVal.SetupColumnLinkedPressedAction<string>(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.UfCode, UniversalFunctions.View.ConfigurationForm.OpenForm);
            // Pane levels must lie between 11 and 999. The suggested starting values 700 and 800
            // fall inside this range.
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.Panelevel, new IntegerValueRangeContraint(11, 999));
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.CustomTabs, DataTable.CustomTabs.Columns.Panelevel, new IntegerValueRangeContraint(11, 999));
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.TabPosition, new IntegerValueNotNegativeContraint());
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.CustomTabs, DataTable.CustomTabs.Columns.TabPosition, new IntegerValueNotNegativeContraint());
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.Left, new IntegerValueNotNegativeContraint());
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.Top, new IntegerValueNotNegativeContraint());
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.Width, new IntegerValueNotNegativeContraint());
            pVal.SetupColumnValidateConstraint(FormType, this, Grid.SqlReports, DataTable.SqlReports.Columns.Height, new IntegerValueNotNegativeContraint());

            // Each of these three branches returns, so an event handled by one never reaches the
            // Ok or before-action branches below.
            if (pVal.IsItemPressed(Button.AddLine)) { AddLine(); return; }
            if (pVal.IsItemPressed(Button.RemoveLine)) { RemoveLine(); return; }
            if (pVal.IsChooseFromList(Grid.SqlReports, DataTable.SqlReports.Columns.UfCode, ChooseFromList.UniversalFunction)) { ChooseUniversalFunction(pVal); return; }
            // ValidateCustomTabItemUids sets BubbleEvent to false on any error. In that case
            // nothing is passed back and the dialog stays open.
            if (pVal.IsItemPressed(Button.Ok))
            {
                ValidateCustomTabItemUids(pVal);

                if (pVal.BubbleEvent)
                {
                    ValidateAndSelectBack();
                }
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.UniversalFunction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Grid.SqlReports && pVal.ColUID == DataTable.SqlReports.Columns.UfCode)
            {
                // Before the choose-from-list opens on the code column, the form, grid, column and
                // row are stored in the shared TargetData so another controller can write a chosen
                // value back into this cell.
                Shared.Control.HandleNewButtonOnChooseFromListFormController.TargetData = new Shared.Control.TargetData(pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
        }

        /// <summary>
        /// Checks every row, so several errors can appear in one pass. An item uid must be
        /// non-blank, start with "BOYT" and be unique. For rows "BOYT1" and "BOYT1", the second is
        /// reported as a duplicate. Each uid, valid or not, is added to the seen list.
        /// </summary>
        private void ValidateCustomTabItemUids(B1ItemEvent pVal)
        {
            var itemUids = new List<string>();

            foreach (var row in DataTableCustomTabs.Rows)
            {
                var itemUid = row.GetValueAsString(DataTable.CustomTabs.Columns.ItemUid);

                if (String.IsNullOrWhiteSpace(itemUid))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreCustomTabsDoesNotHaveAItemUid);
                    pVal.BubbleEvent = false;
                }
                else if (!itemUid.StartsWith("BOYT"))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreCustomTabsDoesNotHaveAItemUidThereBeginsWithBOYT);
                    pVal.BubbleEvent = false;
                }
                else if (itemUids.Contains(itemUid))
                {
                    Notification.StatusbarError(LRF.Translation.TwoOrMoreCustomTabsHasTheSameItemUid);
                    pVal.BubbleEvent = false;
                }

                itemUids.Add(itemUid);
            }
        }

        /// <summary>
        /// Row mapping is needed because the grid row index and the data table row index can
        /// differ. If no configuration is found for the code, the caption is set to null.
        /// </summary>
        private void ChooseUniversalFunction(B1ItemEvent pVal)
        {
            var ufCode = pVal.SelectedObjects.GetValueAsString("Code");
            var configurationUfFunction = ConfigurationController.GetConfiguration(ufCode);

            var rowIndex = GridSqlReports.GetDataTableRowIndex(pVal.Row);
            GridSqlReports.DataTable.SetValue(DataTable.SqlReports.Columns.UfCode, rowIndex, ufCode);
            GridSqlReports.DataTable.SetValue(DataTable.SqlReports.Columns.TabCaption, rowIndex, configurationUfFunction?.SqlReport.FormTitle);
        }

        /// <summary>
        /// Acts on the grid of the pane that is showing. Any other pane level does nothing.
        /// </summary>
        private void RemoveLine()
        {
            switch (PaneLevel)
            {
                case PaneLevels.SqlReportTab: RemoveTab(GridSqlReports, DataTableSqlReports, false); break;
                case PaneLevels.CustomTab: RemoveTab(GridCustomTabs, DataTableCustomTabs, true); break;
            }
        }

        /// <summary>
        /// Only the first selected row is removed, and only after the user confirms. For custom
        /// tabs, the parent's items are removed first, because that step reads the pane level from
        /// the row that is deleted next.
        /// </summary>
        private void RemoveTab(B1Grid grid, B1DataTable dataTable, bool isCustomTab)
        {
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                if (Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    if (isCustomTab)
                    {
                        RemoveItemsOnTab(selectedRow);
                    }

                    dataTable.Rows.Remove(grid.GetDataTableRowIndex(selectedRow.GridRowIndex));
                }
            }
            else
            {
                Notification.StatusbarWarning(SBO.QuariFen.LRF.SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Does nothing when the parent form is not open, so the row is still removed from the
        /// grid.
        /// </summary>
        private void RemoveItemsOnTab(B1GridRow selectedRow)
        {
            B1Form sboFormOfSql;

            if (B1Form.IsFormOpen(_parentFormUid, true, out sboFormOfSql))
            {
                var panelLevel = selectedRow.GetValueAsInteger(DataTable.CustomTabs.Columns.Panelevel);
                _removeItemsOnTab(panelLevel, sboFormOfSql);
            }
        }

        private B1Grid GridSqlReports
        {
            get
            {
                return Grids[Grid.SqlReports];
            }
        }

        /// <summary>
        /// Adds a row to the grid of the visible pane, like RemoveLine.
        /// </summary>
        private void AddLine()
        {
            switch (PaneLevel)
            {
                case PaneLevels.SqlReportTab: AddSqlReportTab(); break;
                case PaneLevels.CustomTab: AddCustomTab(); break;
            }

        }

        /// <summary>
        /// New rows start active with tab position 1, a fresh Guid in "N" form (32 hex digits, no
        /// hyphens) and the next suggested pane level. Clicking the code cell of the last grid row
        /// then puts the cursor where the user picks a function.
        /// </summary>
        private void AddSqlReportTab()
        {
            var panelevel = GetNextPaneLevelForSqlReport();

            DataTableSqlReports.Rows.Add(1);
            var rowIndex = DataTableSqlReports.Rows.Count - 1;

            DataTableSqlReports.SetValue(DataTable.SqlReports.Columns.Guid, rowIndex, Guid.NewGuid().ToString("N"));
            DataTableSqlReports.SetValue(DataTable.SqlReports.Columns.TabPosition, rowIndex, 1);
            DataTableSqlReports.SetValue(DataTable.SqlReports.Columns.Active, rowIndex, true);
            DataTableSqlReports.SetValue(DataTable.SqlReports.Columns.Panelevel, rowIndex, panelevel);

            GridSqlReports.Columns[DataTable.SqlReports.Columns.UfCode].Click(GridSqlReports.Rows.Count - 1);
        }

        /// <summary>
        /// Same defaults as a SQL report row, plus an item uid suggested from the uids already in
        /// use, which includes the new row's still-empty value.
        /// </summary>
        private void AddCustomTab()
        {
            var panelevel = GetNextPaneLevelForCustomTab();

            DataTableCustomTabs.Rows.Add(1);
            var rowIndex = DataTableCustomTabs.Rows.Count - 1;

            DataTableCustomTabs.SetValue(DataTable.CustomTabs.Columns.Guid, rowIndex, Guid.NewGuid().ToString("N"));
            DataTableCustomTabs.SetValue(DataTable.CustomTabs.Columns.TabPosition, rowIndex, 1);
            DataTableCustomTabs.SetValue(DataTable.CustomTabs.Columns.Active, rowIndex,  true);
            DataTableCustomTabs.SetValue(DataTable.CustomTabs.Columns.Panelevel, rowIndex,  panelevel);

            var availableItemUidForCustomTab = NewUdfItemController.GetNextSuggestedItemTabUid(DataTableCustomTabs.Rows.Select(x => x.GetValueAsString(DataTable.CustomTabs.Columns.ItemUid)));
            DataTableCustomTabs.SetValue(DataTable.CustomTabs.Columns.ItemUid, rowIndex, availableItemUidForCustomTab);
        }

        /// <summary>
        /// Passes all pane levels already used by SQL report rows, with 700 as the base value for
        /// the suggestion.
        /// </summary>
        private int GetNextPaneLevelForSqlReport()
        {
            var panelevels = DataTableSqlReports.Rows.Select(x => x.GetValueAsInteger(DataTable.SqlReports.Columns.Panelevel)).ToList();
            return new PaneLevelController().NextSugestedPaneLevel(panelevels, 700);
        }

        /// <summary>
        /// Same as for SQL reports, but uses 800 as the base value, so the suggestions for the two
        /// tab kinds do not overlap.
        /// </summary>
        private int GetNextPaneLevelForCustomTab()
        {
            var panelevels = DataTableCustomTabs.Rows.Select(x => x.GetValueAsInteger(DataTable.CustomTabs.Columns.Panelevel)).ToList();
            return new PaneLevelController().NextSugestedPaneLevel(panelevels, 800);
        }

        private B1DataTable DataTableCustomTabs
        {
            get
            {
                return DataTables[DataTable.CustomTabs.Uid];
            }
        }

        private B1DataTable DataTableSqlReports
        {
            get
            {
                return DataTables[DataTable.SqlReports.Uid];
            }
        }

        /// <summary>
        /// With an empty group uid, an error is shown and the dialog stays open. Rows without a
        /// function code or item uid are dropped. If the parent form instance is not found, nothing
        /// is passed back, but the dialog still closes.
        /// </summary>
        private void ValidateAndSelectBack()
        {
            var tabToGroupWithUid = UserDatasourceTabToGroupWith.ValueAsString;

            if (String.IsNullOrWhiteSpace(tabToGroupWithUid))
            {
                Notification.StatusbarError(LRF.Translation.YouHaveNotDefinedAUidForTheTabToGroupWith);
                return;
            }

            var sqlReports = B1DataTable.ObjectGenerator<SqlReportViewModelConfiguration>.GetRecords(this).Where(x => !String.IsNullOrEmpty(x.UfCode)).ToList();
            var customTabs = B1DataTable.ObjectGenerator<CustomTabViewModelConfiguration>.GetRecords(this).Where(x => !String.IsNullOrEmpty(x.ItemUid)).ToList();

            var sboFormWithReports = B1Form.GetFormInstance<ConfigurationForm>(_parentFormUid);

            sboFormWithReports?.SelectBackSqlReportData(tabToGroupWithUid, sqlReports, customTabs);

            Close();
        }

        private B1Grid GridCustomTabs
        {
            get
            {
                return Grids[Grid.CustomTabs];
            }
        }

        /// <summary>
        /// The topic id is set after the base call, so this form's topic is the one used.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "ItemPlacementToolConfiguration";
        }

        #region Internal classes

        /// <summary>
        /// Item uids used both when creating the form and when matching events. Changing one
        /// changes the layout that is saved to XML.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_B1";
            public const string AddLine = "BOY_B2";
            public const string RemoveLine = "BOY_B3";
        }

        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_CFL1";
        }

        /// <summary>
        /// Internal so that other classes can refer to the same data table and column uids. Each
        /// uid also names a property of the record classes read by ObjectGenerator.
        /// </summary>
        internal struct DataTable
        {
            public struct CustomTabs
            {
                public const string Uid = "BOY_DT2";

                public struct Columns
                {
                    public const string ItemUid = "BOY_DT2A";
                    public const string TabPosition = "BOY_DT2B";
                    public const string Panelevel = "BOY_DT2C";
                    public const string Guid = "BOY_DT2D";
                    public const string TabCaption = "BOY_DT2E";
                    public const string Active = "BOY_DT2F";
                }
            }

            public struct SqlReports
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string UfCode = "BOY_DT1A";
                    public const string TabPosition = "BOY_DT1B";
                    public const string Panelevel = "BOY_DT1C";
                    public const string Guid = "BOY_DT1D";
                    public const string TabCaption = "BOY_DT1E";
                    public const string Left = "BOY_DT1F";
                    public const string Top = "BOY_DT1G";
                    public const string Width = "BOY_DT1H";
                    public const string Height = "BOY_DT1I";
                    public const string Active = "BOY_DT1J";
                }
            }
        }

        internal struct EditText
        {
            public const string TabToGroupWith = "BOY_E1";
        }

        private struct Folder
        {
            public const string FolderPrefix = "BOY_F1";
        }

        private struct Grid
        {
            public const string SqlReports = "BOY_G1";
            public const string CustomTabs = "BOY_G2";
        }

        /// <summary>
        /// Match the folder numbers created in DesignForm and the pane numbers of the two grids.
        /// </summary>
        private struct PaneLevels
        {
            public const int SqlReportTab = 1;
            public const int CustomTab = 2;
        }

        private struct StaticText
        {
            public const string TabToGroupWith = "BOY_S1";
        }

        private struct Userdatasource
        {
            public const string TabToGroupWith = "BOY_U1";
        }
        
        #endregion
    }
}
