/*
 * Builds and runs the Line Loop tab of the configuration form. DesignFormLineLoop creates the
 * tab's items, binds most of them to the header table @BOY_41_FUNCTIONS or to the two line tables
 * @BOY_41_FUNC_L04 and @BOY_41_FUNC_L05, and lays them out relative to one another.
 * OpenFormLineLoop then fills the combo boxes and matrix combo columns with valid values, and
 * SetAnchorsLineLoop makes the wide items stretch with the form. EventItemLineLoop routes item
 * events: linked buttons open the referenced function, add/remove buttons edit matrix rows, and
 * Tab or validate on function-code fields goes through CheckAndOpenCustomUfChooseFromListIfNeeded.
 * Item UIDs are repeated as string literals across creation, the accessor properties and the event
 * handler, so renaming one means changing every occurrence.
 */
namespace UniversalFunctions.View {
  using System;
  using System.Drawing;
  using Control;
  using Functions.CrystalReport.Control;
  using Functions.LineLoop.Control;
  using SAPbouiCOM;
  using SBO.QuariFen;
  using SBO.QuariFen.LRF;
  using SBO.UI;
  using SBO.UI.Events;
  using SBO.UI.FormItems;
  using Shared.Control;
  using Shared.LRF;
  using Shared.UserControls;
  using LrfTranslation = UniversalFunctions.LRF.Translation;

  /// <summary>
  ///   Configuration form where you create/change Universal Functions
  /// </summary>
  public partial class ConfigurationForm : ModuleFormAdapterEx {

