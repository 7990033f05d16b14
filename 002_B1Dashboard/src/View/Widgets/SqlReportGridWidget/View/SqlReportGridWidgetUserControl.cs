/*
 * Shows the result of a saved SQL report as a read-only grid on a dashboard, or lets the user pick
 * a report when none is set. The host first hands in the persisted widget data and document
 * through LoadFromPersistentModel, then the Load event builds the context menu and calls
 * LoadSqlReport. LoadSqlReport reads the report code from the persisted data, runs the report's
 * SQL after keyword substitution, copies the records into a DataTable and passes it to FormatGrid.
 * FormatGrid applies grouping, fixed columns, per-column formats and finally any layout stored in
 * the same persisted data. The user's grid layout is written back as JSON before each refresh and
 * whenever the host asks for the persistent model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using B1Dashboard.Properties;
using B1Dashboard.View.Widgets.SqlReportGridWidget.Control;
using B1Dashboard.View.Widgets.SqlReportGridWidget.Model;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using static SBO.Businesslogic.B1DynamicSyntax;
using SBO.DataAccess;
using SBO.UI;
using Shared.Control;
using Shared.Function.InputVars.Controller;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.Functions.SqlReport.Model;

namespace B1Dashboard.View.Widgets.SqlReportGridWidget.View
{
    /// <summary>
    /// Dashboard widget that keeps its whole state in _widgetAdditionalData under two keys: the
    /// chosen report code and the saved grid layout together with the SQL it was saved for.
    /// </summary>
    public class SqlReportGridWidgetUserControl : UserControl, IWidget
    {
        /// <summary>
        /// Key under which the JSON of the saved grid layout and its SQL is stored; an empty value
        /// means no saved layout.
        /// </summary>
        private const String UfFormatKeyword = "UF_FORMAT";
        /// <summary>
        /// Key under which the code of the chosen SQL report is stored; an empty or missing value
        /// sends the widget into report selection.
        /// </summary>
        private const String UfCodeKeyword = "UF_CODE";

        private WidgetAdditionalData _widgetAdditionalData;
        /// <summary>
        /// Receives the report's form title as its caption; it is only set by
        /// LoadFromPersistentModel, so that call must come before the Load event.
        /// </summary>
        private Document _document;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraEditors.SimpleButton simpleButtonExpand;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCollapse;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSelectSqlReport;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectSqlReport;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem goToThisUniversalFunctionToolStripMenuItem;

        public SqlReportGridWidgetUserControl()
        {
            // The translated texts set after this replace the fixed texts the designer gives both
            // buttons.
            InitializeComponent();

            
            simpleButtonCollapse.Text = SboTranslation.Collapse;
            simpleButtonExpand.Text = SboTranslation.Expand;
        }

        public String WidgetIdentifier { get; set; }
        public WidgetType WidgetType => WidgetType.SqlReportGrid;
        public UserControl GetUserControl => this;

        /// <summary>
        /// Snapshots the live grid layout into the model first, so the caller never gets a layout
        /// older than what is on screen.
        /// </summary>
        public WidgetAdditionalData GetPersistentModel()
        {
            //Save the current layout into the persistent model
            UpdateSavedLayoutinPersistentModel();
            return _widgetAdditionalData;
        }

        /// <summary>
        /// This will be loaded directly after user control creation from a saved widget.
        /// </summary>
        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            // Only stores the references; the report itself is loaded later by the Load event.
            _document = document;
            _widgetAdditionalData = model;
        }

        /// <summary>
        /// Fills the grid from the stored report code, or shows the report picker when the code is
        /// blank or does not resolve to a grid-type report. Any exception on the way clears the
        /// stored code and is passed to the central exception handler.
        /// </summary>
        private void LoadSqlReport()
        {
            try
            {
                //load sqlCode from persisted data and show it
                var ufCode = _widgetAdditionalData.Get(UfCodeKeyword, (String) null);
                if (!String.IsNullOrWhiteSpace(ufCode))
                {
                    var configurationEntry = UniversalFunctions.Control.ConfigurationController.GetConfiguration(ufCode);
                    var sqlReport = configurationEntry?.SqlReport;
                    if (sqlReport != null && sqlReport.SqlReportViewTypeSelection == SqlReportViewType.Grid)
                    {
                        // The rest of the load reads title, SQL, format and settings from the
                        // object returned by Clone.
                        sqlReport = sqlReport.Clone();

                        _document.Caption = sqlReport.FormTitle;

                        var dataTable = new DataTable("Data");
                        var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                        var sql = sqlReport.Sql;
                        sql = ReplaceSqlKeywords(sql);
                        // Placeholders are substituted before the query runs, so the data layer
                        // only ever receives the final SQL text.
                        var oRecordSet = dataLayer.GetRecords(sql, QueryParsingOptions.AtMostOneBlockPerQuery);

                        // Columns are created from the first row only, because the column types
                        // come from a row; a result with no rows leaves the table without columns
                        // and the grid empty.
                        var isFirstRow = true;
                        var columnNamesWithType = new List<KeyValuePair<string, DataLayerColumnType>>();
                        var columnNames = new Dictionary<string, string>();
                        var nextDuplicatedColumnNumber = 1;
                        using (var records = oRecordSet)
                        {
                            foreach (var row in records.Rows)
                            {
                                if (isFirstRow)
                                {
                                    for (var column = 0; column < records.ColumnCount; column++)
                                    {
                                        var columnName = records.GetColumnName(column);

                                        // A repeated column name is stored under a generated
                                        // unique key, because DataTable rejects duplicate names.
                                        // The mapping keeps the original name for the caption.
                                        if (columnNames.Keys.Contains(columnName))
                                        {
                                            // Example: columns "Name", "Name" give keys "Name" and
                                            // TORRERIX_1, both mapped to the caption "Name"; a
                                            // third "Name" becomes TORRERIX_2.
                                            var newColumnName = $"TORRERIX_{nextDuplicatedColumnNumber}";
                                            columnNames.Add(newColumnName, columnName);
                                            columnName = newColumnName;
                                            nextDuplicatedColumnNumber++;
                                        }
                                        else
                                        {
                                            columnNames.Add(columnName, columnName);
                                        }

                                        var columnType = row.GetColumnType(column);
                                        columnNamesWithType.Add(new KeyValuePair<string, DataLayerColumnType>(columnName, columnType));

                                        // Only these four types are supported; any other type
                                        // throws, which the outer catch turns into a cleared
                                        // report code.
                                        switch (columnType)
                                        {
                                            case DataLayerColumnType.String:
                                                Type columnDataType = typeof(String);
                                                dataTable.Columns.Add(columnName, columnDataType);
                                                break;
                                            case DataLayerColumnType.Int:
                                                dataTable.Columns.Add(columnName, typeof(Int32));
                                                break;
                                            case DataLayerColumnType.Decimal:
                                                dataTable.Columns.Add(columnName, typeof(Decimal));
                                                break;
                                            case DataLayerColumnType.Date:
                                                dataTable.Columns.Add(columnName, typeof(DateTime));
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }
                                    }

                                    isFirstRow = false;
                                }

                                var oRow = new List<object>();
                                // The loop walks the list built from the first row, so every row
                                // yields exactly as many values as the table has columns, in the
                                // same order.
                                for (var column = 0; column < columnNamesWithType.Count; column++)
                                {
                                    // Values are read by position, so a repeated column name
                                    // still reads its own column.
                                    var columnNameWithType = columnNamesWithType[column];
                                    switch (columnNameWithType.Value)
                                    {
                                        case DataLayerColumnType.Int:
                                            oRow.Add(row.GetValueAsInteger(column));
                                            break;
                                        case DataLayerColumnType.Decimal:
                                            oRow.Add(row.GetValueAsDecimal(column));
                                            break;
                                        case DataLayerColumnType.Date:
                                            oRow.Add(row.GetValueAsDateTime(column));
                                            break;
                                        default:
                                            // String columns land here; other types cannot reach
                                            // this point because the first row already threw for
                                            // them.
                                            oRow.Add(row.GetValueAsString(column));
                                            break;
                                    }
                                }

                                dataTable.Rows.Add(oRow.ToArray());
                            }
                        }
                        
                        // The mapping lets FormatGrid show the original names as captions for the
                        // generated duplicate keys.
                        FormatGrid(dataTable, sqlReport, columnNames);

                        //reset the visibility of the sql selection stuff
                        comboBoxEditSelectSqlReport.Visible = false;
                        simpleButtonSelectSqlReport.Visible = false;
                        gridControl.Visible = true;
                    }
                    else
                    {
                        MessageBox.Show($"Could not load SQL Report with Code {ufCode}. please select another.");
                        PrepareSqlReportSelection();
                    }
                }
                else
                {
                    PrepareSqlReportSelection();
                }
            }
            catch (Exception ex)
            {
                // Clearing the code means the next load or refresh opens the picker instead of
                // failing again on the same report.
                _widgetAdditionalData.AddOrUpdate(UfCodeKeyword, string.Empty);
                ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs the SQL through each placeholder substitution in turn, each step receiving the
        /// previous step's output; the language, panel level and row calls get fixed arguments
        /// supplied here.
        /// </summary>
        private static string ReplaceSqlKeywords(string sql)
        {
            sql = SpecialKeywords.ReplaceUser(sql);
            sql = SpecialKeywords.ReplacePeriod(sql);
            sql = SpecialKeywords.ReplaceUserName(sql);
            sql = SpecialKeywords.ReplaceDatabaseName(sql);
            sql = SpecialKeywords.ReplaceLocalization(sql);
            sql = SpecialKeywords.ReplaceCompanyName(sql);
            sql = SpecialKeywords.ReplaceServerName(sql);
            sql = SpecialKeywords.ReplaceServerDate(sql);
            sql = SpecialKeywords.ReplaceTimestamp(sql);
            sql = SpecialKeywords.ReplaceServerTime(sql);
            sql = SpecialKeywords.ReplaceSystemId(sql);
            sql = SpecialKeywords.ReplaceInstallationId(sql);
            sql = SpecialKeywords.ReplaceAttactmentFolder(sql);
            sql = SpecialKeywords.ReplaceWordFolder(sql);
            sql = SpecialKeywords.ReplaceBitmapFolder(sql);
            sql = SpecialKeywords.ReplaceExcelFolder(sql);
            sql = SpecialKeywords.ReplaceExtensionFolder(sql);
            sql = SpecialKeywords.ReplaceCurrentLanguage(Addon.CurrentRunningLanguage, sql);
            sql = SpecialKeywords.ReplaceSchemaCrystalSyntax(sql);
            sql = SpecialKeywords.ReplaceCurrentBranch(sql);
            sql = SpecialKeywords.ReplaceCurrentBranchName(sql);
            sql = SpecialKeywords.ReplaceCurrentPanelevel(0, sql);
            sql = SpecialKeywords.ReplaceRow(sql, -1);
            return sql;
        }

        /// <summary>
        /// Rebuilds the grid for a new table inside BeginUpdate/EndUpdate so all changes are
        /// painted once. Configured formatting is applied first and the stored user layout last, so
        /// a matching saved layout wins over the configuration.
        /// </summary>
        private void FormatGrid(DataTable data, ConfigurationSqlReport sqlReportConfig, Dictionary<string, string> columnMapping)
        {
            gridControl.BeginUpdate();
            try
            {
                // Removing the old columns and resetting the source makes the grid create fresh
                // columns from the new table instead of keeping columns of a previous report.
                gridView.Columns.Clear();
                gridControl.DataSource = null;
                gridControl.DataSource = data;

                gridView.OptionsBehavior.Editable = false;
                gridView.OptionsView.ShowGroupedColumns = true;

                // Captions from the mapping are set before the configured format, so a caption in
                // the format can still replace them.
                for (var i = 0; i < gridView.Columns.Count; i++)
                {
                    var column = gridView.Columns[i];
                    SetColumnName(columnMapping, column);
                    SetColumnFormatBasedOnType(column);
                }

                //groupings
                var groupingsToCreate = sqlReportConfig.CollapseLevel;
                if (groupingsToCreate > 0 && gridView.Columns.Count > 0)
                {
                    // With grouping shown, the grid is undocked so its anchors leave room at the
                    // bottom for the expand and collapse buttons; without grouping it fills the
                    // control and the buttons are hidden.
                    gridControl.Dock = DockStyle.None;
                    simpleButtonCollapse.Visible = true;
                    simpleButtonExpand.Visible = true;
                    for (var i = 0; i < groupingsToCreate && i < gridView.Columns.Count; i++)
                    {
                        gridView.Columns[i].GroupIndex = i;
                    }
                }
                else
                {
                    gridControl.Dock = DockStyle.Fill;
                    simpleButtonCollapse.Visible = false;
                    simpleButtonExpand.Visible = false;
                }

                //fixed columns
                if (sqlReportConfig.FixedColumnCount > 1 && gridView.Columns.Count > 0)
                {
                    // Fixes FixedColumnCount minus one columns: a count of 3 pins the first two
                    // columns to the left, and a count of 1 or less pins none.
                    for (var i = 0; i < sqlReportConfig.FixedColumnCount - 1 && i < gridView.Columns.Count; i++)
                    {
                        gridView.Columns[i].Fixed = FixedStyle.Left;
                    }
                }

                if (gridView.Columns.Count > 0)
                {
                    var parsedFormat = FormatParser.GetEntriesFromFormat(sqlReportConfig.Format);

                    SqlReportGridColumnFormatController columnFormatController = new SqlReportGridColumnFormatController();

                    foreach (var columnFormat in parsedFormat)
                    {
                        // Format entries use 1-based column numbers; entry 1 styles column 0, and
                        // numbers of zero or beyond the column count are skipped.
                        if (columnFormat.ColumnNo > 0 && gridView.Columns.Count >= columnFormat.ColumnNo)
                        {
                            var column = gridView.Columns[columnFormat.ColumnNo - 1];

                            columnFormatController.UpdateCaption(column, columnFormat.Caption);
                            columnFormatController.AddGoldenArrowToColumn(gridControl, gridView, column, columnFormat);
                            columnFormatController.MakeColumnRightJustified(column, columnFormat.RightJustified);
                            columnFormatController.HideColumn(column, columnFormat.Hide);
                            columnFormatController.SetColumnWidth(column, columnFormat.Width);
                            columnFormatController.MakeSumColumn(gridView, column, columnFormat.Sum);
                        }
                    }
                }

                gridView.OptionsMenu.EnableFooterMenu = false;
                gridView.OptionsMenu.EnableColumnMenu = false;

                // Decides the starting state of the groups built above; it has no visible effect
                // when no grouping was made.
                if (sqlReportConfig.StartCollapsed)
                {
                    gridView.CollapseAllGroups();
                }
                else
                {
                    gridView.ExpandAllGroups();
                }

                gridView.OptionsView.EnableAppearanceOddRow = sqlReportConfig.BandedRowColors;

                // Must run after the columns above exist, because the saved layout refers to these
                // columns.
                LoadStoredLayout(sqlReportConfig);
            }
            finally
            {
                gridControl.EndUpdate();
            }
        }

        /// <summary>
        /// Shows decimal columns with the standard "N" numeric format; other types keep the grid
        /// defaults.
        /// </summary>
        private void SetColumnFormatBasedOnType(GridColumn column)
        {
	        if (column.ColumnType == typeof(Decimal))
	        {
		        column.DisplayFormat.FormatType = FormatType.Numeric;
		        column.DisplayFormat.FormatString = "N";
	        }
        }

        /// <summary>
        /// FieldName is the unique key in the DataTable; the mapping turns generated duplicate keys
        /// back into their original names as captions.
        /// </summary>
        private void SetColumnName(Dictionary<string, string> columnMapping, GridColumn column)
        {
	        var currentColumnName = column.FieldName;
	        if (columnMapping.ContainsKey(currentColumnName))
	        {
		        column.Caption = columnMapping[currentColumnName];
	        }
        }

        /// <summary>
        /// Hides the grid and its buttons and fills the combo box with the reports this widget can
        /// show. Each item keeps the report's key and name, and the select button casts the chosen
        /// item back to read the key.
        /// </summary>
        private void PrepareSqlReportSelection()
        {
            comboBoxEditSelectSqlReport.Visible = true;
            simpleButtonSelectSqlReport.Visible = true;
            simpleButtonExpand.Visible = false;
            simpleButtonCollapse.Visible = false;
            gridControl.Visible = false;

            //Show only Sql reports that have no sql keywords that need to be inserted manually. This is not supported.
            var possibleSqlReportsForDashboard = UniversalFunctions.Control.ConfigurationController.GetConfigurationsOfType(UniversalFunctions.UniversalFunctionTypes.SqlReport)
                    .Where(x => x.Value.SqlReport.SqlReportViewTypeSelection == SqlReportViewType.Grid &&
                                !InputVarController.DoesStringContainVars(x.Value.SqlReport.Sql) &&
                                B1DynamicSyntax.GetItemPatternMatches(x.Value.SqlReport.Sql).Count == 0 &&
                                B1DynamicSyntax.GetDatasourceMatches(x.Value.SqlReport.Sql).Count == 0)
                    .Select(x => new ValidDashBoardSqlReportsModel(x.Key, x.Value.Name)).ToList();
            comboBoxEditSelectSqlReport.Properties.Items.Clear();
            comboBoxEditSelectSqlReport.Properties.Items.AddRange(possibleSqlReportsForDashboard);
        }

        /// <summary>
        /// Saving first keeps the user's current layout, because the reload clears the columns and
        /// then restores them from the saved layout.
        /// </summary>
        public void RefreshData()
        {
            UpdateSavedLayoutinPersistentModel();

            LoadSqlReport();
        }

        /// <summary>
        /// Layout of the picker, context menu and report all happen here, so they run only once the
        /// control is loaded.
        /// </summary>
        private void SqlReportGridWidgetUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                simpleButtonCollapse.MakeButtonLookLikeSapButton();
                simpleButtonExpand.MakeButtonLookLikeSapButton();
                simpleButtonSelectSqlReport.MakeButtonLookLikeSapButton();
                AddRightClickMenusToGrid();

                LoadSqlReport();
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Replaces the menu the designer attached with a new one owned by components, so it is
        /// disposed together with the control.
        /// </summary>
        private void AddRightClickMenusToGrid()
        {
            var contextMenuStrip =  new ContextMenuStrip(components);
            gridControl.ContextMenuStrip = contextMenuStrip;

            var goToUf = new ToolStripMenuItem
            {
                Text = Translation.GoToThisUniversalFunction,
                Image = Resources.go_to_UF
            };
            goToUf.Click += goToThisUniversalFunctionToolStripMenuItem_Click;

            var selectAnotherReport = new ToolStripMenuItem
            {
                Text = Translation.SelectSqlReport,
                Image = Resources.Gear
            };
            selectAnotherReport.Click += selectSqlReportMenuItem_Click;

            var restoreGridLayout = new ToolStripMenuItem
            {
                Text = Translation.RestoreLayout,
                Image = Resources.Gear
            };
            restoreGridLayout.Click += restoreGridLayoutMenuItem_Click;

            contextMenuStrip.Items.Add(goToUf);
            contextMenuStrip.Items.Add(selectAnotherReport);
            contextMenuStrip.Items.Add(restoreGridLayout);
        }

        private void selectSqlReportMenuItem_Click(object sender, EventArgs e)
        {
            PrepareSqlReportSelection();
        }

        private void restoreGridLayoutMenuItem_Click(object sender, EventArgs e)
        {
            RestoreLayout();
        }

        /// <summary>
        /// Clearing the saved layout before the reload means LoadStoredLayout finds nothing and the
        /// grid keeps only the configured formatting.
        /// </summary>
        private void RestoreLayout()
        {
            _widgetAdditionalData.AddOrUpdate(UfFormatKeyword, String.Empty);
            LoadSqlReport();
        }

        private void simpleButtonSelectSqlReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Items are the models built in PrepareSqlReportSelection, so the cast holds; with
                // nothing selected SelectedItem is null and only a status bar warning appears.
                var sqlReport = (ValidDashBoardSqlReportsModel) comboBoxEditSelectSqlReport.SelectedItem;
                if (sqlReport != null)
                {
                    // The code is stored before loading, so LoadSqlReport picks up the new report
                    // and later saves keep it.
                    _widgetAdditionalData.AddOrUpdate(UfCodeKeyword, sqlReport.UfCode);
                    LoadSqlReport();
                }
                else
                {
                    Notification.StatusbarWarning(Translation.PleaseMakeASelection);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex);
            }
        }

        private static void ShowErrorMessage(Exception exception)
        {
            UnhandledExceptionController.HandleException(exception);
        }

        private void simpleButtonExpand_Click(object sender, EventArgs e)
        {
            gridView.ExpandAllGroups();
        }

        private void simpleButtonCollapse_Click(object sender, EventArgs e)
        {
            gridView.CollapseAllGroups();
        }

        private void SqlReportGridWidgetUserControl_Resize(object sender, EventArgs e)
        {
            // Centres the picker pair around the middle of the control: the combo box ends at the
            // centre and the button starts one pixel right of it. Example: width 1117 gives centre
            // 558, so a 135 wide combo box starts at 423 and the button at 559.
            comboBoxEditSelectSqlReport.Left = Width / 2 - comboBoxEditSelectSqlReport.Width;
            comboBoxEditSelectSqlReport.Top = Height / 2 - comboBoxEditSelectSqlReport.Height / 2;
            simpleButtonSelectSqlReport.Left = Width / 2 + 1;
            simpleButtonSelectSqlReport.Top = Height / 2 - simpleButtonSelectSqlReport.Height / 2;
        }

        private void goToThisUniversalFunctionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The code is read when the menu is clicked; the form is then opened on a task instead
            // of the UI thread.
            var ufCode = _widgetAdditionalData.Get(UfCodeKeyword, (String)null);
            Task.Factory.StartNew(() => UniversalFunctions.View.ConfigurationForm.OpenForm(ufCode));
        }

        /// <summary>
        /// SaveLayoutToStream leaves the position at the end, so it is reset to the start before
        /// the text is read back.
        /// </summary>
        private String SaveCurrentGridLayoutInXmlString()
        {
            Stream stream = new MemoryStream();
            gridView.SaveLayoutToStream(stream);
            stream.Seek(0, SeekOrigin.Begin);
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// Gets the current active grid layout and stores it in the model.
        /// Use this whenever you want to read out the model, so you make sure to have the latest saved version in layout, no matter what came before.
        /// Only call this if you are in the correct dashboard active tab. Use the SAP TabTerm to read out the active dashboard.
        /// If you call this from a not active dashboard tab, it will override the stored model and you will mess up the stored layout.
        /// </summary>
        private void UpdateSavedLayoutinPersistentModel()
        {
            //Load the currently stored ufCode
            var ufCode = _widgetAdditionalData.Get(UfCodeKeyword, (String)null);
            // The layout is only stored while the code still resolves to a report, because the
            // stored SQL is taken from that report.
            var configurationEntry = UniversalFunctions.Control.ConfigurationController.GetConfiguration(ufCode);
            var sqlReport = configurationEntry?.SqlReport;

            if (sqlReport != null)
            {
                var currentGridLayoutXml = SaveCurrentGridLayoutInXmlString();
                // The SQL is stored next to the layout so LoadStoredLayout can tell whether the
                // layout still belongs to the same query.
                _widgetAdditionalData.AddOrUpdate(UfFormatKeyword,
                    JsonController.CreateJsonFromObject(new GridLayoutModel(sqlReport.Sql, currentGridLayoutXml)));
            }
        }

        /// <summary>
        /// This must be called, when the grid is "recreated" or "refreshed" or "loaded".
        /// It must be called every time, after the grid is updated, so the columns, that the grid has, fit the layout entries.
        /// </summary>
        private void LoadStoredLayout(ConfigurationSqlReport sqlReportConfig)
        {
            try
            {
                // A missing or empty value, as left by RestoreLayout, ends the method without
                // touching the grid.
                var formatJson = _widgetAdditionalData.Get(UfFormatKeyword, (String)null);

                if (String.IsNullOrWhiteSpace(formatJson))
                {
                    return; //Nothing stored, nothing to do.
                }

                var storedGridLayoutModel = JsonController.DeserializeObject<GridLayoutModel>(formatJson);

                // Line breaks in the stored SQL become single "\r" before it is compared with the
                // configured SQL.
                var storedSqlString = Regex.Replace(storedGridLayoutModel.Sql, @"\r\n?|\n", "\r");
                var currentSqlString = sqlReportConfig.Sql;

                //Only restore the grid layout, when the stored layout was stored with the same sql string.
                //There might be lot of issues, if the sql does not match anymore.
                if (storedSqlString == currentSqlString)
                {
                    // The stored layout text is turned back into UTF-8 bytes for the grid to read.
                    var stream = new MemoryStream(Encoding.UTF8.GetBytes(storedGridLayoutModel.LayoutXml));
                    gridView.RestoreLayoutFromStream(stream);
                }
                else
                {
                    // A layout saved for different SQL is discarded; RestoreLayout clears it and
                    // reloads, and that nested load returns here at once because the format is now
                    // empty.
                    RestoreLayout();
                }
            }
            catch (Exception ex)
            {
                // A broken stored layout is dropped the same way, and the user is told the old
                // layout could not be applied.
                RestoreLayout();
                MessageBox.Show($"Layout restored and old layout could not be loaded: {ex.Message}");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the context menu created in
            // AddRightClickMenusToGrid, because it was created with components as its owner.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and wires the Load, Resize and button Click handlers; the
        /// initial sizes place the expand and collapse buttons below the grid's bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButtonExpand = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCollapse = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditSelectSqlReport = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonSelectSqlReport = new DevExpress.XtraEditors.SimpleButton();
            this.goToThisUniversalFunctionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSelectSqlReport.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl.ContextMenuStrip = this.contextMenuStrip1;
            this.gridControl.Location = new System.Drawing.Point(3, 3);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(1114, 632);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // gridView
            // 
            this.gridView.Appearance.OddRow.BackColor = System.Drawing.Color.GhostWhite;
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            // 
            // simpleButtonExpand
            // 
            this.simpleButtonExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonExpand.Location = new System.Drawing.Point(912, 641);
            this.simpleButtonExpand.Name = "simpleButtonExpand";
            this.simpleButtonExpand.Size = new System.Drawing.Size(98, 22);
            this.simpleButtonExpand.TabIndex = 2;
            this.simpleButtonExpand.Text = "Expand";
            this.simpleButtonExpand.Click += new System.EventHandler(this.simpleButtonExpand_Click);
            // 
            // simpleButtonCollapse
            // 
            this.simpleButtonCollapse.AllowFocus = false;
            this.simpleButtonCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCollapse.Location = new System.Drawing.Point(1016, 641);
            this.simpleButtonCollapse.Name = "simpleButtonCollapse";
            this.simpleButtonCollapse.Size = new System.Drawing.Size(98, 22);
            this.simpleButtonCollapse.TabIndex = 2;
            this.simpleButtonCollapse.Text = "Collapse";
            this.simpleButtonCollapse.Click += new System.EventHandler(this.simpleButtonCollapse_Click);
            // 
            // comboBoxEditSelectSqlReport
            // 
            this.comboBoxEditSelectSqlReport.Location = new System.Drawing.Point(234, 208);
            this.comboBoxEditSelectSqlReport.Name = "comboBoxEditSelectSqlReport";
            this.comboBoxEditSelectSqlReport.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditSelectSqlReport.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEditSelectSqlReport.Size = new System.Drawing.Size(135, 20);
            this.comboBoxEditSelectSqlReport.TabIndex = 3;
            // 
            // simpleButtonSelectSqlReport
            // 
            this.simpleButtonSelectSqlReport.AllowFocus = false;
            this.simpleButtonSelectSqlReport.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.simpleButtonSelectSqlReport.Location = new System.Drawing.Point(375, 206);
            this.simpleButtonSelectSqlReport.Name = "simpleButtonSelectSqlReport";
            this.simpleButtonSelectSqlReport.Size = new System.Drawing.Size(97, 22);
            this.simpleButtonSelectSqlReport.TabIndex = 4;
            this.simpleButtonSelectSqlReport.Text = "Select SQL report";
            this.simpleButtonSelectSqlReport.Click += new System.EventHandler(this.simpleButtonSelectSqlReport_Click);
            // 
            // goToThisUniversalFunctionToolStripMenuItem
            // 
            this.goToThisUniversalFunctionToolStripMenuItem.Name = "goToThisUniversalFunctionToolStripMenuItem";
            this.goToThisUniversalFunctionToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // SqlReportGridWidgetUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonSelectSqlReport);
            this.Controls.Add(this.comboBoxEditSelectSqlReport);
            this.Controls.Add(this.simpleButtonCollapse);
            this.Controls.Add(this.simpleButtonExpand);
            this.Controls.Add(this.gridControl);
            this.Name = "SqlReportGridWidgetUserControl";
            this.Size = new System.Drawing.Size(1117, 663);
            this.Load += new System.EventHandler(this.SqlReportGridWidgetUserControl_Load);
            this.Resize += new System.EventHandler(this.SqlReportGridWidgetUserControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSelectSqlReport.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
