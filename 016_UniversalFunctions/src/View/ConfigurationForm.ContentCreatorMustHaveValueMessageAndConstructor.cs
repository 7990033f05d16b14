/*
 * Builds, opens and handles several panes of a SAPbouiCOM configuration form: a content creator
 * matrix on pane 4, a must-have-value matrix on pane 1 and a message editor on pane 2. It also
 * sizes the file exporter items and constructs the form. The Design methods create items bound to
 * the user tables "@BOY_41_FUNC_L02", "@BOY_41_FUNC_L01" and "@BOY_41_FUNCTIONS". The Open methods
 * fill combo boxes with description-only valid values from their controllers. The event methods
 * route button presses, combo selects and double clicks by item and column uid, and
 * ValidateContentCreator prompts the user before letting an event continue through
 * pVal.BubbleEvent. The constructor designs the form, registers anchors and then adds the .NET
 * editor user controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Functions;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.ContentCreator.Control;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Functions.Message.Control;
using UniversalFunctions.Functions.MustHaveValue.Control;
using SBO.DataAccess;
using Shared;
using Shared.Model;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        #region File Exporter

        /// <summary>
        /// Sizes the file exporter items from the client area. The width is always clientWidth -
        /// 250 * factor, so 800 wide at factor 1 gives 550. The body height depends on the export
        /// type: at clientHeight 450 it is 450 - 170 = 280 for Single and 450 - 300 = 150 for
        /// Batch.
        /// </summary>
        private void ControlResizeOfConfigurationFileExporter(double factor, int clientWidth, int clientHeight)
        {
            // The stored combo value is cast straight to the enum; any value other than Single or
            // Batch reaches the default branch and throws ArgumentOutOfRangeException.
            var configurationFileExporterType =
                (ConfigurationFileExporterType)ComboBoxFileExporterExportType.GetDataSourceValueAsInteger();
            // With Hebrew as the running language, nothing in the file exporter is resized or
            // repositioned here.
            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                ComboBoxFileExporterExportType.Width = (int)(clientWidth - (250d * factor));
                EditTextFileExporterBody.Width = (int)(clientWidth - (250d * factor));
                switch (configurationFileExporterType)
                {
                    case ConfigurationFileExporterType.Single:
                        EditTextFileExporterBody.Height = (int)(clientHeight - (170d * factor));
                        break;
                    case ConfigurationFileExporterType.Batch:
                        EditTextFileExporterBody.Height = (int)(clientHeight - (300d * factor));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                EditTextFileExporterFooter.Width = (int)(clientWidth - (250d * factor));
                EditTextFileExporterHeader.Width = (int)(clientWidth - (250d * factor));

                // This must follow the body height change, otherwise the footer is positioned
                // against the body's previous height.
                EditTextFileExporterFooter.PlaceBelow(EditTextFileExporterBody);
                // Hands header, body and footer edit texts together with their neighbouring
                // buttons to PlaceButtons, grouped in header, body, footer order, with the
                // mark-as-handled buttons and the encoding combo last.
                PlaceButtons(true, factor, ButtonFileExporterHeaderSourceDataSql, EditTextFileExporterHeader,
                    ButtonFileExporterHeaderSourceDataCSharp,
                    ButtonFileExporterBodySourceDataSql, EditTextFileExporterBody, ButtonFileExporterBodySourceDataCSharp,
                    ButtonFileExporterBodyLineSources,
                    ButtonFileExporterFooterSourceDataSql, EditTextFileExporterFooter,
                    ButtonFileExporterFooterSourceDataCSharp, ButtonFileExporterMarkAsHandledSql,
                    ComboBoxFileExporterEncoding, ButtonFileExporterMarkAsHandledCSharp);
            }
        }

        private B1Button ButtonFileExporterMarkAsHandledCSharp
        {
            get { return Buttons["BOY_232"]; }
        }

        private B1Button ButtonFileExporterMarkAsHandledSql
        {
            get { return Buttons["BOY_100"]; }
        }

        /// <summary>
        /// Registers no anchors, so file exporter items get their size only from explicit code such
        /// as ControlResizeOfConfigurationFileExporter.
        /// </summary>
        private void SetAnchorsFileExporter()
        {
        }
        #endregion

        #region Content Creator

        #region Design & Open

        private void DesignFormContentCreator()
        {
            // The column uids below are looked up by string elsewhere in this class (BOY_32i type,
            // BOY_32q affects form mode, BOY_32z group with, BOY_32u and BOY_32v colors, BOY_32b
            // item uid), so renaming one breaks those lookups.
            var matrixContentCreator = Matrixes.AddToPane(4, "BOY_32", 590, 305, BoMatrixSelect.ms_Auto);
            matrixContentCreator.Columns.AddEditText("BOY_32a", "#", 25, false, true, "@BOY_41_FUNC_L02", "LineId");
            matrixContentCreator.Columns.AddCheckBox("BOY_32ac", SboTranslation.Active, 40, true, true, "@BOY_41_FUNC_L02", "U_BOY_ACT");
            matrixContentCreator.Columns.AddEditText("BOY_32b", SboTranslation.GuiItemUid, 75, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_UID");
            matrixContentCreator.Columns.AddComboBox("BOY_32i", SboTranslation.Type, 90, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_TYP");
            matrixContentCreator.Columns.AddEditText("BOY_32j", SboTranslation.Description, 90, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_DESC");
            matrixContentCreator.Columns.AddEditText("BOY_32d", SboTranslation.Left, 40, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_LFT");
            matrixContentCreator.Columns.AddEditText("BOY_32c", SboTranslation.Top, 40, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_TOP");
            matrixContentCreator.Columns.AddEditText("BOY_32e", SboTranslation.Width, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_WDT");
            matrixContentCreator.Columns.AddEditText("BOY_32f", SboTranslation.Height, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_HGT");
            matrixContentCreator.Columns.AddEditText("BOY_32g", Translation.FromPane, 60, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_FPN");
            matrixContentCreator.Columns.AddEditText("BOY_32h", Translation.ToPane, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_TPN");
            matrixContentCreator.Columns.AddEditText("BOY_32o", Translation.DbdsField, 75, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_BFLD");
            matrixContentCreator.Columns.AddEditText("BOY_32n", Translation.DbdsTable, 75, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_BTBL");
            matrixContentCreator.Columns.AddCheckBox("BOY_32m", Translation.EditAdd, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_EAD");
            matrixContentCreator.Columns.AddCheckBox("BOY_32l", Translation.EditFind, 55, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_EFI");
            matrixContentCreator.Columns.AddCheckBox("BOY_32k", Translation.EditOk, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_EOK");
            matrixContentCreator.Columns.AddCheckBox("BOY_32ad", SboTranslation.Password, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_ISPASS");
            matrixContentCreator.Columns.AddEditText("BOY_32p", SboTranslation.ValidValues, 80, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_VV");
            matrixContentCreator.Columns.AddCheckBox("BOY_32q", SboTranslation.AffectsFormMode, 90, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_AFM");
            matrixContentCreator.Columns.AddCheckBox("BOY_32r", SboTranslation.RightJustified, 80, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_RJ");
            matrixContentCreator.Columns.AddCheckBox("BOY_32s", SboTranslation.SuppressZeroes, 90, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_SZ");
            matrixContentCreator.Columns.AddComboBox("BOY_32t", SboTranslation.TextStyle, 60, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_TS");
            matrixContentCreator.Columns.AddEditText("BOY_32u", SboTranslation.ForeColor, 60, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_FC");
            matrixContentCreator.Columns.AddEditText("BOY_32v", SboTranslation.BackColor, 60, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_BC");
            matrixContentCreator.Columns.AddEditText("BOY_32w", SboTranslation.FontSize, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_FS");
            matrixContentCreator.Columns.AddComboBox("BOY_32x", SboTranslation.LinkedObject, 70, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_LO");
            matrixContentCreator.Columns.AddEditText("BOY_32y", SboTranslation.LinkTo, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_LT");
            matrixContentCreator.Columns.AddEditText("BOY_32z", SboTranslation.GroupWith, 60, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_GW");
            matrixContentCreator.Columns.AddEditText("BOY_32aa", SboTranslation.ValOff, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_VOFF");
            matrixContentCreator.Columns.AddEditText("BOY_32ab", SboTranslation.ValOn, 50, true, true, "@BOY_41_FUNC_L02",
                "U_BOY_VON");

            var buttonAdd = Buttons.AddToPane(4, "BOY_33", SboTranslation.Add);
            var buttonRemove = Buttons.AddToPane(4, "BOY_34", SboTranslation.Remove);
            var staticTextRenderMode = StaticTexts.AddToPane(4, "BOY_155", Translation.RenderMode, 90);
            var comboBoxRenderMode = ComboBoxes.AddToPane(4, "BOY_156", true, "@BOY_41_FUNCTIONS", "U_BOY_CCRENMODE");

            // Depends on item "BOY_52" already existing on the form. The combo copies its width,
            // sits 10 above it and is then shifted 16 to the left.
            comboBoxRenderMode.Width = Buttons["BOY_52"].Width;
            comboBoxRenderMode.PlaceAboveEx("BOY_52", 10);
            comboBoxRenderMode.Move(-16, 0);
            staticTextRenderMode.PlaceLeftTo(comboBoxRenderMode);
            matrixContentCreator.Move(120, 59);
            matrixContentCreator.PlaceRelatedButtons(5, buttonAdd, buttonRemove);
        }
        /// <summary>
        /// Fills the description-only combos (render mode, item type, text style, linked object)
        /// from their controllers and styles the matrix.
        /// </summary>
        private void OpenFormContentCreator()
        {
            var comboBoxRenderMode = ComboBoxes["BOY_156"];
            comboBoxRenderMode.ExpandType = BoExpandType.et_DescriptionOnly;
            comboBoxRenderMode.SetValidValues(ContentCreatorRenderModeController.GetAsValidValues());
            var matrixContentCreator = Matrixes["BOY_32"];
            var matrixContentCreatorColumnItemType = matrixContentCreator.Columns["BOY_32i"];
            matrixContentCreatorColumnItemType.ExpandType = BoExpandType.et_DescriptionOnly;
            matrixContentCreatorColumnItemType.SetValidValues(ContentCreatorItemTypeController.GetAsValidValues());
            // Freezes the first five columns as created in DesignFormContentCreator: #, Active,
            // item uid, type and description.
            matrixContentCreator.FixedColumnsCount = 5;
            matrixContentCreator.Columns["BOY_32ac"].BackColorEx = Color.White;
            matrixContentCreator.Columns["BOY_32b"].BackColorEx = Color.White;
            matrixContentCreator.Columns["BOY_32i"].BackColorEx = Color.White;
            matrixContentCreator.Columns["BOY_32j"].BackColorEx = Color.White;
            var matrixContentCreatorColumnTextStyle = matrixContentCreator.Columns["BOY_32t"];
            matrixContentCreatorColumnTextStyle.ExpandType = BoExpandType.et_DescriptionOnly;
            matrixContentCreatorColumnTextStyle.SetValidValues(ContentCreatorTextStyleController.GetAsValidValues());
            var matrixContentCreatorColumnLinkedObkect = matrixContentCreator.Columns["BOY_32x"];
            matrixContentCreatorColumnLinkedObkect.ExpandType = BoExpandType.et_DescriptionOnly;
            matrixContentCreatorColumnLinkedObkect.SetValidValues(ContentCreatorLinkedObjectController.GetAsValidValues());
        }
        #endregion

        #region Eventhandling

        /// <summary>
        /// Runs after a type is picked in the type column. It sets the AffectsFormMode checkbox of
        /// that row to false when the type is Folder and to true for every other type. GetLineData
        /// copies the row into the data source and SetLineData writes the change back, so the edit
        /// reaches the visible row only because both calls are made.
        /// </summary>
        private void ChooseTypeOnContentCreatorLine(B1ItemEvent pVal)
        {
            MatrixContentCreator.GetLineData(pVal.Row);
            var value = !(MatrixContentCreator.Columns["BOY_32i"].GetDataSourceValueAsInteger() ==
                Convert.ToInt32(ItemType.Folder));
            MatrixContentCreator.Columns["BOY_32q"].SetDatasourceValue(value);
            MatrixContentCreator.SetLineData(pVal.Row);
        }
        /// <summary>
        /// Checks the content creator lines and can stop the event by setting pVal.BubbleEvent to
        /// false. FlushToDataSource runs first so the records read from DbdsContentCreator include
        /// unsaved matrix edits. Only active lines with item uid, binding table and binding field
        /// filled are checked.
        /// </summary>
        private void ValidateContentCreator(B1ItemEvent pVal)
        {
            var matrixContentCreator = Matrixes["BOY_32"];
            matrixContentCreator.FlushToDataSource();
            var activeLines = B1DBDatasource.ObjectGenerator<ConfigurationContentCreatorLine>.GetRecords(DbdsContentCreator).Where(
                x =>
                x.Active && !string.IsNullOrEmpty(x.ItemUid) && !string.IsNullOrEmpty(x.BindingTable) &&
                !string.IsNullOrEmpty(x.BindingField)).ToList();
            if (activeLines.Count > 0)
            {
                // Lines are grouped by binding table, so the UDF list is fetched once per table,
                // not once per line.
                foreach (
                    var grouping in
                    from x in activeLines
                    group x by x.BindingTable)
                {
                    // Once the user has cancelled for one table, the remaining tables are not
                    // checked.
                    if (!pVal.BubbleEvent)
                    {
                        break;
                    }
                    var udfsFromTable = UdfHelper.GetUdfsFromTable(grouping.Key);
                    // Only fields starting with "U_" are checked. For "U_ABC", the alias "ABC" is
                    // looked for among the table's UDFs, and a line is kept when no alias matches.
                    // Fields without the prefix are never reported.
                    var activeUdfLinesWithUnknownBindingField =
                        grouping.Where(
                            x =>
                            x.BindingField.StartsWith("U_") && // does the field start with 'U_'
                            udfsFromTable.FindIndex(u => u.Alias == x.BindingField.Substring(2)) == -1); // if it does is it a udf
                    // Each unknown field gets its own prompt. Declining one stops the event and
                    // skips the remaining lines of this table.
                    foreach (var line in activeUdfLinesWithUnknownBindingField)
                    {
                        if (!Notification.Prompt(string.Format(Translation.TheLineWithItemUidFailedToValidateUnknownField, line.ItemUid, line.BindingField, line.BindingTable, Environment.NewLine)))
                        {
                            pVal.BubbleEvent = false;
                            break;
                        }
                    }
                }
            }
            // The group-with check runs only if the UDF check did not already cancel, so the user
            // sees at most one refusal prompt.
            if (pVal.BubbleEvent)
            {
                if (!GroupWithFieldContainsData(matrixContentCreator))
                {
                    if (!Notification.Prompt(Translation.OneOrMoreOfTheFolderRowsDoesNotContainDataInTheGroupWithField+" "+SboTranslation.ContinueAnyway))
                    {
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }
        /// <summary>
        /// Data source of the content creator lines, the same table every column of matrix BOY_32
        /// is bound to.
        /// </summary>
        private B1DBDatasource DbdsContentCreator
        {
            get
            {
                return DBDatasources["@BOY_41_FUNC_L02"];
            }
        }
        /// <summary>
        /// Removes the selected content creator lines after a confirmation prompt. RemoveSelected
        /// is given the message to show when no line is selected.
        /// </summary>
        private void RemoveContentCreatorLine(B1ItemEvent pVal)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                MatrixContentCreator.Data.RemoveSelected(pVal, DbdsContentCreator, true,
                    Translation.NoLinesWasSelected, true);
            }
        }
        /// <summary>
        /// Adds a content creator line and pre-fills its item uid with a suggestion that differs
        /// from the uids already present.
        /// </summary>
        private void AddContentCreatorLine(B1ItemEvent pVal)
        {
            // The using block disposes the object returned by Freeze even if one of the calls
            // throws.
            using (Freeze())
            {
                    MatrixContentCreator.Data.Add(pVal, DbdsContentCreator, true, "BOY_32b", true);
                // Collected after the add, so the new row's own uid value is included in the list
                // passed to the suggester.
                var allExistingItemUids = DbdsContentCreator.Rows.Select(x => x.GetValueAsString("U_BOY_UID"));
                // Writes into row RowCount, which assumes the added line is the last matrix row.
                MatrixContentCreator.Columns["BOY_32b"].SetValue(MatrixContentCreator.RowCount,
                    NewItemUidController.GetNextSuggestedMenuUid(allExistingItemUids));
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Returns false as soon as a Folder row has an empty group-with value, ending the loop
        /// early. Matrix rows are 1-based, and an empty matrix returns true. Every row is checked,
        /// whether active or not.
        /// </summary>
        private bool GroupWithFieldContainsData(B1Matrix mxContentCreator)
        {
            var result = true;
            var rowCount = mxContentCreator.RowCount;
            for (var i = 1; i <= rowCount && result; i++)
            {
                mxContentCreator.GetLineData(i);
                if (mxContentCreator.Columns["BOY_32i"].GetDataSourceValueAsInteger() == (int)ItemType.Folder &&
                    mxContentCreator.Columns["BOY_32z"].GetDataSourceValueAsString() == string.Empty)
                {
                    result = false;
                }
            }
            return result;
        }
        #endregion

        #region HelperFunctions

        /// <summary>
        /// Choose a color and place it in the specific matrix cell
        /// </summary>
        /// <param name="item">The matrix item uid</param>
        /// <param name="col">The column uid</param>
        /// <param name="row">The row unid</param>
        private void SelectColor(string item, string col, int row)
        {
            // The dialog is seeded with the cell's current color. Color.Empty is taken as no
            // choice, so the cell is left unchanged.
            var newColor = ColorDialog.ChooseColor(GetColorFromMatrix(item, col, row));
            if (newColor != Color.Empty)
            {
                SetColorValueInMatrix(item, col, row, newColor);
            }
            // The right-click tracking fields are reset whatever the dialog returned.
            _rightClickRow = -1;
            _rightClickItem = string.Empty;
            _rightClickCol = string.Empty;
        }
        /// <summary>
        /// Specify the color that should be placed in the cell
        /// </summary>
        /// <param name="item">The matrix item uid</param>
        /// <param name="col">the column uid</param>
        /// <param name="row">The row unid</param>
        /// <param name="colorToConvert">the color to conver</param>
        private void SetColorValueInMatrix(string item, string col, int row, Color colorToConvert)
        {
            // Stores the color as an OLE integer in BGR order. For example, pure red (255, 0, 0)
            // is saved as 255 and pure blue as 16711680.
            Matrixes[item].Columns[col].SetValue(row, ColorTranslator.ToOle(colorToConvert));
        }

        /// <summary>
        /// Reads the cell through the data source row and converts the OLE integer back to a Color.
        /// A stored 0 becomes black.
        /// </summary>
        private Color GetColorFromMatrix(string item, string col, int row)
        {
            var matrix = Matrixes[item];
            matrix.GetLineData(row);
            return ColorTranslator.FromOle(matrix.Columns[col].GetDataSourceValueAsInteger());
        }
        #endregion

        #region Baypass before & after

        /// <summary>
        /// Routes content creator events. Column selection on matrix BOY_32 is disabled for every
        /// event. A double click never reaches the button and combo routing below.
        /// </summary>
        private void EventItemContentCreator(B1ItemEvent pVal)
        {
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_32");
            if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK)
            {
                // The color dialog opens only after the double click has been processed, only on
                // the ForeColor (BOY_32u) or BackColor (BOY_32v) column, and not on row 0, the
                // column header.
                if ((!pVal.BeforeAction) && (pVal.ItemUID == "BOY_32") && ((pVal.ColUID == "BOY_32v") || (pVal.ColUID == "BOY_32u")) && (pVal.Row != 0))
                {
                    SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
            }
            else
            {
                if (pVal.IsItemPressed("BOY_33"))
                {
                    AddContentCreatorLine(pVal);
                }
                else if (pVal.IsItemPressed("BOY_34"))
                {
                    RemoveContentCreatorLine(pVal);
                }
                else if (pVal.IsComboSelect("BOY_32", "BOY_32i"))
                {
                    ChooseTypeOnContentCreatorLine(pVal);
                }
            }
        }
        #endregion



        #endregion

        #region Must have specific Value

        #region Design & Open

        private void DesignFormMustHaveSpecificValue()
        {
            var matrixMhsv = Matrixes.AddToPane(1, "BOY_9", 590, 320, BoMatrixSelect.ms_Auto);
            matrixMhsv.Columns.AddEditText("BOY_9a", "#", 25, false, true, "@BOY_41_FUNC_L01", "LineId");
            matrixMhsv.Columns.AddEditText("BOY_9b", SboTranslation.GuiItemUid, 85, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_ITM");
            matrixMhsv.Columns.AddEditText("BOY_9c", SboTranslation.Column, 75, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_COL");
            matrixMhsv.Columns.AddEditText("BOY_9d", SboTranslation.Description, 100, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_DESC");
            matrixMhsv.Columns.AddCheckBox("BOY_9e", SboTranslation.IgnoreLastLine, 85, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_ILL");
            matrixMhsv.Columns.AddComboBox("BOY_9h", Translation.ValueType, 65, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_VTYP");
            matrixMhsv.Columns.AddEditText("BOY_9f", SboTranslation.ValidValues, 125, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_VV");
            matrixMhsv.Columns.AddEditText("BOY_9g", Translation.EmptyValue, 75, true, true, "@BOY_41_FUNC_L01",
                "U_BOY_ETV");

            var buttonAdd = Buttons.AddToPane(1, "BOY_10", SboTranslation.Add);
            var buttonRemove = Buttons.AddToPane(1, "BOY_11", SboTranslation.Remove);

            matrixMhsv.Move(120, 59);
            matrixMhsv.PlaceRelatedButtons(5, buttonAdd, buttonRemove);
        }

        /// <summary>
        /// Fills the value type column with description-only valid values from
        /// MustHaveValueDataTypeController.
        /// </summary>
        private void OpenFormMustHaveSpecificValue()
        {
            var matrixMhsvColumnValueType = MatrixMustHaveSpecificValue.Columns["BOY_9h"];
            matrixMhsvColumnValueType.ExpandType = BoExpandType.et_DescriptionOnly;
            matrixMhsvColumnValueType.SetValidValues(MustHaveValueDataTypeController.GetAsValidValues());
        }
        #endregion

        #region EventHandeling

        /// <summary>
        /// Column selection on BOY_9 is disabled for every event. Adding a line does not suggest an
        /// item uid, unlike the content creator. Removing a line asks for confirmation first.
        /// </summary>
        private void EventItemMustHaveSpecificValue(B1ItemEvent pVal)
        {
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_9");
            if (pVal.IsItemPressed("BOY_10"))
            {
                MatrixMustHaveSpecificValue.Data.Add(pVal, DbdsMustHaveValidValues, true, "BOY_9b", true);
            }
            else if (pVal.IsItemPressed("BOY_11"))
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    MatrixMustHaveSpecificValue.Data.RemoveSelected(pVal, DbdsMustHaveValidValues, true,
                        Translation.NoLinesWasSelected, true);
                }
            }
        }
        /// <summary>
        /// Data source of the must-have-value lines, the table the BOY_9 columns are bound to.
        /// </summary>
        private B1DBDatasource DbdsMustHaveValidValues
        {
            get
            {
                return DBDatasources["@BOY_41_FUNC_L01"];
            }
        }
        #endregion

        #endregion

        #region Message Item

        #region Design & Open

        private void DesignFormMessage()
        {
            var staticTextMessageMessageText = StaticTexts.AddToPane(2, "BOY_15", SboTranslation.Message, 100);
            var staticTextMessageType = StaticTexts.AddToPane(2, "BOY_16", SboTranslation.Type, 100);
            var editTextMessageMessageText = EditTexts.AddTextAreaToPane(2, "BOY_12", Translation.MessageToDisplay,
                "@BOY_41_FUNCTIONS", "U_BOY_MSG", 665, 270, true);
            var comboBoxMessageType = ComboBoxes.AddToPane(2, "BOY_13", true, "@BOY_41_FUNCTIONS", "U_BOY_MSGT", 665);
            var checkBoxMessageBlockEvent = CheckBoxes.AddToPane(2, "BOY_14", Translation.BlockEvent, "@BOY_41_FUNCTIONS",
                "U_BOY_MSGB");

            staticTextMessageMessageText.Move(5, 59);
            editTextMessageMessageText.PlaceRightTo(staticTextMessageMessageText);
            // An offset of 271 is one more than the text area's height of 270, so the type row
            // lands just below the message text area.
            staticTextMessageType.PlaceBelow(staticTextMessageMessageText, 271);
            comboBoxMessageType.PlaceRightTo(staticTextMessageType);
            checkBoxMessageBlockEvent.PlaceBelow(comboBoxMessageType, 5);
        }

        /// <summary>
        /// Fills the message type combo with description-only values from MessageTypeController.
        /// </summary>
        private void OpenFormMessage()
        {
            ComboBoxMessageType.ExpandType = BoExpandType.et_DescriptionOnly;
            ComboBoxMessageType.SetValidValues(MessageTypeController.GetAsValidValues());
        }

        private B1ComboBox ComboBoxMessageType
        {
            get { return ComboBoxes["BOY_13"]; }
        }
        #endregion

        #region Anchors
        /// <summary>
        /// The message text area is anchored on all four sides, so it grows in both directions with
        /// the form. The type combo stretches only horizontally and keeps its height.
        /// </summary>
        private void SetAnchorsMessage()
        {
            B1Anchors.Add(EditTextMessageMessageText, B1AnchorStyles.Left | B1AnchorStyles.Top | B1AnchorStyles.Right | B1AnchorStyles.Bottom);
            B1Anchors.Add(ComboBoxMessageType, B1AnchorStyles.Left | B1AnchorStyles.Right | B1AnchorStyles.FixedHeight);
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Builds the form in a fixed order. Items are designed first, because anchors can only be
        /// registered for items that exist. The editor user controls are added last through factory
        /// lambdas, each receiving the form's UniqueID and a FreePlacement.
        /// </summary>
        public ConfigurationForm() : base(Translation.UniversalFunctionConfiguration, BoFormBorderStyle.fbs_Sizable, 810, 450,  "BOY_41_FUNCTIONS")
        {

            DesignForm();
            SetAnchors();
            _configurationFormMacroEditorUserControl =
                DotNetUserControls.Add<ConfigurationFormMacroEditorUserControl>(
                    () => new ConfigurationFormMacroEditorUserControl(UniqueID), new FreePlacement(this, 120, 73, 36, 10, 6));
            // The same SqlEditorUserControl type is added twice, with different editor types and
            // item uids: "BOY_17" for the SQL report and "BOY_112" with "BOY_LL_U1" for the line
            // loop.
            _sqlEditorUserControlSqlReport = DotNetUserControls.Add<Shared.UserControls.SqlEditorUserControl>(
                () => new Shared.UserControls.SqlEditorUserControl(UniqueID, EditorUserControlType.SqlReport, "BOY_17"),
                new FreePlacement(this, 120, 104, 71, 10, 3));

            _sqlEditorUserControlLineLoop = DotNetUserControls.Add<Shared.UserControls.SqlEditorUserControl>(
                () => new Shared.UserControls.SqlEditorUserControl(UniqueID, EditorUserControlType.LineLoopSql, "BOY_112", "BOY_LL_U1"),
                new FreePlacement(this, 120, 133, 191, 73, 9));
            _codeEditorUserControl = DotNetUserControls.Add<Shared.UserControls.CodeEditorUserControl>(
                () => new Shared.UserControls.CodeEditorUserControl(UniqueID, "BOY_78"),
                new FreePlacement(this, 120, 64, 86, 8, 8));


        }


        /// <summary>
        /// Registers anchors for the shared remarks and category items and then for each function
        /// pane. B1Anchors.Resize is called last, after every anchor has been added.
        /// </summary>
        private void SetAnchors()
        {
            B1Anchors.Add(EditTextRemarks, B1AnchorStyles.Left | B1AnchorStyles.Right);
            B1Anchors.Add(ComboBoxCategory, B1AnchorStyles.Left | B1AnchorStyles.Right);
            SetAnchorsMessage();
            SetAnchorsSqlReport();
            SetAnchorsExternalLauncher();
            SetAnchorsMacro();
            SetAnchorsCrystalReports();
            SetAnchorsDynamicCode();
            SetAnchorsLineLoop();
            SetAnchorsFileImporter();
            SetAnchorsFileExporter();
            B1Anchors.Resize();
        }

        #endregion
    }
}