    /// <summary>
    /// Creates every Line Loop item first and positions them afterwards. Most placements are
    /// relative, so each one depends on the item it references already being in place. The chain
    /// starts from the absolute moves of warning and lineItemUidLabel, and reordering the placement
    /// calls changes the resulting layout.
    /// </summary>
    private void DesignFormLineLoop() {
      // Both user data sources are form-only values, not columns of the function tables. BOY_160
      // backs the hidden common line item UID combo and BOY_LL_U1 backs the common SQL combo, so
      // their selections are only helpers for filling the bound fields.
      UserDatasources.Add("BOY_160", BoDataType.dt_SHORT_TEXT, 10);
      UserDatasources.Add("BOY_LL_U1", BoDataType.dt_LONG_TEXT);
      var finalResultValueLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_106",
        LrfTranslation.FinalResult, 100);
      var lineItemUidLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_98",
        LrfTranslation.LineItemUid, 100);
      var finalResultValueTypeLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_103",
        LrfTranslation.FinalResultValueType, 115);
      var firstPassUfLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_101",
        LrfTranslation.FirstPassUf, 80);
      var lineUfLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_102",
        LrfTranslation.LineUf, 55);
      var directionLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_122",
        LrfTranslation.Direction, 140);
      // Maroon warning spanning most of the tab width (665); the note below uses the same colour.
      var warning = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_SLL1",
        "WARNING: Only recommended for advanced users - All support from Elderix IT A/S on Line Loop are considered \"Premium\" (paid) service!", 665);
      warning.ForeColorEx = Color.Maroon;
      var note = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_196", LrfTranslation.YouCanUseOrInTheUf, 400);
      note.ForeColorEx = Color.Maroon;
      var sqlSectionLabel = StaticTexts.AddToPane(TabOrder.LineLoop, "BOY_LL_S2", Shared.LRF.Translation.CommonSqlStructures, 120);

      var lineItemUid = EditTexts.AddToPane(TabOrder.LineLoop, "BOY_108",
        LrfTranslation.LineItemUid, "@BOY_41_FUNCTIONS", "U_BOY_LL_IUID", 133);
      var finalResultValueEx = EditTexts.AddToPane(TabOrder.LineLoop, "BOY_111",
        LrfTranslation.FinalResultValue, "@BOY_41_FUNCTIONS", "U_BOY_LL_NCFRV", 140);
      var firstPassUf = EditTexts.AddToPane(TabOrder.LineLoop, "BOY_109",
        LrfTranslation.FirstPassUf, "@BOY_41_FUNCTIONS", "U_BOY_LL_NCFPUF", 50);
      var lineUf = EditTexts.AddToPane(TabOrder.LineLoop, "BOY_110",
        LrfTranslation.LineUf, "@BOY_41_FUNCTIONS", "U_BOY_LL_NCLUF", 50);
      // The SQL text area is still bound to U_BOY_LL_SCSQL, so it keeps carrying the value even
      // though it is later moved off-screen. SetAnchorsLineLoop also anchors it.
      var sql = EditTexts.AddTextAreaToPane(TabOrder.LineLoop, "BOY_112",
        SboTranslation.Sql, "@BOY_41_FUNCTIONS", "U_BOY_LL_SCSQL", 602, 89, true);
      var finalResultType = ComboBoxes.AddToPane(TabOrder.LineLoop, "BOY_116", true,
        "@BOY_41_FUNCTIONS", "U_BOY_LL_NCFRT", 100);
      var direction = ComboBoxes.AddToPane(TabOrder.LineLoop, "BOY_123", true,
        "@BOY_41_FUNCTIONS", "U_BOY_LL_DIR", 100);
      // Narrow (12) helper combo that stays hidden until the ".." button BOY_158 is pressed. It is
      // later placed overlapping the right edge of the line item UID field with offset -12.
      var commonLineItemUid = ComboBoxes.AddToPane(TabOrder.LineLoop, "BOY_159", true, "BOY_160", 12);
      commonLineItemUid.Visible = false;
      var commonSqlStructures = ComboBoxes.AddToPane(TabOrder.LineLoop, "BOY_LL_CB1", true, "BOY_LL_U1", 100);

      var freezeDuringLineLoop = CheckBoxes.AddToPane(TabOrder.LineLoop, "BOY_157",
        LrfTranslation.FreezeDuringLineLoop, "@BOY_41_FUNCTIONS", "U_BOY_LL_FDLL", 150);
      var ignoreLastLine = CheckBoxes.AddToPane(TabOrder.LineLoop, "BOY_121",
        SboTranslation.IgnoreLastLine, "@BOY_41_FUNCTIONS", "U_BOY_LL_ILL", 110);
      var ignoreTextLinesAndsubtotals = CheckBoxes.AddToPane(TabOrder.LineLoop, "BOY_107",
        LrfTranslation.IgnoreTextLinesAndSubTotals, "@BOY_41_FUNCTIONS", "U_BOY_LL_ITLST", 205);

      var lineLoopFirstPassUfLinkedButton = LinkedButtons.AddToPane(TabOrder.LineLoop, "BOY_129", "BOY_109");
      var lineLoopLineUfLinkedButton = LinkedButtons.AddToPane(TabOrder.LineLoop, "BOY_130", "BOY_110");

      var lineLoopAddNoConditionButton = Buttons.AddToPane(TabOrder.LineLoop, "BOY_127",
        SboTranslation.Add, 50);
      var lineLoopRemoveNoConditionButton = Buttons.AddToPane(TabOrder.LineLoop, "BOY_128",
        SboTranslation.Remove, 50);
      var lineLoopAddFinalResultButton = Buttons.AddToPane(TabOrder.LineLoop, "BOY_139",
        SboTranslation.Add, 50);
      var lineLoopRemoveFinalResultButton = Buttons.AddToPane(TabOrder.LineLoop, "BOY_140",
        SboTranslation.Remove, 50);
      var lineLoopCommonSqlSectionsButton = Buttons.AddToPane(TabOrder.LineLoop, "BOY_158",
        "..", 14, 14);
      // Both option buttons are bound to U_BOY_LL_CT. The SQL option passes BOY_125 as its group
      // partner, so the two are mutually exclusive choices for the condition type.
      var lineLoopNoConditionOption = OptionBtns.AddToPane(TabOrder.LineLoop, "BOY_125",
        LrfTranslation.NoCondition, "@BOY_41_FUNCTIONS", "U_BOY_LL_CT") as B1OptionBtn;
      lineLoopNoConditionOption.Width = 100;
      var lineLoopSqlConditionOption = OptionBtns.AddToPane(TabOrder.LineLoop, "BOY_126",
        LrfTranslation.SqlCondition, "@BOY_41_FUNCTIONS", "U_BOY_LL_CT", "BOY_125") as B1OptionBtn;
      lineLoopSqlConditionOption.Width = 100;

      // Matrix of SQL condition rows stored in @BOY_41_FUNC_L04. Its first column shows LineId and
      // is created with false where every other column passes true.
      B1Matrix lineLoopSql = Matrixes.AddToPane(TabOrder.LineLoop, "BOY_137", 602, 75, BoMatrixSelect.ms_Auto);
      // ReSharper disable UsagePattern
      lineLoopSql.Columns.AddEditText("BOY_137a", "#", 25, false, true, "@BOY_41_FUNC_L04", "LineId");
