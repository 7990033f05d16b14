/*
 * Shows a read-only grid of the validation rules for a parent form and lets the user open a rule
 * or reload the list. OpenForm loads or builds the layout, stores the parent's form type in a user
 * datasource and fills the grid through ShowData. Refresh later reads that stored type back to
 * fetch the rules again. ShowData rewrites the data table in DocEntry order and calls FormatGrid
 * for captions, sortable titles and combo values. EventItem sends a link press on the Number
 * column to the rule's own form and a Refresh press to Refresh.
 */
namespace ValidationSystem.View
{
    #region Using Directives

    using System;
    using System.Linq;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using ValidationSystem.Control;
    using ValidationSystem.LRF;
    using ValidationSystem.Model;

    #endregion

    public class ValidationOverviewForm : ModuleFormAdapter
    {

        #region Constants

        public const string FormType = "BOY_40_VAL_OVR";

        #endregion

        #region Constructors and Destructors

        public ValidationOverviewForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        #endregion

        #region Public Methods

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first; the checks below act only on events from this form
            // type.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Validations, DataTable.Validations.Columns.Number))
                {
                    // The grid titles are sortable, so the visible row is mapped to its data-table
                    // row before the DocEntry is read from the Number column.
                    var rowIndex = eventForm.Grids[Grid.Validations].GetDataTableRowIndex(pVal.Row);
                    var number = eventForm.DataTables[DataTable.Validations.Uid].GetValueAsInteger(
                        DataTable.Validations.Columns.Number, rowIndex);

                    ValidationConfigForm.OpenForm(number);
                    // Setting BubbleEvent to false stops the default handling of the link press
                    // once the rule's form has been opened.
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed(Button.Refresh))
                {
                    Refresh(eventForm);
                }
            }
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // This is set after the base call, so this topic replaces any topic the base assigned.
            e.TopicId = "B1ValidationSystem";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reloads the rules for the parent form type stored by OpenForm, so the grid shows changes
        /// made since. The form stays frozen while the grid is rebuilt and is unfrozen in finally
        /// even if loading throws.
        /// </summary>
        private static void Refresh(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                ValidationConfigCollection validationConfigCollection =
                    ConfigurationController.GetConfigurationsByFormType(
                        eventForm.UserDatasources[Userdatasource.ParentFormFormType].ValueAsString);
                ShowData(eventForm, validationConfigCollection);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public static void OpenForm(
            B1Form parentForm, ValidationConfigCollection validationConfigCollection)
        {
            // DesignForm returns the saved layout or a freshly built one. The caption then gains
            // the parent's type and title, so type "ABC" with title "Orders" appends " (ABC -
            // Orders)".
            B1Form eventForm = DesignForm();

            try
            {
                string parentFormTypeEx = parentForm.TypeEx;
                eventForm.Title += string.Format(" ({0} - {1})", parentFormTypeEx, parentForm.Title);

                eventForm.Freeze();

                // Refresh reads this value back, so it is stored before the grid is filled.
                eventForm.UserDatasources[Userdatasource.ParentFormFormType].ValueAsString = parentFormTypeEx;

                ShowData(eventForm, validationConfigCollection);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void ShowData(B1Form f, System.Collections.Generic.ICollection<ValidationConfig> validationConfigCollection)
        {
            // Rows are cleared and then Count rows are added at once, so each index written below
            // already exists. Three rules with DocEntry 7, 2 and 5 fill rows 0, 1 and 2 with 2, 5
            // and 7.
            B1DataTable dataTable = f.DataTables[DataTable.Validations.Uid];
            dataTable.Rows.Clear();
            dataTable.Rows.Add(validationConfigCollection.Count);

            var orderedConfigurations = validationConfigCollection.OrderBy(x => x.DocEntry);
            int i = 0;
            foreach (ValidationConfig validationConfig in orderedConfigurations)
            {
                dataTable.SetValue(DataTable.Validations.Columns.Number, i, validationConfig.DocEntry);
                // The Active column is one character wide and is shown as a checkbox, so the flag
                // is written as "Y" or "N".
                dataTable.SetValue(DataTable.Validations.Columns.Active, i, validationConfig.Active ? "Y" : "N");
                dataTable.SetValue(DataTable.Validations.Columns.Name, i, validationConfig.Name);
                // Event and Condition are shown in combo columns whose descriptions FormatGrid
                // supplies.
                dataTable.SetValue(DataTable.Validations.Columns.Event, i, validationConfig.Trigger.EventType);
                dataTable.SetValue(DataTable.Validations.Columns.Condition, i, validationConfig.ConditionType);
                dataTable.SetValue(DataTable.Validations.Columns.Item, i, validationConfig.Trigger.ItemUid);
                dataTable.SetValue(DataTable.Validations.Columns.Column, i, validationConfig.Trigger.ColumnUid);
                dataTable.SetValue(DataTable.Validations.Columns.MenuUid, i, validationConfig.Trigger.MenuUid);

                i++;
            }

            // Formatting runs on every fill, both from OpenForm and from each Refresh.
            FormatGrid(f);
        }

        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Validations];
            grid.Enabled = false;

            B1GridColumnEditText colNumber = grid.EditTextColumns[DataTable.Validations.Columns.Number];
            colNumber.TitleObject.Caption = SboTranslation.Number;
            // The linked object type turns Number cells into links, and EventItem handles their
            // press as a column link button.
            colNumber.LinkedObjectType = "143";
            colNumber.TitleObject.Sortable = true;

            B1GridColumnCheckBox colActive = grid.CheckBoxColumns[DataTable.Validations.Columns.Active];
            colActive.TitleObject.Caption = SboTranslation.Active;
            colActive.Editable = false;
            colActive.TitleObject.Sortable = true;

            B1GridColumnEditText colName = grid.EditTextColumns[DataTable.Validations.Columns.Name];
            colName.TitleObject.Caption = SboTranslation.Name;
            colName.TitleObject.Sortable = true;

            B1GridColumnEditText colItem = grid.EditTextColumns[DataTable.Validations.Columns.Item];
            colItem.TitleObject.Caption = SboTranslation.GuiItem;
            colItem.TitleObject.Sortable = true;

            B1GridColumnEditText colColumn = grid.EditTextColumns[DataTable.Validations.Columns.Column];
            colColumn.TitleObject.Caption = SboTranslation.Column;
            colColumn.TitleObject.Sortable = true;
            
            B1GridColumnEditText colMenuUid = grid.EditTextColumns[DataTable.Validations.Columns.MenuUid];
            colMenuUid.TitleObject.Caption = SboTranslation.MenuUid;
            colMenuUid.TitleObject.Sortable = true;

            B1GridColumnComboBox colEvent = grid.ComboBoxColumns[DataTable.Validations.Columns.Event];
            colEvent.DisplayType = BoComboDisplayType.cdt_Description;
            colEvent.TitleObject.Caption = Translation.Event;
            colEvent.TitleObject.Sortable = true;

            // Valid values are loaded only when the combo has none, so later formats reuse what is
            // already there.
            if (colEvent.ValidValues.Count == 0)
            {
                colEvent.SetValidValues(EventController.GetEventsAsValidValues());
            }

            B1GridColumnComboBox colCondition = grid.ComboBoxColumns[DataTable.Validations.Columns.Condition];
            colCondition.DisplayType = BoComboDisplayType.cdt_Description;
            colCondition.TitleObject.Caption = SboTranslation.Condition;
            colCondition.TitleObject.Sortable = true;

            if (colCondition.ValidValues.Count == 0)
            {
                // The keys are each condition type's integer value as text, and every ampersand is
                // removed from the translated captions before they are shown.
                var validValues = new System.Collections.Generic.Dictionary<string, string>
                    {
                                          {
                                              Convert.ToInt32(ValidationConditionType.NoCondition).ToString(),
                                              Translation.NoConditionJustExecuteFunction.Replace("&", string.Empty)
                                              },
                                          {
                                              Convert.ToInt32(ValidationConditionType.Simple).ToString(),
                                              Translation.SimpleCondition.Replace("&", string.Empty)
                                              },
                                          {
                                              Convert.ToInt32(ValidationConditionType.Advanced).ToString(),
                                              Translation.SqlCondition.Replace("&", string.Empty)
                                              }
                                      };

                colCondition.SetValidValues(validValues);
            }

            // Columns are sized once captions and values are in place.
            grid.AutoResizeColumns();
        }

        private static B1Form DesignForm()
        {
            // The form is built in code only when GetFromXml returns null; SaveToXML then stores
            // that layout for later calls to load.
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(
                    Translation.B1Validations,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    700,
                    400,
                    true);

                // This long-text user datasource holds the parent form type that Refresh reads.
                eventForm.UserDatasources.Add(Userdatasource.ParentFormFormType, BoDataType.dt_LONG_TEXT);

                B1DataTable dtValidations = eventForm.DataTables.Add(DataTable.Validations.Uid);
                // These columns define the data table that ShowData writes to. Active is one
                // character wide for "Y"/"N", while Event and Condition are 20-character text
                // columns that FormatGrid shows as combo boxes.
                dtValidations.Columns.Add(DataTable.Validations.Columns.Number, BoFieldsType.ft_ShortNumber, 254);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Item, BoFieldsType.ft_AlphaNumeric, 100);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Column, BoFieldsType.ft_AlphaNumeric, 100);
                dtValidations.Columns.Add(DataTable.Validations.Columns.MenuUid, BoFieldsType.ft_AlphaNumeric, 254);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Event, BoFieldsType.ft_AlphaNumeric, 20);
                dtValidations.Columns.Add(DataTable.Validations.Columns.Condition, BoFieldsType.ft_AlphaNumeric, 20);                

                // The 670 by 330 grid at offset 5,5 fits inside the 700 by 400 form and leaves
                // room below for the Refresh button.
                B1Grid grid = eventForm.Grids.Add(Grid.Validations, dtValidations, 670, 330, BoMatrixSelect.ms_None);
                grid.Move(5, 5);

                eventForm.Buttons.AddBottomRight(Button.Refresh, SboTranslation.Refresh);
               
                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        #endregion

        /// <summary>
        /// These UIDs are used both when DesignForm creates the items and when the event and data
        /// code looks them up; every value is distinct across these structs.
        /// </summary>
        private struct Button
        {
            #region Constants

            public const string Refresh = "BOY_b1";
            #endregion
        }

        private struct DataTable
        {
            #region Nested Types

            public struct Validations
            {
                #region Constants

                public const string Uid = "BOY_1";

                #endregion

                public struct Columns
                {
                    #region Constants

                    public const string Number = "BOY_2";

                    public const string Name = "BOY_3";
                    public const string Event = "BOY_4";
                    public const string Condition = "BOY_5";

                    public const string Item = "BOY_7";

                    public const string Column = "BOY_8";
                    public const string MenuUid = "BOY_9";

                    public const string Active = "BOY_10";
                    #endregion
                }
            }

            #endregion
        }

        private struct Grid
        {
            #region Constants

            public const string Validations = "BOY_6";

            #endregion
        }

        private struct Userdatasource
        {
            #region Constants

            public const string ParentFormFormType = "BOY_u1";

            #endregion
        }
    }
}
