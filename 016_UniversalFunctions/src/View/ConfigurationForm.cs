/*
 * Builds and drives the SQL report pane (pane 3) and the macro pane (pane 6) of the configuration
 * form, whose inputs are bound to fields of the @BOY_41_FUNCTIONS data source. The design methods
 * create and lay out the items, the open methods fill the combo boxes whose values come from
 * controllers, SetAnchorsSqlReport ties the SQL fields to form resizing, and the item-event
 * handlers route button presses to wizards. Wizard callbacks and quick insert write into the data
 * source or the macro editor and then switch the form to update mode so the change can be saved.
 * Item ids link creation, the accessor properties and the event checks, so they must match
 * exactly.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Shared.View;
using DataTable = System.Data.DataTable;
using ValidValues = SBO.UI.Collections.ValidValues;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using System.Windows.Forms;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Functions.Macro.View;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.SqlReport.View;
using UniversalFunctions.LRF;
using Shared.Control;
using Shared.UserControls;

namespace UniversalFunctions.View
{
    [B1Form(FormType, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_FORM_RESIZE, B1EventTypes.et_FORM_UNLOAD, B1EventTypes.et_FORM_CLOSE, B1EventTypes.et_FORM_LOAD, B1EventTypes.et_CHOOSE_FROM_LIST, B1EventTypes.et_FORM_DATA_LOAD, B1EventTypes.et_FORM_DATA_ADD, B1EventTypes.et_FORM_DATA_UPDATE, B1EventTypes.et_FORM_DATA_DELETE, B1EventTypes.et_FORM_ACTIVATE, B1EventTypes.et_DATASOURCE_LOAD, B1EventTypes.et_RIGHT_CLICK, B1EventTypes.et_GOT_FOCUS, B1EventTypes.et_MENU_CLICK, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_VALIDATE, B1EventTypes.et_KEY_DOWN)]
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        private const string AddDatabaseInformationKey = "-2";
        /// <summary>
        /// Form type passed to the B1Form attribute above, which registers this form for the listed
        /// event types.
        /// </summary>
        public const string FormType = "BOY_41_Config";
        /// <summary>
        /// Static, so one value is shared by every open instance of this form rather than kept per
        /// form.
        /// </summary>
        private static string _rightClickItem;
        private static string _rightClickCol;
        private static int _rightClickRow;
        private string _formUniqueId;
        private string _cSharpCode;
        private string _codeReferences;
        private string _cSharpField;
        /// <summary>
        /// Readonly, so these editor controls are only assigned during construction. The macro
        /// editor is the one InsertCommand writes into.
        /// </summary>
        private readonly ConfigurationFormMacroEditorUserControl _configurationFormMacroEditorUserControl;
        private readonly SqlEditorUserControl _sqlEditorUserControlSqlReport;
        private readonly SqlEditorUserControl _sqlEditorUserControlLineLoop;
        private readonly CodeEditorUserControl _codeEditorUserControl;
        /// <summary>
        /// Public static delegate that any code may assign; like any unassigned static field it is
        /// null until set.
        /// </summary>
        public static Func<string, bool> AllowRemoveCheckAction;

        private void DesignFormSqlReport()
        {
            B1StaticText statictextCollapsLevel = StaticTexts.AddToPane(3, "BOY_27", Translation.CollapseLevel, 100);
            B1StaticText statictextType = StaticTexts.AddToPane(3, "BOY_26", "View type", 100);
            B1StaticText statictextSql = StaticTexts.AddToPane(3, "BOY_24", SboTranslation.Sql, 100);
            B1StaticText statictextState = StaticTexts.AddToPane(3, "BOY_29", Translation.FormState, 76);
            B1StaticText statictextTitle = StaticTexts.AddToPane(3, "BOY_28", Translation.FormTitle, 100);
            B1StaticText statictextWidth = StaticTexts.AddToPane(3, "BOY_25", SboTranslation.Width, 100);
            B1StaticText statictextHeight = StaticTexts.AddToPane(3, "BOY_SR_S3", SboTranslation.Height, 76);
            B1StaticText statictextFormat = StaticTexts.AddToPane(3, "BOY_30", Translation.Format, 100);
            B1StaticText statictextSqlVariables = StaticTexts.AddToPane(3, "BOY_75", Translation.SqlVariables, 100);
            B1StaticText statictextRefreshOption = StaticTexts.AddToPane(3, "BOY_85", Translation.RefreshOption, 80);
            B1StaticText statictextSelectDataTarget = StaticTexts.AddToPane(3, "BOY_88", Translation.SelectDataTarget, 100);
            B1StaticText statictextAutoRefresh = StaticTexts.AddToPane(3, "BOY_147", Translation.AutoRefresh, 80);
            B1StaticText statictextFormTypeSuffix = StaticTexts.AddToPane(3, "BOY_SR_S1", Translation.FormTypeSuffix, 100);
            B1StaticText statictextFixedColCount = StaticTexts.AddToPane(3, "BOY_SR_S2", Translation.FixedColumnCount, 80);

            //Edit
            B1EditText edittextTitle = EditTexts.AddToPane(3, "BOY_21", Translation.FormTitle, "@BOY_41_FUNCTIONS", "U_BOY_TIT", 267);
            B1EditText edittextWidth = EditTexts.AddToPane(3, "BOY_18", SboTranslation.FormWidth, "@BOY_41_FUNCTIONS", "U_BOY_WDT", 80);
            B1EditText edittextHeight = EditTexts.AddToPane(3, "BOY_19", Translation.FormHeight, "@BOY_41_FUNCTIONS", "U_BOY_HGT", 80);
            // Stored values "1" and "2" are what U_BOY_GRIDORCHART holds for grid and chart.
            ValidValues validvaluesGridType = new ValidValues
            {
                { 1.ToString(CultureInfo.InvariantCulture), Translation.Grid },
                { 2.ToString(CultureInfo.InvariantCulture), Translation.Chart }
            };
            B1ComboBox comboboxGridOrChart = ComboBoxes.AddToPane(3, "BOY_C2", validvaluesGridType, true, "@BOY_41_FUNCTIONS", "U_BOY_GRIDORCHART", 80);
            // State and collapse-level combos get no values here; OpenFormSqlReport fills them.
            B1ComboBox comboboxState = ComboBoxes.AddToPane(3, "BOY_23", true, "@BOY_41_FUNCTIONS", "U_BOY_STA", 80);
            B1ComboBox comboboxFormLayout = ComboBoxes.AddToPane(3, "BOY_20", true, "@BOY_41_FUNCTIONS", "U_BOY_CL", 267);
            B1EditText edittextFormat = EditTexts.AddToPane(3, "BOY_22", Translation.Format, "@BOY_41_FUNCTIONS", "U_BOY_FOREX", 192);
            B1EditText edittextSql = EditTexts.AddTextAreaToPane(3, "BOY_17", SboTranslation.Sql, "@BOY_41_FUNCTIONS", "U_BOY_SQL", 665, 237, true);
            B1EditText edittextSqlVariables = EditTexts.AddToPane(3, "BOY_76", Translation.SqlVariables, "@BOY_41_FUNCTIONS", "U_BOY_SQLVAREX", 590);
            // Keys are the RefreshOption enum values as invariant-culture strings, so U_BOY_REFR
            // stores the number, not the label.
            ValidValues validvaluesRefreshOption = new ValidValues
            {
                { ((int) (RefreshOption.NoRefresh)).ToString(CultureInfo.InvariantCulture), $"{Translation.NoRefresh} {Translation.Button}" },
                { ((int) (RefreshOption.Refresh)).ToString(CultureInfo.InvariantCulture), $"{Translation.RefreshData} {Translation.Button}" }
            };
            B1ComboBox comboboxRefresh = ComboBoxes.AddToPane(3, "BOY_86", validvaluesRefreshOption, true, "@BOY_41_FUNCTIONS", "U_BOY_REFR", 115);
            // Keys are seconds stored in U_BOY_ARSEC and "0" means no auto refresh; labels switch
            // to minutes above 60, e.g. key "300" is shown as 5 with the minute unit.
            ValidValues validvaluesAutoRefreshTimeOption = new ValidValues()
            {
                {"0", Translation.DoNotAutoRefresh},
                {"15", $"{string.Format(Translation.RefreshEvery, 15, Translation.Sec)}"},
                {"30", $"{string.Format(Translation.RefreshEvery, 30, Translation.Sec)}"},
                {"45", $"{string.Format(Translation.RefreshEvery, 45, Translation.Sec)}"},
                {"60", $"{string.Format(Translation.RefreshEvery, 60, Translation.Sec)}"},
                {"300", $"{string.Format(Translation.RefreshEvery, 5, Translation.Min)}"},
                {"600", $"{string.Format(Translation.RefreshEvery, 10, Translation.Min)}"},
                {"900", $"{string.Format(Translation.RefreshEvery, 15, Translation.Min)}"},
                {"1200", $"{string.Format(Translation.RefreshEvery, 20, Translation.Min)}"},
                {"1500", $"{string.Format(Translation.RefreshEvery, 25, Translation.Min)}"},
                {"1800", $"{string.Format(Translation.RefreshEvery, 30, Translation.Min)}"},
                {"2100", $"{string.Format(Translation.RefreshEvery, 35, Translation.Min)}"},
                {"2400", $"{string.Format(Translation.RefreshEvery, 40, Translation.Min)}"},
                {"2700", $"{string.Format(Translation.RefreshEvery, 45, Translation.Min)}"},
                {"3000", $"{string.Format(Translation.RefreshEvery, 50, Translation.Min)}"},
                {"3300", $"{string.Format(Translation.RefreshEvery, 55, Translation.Min)}"},
                {"3600", $"{string.Format(Translation.RefreshEvery, 60, Translation.Min)}"}
            };
            B1ComboBox comboboxAutoRefreshTimeOption = ComboBoxes.AddToPane(3, "BOY_154", validvaluesAutoRefreshTimeOption, true, "@BOY_41_FUNCTIONS", "U_BOY_ARSEC", 115);
            B1EditText edittextSelectDataTarget = EditTexts.AddToPane(3, "BOY_87", Translation.SelectDataTarget, "@BOY_41_FUNCTIONS", "U_BOY_SSDTEX", 200);
            B1EditText edittextFixedColumnCount = EditTexts.AddToPane(3, "BOY_SR_E2", Translation.FixedColumnCount, "@BOY_41_FUNCTIONS", "U_BOY_FIXCOLCNT", 115);
            B1EditText edittextFormTypeSuffix = EditTexts.AddToPane(3, "BOY_SR_E1", Translation.FormTypeSuffix, "@BOY_41_FUNCTIONS", "U_BOY_FT_SUFFIX", 40);

            //Checkboxes
            B1CheckBox checkboxCollapsMenu = CheckBoxes.AddToPane(3, "BOY_31", Translation.StartCollapsed, "@BOY_41_FUNCTIONS", "U_BOY_SCL", 100);
            B1CheckBox checkboxBandedRowColor = CheckBoxes.AddToPane(3, "BOY_SR_CK1", Translation.BandedRowColor, "@BOY_41_FUNCTIONS", "U_BOY_BANDEDROWCOL", 100);
            B1CheckBox checkboxFirstColIsSelectCheckbox = CheckBoxes.AddToPane(3, "BOY_SR_CK2", Translation.FirstColIsSelectCheckbox, "@BOY_41_FUNCTIONS", "U_BOY_FCISCB", 200);
            B1CheckBox checkboxShowLineNumbers = CheckBoxes.AddToPane(3, "BOY_SR_CK3", Translation.ShowLineNumbers, "@BOY_41_FUNCTIONS", "U_BOY_SQL_ROWHEAD", 120);

            //Buttons
            B1Button wizardButtonFormat = Buttons.AddToPane(3, "BOY_131", SboTranslation.Wizard, 74, 14);
            B1Button wizardButtonSqlVariables = Buttons.AddToPane(3, "BOY_132", SboTranslation.Wizard, 74, 14);
            // The id carries a trailing space, and EventItemSqlReport checks for "BOY_B1 " with
            // that same space.
            B1Button buttonReportingGroup = Buttons.AddToPane(3, "BOY_B1 ", Translation.CRMForOutlook, 100, 14);

            //Move SQL off screen
            edittextSql.Move(-5000, -4999);

            //Layout
            statictextTitle.Move(5, 59);
            PlaceItems(4, true,
                statictextTitle, edittextTitle, statictextCollapsLevel, comboboxFormLayout);

            statictextWidth.PlaceBelow(statictextTitle);

            PlaceItems(2, true, statictextWidth, edittextWidth);
            statictextHeight.PlaceRightTo(edittextWidth);
            edittextHeight.PlaceRightTo(statictextHeight);

            statictextType.PlaceBelow(statictextWidth);

            statictextFormat.PlaceBelow(statictextCollapsLevel);
            edittextFormat.PlaceRightTo(statictextFormat);
            checkboxShowLineNumbers.PlaceBelow(edittextFormat);

            PlaceItems(4, true,
                statictextType, comboboxGridOrChart, statictextState, comboboxState);

            statictextSql.PlaceBelow(statictextType);
            edittextSqlVariables.PlaceRightTo(statictextSql);
            // Shifts the variables field down by the SQL area's Height plus 1, leaving a vertical
            // gap as tall as the hidden SQL area.
            edittextSqlVariables.Move(0, edittextSql.Height + 1);
            // Placed after the shift so the label lines up with the field's final position rather
            // than its first one.
            statictextSqlVariables.PlaceLeftTo(edittextSqlVariables);

            checkboxCollapsMenu.PlaceBelow(edittextSqlVariables);
            statictextFixedColCount.PlaceRightTo(checkboxCollapsMenu, 25);
            edittextFixedColumnCount.PlaceRightTo(statictextFixedColCount);
            statictextRefreshOption.PlaceBelow(statictextFixedColCount);
            comboboxRefresh.PlaceRightTo(statictextRefreshOption);
            statictextAutoRefresh.PlaceBelow(statictextRefreshOption);
            comboboxAutoRefreshTimeOption.PlaceBelow(comboboxRefresh);

            //Right side
            statictextSelectDataTarget.PlaceRightTo(edittextFixedColumnCount);
            edittextSelectDataTarget.PlaceRightTo(statictextSelectDataTarget);
            checkboxFirstColIsSelectCheckbox.PlaceBelow(edittextSelectDataTarget);
            // Extra offset of 15 below the data target label.
            statictextFormTypeSuffix.PlaceBelow(statictextSelectDataTarget, 15);
            edittextFormTypeSuffix.PlaceRightTo(statictextFormTypeSuffix);

            wizardButtonFormat.PlaceRightTo(edittextFormat, 1);
            wizardButtonSqlVariables.PlaceRightTo(edittextSqlVariables, 1);
            buttonReportingGroup.PlaceAboveEx(statictextSqlVariables);
            checkboxBandedRowColor.PlaceRightTo(checkboxShowLineNumbers);
        }

        /// <summary>
        /// Sets the combos to show value and description together and loads state and
        /// collapse-level values from their controllers; the other three combos already got their
        /// values in DesignFormSqlReport.
        /// </summary>
        private void OpenFormSqlReport()
        {
            ComboboxSqlReportState.ExpandType = BoExpandType.et_ValueDescription;
            ComboboxSqlReportState.SetValidValues(SqlReportStateController.GetAsValidValues());
            ComboBoxSqlReportCollapseLevel.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxSqlReportCollapseLevel.SetValidValues(SqlReportCollapsLevelController.GetAsValidValues());
            ComboBoxSqlReportAutoRefresh.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxSqlReportRefreshOption.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxSqlReportGridOrChart.ExpandType = BoExpandType.et_ValueDescription;
        }

        /// <summary>
        /// Each accessor looks the item up by id on every access, so the id must match the one used
        /// when the item was created.
        /// </summary>
        private B1ComboBox ComboBoxSqlReportGridOrChart => ComboBoxes["BOY_C2"];
        private B1ComboBox ComboBoxSqlReportRefreshOption => ComboBoxes["BOY_86"];
        private B1ComboBox ComboBoxSqlReportAutoRefresh => ComboBoxes["BOY_154"];
        private B1ComboBox ComboBoxSqlReportCollapseLevel => ComboBoxes["BOY_20"];
        private B1ComboBox ComboboxSqlReportState => ComboBoxes["BOY_23"];

        /// <summary>
        /// The SQL area is anchored on all four sides so it grows with the form; the variables
        /// field stretches sideways and follows the bottom edge.
        /// </summary>
        private void SetAnchorsSqlReport()
        {
            B1Anchors.Add(EditTextSqlReportSql, B1AnchorStyles.TopLeftRightBottom);
            B1Anchors.Add(EditTextSqlReportSqlVars, B1AnchorStyles.LeftRightBottom);
        }

        private B1EditText EditTextSqlReportSqlVars => EditTexts["BOY_76"];

        internal B1EditText EditTextSqlReportSql => EditTexts["BOY_17"];

        /// <summary>
        /// Handles presses of the three report buttons; each handled branch stops there, so at most
        /// one wizard opens per event.
        /// </summary>
        private void EventItemSqlReport(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed("BOY_131"))
            {
                SqlReportFormatWizardForm.OpenForm(this);
                return;
            }

            if (pVal.IsItemPressed("BOY_132"))
            {
                OpenSqlReportSqlVariablesWizard(pVal);
                return;
            }

            if (pVal.IsItemPressed("BOY_B1 "))
            {
                ReportingGroupsForm.OpenForm(this);
            }
        }

        /// <summary>
        /// Reads the stored variables title and raw format from the data source, wraps them in an
        /// InputVariableFormat and opens the wizard with the form's id and UpdateSqlVars as the
        /// callback for the result.
        /// </summary>
        private void OpenSqlReportSqlVariablesWizard(B1ItemEvent pVal)
        {
            string inputVariableDescription = Dbds.GetValueAsString("U_BOY_SQLVARTI");
            InputVariableFormat sqlVariableAsFormat = new InputVariableFormat(Dbds.GetValueAsString("U_BOY_SQLVAREX"), inputVariableDescription);
            new InputVarsWizardForm(Translation.SqlReportSqlVariablesWizard, pVal.FormUID, sqlVariableAsFormat, UpdateSqlVars);
        }

        /// <summary>
        /// Writes the wizard result into the given parent form's data source rather than this
        /// instance, then switches that form to update mode so the new title and raw format can be
        /// saved.
        /// </summary>
        private void UpdateSqlVars(B1Form parentForm, InputVariableFormat inputVariableFormat)
        {
            B1DBDatasource ds = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
            ds.SetValue("U_BOY_SQLVARTI", inputVariableFormat.Title);
            ds.SetValue("U_BOY_SQLVAREX", inputVariableFormat.VariablesRawFormat);
            parentForm.SwitchToUpdate();
        }

        /// <summary>
        /// Creates the pane 6 macro items: the U_BOY_MCRO text area is moved off screen, and a
        /// command combo with quick insert and wizard buttons is placed at the top of the pane.
        /// </summary>
        private void DesignFormMacro()
        {
            EditTexts.AddTextAreaToPane(6, "BOY_50", Translation.Macro, "@BOY_41_FUNCTIONS", "U_BOY_MCRO", 100, 100, true).MoveOffScreen();
            B1CheckBox checkboxDebug = CheckBoxes.AddToPane(6, "163", Translation.Debug, "@BOY_41_FUNCTIONS", "U_BOY_MCRODEBUG", 70);
            B1StaticText statictextMacro = StaticTexts.AddToPane(6, "BOY_142", Translation.Command, 50);
            B1Item tipPaste = StaticTexts.AddToPane(6, "BOY_SM1", Translation.TipYouCanHoverMouseOverTheMacroSamplesToSeeMoreInfoDoubleClickToInsert, 420);
            tipPaste.ForeColorEx = Color.Maroon;

            // 50-character user data source that holds the command combo's selection, so it is not
            // stored in the @BOY_41_FUNCTIONS record.
            UserDatasources.Add("BOY_145", BoDataType.dt_SHORT_TEXT, 50);
            B1ComboBox comboboxMacros = ComboBoxes.AddToPane(6, "BOY_143", true, "BOY_145", 170);
            // Picking a command must not put the form into update mode, since it changes nothing
            // that gets saved.
            comboboxMacros.AffectsFormMode = false;

            B1Item wizardButtonMacro = Buttons.AddToPane(6, "BOY_146", SboTranslation.Wizard);
            wizardButtonMacro.Height = 14;
            B1Button quickInsertButtonMacro = Buttons.AddToPane(6, "BOY_144", Translation.QuickInsert);
            quickInsertButtonMacro.Height = 14;

            statictextMacro.Move(415, 58);
            comboboxMacros.PlaceRightTo(statictextMacro);
            quickInsertButtonMacro.PlaceRightTo(comboboxMacros, 2);
            wizardButtonMacro.PlaceRightTo(quickInsertButtonMacro, 2);
            // Places the debug checkbox 15 to the left of item BOY_51, then nudges it 2 down.
            checkboxDebug.PlaceLeftTo("BOY_51", 15);
            checkboxDebug.Move(0, 2);
            // The tip sits 5 to the right of item "2" and 2 lower.
            tipPaste.PlaceRightTo("2", 5);
            tipPaste.Move(0, 2);

            Buttons.AddHelpButtonToPane(6, "163", true);
        }

        /// <summary>
        /// Shows both value and description in the command combo and loads its entries from
        /// MacroWizardController.
        /// </summary>
        private void OpenFormMacro()
        {
            ComboboxMacroCommand.ExpandType = BoExpandType.et_ValueDescription;
            ComboboxMacroCommand.SetValidValues(MacroWizardController.GetValidValues());
        }

        /// <summary>
        /// Inserts a macro command into the editor with the form frozen so the updates redraw once.
        /// The editor text is first sent back to U_BOY_MCRO so the SendKeys check below reads the
        /// current text, not the last saved value.
        /// </summary>
        public void InsertCommand(string commandToInsert)
        {
            using (Freeze())
            {
                _configurationFormMacroEditorUserControl.SendMacroTextBackToUdo();
                string macroText = Dbds.GetValueAsString("U_BOY_MCRO");
                // Case-insensitive, so inserting "sleep(500)" into a macro that has no
                // SendKeys(...) call gives the warning; the warning does not stop the insert.
                if (System.Text.RegularExpressions.Regex.IsMatch(commandToInsert, @"Sleep\(.*\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                    && !System.Text.RegularExpressions.Regex.IsMatch(macroText, @"SendKeys\(.*\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    Notification.StatusbarWarning(Translation.TheSleepCommandOnlyWorksIfItIsTogetherWithTheSendkeysCommand);
                }
                _configurationFormMacroEditorUserControl.InsertMacroTextAsPostion(commandToInsert);
                // Marks the form as changed so the inserted command can be saved.
                SwitchToUpdate();
            }
        }

        private void SetAnchorsMacro()
        {
        }

        /// <summary>
        /// Wizard takes the selected value, which must be a number convertible to
        /// MacroCommandSyntax; values starting with "X" are rejected like an empty selection. Quick
        /// insert instead takes the description text, rejecting the splitter entry.
        /// </summary>
        private void EventItemMacro(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed("BOY_146"))
            {
                string selectedMacroCommandValue = ComboboxMacroCommand.SelectedValue;
                if (!string.IsNullOrEmpty(selectedMacroCommandValue)
                    && !selectedMacroCommandValue.StartsWith("X"))
                {
                    // Convert.ToInt32 throws on a value that is not numeric, so any selectable
                    // value other than the "X" ones must parse as an int.
                    MacroWizardForm.OpenForm((MacroCommandSyntax)Convert.ToInt32(selectedMacroCommandValue), this);
                    // Usage counters go up only when a wizard actually opens or a command is
                    // actually inserted.
                    Module.MacroWizardUsageCount++;
                }
                else
                {
                    Notification.StatusbarWarning(Translation.NoCommandSelected);
                }
            }
            else if (pVal.IsItemPressed("BOY_144"))
            {
                string selectedMacroCommandDescription = ComboboxMacroCommand.SelectedDescription;
                if (!string.IsNullOrEmpty(selectedMacroCommandDescription)
                    && selectedMacroCommandDescription != MacroWizardController.MacroCommandSplitter)
                {
                    // The description itself is the command text inserted into the macro.
                    InsertCommand(selectedMacroCommandDescription);
                    Module.MacroWizardQuickInsertUsageCount++;
                }
                else
                {
                    Notification.StatusbarWarning(Translation.NoCommandSelected);
                }
            }
        }

        internal B1EditText EditTextMacroMacroText => EditTexts["BOY_50"];
    }
}
