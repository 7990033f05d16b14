/*
 * Lets the user pick which records a batch configuration should process, and then starts the run.
 * OpenForm runs the batch's SQL and fills a grid with one row per result row, plus an Include
 * check column and a hidden Key column taken from the first query column. It also stores the batch
 * code in a user data source. Pressing Ok goes through EventItem to RunBatch, which reads the
 * checked keys and the stored code, hands them to a Runner on a new thread and closes the form.
 * The Runner loads the configuration, exports the selected keys and reports through
 * BatchRunnerResultForm or the status bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Defines the <see cref="BatchRunSelectionForm" />
    /// </summary>
    public class BatchRunSelectionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Defines the FormType
        /// </summary>
        public const string FormType = "BOY_41_BATCHRSFROM";

        /// <summary>
        /// Defines the DataTable
        /// </summary>
        public struct DataTable
        {
            /// <summary>
            /// Defines the Selection
            /// </summary>
            public struct Selection
            {
                /// <summary>
                /// Data table behind the selection grid. Its columns are added at run time in
                /// OpenForm, not in DesignForm.
                /// </summary>
                public const string Uid = "BOY_D1";

                /// <summary>
                /// Defines the Column
                /// </summary>
                public struct Column
                {
                    /// <summary>
                    /// Check column. OpenForm fills it with "Y" for every row, and RunBatch reads
                    /// it as a boolean to decide which keys to run.
                    /// </summary>
                    public const string Include = "BOY_1";
                    /// <summary>
                    /// Holds the first query column's value as a string. FormatGrid hides it, but
                    /// it is what RunBatch sends to the export.
                    /// </summary>
                    public const string Key = "BOY_2";
                }
            }
        }

        /// <summary>
        /// Defines the Buttons
        /// </summary>
        private struct Buttons
        {
            public const string Ok = "BOY_B1";
            public const string SelectAll = "BOY_B2";
            public const string SelectNone = "BOY_B3";

        }

        /// <summary>
        /// Defines the UserdataSource
        /// </summary>
        public struct UserdataSource
        {
            /// <summary>
            /// Keeps the batch code set in OpenForm so RunBatch can read it back when Ok is
            /// pressed. DesignForm creates it as short text of up to 100 characters.
            /// </summary>
            public const string ConfigurationToRun = "BOY_U1";
        }

        /// <summary>
        /// Defines the Grids
        /// </summary>
        public struct Grids
        {
            public const string Data = "BOY_G1";
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchRunSelectionForm"/> class.
        /// </summary>
        /// <param name="addonData">The <see cref="AddonData"/>.</param>
        public BatchRunSelectionForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        /// <summary>
        /// The EventItem
        /// </summary>
        /// <param name="pVal">The <see cref="B1ItemEvent"/></param>
        /// <param name="eventForm">The <see cref="B1Form"/></param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. The rest only reacts to forms of this form type, and
            // each handled button returns so that one press triggers one action.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    RunBatch(eventForm);
                    return;
                }
                if(pVal.IsItemPressed(Buttons.SelectAll))
                {
                    SelectDeselect(eventForm,true);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.SelectNone))
                {
                    SelectDeselect(eventForm, false);
                }
            }
        }


        /// <summary>
        /// The SelectDeselect
        /// </summary>
        /// <param name="eventForm">The <see cref="B1Form"/></param>
        /// <param name="selected">The selected<see cref="bool"/></param>
        static void SelectDeselect(B1Form eventForm,bool selected)
        {
            // Every row of the selection table gets the same Include value. The form is frozen
            // meanwhile, and the status bar message is cleared at the end.
            Notification.StatusbarWarning(Translation.SelectingDataPleaseWait);
            eventForm.Freeze();
            foreach (B1DataRow row in eventForm.DataTables[DataTable.Selection.Uid].Rows)
            {
                row.SetValue(DataTable.Selection.Column.Include,selected);
            }
            eventForm.UnFreeze();
            Notification.StatusbarClear();
        }

        /// <summary>
        /// The RunBatch
        /// </summary>
        /// <param name="eventForm">The <see cref="B1Form"/></param>
        void RunBatch(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                // ToList materializes the checked keys before the finally block closes the form,
                // so the runner thread never reads the form's data table. With rows A (checked), B
                // (unchecked) and C (checked) the list is [A, C]. If no row is checked, the empty
                // list is still passed on.
                var keysToRun = eventForm.DataTables[DataTable.Selection.Uid].Rows.Where(row => row.GetValueAsBoolean(DataTable.Selection.Column.Include))
                    .Select(row => row.GetValueAsString(DataTable.Selection.Column.Key)).ToList();
                // This is the batch code stored by OpenForm. The runner later looks up the
                // configuration with it.
                var configurationToRun = eventForm.UserDatasources[UserdataSource.ConfigurationToRun].ValueAsString;
                var runner = new Runner(keysToRun, configurationToRun);
                // The export runs on a separate thread so this event handler returns at once. The
                // runner reports its outcome itself.
                var runnerThread = new Thread(runner.Run);
                runnerThread.Start();
            }
            finally
            {
                // This runs whether or not the thread started, so the selection form is unfrozen
                // and closed in every case, including when reading the table throws.
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        /// <summary>
        /// Carries the selected keys and the batch code into the background thread and runs the
        /// export there. After construction it uses nothing from the form.
        /// </summary>
        private class Runner
        {
            /// <summary>
            /// Defines the _keysToRun
            /// </summary>
            readonly List<string> _keysToRun;

            /// <summary>
            /// Defines the _configurationToRun
            /// </summary>
            readonly string _configurationToRun;

            public Runner(List<string> keysToRun, string configurationToRun)
            {
                _keysToRun = keysToRun;
                _configurationToRun = configurationToRun;
            }

            public void Run()
            {
                try
                {
                    Notification.StatusbarWarning(Translation.Running);

                    // The configuration is looked up by code. Its universal function and logging
                    // flag are then passed to the file exporter together with the keys.
                    var batchConfiguration = UniversalFunctionBatchController.GetConfiguration(_configurationToRun);
                    var fileExporter = new Functions.FileExporter.Function();
                    var result = fileExporter.ActivateFunctionForBatch(_keysToRun,
                        batchConfiguration.UniversalFunction, batchConfiguration.LoggingEnabled);
                    // A non-empty status list opens the result form. An empty one only shows a
                    // no-data warning in the status bar.
                    if (result.Count > 0)
                    {
                        BatchRunnerResultForm.OpenForm(result);
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.NoData);
                    }
                }
                catch (Exception e)
                {
                    // An exception from the try block becomes a single failed status with an empty
                    // key and the exception text. That status is shown on the result form, which
                    // also logs it as an error, so the summary reads one total, none succeeded,
                    // one failed.
                    BatchRunnerResultForm.OpenForm(new List<UniversalFunctionGenerationStatus>()
                    {
                        new UniversalFunctionGenerationStatus(string.Empty, false,
                            "Error in run: "+ e)
                        
                    });
                }
            }
        }

        /// <summary>
        /// The OpenForm
        /// </summary>
        /// <param name="batch">The <see cref="UniversalFunctionBatch"/></param>
        public static void OpenForm(UniversalFunctionBatch batch)
        {
            // Reuses the saved form layout if one exists, otherwise builds it. Every exit path
            // below ends in the outer finally that unfreezes the form.
            var sapForm = DesignForm();
            try
            {
                // The batch code is kept on the form so RunBatch can find the configuration later.
                sapForm.UserDatasources[UserdataSource.ConfigurationToRun].ValueAsString = batch.Code;
                IDataLayerReader reader = null;

                try
                {
                    // The batch SQL runs with default variables replaced. If executing it throws,
                    // the SQL error form shows the statement, and the method returns without
                    // filling or closing the selection form.
                    reader = DataLayerHelper.GetBestPossibleDataLayerInstance()
                        .GetRecords(batch.Sql, QueryParsingOptions.ReplaceDefaultVariables);
                }
                catch
                {
                    SqlErrorForm.OpenForm(batch.Sql);
                    return;
                }

                try
                {
                    // A null reader closes the form instead of showing an empty selection.
                    if (reader != null)
                    {
                        var dt = sapForm.DataTables[DataTable.Selection.Uid];
                        // Include and Key are added before any query column. Key allows up to 254
                        // characters.
                        dt.Columns.Add(DataTable.Selection.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
                        dt.Columns.Add(
                            DataTable.Selection.Column.Key,
                            BoFieldsType.ft_AlphaNumeric, 254);
                        List<B1DataTableRow> rows = new List<B1DataTableRow>();
                        // The flag marks that columns have been created. The column layout is
                        // taken from the first reader row only. When the query returns no rows,
                        // columnCount stays -1, so no query columns are added and the grid has
                        // only Include and Key.
                        var first = false;
                        int columnCount = -1;
                        Dictionary<string, string> columnNames = new Dictionary<string, string>();
                        foreach (IDataLayerReaderRow readerRow in reader.Rows)
                        {
                            if (!first)
                            {
                                // Each query column i becomes data table column BOY_P<i>, and its
                                // name is remembered in columnNames for FormatGrid. A query with a
                                // string column and then a decimal column yields BOY_P0 as ft_Text
                                // and BOY_P1 as ft_Float.
                                columnCount = reader.ColumnCount;
                                for (int i = 0; i < columnCount; i++)
                                {
                                    string h = readerRow.GetColumnName(i);
                                    DataLayerColumnType ct = readerRow.GetColumnType(i);
                                    string uid = "BOY_P" + i;
                                    columnNames.Add(uid, h);
                                    switch (ct)
                                    {
                                        case DataLayerColumnType.String:
                                            dt.Columns.Add(
                                                uid
                                                , BoFieldsType.ft_Text, 254);
                                            break;
                                        case DataLayerColumnType.Integer:
                                            dt.Columns.Add(
                                                uid
                                                , BoFieldsType.ft_Integer, 254);
                                            break;
                                        case DataLayerColumnType.Decimal:
                                            dt.Columns.Add(
                                                uid
                                                , BoFieldsType.ft_Float, 254);
                                            break;
                                        case DataLayerColumnType.DateTime:
                                            dt.Columns.Add(
                                                uid
                                                , BoFieldsType.ft_Date, 254);
                                            break;
                                        default:
                                            // Any other column type aborts loading. The exception
                                            // passes through the finally blocks, which close the
                                            // reader and unfreeze the form.
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                                first = true;
                            }
                            // Every row starts checked. Its Key is the first query column as a
                            // string, so that column must identify the record to export. The same
                            // value also appears again as BOY_P0.
                            List<B1DataTableColumn> cells = new List<B1DataTableColumn>
                            {
                                new B1DataTableColumn(DataTable.Selection.Column.Include
                                    , "Y"),
                                new B1DataTableColumn(
                                    DataTable.Selection.Column.Key
                                    , readerRow.GetValueAsString(0)),
                            };
                            // Values are read by column name with the getter matching each
                            // column's reported type, so each cell matches the column type created
                            // from the first row.
                            for (int i = 0; i < columnCount; i++)
                            {
                                string h = readerRow.GetColumnName(i);
                                DataLayerColumnType ct = readerRow.GetColumnType(i);
                                string uid = "BOY_P" + i;
                                switch (ct)
                                {
                                    case DataLayerColumnType.String:
                                        cells.Add(
                                            new B1DataTableColumn(uid
                                                , readerRow.GetValueAsString(h)));
                                        break;
                                    case DataLayerColumnType.Integer:
                                        cells.Add(
                                            new B1DataTableColumn(uid
                                                , readerRow.GetValueAsInteger(h)));
                                        break;
                                    case DataLayerColumnType.Decimal:
                                        cells.Add(
                                            new B1DataTableColumn(uid
                                                , readerRow.GetValueAsDouble(h)));
                                        break;
                                    case DataLayerColumnType.DateTime:
                                        cells.Add(
                                            new B1DataTableColumn(uid
                                                , readerRow.GetValueAsDateTime(h)));
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                            }
                            rows.Add(new B1DataTableRow(cells));
                        }

                        // All rows are loaded in one call. The grid captions are then set from the
                        // remembered column names.
                        dt.LoadData(
                            rows);
                        FormatGrid(sapForm, columnNames);
                    }
                    else
                        sapForm.Close();
                }
                finally
                {
                    // The reader is closed whether loading succeeded or threw.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            finally
            {
                sapForm.UnFreeze();
            }
        }

        /// <summary>
        /// The FormatGrid
        /// </summary>
        /// <param name="form">The <see cref="B1Form"/></param>
        /// <param name="columnNames">The columnNames<see cref="Dictionary{string, string}"/></param>
        static void FormatGrid(B1Form form, Dictionary<string, string> columnNames)
        {
            try
            {
                form.Freeze();
                B1Grid grd = form.Grids[Grids.Data];
                // Include is the only editable column. Key is hidden, and every query column is
                // read-only with its SQL name as caption.
                B1GridColumnCheckBox chk = grd.CheckBoxColumns[DataTable.Selection.Column.Include];
                chk.TitleObject.Caption = SboTranslation.Include;
                chk.Editable = true;
                chk.TitleObject.Sortable = true;

                B1GridColumnEditText txt = grd.EditTextColumns[DataTable.Selection.Column.Key];
                txt.TitleObject.Caption = Translation.DocKey;
                txt.Editable = false;
                txt.Visible =false;
                txt.TitleObject.Sortable = true;
                grd.AutoResizeColumns();

                foreach (var keyValuePair in columnNames)
                {
                     // columnNames maps BOY_P<i> to the query column's name, so each header shows
                     // the name from the SQL.
                     txt = grd.EditTextColumns[keyValuePair.Key];
                    txt.TitleObject.Caption = keyValuePair.Value;
                    txt.Editable = false;
                    txt.TitleObject.Sortable = true;
                }
 
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #region Form Definition

        /// <summary>
        /// The DesignForm
        /// </summary>
        /// <returns>The <see cref="B1Form"/></returns>
        static B1Form DesignForm()
        {
            // When GetFromXml returns null, the form is built in code and stored with SaveToXML,
            // so later calls take the saved layout.
            var sapForm = B1Form.GetFromXml(FormType);

            if (sapForm == null)
            {
                sapForm = new B1Form(Translation.Preview, FormType, BoFormBorderStyle.fbs_Fixed,
                    445, 350, false);
                sapForm.UserDatasources.Add(UserdataSource.ConfigurationToRun, BoDataType.dt_SHORT_TEXT, 100);
                var dt = sapForm.DataTables.Add(DataTable.Selection.Uid);
                B1Grid grd = sapForm.Grids.Add(Grids.Data, dt, 415, 275, BoMatrixSelect.ms_Auto);
                // Row selection is disabled on the grid. Rows are marked only through the Include
                // check box.
                grd.SelectionMode = BoMatrixSelect.ms_NotSupported;
                grd.Move(5, 5);

                sapForm.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                sapForm.Buttons.AddCancel();
                sapForm.Buttons.AddBottomRight(Buttons.SelectNone, SboTranslation.SelectNone);
               B1Button btAll=sapForm.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll);
                // Select All is placed relative to Select None, so Select None must already exist
                // when this runs.
                btAll.PlaceLeftTo(Buttons.SelectNone);

                sapForm.AddSupportForHebrewLanguage();

                sapForm.SaveToXML();
            }

            return sapForm;
        }

        /// <summary>
        /// Possibility to alter the behavior of the Help button.
        /// </summary>
        /// <param name="eventForm">current <see cref="B1Form"/> object</param>
        /// <param name="e"> The <see cref="HelpEventArgs"/></param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic is set after the base call, so this value is the one that remains. The
            // result form uses the same topic.
            e.TopicId = "UniversalFunctionBatchRunner";
        }

        #endregion

    }
}
