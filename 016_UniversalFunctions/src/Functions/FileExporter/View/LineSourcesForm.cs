/*
 * Shows the File Exporter line sources (key, type and data) of a parent ConfigurationForm in a
 * grid and lets the user add, remove and edit them. OpenForm loads the LineSourceModel list and
 * the shared code references into the form. Double-clicking a row's Data cell opens
 * LineSourceDataFrom for SQL rows, whose OK calls back SelectBackFileExporterLineSourceDataSql.
 * For C# rows it opens a C# editor on its own STA thread, whose SaveData event writes the code and
 * references back through form_SaveData. OK turns the grid's data table back into models and
 * passes them to the parent through SelectBackFromLineSourecForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using UniversalFunctions.Functions.FileExporter.Control;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.View;

namespace UniversalFunctions.Functions.FileExporter.View
{
    [B1Form(FormType, new[] { B1EventTypes.et_DOUBLE_CLICK, B1EventTypes.et_ITEM_PRESSED })]
    class LineSourcesForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_41_FE_LSF";
        // The parent's unique ID, which AddDataBack uses to reach the ConfigurationForm.
        private readonly string _parentFormUniqueId;

        // Hand-off values for ShowForm, which runs on a new thread and takes no arguments.
        // OpenDataForm fills them just before starting that thread.
        private string _formUniqueId;
        private string _cSharpCode;
        private string _codeReferences;
        private int _rowIndex;

        public LineSourcesForm(string parentFormUniqueId)
            : base(Translation.LineSources, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width: 745, height: 350)
        {
            _parentFormUniqueId = parentFormUniqueId;
            DesignForm();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Runs for every item event, before the form type check, and receives this form's type
            // and grid ID.
            pVal.DisableGridColumnSelect(FormType, Grid.LinesSource);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    AddDataBack();
                }
                else if (pVal.IsItemPressed(Button.AddButton))
                {
                    AddFileExporterLine();
                }
                else if (pVal.IsItemPressed(Button.RemoveButton))
                {
                    RemoveFileExporterLine();
                }
                else if (pVal.IsDoubleClick(Grid.LinesSource, DataTable.LinesSource.Column.Data))
                {
                    OpenDataForm(pVal);
                }
            }
        }

        // Opens the editor that fits the clicked row's type; any type other than Sql or CSharp
        // does nothing.
        private void OpenDataForm(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                // The clicked grid row can differ from the data table row when the grid is sorted,
                // so it is mapped first. The mapped data table index is what the child editors
                // send back.
                int dataTableRow = GridLinesSource.GetDataTableRowIndex(pVal.Row);
                var type = (ConfigurationFileExporterDataTypes)GridLinesSource.DataTable.
                    GetValueAsInteger(DataTable.LinesSource.Column.DataType, dataTableRow);
                string data = GridLinesSource.DataTable.GetValueAsString(DataTable.LinesSource.Column.Data, dataTableRow);
                // Code references belong to the whole form, not to one row, and go to the C#
                // editor together with the row's code.
                string codeReferences = UserDatasources[UserDatasource.CodeReferences].ValueAsString;

                switch (type)
                {
                    case ConfigurationFileExporterDataTypes.Sql:
                        LineSourceDataFrom.OpenForm(UniqueID, dataTableRow, data);

                        break;

                    case ConfigurationFileExporterDataTypes.CSharp:
                        // An empty C# row starts from the template text instead of a blank editor.
                        if (String.IsNullOrEmpty(data))
                        {
                            data = CSharpTemplateController.GetLineDataTemplateCSharp();
                        }

                        _formUniqueId = UniqueID;
                        _cSharpCode = data;
                        _codeReferences = codeReferences;
                        _rowIndex = dataTableRow;

                        // The WinForms editor needs an STA thread. The background flag stops that
                        // thread from keeping the process alive.
                        var thread = new Thread(ShowForm);
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();

                        break;
                }
            }
        }

        private void ShowForm()
        {
            // Reads the hand-off fields set by OpenDataForm at the moment the thread runs.
            var form = new CSharpEditorForm(_formUniqueId, _cSharpCode, _codeReferences, _rowIndex);
            form.SaveData += new CSharpEditorForm.SaveNow(form_SaveData);
            form.Show();
            // Application.Run with an empty context keeps a message loop running on this thread,
            // so the non-modal editor stays responsive.
            Application.Run(new ApplicationContext());
        }

        // Save callback from the C# editor. It looks up the Business One form again by unique ID
        // instead of using this instance, and shows a message box if that form has been closed.
        private void form_SaveData(string uniqueId, string code, string references, int? rowIndex,
            string cSharpField)
        {
            B1Form sboForm;
            if (B1Form.IsFormOpen(uniqueId, false, out sboForm))
            {
                // When no row index comes back, nothing is written, not even the references.
                if (rowIndex.HasValue)
                {
                    sboForm.Grids[Grid.LinesSource].DataTable.SetValue(DataTable.LinesSource.Column.Data,
                        rowIndex.Value, code);
                    sboForm.UserDatasources[UserDatasource.CodeReferences].ValueAsString = references;
                }
            }
            else
            {
                MessageBox.Show(Translation.CouldNotSaveCodeBackToSap);
            }
        }

        // Removes the selected line after the user confirms; with no selection it only shows a
        // status bar error.
        private void RemoveFileExporterLine()
        {
            if (GridLinesSource.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // Only the first selected row in row order is removed, even when several rows
                    // are selected.
                    int selectedLineRow = GridLinesSource.Rows.SelectedRows.Item(0,
                        SAPbouiCOM.BoOrderType.ot_RowOrder);
                    // Maps the visible row to its data table row so that the correct record is
                    // deleted in a sorted grid.
                    int selectedLineRowIndex = GridLinesSource.GetDataTableRowIndex(selectedLineRow);
                    DataTables[DataTable.LinesSource.Uid].Rows.Remove(selectedLineRowIndex);

                    // Marks the form as modified so the removal counts as a change.
                    if (Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        SwitchToUpdate();
                    }
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        private void AddFileExporterLine()
        {
            using (Freeze())
            {
                var lineSourceDataTable = DataTables[DataTable.LinesSource.Uid];
                // The new row is appended, so its index is Rows.Count - 1; with three existing
                // rows, the new one is row 3.
                lineSourceDataTable.Rows.Add();

                var column = Grids[Grid.LinesSource].Columns[DataTable.LinesSource.Column.Key];
                // Clicking the Key cell of the new row puts the focus there for typing.
                column.Click(lineSourceDataTable.Rows.Count - 1);

                // New lines default to the SQL type.
                lineSourceDataTable.SetValue(DataTable.LinesSource.Column.DataType,
                    lineSourceDataTable.Rows.Count - 1,
                    (int)ConfigurationFileExporterDataTypes.Sql);

                if (Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
            }
        }

        private void AddDataBack()
        {
            // If the parent configuration form is no longer open, nothing is sent and this form
            // stays open.
            var parentForm = GetFormInstance<ConfigurationForm>(_parentFormUniqueId);

            if (parentForm == null)
            {
                return;
            }

            using (Freeze())
            {
                var codeReferences = UserDatasources[UserDatasource.CodeReferences].ValueAsString;
                // Each data table row becomes one LineSourceModel for the parent.
                var lineSourceModels = B1DataTable.ObjectGenerator<LineSourceModel>.
                    GetRecords(DataTables[DataTable.LinesSource.Uid]);

                parentForm.SelectBackFromLineSourecForm(codeReferences, lineSourceModels);
            }

            Close();
        }

        // Callback from LineSourceDataFrom. rowIndex is the data table row captured when that
        // editor was opened.
        internal void SelectBackFileExporterLineSourceDataSql(int rowIndex, string sqlData)
        {
            using (Freeze())
            {
                GridLinesSource.DataTable.SetValue(DataTable.LinesSource.Column.Data, rowIndex, sqlData);
            }
        }

        /// <summary>
        /// Open the form
        /// </summary>
        public static void OpenForm(string parentFormUniqueId, string code,
            List<LineSourceModel> lineSourceModels)
        {
            var newForm = new LineSourcesForm(parentFormUniqueId);

            using (newForm.Freeze())
            {
                newForm.UserDatasources[UserDatasource.CodeReferences].ValueAsString = code;

                // Loading comes before FormatGrid, which ends by sizing the columns to their
                // content.
                newForm.LoadDataTable(lineSourceModels);
                newForm.FormatGrid();
            }
        }

        /// <summary>
        /// Load the line source data
        /// </summary>
        private void LoadDataTable(List<LineSourceModel> lineSourceModels)
        {
            DataTables[DataTable.LinesSource.Uid].LoadData(lineSourceModels);
        }

        /// <summary>
        /// Format the grid
        /// </summary>
        private void FormatGrid()
        {
            using (Freeze())
            {
                GridLinesSource.EditTextColumns[DataTable.LinesSource.Column.Key].TitleObject.Caption =
                    Translation.Key;

                var dataEditTextColumn = GridLinesSource.EditTextColumns[DataTable.LinesSource.Column.Data];
                dataEditTextColumn.TitleObject.Caption = SboTranslation.Data;
                // The Data column is read-only in the grid; it changes only through the editors
                // opened by double-click.
                dataEditTextColumn.Editable = false;

                // Combo keys are the enum values written as invariant-culture integer strings.
                // They match the integers that OpenDataForm and AddFileExporterLine use for the
                // DataType column, and the combo shows their descriptions.
                var typeDictionary = new Dictionary<string, string>();
                typeDictionary.Add(Convert.ToInt32(ConfigurationFileExporterDataTypes.Sql,
                    CultureInfo.InvariantCulture).ToString(), Translation.SQL);
                typeDictionary.Add(Convert.ToInt32(ConfigurationFileExporterDataTypes.CSharp,
                    CultureInfo.InvariantCulture).ToString(), Translation.CSharp);
                var typeComboBoxColumn = GridLinesSource.ComboBoxColumns[DataTable.LinesSource.Column.DataType];
                typeComboBoxColumn.TitleObject.Caption = SboTranslation.Type;
                typeComboBoxColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
                typeComboBoxColumn.SetValidValues(typeDictionary);

                GridLinesSource.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Design the form
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }


            UserDatasources.Add(UserDatasource.ParentFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.CodeReferences, SAPbouiCOM.BoDataType.dt_LONG_TEXT);


            // DataType is created as an alphanumeric column, although this form writes and reads
            // it as an integer.
            var lineSourceDataTable = DataTables.Add(DataTable.LinesSource.Uid);
            lineSourceDataTable.Columns.Add(DataTable.LinesSource.Column.Key, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric,
                254);
            lineSourceDataTable.Columns.Add(DataTable.LinesSource.Column.DataType,
                SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            lineSourceDataTable.Columns.Add(DataTable.LinesSource.Column.Data, SAPbouiCOM.BoFieldsType.ft_Text, 254);

            var addButton = Buttons.Add(Button.AddButton, SboTranslation.Add);
            var removeButton = Buttons.Add(Button.RemoveButton, SboTranslation.Remove);

            var linesGrid = Grids.Add(Grid.LinesSource, lineSourceDataTable, 600, 280, SAPbouiCOM.BoMatrixSelect.ms_Auto);
            linesGrid.PlaceRelatedButtons(5, addButton, removeButton);
            linesGrid.Move(5, 5);

            var hintStaticText = StaticTexts.Add(StaticText.Hint, Translation.FileExporterHint, 300);
            hintStaticText.ForeColorEx = Color.Maroon;

            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel();

            // Placed after the OK and Cancel buttons are added, to the right of item "2".
            hintStaticText.PlaceRightTo("2");

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        public override void ShowHelp(SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(e);

            e.TopicId = "UnivFuncFileExpoUFFE";
        }


        // Shortcut to the lines grid, whose DataTable is the one created in DesignForm.
        private B1Grid GridLinesSource
        {
            get
            {
                return Grids[Grid.LinesSource];
            }
        }

        private struct Button
        {
            public const string AddButton = "BOY_2";
            public const string RemoveButton = "BOY_3";
            public const string Ok = "BOY_10";
        }

        public struct DataTable
        {
            public struct LinesSource
            {
                public const string Uid = "BOY_8";

                public struct Column
                {
                    public const string Key = "BOY_6";
                    public const string Data = "BOY_7";
                    public const string DataType = "BOY_8";
                }
            }
        }

        public struct Grid
        {
            public const string LinesSource = "BOY_11";
        }

        public struct StaticText
        {
            public const string Hint = "BOY_12";
        }

        public struct UserDatasource
        {
            public const string ParentFormUid = "BOY_1";
            public const string CodeReferences = "BOY_13";
        }
    }
}