#pragma warning disable 612,618
      // Warnings 612 and 618 (use of obsolete members) are suppressed only around these
      // column-creation calls.
      lineLoopSql.Columns.AddEditText("BOY_137b", LrfTranslation.Result, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_RES");
      lineLoopSql.Columns.AddLinkedButton("BOY_137c", LrfTranslation.FirstPassUf, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_FPUF");
      lineLoopSql.Columns.AddLinkedButton("BOY_137d", LrfTranslation.LineUf, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_LUF");
      lineLoopSql.Columns.AddEditText("BOY_137e", LrfTranslation.FinalResultValue, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_FRVEX");
      lineLoopSql.Columns.AddComboBox("BOY_137f", LrfTranslation.FinalResultType, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_FRT");
      lineLoopSql.Columns.AddCheckBox("BOY_137g", LrfTranslation.BreakLoop, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_BL");
#pragma warning restore 612,618

      // Final result condition matrix stored in @BOY_41_FUNC_L05. Column suffixes are not in
      // display order (138e and 138d are added before 138c), and other code addresses columns by
      // UID, not by position.
      B1Matrix lineLoopFinalResult = Matrixes.AddToPane(TabOrder.LineLoop, "BOY_138", 602, 75, BoMatrixSelect.ms_Auto);
#pragma warning disable 612,618
      lineLoopFinalResult.Columns.AddEditText("BOY_138a", "#", 25, false, true, "@BOY_41_FUNC_L05", "LineId");
      lineLoopFinalResult.Columns.AddComboBox("BOY_138b", SboTranslation.Condition, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRC");
      lineLoopFinalResult.Columns.AddComboBox("BOY_138e", LrfTranslation.ValueType, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRCVT");
      lineLoopFinalResult.Columns.AddComboBox("BOY_138d", LrfTranslation.CompareType, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRCT");
      lineLoopFinalResult.Columns.AddEditText("BOY_138c", LrfTranslation.CompareValue, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRCCV");
      lineLoopFinalResult.Columns.AddLinkedButton("BOY_138f", LrfTranslation.UniversalFunction, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRUF");
#pragma warning restore 612,618
      // ReSharper restore UsagePattern

      // Move Sql to somewhere where it can't be seen
      sql.Move(-5000, -4000);

      // LineLoop Screen
      warning.Move(120, 50);

      // Left whole screen
      lineItemUidLabel.Move(5, 65);
      // From here the first row is laid out left to right. freezeDuringLineLoop is placed above
      // directionLabel, so it sits above the direction controls rather than in the row.
      lineItemUid.PlaceRightTo(lineItemUidLabel);
      commonLineItemUid.PlaceRightTo(lineItemUid, -12);
      lineLoopCommonSqlSectionsButton.PlaceRightTo(lineItemUid, 1);
      ignoreLastLine.PlaceRightTo(lineLoopCommonSqlSectionsButton, 7);
      ignoreTextLinesAndsubtotals.PlaceBelow(ignoreLastLine, 1);
      directionLabel.PlaceRightTo(ignoreTextLinesAndsubtotals, 1);
      direction.PlaceRightTo(directionLabel, 1);
      freezeDuringLineLoop.PlaceAboveEx(directionLabel);

      //Resolution based sections
      lineLoopNoConditionOption.PlaceBelow(lineItemUidLabel, 19);
      // The no-condition fields run in one row to the right of the no-condition option, each
      // spaced 2 from the previous item.
      firstPassUfLabel.PlaceRightTo(lineLoopNoConditionOption);
      firstPassUf.PlaceRightTo(firstPassUfLabel, 2);
      lineUfLabel.PlaceRightTo(firstPassUf, 2);
      lineUf.PlaceRightTo(lineUfLabel, 2);
      finalResultValueTypeLabel.PlaceRightTo(lineUf, 2);
      finalResultValueEx.PlaceRightTo(finalResultValueTypeLabel, 2);
      finalResultType.PlaceRightTo(finalResultValueEx, 2);

      // The common SQL label and combo go 5 below the final result value field and type combo, one
      // row under the no-condition fields.
      sqlSectionLabel.PlaceBelow(finalResultValueEx, 5);
      commonSqlStructures.PlaceBelow(finalResultType, 5);
      lineLoopSqlConditionOption.PlaceBelow(lineLoopNoConditionOption, 20);
      lineLoopSql.PlaceRightTo(lineLoopSqlConditionOption);
      // Shifts the SQL matrix down by the hidden text area's height plus 2 (89 + 2 = 91 with the
      // height given at creation). This leaves a band of that height between the SQL option row
      // and the matrix.
      lineLoopSql.Move(0, sql.Height + 2);
      lineLoopSql.PlaceRelatedButtons(lineLoopAddNoConditionButton, lineLoopRemoveNoConditionButton);
      // The 159 offset puts the final result label and its matrix below the SQL matrix block.
      finalResultValueLabel.PlaceBelow(lineLoopSqlConditionOption, 159);
      lineLoopFinalResult.PlaceRightTo(finalResultValueLabel);
      lineLoopFinalResult.PlaceRelatedButtons(lineLoopAddFinalResultButton, lineLoopRemoveFinalResultButton);

      //LinkButton
      firstPassUf.LinkToLinkButton(lineLoopFirstPassUfLinkedButton);
      // Each no-condition UF field gets its own linked button. Pressing it is handled in
      // EventItemLineLoop by opening the function named in the field.
      lineUf.LinkToLinkButton(lineLoopLineUfLinkedButton);

      //LabelLink
      finalResultValueTypeLabel.LinkTo(lineUf);
      finalResultValueEx.LinkTo(finalResultValueTypeLabel);
      finalResultType.LinkTo(finalResultValueTypeLabel);
      // Positions the note relative to the form item with UID "2", referenced by its UID rather
      // than by a local variable.
      note.PlaceRightTo("2");
      freezeDuringLineLoop.LinkTo(ignoreLastLine);
      directionLabel.LinkTo(ignoreTextLinesAndsubtotals);
      direction.LinkTo(directionLabel);

      // Tab moves through the no-condition inputs in this order, starting at the line item UID.
      SetTabOrder(lineItemUid, firstPassUf, lineUf, finalResultValueEx, finalResultType);
    }

    /// <summary>
    /// Fills valid values for the combos and combo columns. It relies on DesignFormLineLoop having
    /// created the items, since everything here is looked up by UID. et_ValueDescription makes the
    /// combos show descriptions instead of raw values.
    /// </summary>
    private void OpenFormLineLoop() {
      var finalResultCompareTypes = MatrixLineLoopFinalResult.Columns["BOY_138d"];
      finalResultCompareTypes.ExpandType = BoExpandType.et_ValueDescription;
      finalResultCompareTypes.SetValidValues(LineLoopFinalResultCompareTypeController.GetAsValidValues());

      var finalResultValueTypeCombobox = MatrixLineLoopFinalResult.Columns["BOY_138e"];
      finalResultValueTypeCombobox.ExpandType = BoExpandType.et_ValueDescription;
      finalResultValueTypeCombobox.SetValidValues(LineLoopFinalResultCompareValueTypeController.GetAsValidValues());
      B1Column finalResultCondition = MatrixLineLoopFinalResult.Columns["BOY_138b"];
      finalResultCondition.ExpandType = BoExpandType.et_ValueDescription;
      finalResultCondition.SetValidValues(LineLoopFinalResultConditionController.GetAsValidValues());
      // The no-condition final result type combo and the per-row final result type column
      // (BOY_137f) both take their values from LineLoopActionFinalResultType, so the two offer the
      // same list.
      ComboBoxLineLoopNoConditionFinalResultType.ExpandType = BoExpandType.et_ValueDescription;
      ComboBoxLineLoopNoConditionFinalResultType.SetValidValues(LineLoopActionFinalResultType.GetAsValidValues());

      var finalResultTypeColumn = MatrixLineLoopSql.Columns["BOY_137f"];
      finalResultTypeColumn.ExpandType = BoExpandType.et_ValueDescription;
      finalResultTypeColumn.SetValidValues(LineLoopActionFinalResultType.GetAsValidValues());
      ComboBoxLineLoopDirection.ExpandType = BoExpandType.et_ValueDescription;
      ComboBoxLineLoopDirection.SetValidValues(LineLoopDirectionController.GetAsValidValues());

      // Unlike the others, this combo's expand type is not set here.
      ComboBoxLineLoopCommonLineItemUid.SetValidValues(LineLoopCommonLoopItemsController.GetAsValidValues());

      // Columns are resized only after their valid values have been assigned.
      MatrixLineLoopSql.AutoResizeColumns();
      MatrixLineLoopFinalResult.AutoResizeColumns();
      // The common SQL list comes from a new ConfigurationCommonSqlController on each call.
      ComboBoxLineLoopCommonSql.SetValidValues(new ConfigurationCommonSqlController().GetCommonSql());
      ComboBoxLineLoopCommonSql.ExpandType = BoExpandType.et_ValueDescription;
    }
    /// <summary>
    /// Accessor properties look items up by UID on each access. The UIDs must match those created
    /// in DesignFormLineLoop.
    /// </summary>
    private B1ComboBox ComboBoxLineLoopCommonSql {
      get { return ComboBoxes["BOY_LL_CB1"]; }
    }
    private B1ComboBox ComboBoxLineLoopCommonLineItemUid {
      get { return ComboBoxes["BOY_159"]; }
    }
    private B1ComboBox ComboBoxLineLoopDirection {
      get { return ComboBoxes["BOY_123"]; }
    }
    private B1ComboBox ComboBoxLineLoopNoConditionFinalResultType {
      get { return ComboBoxes["BOY_116"]; }
    }
    private B1Button ButtonLineLoopRemoveSqlButton {
      get { return Buttons["BOY_128"]; }
    }
    private B1Button ButtonLineLoopAddSqlButton {
      get { return Buttons["BOY_127"]; }
    }
	  private B1Button ButtonLineLoopRemoveFinalResultButton {
      get { return Buttons["BOY_140"]; }
    }
    private B1Button ButtonLineLoopAddFinalResultButton {
      get { return Buttons["BOY_139"]; }
    }
    private B1EditText EditTextLineLoopSql {
      get { return EditTexts["BOY_112"]; }
    }

    /// <summary>
    /// Both matrices have column selection disabled on every event before the branch chain runs.
    /// The chain is if/else-if, so only the first matching branch handles an event. Row != 0 keeps
    /// clicks on the matrix title row from being treated as a cell.
    /// </summary>
    private void EventItemLineLoop(B1ItemEvent pVal) {
      pVal.DisableMatrixColumnSelectEx(FormType, "BOY_137");
      pVal.DisableMatrixColumnSelectEx(FormType, "BOY_138");

      // Linked button
      if (pVal.IsColumnLinkedButtonPressed("BOY_138", "BOY_138f") && pVal.Row != 0) {
        // Opens the function whose code is in the clicked cell of the final result matrix.
        OpenForm(Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
      }
      else if (pVal.IsItemPressed("BOY_129")) { /* LineLoopFirstPassUfLinkedButton */
        OpenForm(EditTextLineLoopNoConditionFirstPassUf.ValueAsString);
      }
      else if (pVal.IsItemPressed("BOY_130")) { /* LineLoopLineUfLinkedButton */
        OpenForm(EditTextLineLoopNoConditionLineUf.ValueAsString);
      }
      else if (pVal.IsColumnLinkedButtonPressed("BOY_137", "BOY_137c") && pVal.Row != 0) {
        OpenForm(Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));        
      }
      else if (pVal.IsColumnLinkedButtonPressed("BOY_137", "BOY_137d") && pVal.Row != 0) {
        OpenForm(Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));                
      }
      else if (pVal.IsItemPressed("BOY_127") /* LineLoopAddNoConditionButton */) {
        // Adds a row to the SQL matrix and its data source. The final result add button below does
        // the same for the other matrix.
        MatrixLineLoopSql.Data.Add(pVal, DbdsLineLoopSql, true, "BOY_137b");
      }
      else if (pVal.IsItemPressed("BOY_139") /* LineLoopAddFinalResultButton */) {
        MatrixLineLoopFinalResult.Data.Add(pVal, DbdsLineLoopFinalResult, true, "BOY_138c");
      }
      else if (pVal.IsItemPressed("BOY_128") /* LineLoopRemoveNoConditionButton */) {
        // Rows are removed only after the user confirms. If no row is selected, the given message
        // is shown instead.
        if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine)) {
          MatrixLineLoopSql.Data.RemoveSelected(pVal, DbdsLineLoopSql, true, 
            LrfTranslation.CouldNotRemoveLineSinceNonWasSelected);
        }
      }
      else if (pVal.IsItemPressed("BOY_140") /* LineLoopRemoveFinalResultButton */) {
        if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine)) {
          MatrixLineLoopFinalResult.Data.RemoveSelected(pVal, DbdsLineLoopFinalResult, true,
            LrfTranslation.CouldNotRemoveLineSinceNonWasSelected);
        }
      }
      else if (pVal.BeforeAction && pVal.ItemUID == "BOY_109" /* LineLoopNoConditionFirstPassUf */ &&
          pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == (int)SystemKeys.Tab) {
        // Before a Tab leaves the first pass UF field, reactOnEmptyValue is true, so even an empty
        // field triggers the function check.
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, true);
      }
      else if (pVal.IsValidate("BOY_109") /* LineLoopNoConditionFirstPassUf */) {
        // On validate, false is passed, so an empty field is accepted without opening the chooser.
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, false);
      }
      else if (pVal.BeforeAction && pVal.ItemUID == "BOY_110" /* LineLoopNoConditionLineUf */ &&
          pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == (int)SystemKeys.Tab) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, true);
      }
      else if (pVal.IsValidate("BOY_110") /* LineLoopNoConditionLineUf */) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, false);
      }
      else if (pVal.ItemUID == "BOY_137" /* LineLoopMatrixSql */ && pVal.BeforeAction &&
          pVal.ColUID == "BOY_137c" /* LineLoopColumnFirstPassUf */ && pVal.EventType == BoEventTypes.et_KEY_DOWN &&
          pVal.CharPressed == (int)SystemKeys.Tab && pVal.Row != 0) {
        // Same Tab/validate pairing as the no-condition fields, applied to the first pass UF cells
        // of the SQL matrix. Rows other than the title row only.
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, true);
      }
      else if (pVal.IsValidate("BOY_137", "BOY_137c") /* LineLoopColumnFirstPassUf*/) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, false);
      }
      else if (pVal.ItemUID == "BOY_137" /* LineLoopMatrixSql */ && pVal.BeforeAction &&
        pVal.ColUID == "BOY_137d" /* LineLoopColumnLineUf */ && pVal.EventType == BoEventTypes.et_KEY_DOWN &&
          pVal.CharPressed == (int)SystemKeys.Tab && pVal.Row != 0) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, true);
      }
      else if (pVal.IsValidate("BOY_137", "BOY_137d") /* LineLoopColumnLineUf*/) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, false);
      }
      else if (pVal.ItemUID == "BOY_138" /* LineLoopMatrixFinalResult */ && pVal.BeforeAction &&
          pVal.ColUID == "BOY_138f" /* LineLoopColumnUniversalFunction */ && pVal.EventType == BoEventTypes.et_KEY_DOWN &&
          pVal.CharPressed == (int)SystemKeys.Tab && pVal.Row != 0) {
        // Same check for the function column of the final result matrix.
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, true);
      }
      else if (pVal.IsValidate("BOY_138", "BOY_138f") /* LineLoopColumnUniversalFunction */) {
        CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, false);
      }
      else if (pVal.IsItemPressed("BOY_158") /* LineLoopCodeSqlSectionButton */) {
        // The ".." button focuses the line item UID field, shows the hidden helper combo and
        // clicks it so its list drops open.
        EditTextLineLoopLineItemUid.Focus();
        ComboBoxLineLoopCommonLineItemUid.Visible = true;
        ComboBoxLineLoopCommonLineItemUid.Click();
      }
      else if (pVal.IsComboSelect("BOY_159") /* LineLoopLineItemUidComboBox */) {
        var commonLineItemUid = ComboBoxLineLoopCommonLineItemUid.SelectedValue;
        if (!string.IsNullOrEmpty(commonLineItemUid)) {
          // The value "XX" is not copied into the field. A tip message is shown and focus returns
          // to the line item UID field instead.
          if (commonLineItemUid == "XX") {
            Notification.MessageBox(LrfTranslation.LineLoopItemUidTip);
            EditTextLineLoopLineItemUid.Focus();
          }
          else {
            EditTextLineLoopLineItemUid.ValueAsString = commonLineItemUid;
          }
        }
      }
      else if (pVal.LostFocus("BOY_159") /* LineLoopLineItemUidCombobox */) {
        // Hiding the helper combo when it loses focus means it is only visible while in use.
        ComboBoxes[pVal.ItemUID].Visible = false;
      }
      else if (pVal.IsComboSelect("BOY_LL_CB1") /* LineLoopCommonSqlComboBox */ && pVal.ItemChanged) {
        // A selected common SQL entry goes to the SQL editor control only when the selection
        // actually changed.
        _sqlEditorUserControlLineLoop.SelectCommonSql();
      }
    }

    private B1DBDatasource DbdsLineLoopFinalResult {
      get { return DBDatasources["@BOY_41_FUNC_L05"]; }
    }
    private B1DBDatasource DbdsLineLoopSql {
      get { return DBDatasources["@BOY_41_FUNC_L04"]; }
    }
    private B1EditText EditTextLineLoopNoConditionLineUf {
      get { return EditTexts["BOY_110"]; }
    }
    private B1EditText EditTextLineLoopNoConditionFirstPassUf {
      get { return EditTexts["BOY_109"]; }
    }
    private B1UserDatasource UserDatasourceLineLoopCommonSql {
      get { return UserDatasources["BOY_LL_U1"]; }
    }

    /// <summary>
    /// Reads the function code from the matrix cell when the event has a column UID, otherwise from
    /// the edit text. It skips empty values unless reactOnEmptyValue is set. When no universal
    /// function with that code exists, it opens the chooser with the form, item, column and row so
    /// the choice can be written back.
    /// </summary>
    private void CheckAndOpenCustomUfChooseFromListIfNeeded(B1ItemEvent pVal, bool reactOnEmptyValue) {
      string universalFunction = pVal.ColUID != string.Empty
        ? Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row)
        : EditTexts[pVal.ItemUID].ValueAsString;
      
      if (universalFunction != string.Empty || reactOnEmptyValue) {
        if (!UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(universalFunction )) {
          // Open chooseform
          CustomUfChooseFromListForm.OpenForm(
            universalFunction, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
          // Cancelling the event stops the Tab or validate from going through while the chooser is
          // open.
          pVal.BubbleEvent = false;
        }
        else {
          // When an existing function is referenced in add mode and its code equals this form's
          // code, compared case-insensitively, the code is cleared and a new one is set. Example:
          // the form's code is "ABC" in add mode and "abc" is entered into a UF field and exists,
          // so the code is replaced.
          if (((Mode == BoFormMode.fm_ADD_MODE )) && EditTextCode.GetDataSourceValueAsString().ToUpperInvariant() == universalFunction.ToUpperInvariant()) {
            // Existing code
            EditTextCode.SetDatasourceValue(string.Empty);
            SetNewCode();
          }
        }
      }
    }

    /// <summary>
    /// The SQL text area stretches horizontally. Both matrices keep their top-left position and
    /// widen to the right as the form is resized.
    /// </summary>
    private void SetAnchorsLineLoop() {
      B1Anchors.Add(EditTextLineLoopSql, B1AnchorStyles.Left | B1AnchorStyles.Right);
      B1Anchors.Add(MatrixLineLoopSql, B1AnchorStyles.TopLeft | B1AnchorStyles.Right);
      B1Anchors.Add(MatrixLineLoopFinalResult, B1AnchorStyles.TopLeft | B1AnchorStyles.Right);    
    }

  }
}
