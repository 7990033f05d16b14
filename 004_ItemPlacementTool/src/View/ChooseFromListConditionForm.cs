/*
 * A fixed-size SAP Business One form that edits the choose-from-list condition for one row of a
 * parent ConfigurationForm. The condition can be a predefined common condition, a list of custom
 * field/value pairs, or raw XML, and each kind has its own pane. The constructor builds or loads
 * the layout, fills the combo boxes for the given object type, restores the values passed in and
 * shows the pane that matches the condition type. Item events then switch panes, edit the grid
 * rows and block duplicate field names. OK serializes the custom list to JSON and hands every
 * value back to the parent row before the form closes.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using Shared.Control;
using ItemPlacementTool.Control;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.View
{
    /// <summary>
    /// Registers the form type and the events it receives. No branch in EventItem matches
    /// et_FORM_RESIZE, so resizing is left to the base class and the anchors.
    /// </summary>
    [B1Form("BOY_IPT_COND", B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_FORM_RESIZE,
            B1EventTypes.et_VALIDATE)]
    public class ChooseFromListConditionForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Used in SelectBack to find the parent form again. If that form is gone, the edited
        /// values are dropped.
        /// </summary>
        private readonly string _parentFormUniqueId;
        /// <summary>
        /// Row of the parent form that the condition belongs to. It is never read here, only passed
        /// back unchanged.
        /// </summary>
        private readonly int _row;

        public const string FormType = "BOY_IPT_COND";

        /// <summary>
        /// The item accessor properties look items up by ID, so DesignForm must run before anything
        /// else. SelectCondition reads the condition type combo, so it must come after that combo
        /// has been given its value.
        /// </summary>
        public ChooseFromListConditionForm(string parentFormUniqueId, int row, int conditionType, int commonCondition,
                                           string customCondition, string xmlCondition, string objectType)
            : base("Choose from list conditions", BoFormBorderStyle.fbs_Fixed, 600, 500, null)
        {
            _parentFormUniqueId = parentFormUniqueId;
            _row = row;

            DesignForm();
            using (Freeze())
            {
                SetUpAnchors();
                FormatGrid();
                SetValidValues(objectType);
                EditTextXmlCondition.ValueAsString = xmlCondition;
                ComboBoxConditionType.SetDatasourceValue(conditionType.ToString());
                ComboBoxCommonCondition.SetDatasourceValue(commonCondition.ToString());
                SelectCondition();

                // With a null or blank customCondition the grid stays empty and the checkbox keeps
                // its default.
                if (!string.IsNullOrWhiteSpace(customCondition))
                {
                    // The JSON holds both the "all must be true" flag and the field/value rows,
                    // which are loaded into the grid's data table.
                    CustomConditions conditions = JsonController.DeserializeObject<CustomConditions>(customCondition);
                    CheckBoxes[CheckBox.AllMustBeTrue].Checked = conditions.AllMustBeTrue;

                    DatatableCustomCondition.LoadData(conditions.Conditions, true, B1DataTableLoadMethod.Xml);
                }
            }
        }

        private void SetUpAnchors()
        {
            // Only the combo boxes stretch with the form width. All other items keep their design
            // positions.
            B1Anchors.Add(ComboBoxConditionType, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
            B1Anchors.Add(ComboBoxCommonCondition, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Runs before the branching, so it applies to every item event the form receives.
            pVal.DisableGridColumnSelect(FormType, Grid.CustomCondition);

            if (pVal.IsComboSelect(ComboBox.ConditionType))
            {
                SelectCondition();
            }
            else if (pVal.IsItemPressed(Button.Ok))
            {
                SelectBack();
            }
            else if (pVal.IsItemPressed(Button.Add))
            {
                AddCustomConditionField();
            }
            else if (pVal.IsItemPressed(Button.Remove))
            {
                RemoveCustomConditionField();
            }
            else if (pVal.IsValidate(Grid.CustomCondition, Datatable.Columns.Field))
            {
                ValidateCustomConditionFields(pVal);
            }
        }

        /// <summary>
        /// Blocks a field name that another row already uses. The grid row is first mapped to its
        /// data table row, because the two indexes can differ. A blank field is always accepted.
        /// Example: rows "A" and "B"; typing "A" into the second row matches row 0, so an error is
        /// shown and BubbleEvent=false rejects the entry.
        /// </summary>
        private void ValidateCustomConditionFields(B1ItemEvent pVal)
        {
            int currentRow = GridCustomCondition.GetDataTableRowIndex(pVal.Row);
            string field = DatatableCustomCondition.GetValueAsString(Datatable.Columns.Field, currentRow);
            if (string.IsNullOrWhiteSpace(field)) return;

            for (int i = 0; i < DatatableCustomCondition.Rows.Count; i++)
            {
                if (i != currentRow && DatatableCustomCondition.GetValueAsString(Datatable.Columns.Field, i) == field)
                {
                    Notification.StatusbarError(Translation.AConditionForFieldIsAlreadyDefiend, field);
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Reads the condition type and common condition from their combo box values, rebuilds the
        /// JSON in the same shape the constructor reads, and passes it with the XML text to the
        /// parent. The form is closed even when the parent cannot be found.
        /// </summary>
        private void SelectBack()
        {
            ConfigurationForm formInstance = B1Form.GetFormInstance<ConfigurationForm>(_parentFormUniqueId);
            if (formInstance != null)
            {
                int conditionType = System.Convert.ToInt32(ComboBoxConditionType.SelectedValue);
                int commonCondition = System.Convert.ToInt32(ComboBoxCommonCondition.SelectedValue);
                // Turns each data table row into a CustomCondition object.
                List<CustomCondition> customCondition =
                    B1DataTable.ObjectGenerator<CustomCondition>.GetRecords(DatatableCustomCondition);
                bool allMustBeTrue = CheckBoxes[CheckBox.AllMustBeTrue].Checked;
                string customConditionAsJson = JsonController.CreateJsonFromObject(new CustomConditions
                                                                                   {
                                                                                       AllMustBeTrue = allMustBeTrue,
                                                                                       Conditions = customCondition
                                                                                   });
                formInstance.SelectBackChooseFromListCondition(_row, conditionType, commonCondition,
                                                               customConditionAsJson,
                                                               EditTextXmlCondition.ValueAsString);
            }

            Close();
        }

        private void AddCustomConditionField()
        {
            // Appends one empty row and moves focus to its Field cell, taken as the last grid row.
            DatatableCustomCondition.Rows.Add(1);
            GridCustomCondition.SetCellFocus(GridCustomCondition.Rows.Count - 1, Datatable.Columns.Field);
        }

        /// <summary>
        /// Removes the data table rows behind the selected grid rows. Grid rows that map to -1 are
        /// skipped.
        /// </summary>
        private void RemoveCustomConditionField()
        {
            List<int> rowIndexes = new List<int>();
            foreach (B1GridRow selectedRow in GridCustomCondition.Rows.SelectedRows)
            {
                int rowIndex = selectedRow.GetDataTableRowIndex();
                if (rowIndex != -1)
                {
                    rowIndexes.Add(rowIndex);
                }
            }

            // Sorting and then reversing gives descending indexes, so each removal leaves the
            // indexes still to be removed unchanged. Example: with rows 1 and 3 selected, 3 goes
            // first, then 1. Ascending order would remove 1 first and shift the old row 3 to index
            // 2.
            rowIndexes.Sort();
            rowIndexes.Reverse();
            foreach (int rowIndex in rowIndexes)
            {
                DatatableCustomCondition.Rows.Remove(rowIndex);
            }
        }

        /// <summary>
        /// Shows the pane that belongs to the selected condition type. Any other value selects pane
        /// 0, which leaves only the items not tied to a pane, such as the condition type combo and
        /// the OK/Cancel buttons.
        /// </summary>
        private void SelectCondition()
        {
            switch ((ConditionType)System.Convert.ToInt32(ComboBoxConditionType.SelectedValue))
            {
                case ConditionType.CustomCondition:
                    PaneLevel = PaneLevels.CustomCondition;
                    break;
                case ConditionType.XmlCondition:
                    PaneLevel = PaneLevels.XmlCondition;
                    break;
                case ConditionType.CommonCondition:
                    PaneLevel = PaneLevels.CommonCondition;
                    break;
                default:
                    PaneLevel = 0;
                    break;
            }
        }

        private void SetValidValues(string objectType)
        {
            // et_ValueDescription shows each entry's value together with its description.
            ComboBoxConditionType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxConditionType.SetValidValues(ChooseFromListConditionsController.Instance.GetValidValuesConditionTypes());

            ComboBoxCommonCondition.ExpandType = BoExpandType.et_ValueDescription;
            // The common conditions offered depend on the object type passed to the constructor.
            ComboBoxCommonCondition.SetValidValues(ChooseFromListConditionsController.Instance.GetValidValuesCommonConditions(objectType));
        }

        private void FormatGrid()
        {
            // The Field and Value columns get translated captions, then the columns are resized to
            // fit them.
            GridCustomCondition.Columns[Datatable.Columns.Field].TitleObject.Caption = Translation.Field;
            GridCustomCondition.Columns[Datatable.Columns.Value].TitleObject.Caption =
                SBO.QuariFen.LRF.SboTranslation.Value;
            GridCustomCondition.AutoResizeColumns();
        }

        private B1ComboBox ComboBoxConditionType
        {
            get { return ComboBoxes[ComboBox.ConditionType]; }
        }

        /// <summary>
        /// The layout is built only when it cannot be loaded from saved XML. After building it,
        /// SaveToXML stores it so later opens can load it directly.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            // Datasources User
            UserDatasources.Add(UserDatasource.XmlCondition, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDatasource.CommonCondition, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.ConditionType, BoDataType.dt_LONG_NUMBER);
            // A one-character text source backs the "all must be true" checkbox.
            UserDatasources.Add(UserDatasource.All, BoDataType.dt_SHORT_TEXT, 1);

            // static text
            B1StaticText lblConditionType = StaticTexts.Add(StaticText.ConditionType, Translation.ConditionType, 150);
            B1StaticText lblCommonCondition = StaticTexts.AddToPane(PaneLevels.CommonCondition,
                                                                    StaticText.CommonCondition,
                                                                    Translation.CommonCondition, 150);

            B1ComboBox cbbConditionType = ComboBoxes.Add(ComboBox.ConditionType, true, UserDatasource.ConditionType, 400);
            B1ComboBox cbbCommonCondition = ComboBoxes.AddToPane(PaneLevels.CommonCondition, ComboBox.CommonCondition,
                                                                 true, UserDatasource.CommonCondition, 400);
            B1CheckBox chkAllMustBeTrue = CheckBoxes.AddToPane(PaneLevels.CustomCondition, CheckBox.AllMustBeTrue,
                                                               Translation.AllConditionMustBeTrue,
                                                               UserDatasource.All, 150);

            B1DataTable tableCustomCondition = DataTables.Add(Datatable.CustomCondition);
            // Both columns hold alphanumeric text of up to 254 characters.
            tableCustomCondition.Columns.Add(Datatable.Columns.Field, BoFieldsType.ft_AlphaNumeric, 254);
            tableCustomCondition.Columns.Add(Datatable.Columns.Value, BoFieldsType.ft_AlphaNumeric, 254);

            B1Grid gridCustomCondition = Grids.AddToPane(PaneLevels.CustomCondition, Grid.CustomCondition,
                                                         tableCustomCondition, 320, 400, BoMatrixSelect.ms_Auto);

            B1EditText etXmlCondition =
                EditTexts.AddTextAreaToPane(PaneLevels.XmlCondition, EditText.XmlCondition, Translation.XmlCondition,
                                            UserDatasource.XmlCondition, 565, 390, true);

            B1Button btnAdd = Buttons.AddToPane(PaneLevels.CustomCondition, Button.Add, SBO.QuariFen.LRF.SboTranslation.Add);
            B1Button btnRemove =
                Buttons.AddToPane(PaneLevels.CustomCondition, Button.Remove, SBO.QuariFen.LRF.SboTranslation.Remove);

            Buttons.AddOk(Button.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);
            Buttons.AddCancel();

            lblConditionType.Move(5, 5);
            cbbConditionType.PlaceRightTo(lblConditionType);
            // The XML text area, the common condition label and the checkbox all sit at the same
            // place below the condition type label. They share it because each belongs to a
            // different pane and only one pane shows at a time.
            etXmlCondition.PlaceBelow(lblConditionType, 10);

            lblCommonCondition.PlaceBelow(lblConditionType, 10);
            cbbCommonCondition.PlaceRightTo(lblCommonCondition);

            chkAllMustBeTrue.PlaceBelow(lblConditionType, 10);
            gridCustomCondition.PlaceRightTo(chkAllMustBeTrue);
            // Places the Add and Remove buttons next to the grid with a 5-unit gap.
            gridCustomCondition.PlaceRelatedButtons(5, btnAdd, btnRemove);

            AddSupportForHebrewLanguage();
            this.SaveToXML();
        }

        private B1Grid GridCustomCondition
        {
            get { return Grids[Grid.CustomCondition]; }
        }

        private B1DataTable DatatableCustomCondition
        {
            get { return DataTables[Datatable.CustomCondition]; }
        }

        private B1ComboBox ComboBoxCommonCondition
        {
            get { return ComboBoxes[ComboBox.CommonCondition]; }
        }

        private B1EditText EditTextXmlCondition
        {
            get { return EditTexts[EditText.XmlCondition]; }
        }

        #region Nested type: Button

        /// <summary>
        /// Unique IDs of the form's buttons. EventItem matches presses against these IDs.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_B1";
            public const string Add = "BOY_B2";
            public const string Remove = "BOY_B3";
        }

        #endregion

        #region Nested type: CheckBox

        private struct CheckBox
        {
            public const string AllMustBeTrue = "BOY_C1";
        }

        #endregion

        #region Nested type: ComboBox

        private struct ComboBox
        {
            public const string ConditionType = "BOY_CB1";
            public const string CommonCondition = "BOY_CB2";
        }

        #endregion

        /// <summary>
        /// Internal rather than private, so other classes in the same assembly can use these data
        /// table and column IDs.
        /// </summary>
        internal struct Datatable
        {
            public const string CustomCondition = "BOY_D1";

            /// <summary>
            /// The column IDs serve the data table, the grid lookups and the duplicate-field check.
            /// </summary>
            public struct Columns
            {
                public const string Field = "BOY_D1A";
                public const string Value = "BOY_D1B";
            }
        }

        #region Nested type: EditText

        private struct EditText
        {
            public const string XmlCondition = "BOY_E1";
        }

        #endregion

        #region Nested type: Grid

        private struct Grid
        {
            public const string CustomCondition = "BOY_G1";
        }

        #endregion

        #region Nested type: PaneLevels

        /// <summary>
        /// Pane numbers used both in DesignForm and in SelectCondition. The two mappings must stay
        /// in step, or the wrong items become visible.
        /// </summary>
        private struct PaneLevels
        {
            public const int CustomCondition = 1;
            public const int XmlCondition = 2;
            public const int CommonCondition = 3;
        }

        #endregion

        #region Nested type: StaticText

        private struct StaticText
        {
            public const string ConditionType = "BOY_S1";
            public const string CommonCondition = "BOY_S2";
        }

        #endregion

        #region Nested type: UserDatasource

        /// <summary>
        /// User data sources that bind the combo boxes, the XML text area and the checkbox.
        /// ConditionType and CommonCondition are long numbers, so their values are converted with
        /// Convert.ToInt32.
        /// </summary>
        private struct UserDatasource
        {
            public const string ConditionType = "BOY_U1";
            public const string CommonCondition = "BOY_U2";
            public const string XmlCondition = "BOY_U3";
            public const string All = "BOY_U4";
        }

        #endregion
    }
}
