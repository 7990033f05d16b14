/*
 * Drives the form that defines a schedule: an object type, a SQL condition selecting its records,
 * the property and user-defined-field values marked for change, and when the schedule recurs. The
 * header, property lines and UDF lines are bound to three database data sources, while the two
 * grids are fed from form-side data tables. Picking a type fills the grids, and editing a value
 * ticks its row. Before add or update, the ticked rows are copied back into the line data sources.
 * Recurrence settings live in user data sources; they are checked and written through
 * RecurringScheduleController when OK is pressed, and reloaded on record load by the GUID kept in
 * the header's connection column. One field carries the previous type from the before-action half
 * of a combo select to its after-action half.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MasterDataManager.DataManagerSchedules.Control;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using IBusinessPartners = SAPbobsCOM.IBusinessPartners;
using IDocuments = SAPbobsCOM.IDocuments;
using IItems = SAPbobsCOM.IItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using SBO.QuariFen;
using SBO.UI;
using MasterDataManager.DataManagerSchedules.Model;
using MasterDataManager.SharedMasterData.View;
using Shared;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;

namespace MasterDataManager.DataManagerSchedules.View
{
    /// <summary>
    /// Ties FormType to the item and form-data event types the form handles; the branches in
    /// EventItem and EventFormData test for these kinds of event.
    /// </summary>
    [B1Form(FormType, B1EventTypes.etDOUBLE_CLICK, B1EventTypes.etITEM_PRESSED, B1EventTypes.etFORM_DATA_ADD, B1EventTypes.etFORM_DATA_LOAD, B1EventTypes.etFORM_DATA_UPDATE, B1EventTypes.etFORM_DATA_DELETE, B1EventTypes.etCOMBO_SELECT, B1EventTypes.etVALIDATE)]
    public class DataManagerScheduleForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Holds the Type combo value captured in the before-action half of a combo select. The
        /// after-action half uses it to decide whether to prompt and, if the user declines, to
        /// restore the old type; it is reset to null once that half finishes.
        /// </summary>
        private string _selectedValueBefore;
        /// <summary>
        /// ComponentName and ServerPath are passed unchanged into every RecurringSchedule built by
        /// SaveSchedule.
        /// </summary>
        private const string ComponentName = "MDM";
        public const string ServerPath = "MasterDataManagerComponent.exe";
        public const string FormType = "BOY_81_DMSCH";

        /// <summary>
        /// The database tables bound to the form: the header row plus two line tables holding the
        /// chosen properties and UDFs, reached through the DbdsHeader, DbdspropertyLines and
        /// DbdsUdfLines accessors.
        /// </summary>
        private const string HeaderTable = "@BOY_81_DMSH";
        private const string PropertyLinesTable = "@BOY_81_DMSP";
        private const string UdfLinesTable = "@BOY_81_DMSU";
        /// <summary>
        /// Header column holding the GUID that links this record to its RecurringSchedule.
        /// SetDefault, the Duplicate menu and a failed schedule load each write a fresh one.
        /// </summary>
        private const string HeaderConnectionGuid = "U_BOY_CONID";
        private const string SchedulsName = "U_BOY_NAME";
        private const string SchedulesWhere = "U_BOY_WHERE";
        private const string SchedulesUseTransaction = "U_BOY_TRANS";
        private const string SchedulesType = "U_BOY_TYPE";
        private const string SchedulesActive = "U_BOY_ACT";
        /// <summary>
        /// The line tables reuse the header's column names for the active flag and the value, so
        /// the same strings appear more than once.
        /// </summary>
        private const string SchedulesPropertyActive = "U_BOY_ACT";
        private const string SchedulesPropertPropertyName = "U_BOY_PROPN";
        private const string SchedulesPropertValue = "U_BOY_VAL";
        private const string SchedulesUdfActive = "U_BOY_ACT";
        private const string SchedulesUdfAlias = "U_BOY_ALIAS";
        private const string SchedulesUdfValue = "U_BOY_VAL";

        /// <summary>
        /// Builds or loads the layout, then fills both combos and puts the form into its starting
        /// state. That state is: fields enabled per mode, grid columns formatted, the Properties
        /// tab shown, the next number set, schedule defaults applied and the tab captions counted.
        /// </summary>
        public DataManagerScheduleForm()
            : base(LRF.Translation.MasterDataManagerSchedule, BoFormBorderStyle.fbs_FixedNoTitle, 800, 600, FormType + "E")
        {
            // DesignForm must run first, because every accessor used below looks its item up by
            // UID, and those items exist only after the layout is built or loaded.
            DesignForm();
            using (Freeze())
            {
                // Type options come from ValidTypeController. Whatever value is picked is later
                // passed to FillPropertyList, GetUdfs and SqlController.
                ComboBoxType.SetValidValues(new ValidTypeController().GetValidTypes());
                ComboBoxType.ExpandType = BoExpandType.et_ValueDescription;
                ComboBoxRecurrenceType.ExpandType = BoExpandType.et_ValueDescription;
                // Keys are the RecuringTypeEnum values as strings, which matches how
                // ChangeScheduleRecurrencePane and SaveSchedule cast the bound user data source
                // back to the enum.
                var recurrenceTypes = new Dictionary<string, string>() {
                    {((int)RecuringTypeEnum.Minutely).ToString(), Shared.LRF.Translation.Minutely},
                    {((int)RecuringTypeEnum.Hourly).ToString(), Shared.LRF.Translation.Hourly},
                    {((int)RecuringTypeEnum.Daily).ToString(), Shared.LRF.Translation.Daily},
                    {((int)RecuringTypeEnum.Weekly).ToString(), Shared.LRF.Translation.Weekly},
                    {((int)RecuringTypeEnum.Monthly).ToString(), Shared.LRF.Translation.Monthly}
                };
                ComboBoxRecurrenceType.SetValidValues(recurrenceTypes);

                SetEnabledStatus();
                Format();
                // Opens the Properties tab and sets PaneLevel to 1, so the properties grid and its
                // tips are what shows first.
                ClickFolder(Panelevel.Properties);
                SetNextAutoNumber(EditText.Number);
                // SetDefault also writes a fresh connection GUID into the header, so a new record
                // does not start out sharing a schedule with another record.
                SetDefault();
                // Passing false keeps the grid rows, which are still empty here, and refreshes the
                // tab captions to show zero changes.
                SetNumberofValuesToChange(false);
                AddEnviromentInformationToTitle();
            }
        }

        /// <summary>
        /// Sets per-mode enabling. The SQL box is read-only in every mode because SetSql fills it.
        /// The number field is editable only in Find mode, where it serves as the search key. In
        /// Find mode the schedule fields, e-mail fields and preview button are disabled; those
        /// fields are bound to user data sources rather than the header table.
        /// </summary>
        private void SetEnabledStatus()
        {
            // Preview Sql
            EditTextSql.SetEnabledStatus(BoAutoFormMode.afm_All, false);
            EditTextNumber.SetEnabledStatus(BoAutoFormMode.afm_All, false);
            EditTextNumber.SetEnabledStatus(BoAutoFormMode.afm_Find, true);
            EditTextErrorEmail.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextSuccessEmail.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            ButtonPreview.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextRunTimeHour.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextRunTimeMin.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextStartRecurrence.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextEndBy.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextDayOfTheMonth.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextHourly.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            EditTextMinutely.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            ComboBoxRecurrenceType.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxMonday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxTuesday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxWednesday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxThursday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxFriday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxSaturday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            CheckBoxSunday.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            RadioButtonNoEndDate.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            RadioButtonEndBy.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
        }

        /// <summary>
        /// Clicks the tab for the given pane and sets PaneLevel to match. The tab UID is the folder
        /// prefix, an underscore and the pane number, so pane 1 gives "BOY_F1_1";
        /// SetNumberofValuesToChange builds the same key.
        /// </summary>
        private void ClickFolder(int panelevel)
        {
            Folders[Folder.Prefix + "_" + panelevel].Click();
            PaneLevel = panelevel;
        }

        /// <summary>
        /// Creates every item, data source and data table of the form and lays them out. When
        /// LoadedFromXml reports true the method returns at once; otherwise it ends with SaveToXML.
        /// So this construction runs only when no saved layout was loaded. New items are created
        /// here and given a UID in the structs at the end of the class.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
                return;

            // Tab captions by pane. AddRangeEx turns each entry into a tab, and
            // SetNumberofValuesToChange later replaces the first two captions with counted ones.
            var folderDictionary = new Dictionary<int, string>()
            {
                {
                    Panelevel.Properties, SboTranslation.Properties
                },
                {
                    Panelevel.UserDefineFields, LRF.Translation.UserDefinedFields
                },
                {
                    Panelevel.Schedule, LRF.Translation.Schedule
                }
            };

            // Schedule values are held in user data sources, not in the header table, so they are
            // not written with the record. SaveSchedule copies them into a RecurringSchedule, and
            // LoadScheduleInformation copies them back.
            UserDatasources.Add(UserdataSource.StartDate, BoDataType.dt_DATE);
            UserDatasources.Add(UserdataSource.EndDate, BoDataType.dt_DATE);
            // One-character text sources back the weekday check boxes and the two end-type option
            // buttons.
            UserDatasources.Add(UserdataSource.Monday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.RecuringType, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserdataSource.Tuesday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Wednesday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Thursday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Friday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Saturday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Sunday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.DayInMonth, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserdataSource.RunTimeHour, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserdataSource.RunTimeMin, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserdataSource.NoEndDate, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.EndBy, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.Minutely, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserdataSource.Hourly, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserdataSource.KillIfFinished, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserdataSource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);
            // Long text source for the read-only SQL preview box.
            UserDatasources.Add(UserdataSource.Sql, BoDataType.dt_LONG_TEXT);

            var staticTextType = StaticTexts.Add(StaticText.Type, SboTranslation.Type, 130);
            var staticTextNumber = StaticTexts.Add(StaticText.Number, SboTranslation.Number, 130);
            var staticTextCondition = StaticTexts.Add(StaticText.Condition, SboTranslation.Condition, 130);
            var staticTextName = StaticTexts.Add(StaticText.Name, SboTranslation.Name, 130);
            var staticTextSql = StaticTexts.Add(StaticText.Sql, SboTranslation.Sql, 130);

            // The number field binds to the header's DocNum and is the BrowseBy field set at the
            // end of this method.
            var editTextNumber = EditTexts.Add(EditText.Number, SboTranslation.Number, HeaderTable, "DocNum", 100);
            var editTextName = EditTexts.Add(EditText.Name, SboTranslation.Name, HeaderTable, SchedulsName, 205);
            var editTextCondition = EditTexts.Add(EditText.Condition, SboTranslation.Condition, HeaderTable, SchedulesWhere, 610);
            // Bound to a user data source, so the generated SQL shown here is never stored with
            // the record.
            var editTextSql = EditTexts.Add(EditText.Sql, SboTranslation.Sql, UserdataSource.Sql, 610);

            var checkBoxUseTransaction = CheckBoxes.Add(CheckBox.UseTransaction, LRF.Translation.UseTransaction, HeaderTable, SchedulesUseTransaction, 100);
            var comboBoxType = ComboBoxes.Add(ComboBox.Type, true, HeaderTable, SchedulesType, 100);

            // Both data tables are form-side only. Their rows become database lines only when
            // SynchProperTies or SynchUserdefinedFields copies the active rows into the line data
            // sources.
            var propertyDataTable = DataTables.Add(DataTable.Properties.Uid);
            propertyDataTable.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);
            propertyDataTable.Columns.Add(DataTable.Properties.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
            // Change is a one-character flag. It is read as a boolean by
            // GetNumberOfPropertiesOrUdfChanged and shown as a check box column.
            propertyDataTable.Columns.Add(DataTable.Properties.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
            propertyDataTable.Columns.Add(DataTable.Properties.Columns.Value, BoFieldsType.ft_Text, 254);
            // Holds the "|"-joined enum names that FillProperties writes and ChooseValue splits;
            // FormatPropertiesGrid hides this column.
            propertyDataTable.Columns.Add(DataTable.Properties.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);
            var gridProperties = Grids.AddToPane(Panelevel.Properties, Grid.Properties, propertyDataTable, 650, 375);

            // The UDF metadata columns (table, edit type, id, linked table, size id and type) are
            // filled from UdfHelper and hidden by FormatUserdefinedFieldsGrid. Only alias,
            // description, change and value are shown.
            var userDefinedDataTable = DataTables.Add(DataTable.UserdefinedFields.Uid);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Alias, BoFieldsType.ft_AlphaNumeric, 52);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Value, BoFieldsType.ft_Text, 254);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.EditType, BoFieldsType.ft_AlphaNumeric, 20);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Id, BoFieldsType.ft_Integer, 11);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.LinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.SizeId, BoFieldsType.ft_Integer, 11);
            userDefinedDataTable.Columns.Add(DataTable.UserdefinedFields.Columns.Type, BoFieldsType.ft_AlphaNumeric, 20);
            var gridUserdefinedFields = Grids.AddToPane(Panelevel.UserDefineFields, Grid.UserdefinedFields, userDefinedDataTable, 650, 375);

            // Schedule

            var textTimeServerTime = 120;
            var staticTextScheduleServerRunTime = StaticTexts.AddToPane(Panelevel.Schedule, StaticText.ScheduleTime, Shared.LRF.Translation.ServerStartTime, textTimeServerTime);
            var statictextRecurrencePattern = StaticTexts.AddToPane(Panelevel.Schedule, StaticText.RecurrencePattern, Shared.LRF.Translation.RecurrencePattern, textTimeServerTime);
            var staticTextRecurrence = StaticTexts.AddToPane(Panelevel.Schedule, StaticText.RangeOfRecurrence, Shared.LRF.Translation.RangeOfRecurrence, textTimeServerTime);
            var staticTextTimeSeperator = StaticTexts.AddToPane(Panelevel.Schedule, StaticText.TimeSeperator, ":", 5);

            var editTextRunTimeHour = EditTexts.AddToPane(Panelevel.Schedule, EditText.RunTimeHour, Shared.LRF.Translation.ServerRunTime, UserdataSource.RunTimeHour, 25);
            var editTextRunTimeMin = EditTexts.AddToPane(Panelevel.Schedule, EditText.RunTimeMin, Shared.LRF.Translation.ServerRunTime, UserdataSource.RunTimeMin, 25);

            // The recurrence combo is bound to a user data source; its after-action select
            // switches the visible sub-pane.
            var comboBoxRecuranceType = ComboBoxes.AddToPane(Panelevel.Schedule, ComboBox.RecurrenceType, true, UserdataSource.RecuringType, 211);

            // Two frames on the schedule pane: one around the pattern-specific controls, and one
            // around the start and end controls.
            var rectangleRecurrencePattern = Rectangles.AddToPane(Panelevel.Schedule, Rectangle.RecurrencePattern, 390, 60);
            var rectangleRangeOfRecurre = Rectangles.AddToPane(Panelevel.Schedule, Rectangle.RangeOfReccurence, 390, 60);

            // Pane 4
            var staticTextMinutely = StaticTexts.AddToPane(Panelevel.ScheduleMinutely, StaticText.Minutely, Shared.LRF.Translation.IntervalInMinutes, textTimeServerTime - 5);
            // Each of panes 4 to 8 holds the controls for one recurrence type, placed at the same
            // spot below the pattern label. ChangeScheduleRecurrencePane picks which of these
            // panes shows.
            var editTextMinutely = EditTexts.AddToPane(Panelevel.ScheduleMinutely, EditText.Minutely, Shared.LRF.Translation.IntervalInMinutes, UserdataSource.Minutely, 88);

            // Pane 5
            var staticTextHourly = StaticTexts.AddToPane(Panelevel.ScheduleHourly, StaticText.Hourly, Shared.LRF.Translation.IntervalInHours, textTimeServerTime - 5);
            var editTextHourly = EditTexts.AddToPane(Panelevel.ScheduleHourly, EditText.Hourly, Shared.LRF.Translation.IntervalInHours, UserdataSource.Hourly, 88);

            // Pane 6
            var staticTextTextNoExtraOptions = StaticTexts.AddToPane(Panelevel.ScheduleDaily, StaticText.NoExtraOptions, Shared.LRF.Translation.NoExtraOptions, textTimeServerTime);

            // Pane 7
            var checkboxMonday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Monday, Shared.LRF.Translation.Monday, UserdataSource.Monday, 80);
            var checkboxTuesday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Tuesday, Shared.LRF.Translation.Tuesday, UserdataSource.Tuesday, 80);
            var checkboxWednesday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Wednesday, Shared.LRF.Translation.Wednesday, UserdataSource.Wednesday, 80);
            var checkboxThursday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Thursday, Shared.LRF.Translation.Thursday, UserdataSource.Thursday, 80);
            var checkboxFriday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Friday, Shared.LRF.Translation.Friday, UserdataSource.Friday, 80);
            var checkboxSaturday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Saturday, Shared.LRF.Translation.Saturday, UserdataSource.Saturday, 80);
            var checkboxSunday = CheckBoxes.AddToPane(Panelevel.ScheduleWeekly, CheckBox.Sunday, Shared.LRF.Translation.Sunday, UserdataSource.Sunday, 80);

            // Pane 8
            var staticTextDayOfTheMonth = StaticTexts.AddToPane(Panelevel.ScheduleMonthly, StaticText.DayOfTheMonth, Shared.LRF.Translation.DayOfTheMonth, textTimeServerTime - 5);
            var editTextDayOfTheMonth = EditTexts.AddToPane(Panelevel.ScheduleMonthly, EditText.DayOfTheMonth, Shared.LRF.Translation.DayOfTheMonth, UserdataSource.DayInMonth, 88);

            var staticTextStart = StaticTexts.AddToPane(Panelevel.Schedule, StaticText.StartRecurrence, SboTranslation.Start, 40);
            var editTextStartRecurrence = EditTexts.AddToPane(Panelevel.Schedule, EditText.StartRecurrence, SboTranslation.Start, UserdataSource.StartDate, 88);
            var editTextEndBy = EditTexts.AddToPane(Panelevel.Schedule, EditText.EndBy, Shared.LRF.Translation.EndBy, UserdataSource.EndDate, 88);

            // EndBy is created with NoEndDate's UID as its last argument, which puts the two
            // end-type buttons in one group.
            var optionBtnNoEndDate = OptionBtns.AddToPane(Panelevel.Schedule, RadioButton.NoEndDate, Shared.LRF.Translation.NoEndDate, UserdataSource.NoEndDate, String.Empty);
            var optionBtnEndBy = OptionBtns.AddToPane(Panelevel.Schedule, RadioButton.EndBy, Shared.LRF.Translation.EndBy, UserdataSource.EndBy, RadioButton.NoEndDate);
            optionBtnNoEndDate.ValOff = Guid.NewGuid().ToString();
            optionBtnNoEndDate.ValOn = Guid.NewGuid().ToString();
            optionBtnEndBy.ValOff = Guid.NewGuid().ToString();
            optionBtnEndBy.ValOn = Guid.NewGuid().ToString();
            // ValOn and ValOff carry EndTypeEnum values as strings. Each button therefore writes
            // its own end type into its user data source when selected, and the other end type
            // when not.
            optionBtnNoEndDate.ValOff = ((int)EndTypeEnum.EndByDate).ToString();
            optionBtnNoEndDate.ValOn = ((int)EndTypeEnum.NoEndDate).ToString();
            optionBtnEndBy.ValOff = ((int)EndTypeEnum.NoEndDate).ToString();
            optionBtnEndBy.ValOn = ((int)EndTypeEnum.EndByDate).ToString();
            optionBtnEndBy.Width = 80;
            optionBtnNoEndDate.Width = 80;

            // Items spanning panes 3 to 8 stay visible whichever recurrence sub-pane is active, so
            // switching PaneLevel among 4 to 8 only swaps the pattern-specific controls.
            SetPaneLevelFromTo(staticTextScheduleServerRunTime, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(statictextRecurrencePattern, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(staticTextRecurrence, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(staticTextTimeSeperator, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(editTextRunTimeHour, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(editTextRunTimeMin, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(comboBoxRecuranceType, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(rectangleRecurrencePattern, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(rectangleRangeOfRecurre, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(staticTextStart, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(editTextStartRecurrence, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(editTextEndBy, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(optionBtnNoEndDate, Panelevel.Schedule, Panelevel.ScheduleMonthly);
            SetPaneLevelFromTo(optionBtnEndBy, Panelevel.Schedule, Panelevel.ScheduleMonthly);


            var staticTextSuccessEmail = StaticTexts.Add(StaticText.SuccessEmail, Shared.LRF.Translation.SuccessEmail, 130);
            var staticTextErrorEmail = StaticTexts.Add(StaticText.ErrorEmail, Shared.LRF.Translation.ErrorEmail, 130);

            // The tips span panes 1 and 2, so they show under both the property grid and the UDF
            // grid.
            var staticTextTipProperty = StaticTexts.AddToPane(Panelevel.Properties, StaticText.TipUdfUseProperty, LRF.Translation.TipUseProperty, 500);
            staticTextTipProperty.ForeColorEx = System.Drawing.Color.Maroon;
            SetPaneLevelFromTo(staticTextTipProperty, Panelevel.Properties, Panelevel.UserDefineFields);

            var staticTextTipSql = StaticTexts.AddToPane(Panelevel.Properties, StaticText.TipUdfUseSql, LRF.Translation.TipUseSql, 500);
            staticTextTipSql.ForeColorEx = System.Drawing.Color.Maroon;
            SetPaneLevelFromTo(staticTextTipSql, Panelevel.Properties, Panelevel.UserDefineFields);

            var editTextSuccessEmail = EditTexts.Add(EditText.SuccessEmail, Shared.LRF.Translation.SuccessEmail, UserdataSource.SuccessEmail, 200);
            var editTextErrorEmail = EditTexts.Add(EditText.ErrorEmail, Shared.LRF.Translation.ErrorEmail, UserdataSource.ErrorEmail, 200);

            var checkBoxActive = CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, HeaderTable, SchedulesActive, 100);

            var ok = Buttons.AddOk();
            var cancel = Buttons.AddCancel();

            Buttons.AddBottomRight(Button.Preview, SboTranslation.Preview);

            staticTextName.Move(5, 5);

            PlaceItems(2, true, 5, 5,
                staticTextName,
                editTextName,
                staticTextType,
                comboBoxType,
                staticTextSql,
                editTextSql,
                staticTextCondition,
                editTextCondition);

            checkBoxUseTransaction.PlaceRightTo(comboBoxType);

            // The tab strip starts 20 below the condition label. Grids and schedule controls are
            // placed 30 below the same label so that they sit inside the tab area.
            Folders.AddRangeEx(Folder.Prefix, folderDictionary, 750, 410, staticTextCondition.Left,
                               staticTextCondition.Top + 20);

            editTextNumber.Top = staticTextName.Top;
            // Right-aligns the number field with the condition box by computing Left =
            // condition.Left + condition.Width - number.Width. For example, a condition box
            // starting at 5 gives 5 + 610 - 100 = 515.
            editTextNumber.Left = editTextCondition.Left + editTextCondition.Width - editTextNumber.Width;

            staticTextNumber.PlaceLeftTo(editTextNumber);

            // Both grids share one position; the active pane decides which one is visible.
            gridProperties.PlaceBelow(staticTextCondition, 30);
            gridProperties.Move(9, 0);

            gridUserdefinedFields.PlaceBelow(staticTextCondition, 30);
            gridUserdefinedFields.Move(9, 0);

            checkBoxActive.PlaceAboveEx(ok);
            staticTextErrorEmail.PlaceRightTo(cancel);
            editTextErrorEmail.PlaceRightTo(staticTextErrorEmail);
            staticTextSuccessEmail.PlaceAboveEx(staticTextErrorEmail);
            editTextSuccessEmail.PlaceRightTo(staticTextSuccessEmail);

            staticTextTipProperty.PlaceBelow(gridProperties);
            staticTextTipSql.PlaceBelow(staticTextTipProperty);

            staticTextScheduleServerRunTime.PlaceBelow(staticTextCondition, 30);
            staticTextScheduleServerRunTime.Move(9, 0);

            editTextRunTimeHour.PlaceRightTo(staticTextScheduleServerRunTime);
            staticTextTimeSeperator.PlaceRightTo(editTextRunTimeHour);
            editTextRunTimeMin.PlaceRightTo(staticTextTimeSeperator);

            statictextRecurrencePattern.PlaceBelow(staticTextScheduleServerRunTime);
            comboBoxRecuranceType.PlaceRightTo(statictextRecurrencePattern);

            rectangleRecurrencePattern.PlaceBelow(statictextRecurrencePattern);

            staticTextRecurrence.PlaceBelow(rectangleRecurrencePattern, 10);
            rectangleRangeOfRecurre.PlaceBelow(staticTextRecurrence);

            // Hourly, minutely etc.
            staticTextMinutely.PlaceBelow(statictextRecurrencePattern, 5); // below pattern
            // The pattern-specific controls of panes 4 to 8 all start at the same point below the
            // recurrence pattern label, since only one of those panes is shown at a time.
            staticTextMinutely.Move(5, 0);
            editTextMinutely.PlaceRightTo(staticTextMinutely);

            staticTextHourly.PlaceBelow(statictextRecurrencePattern, 5); // below pattern
            staticTextHourly.Move(5, 0);
            editTextHourly.PlaceRightTo(staticTextHourly);

            staticTextTextNoExtraOptions.PlaceBelow(statictextRecurrencePattern, 5);
            staticTextTextNoExtraOptions.Move(5, 0);
            // Weekdays are laid out in two rows: Monday to Thursday, then Friday to Sunday
            // starting under Monday.
            checkboxMonday.PlaceBelow(statictextRecurrencePattern, 5);
            checkboxMonday.Move(5, 0);
            checkboxTuesday.PlaceRightTo(checkboxMonday);
            checkboxWednesday.PlaceRightTo(checkboxTuesday);
            checkboxThursday.PlaceRightTo(checkboxWednesday);
            checkboxFriday.PlaceBelow(checkboxMonday);
            checkboxSaturday.PlaceRightTo(checkboxFriday);
            checkboxSunday.PlaceRightTo(checkboxSaturday);

            staticTextDayOfTheMonth.PlaceBelow(statictextRecurrencePattern, 5);
            staticTextDayOfTheMonth.Move(5, 0);
            editTextDayOfTheMonth.PlaceRightTo(staticTextDayOfTheMonth);
            // End hourly, daily etc.

            staticTextStart.PlaceBelow(staticTextRecurrence, 5);
            staticTextStart.Move(5, 0);
            editTextStartRecurrence.PlaceRightTo(staticTextStart);

            optionBtnNoEndDate.PlaceRightTo(editTextStartRecurrence);
            optionBtnEndBy.PlaceBelow(optionBtnNoEndDate);
            editTextEndBy.PlaceRightTo(optionBtnEndBy);

            // The tab order lists the text fields and the two combos only; check boxes and option
            // buttons are left out.
            SetTabOrder(0, editTextName, editTextNumber, comboBoxType, editTextCondition,
                        editTextRunTimeHour, editTextRunTimeMin, comboBoxRecuranceType,
                        editTextMinutely, editTextHourly, editTextDayOfTheMonth, editTextStartRecurrence, editTextEndBy, editTextSuccessEmail, editTextErrorEmail);

            // Record navigation steps by the number field.
            BrowseBy = EditText.Number;

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        /// <summary>
        /// Makes an item visible on every pane from panelevelFrom through panelevelTo inclusive;
        /// for example, 3 and 8 show it on panes 3, 4, 5, 6, 7 and 8.
        /// </summary>
        private void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo)
        {
            item.FromPane = panelevelFrom;
            item.ToPane = panelevelTo;
        }

        /// <summary>
        /// Rebuilds the property line data source from the properties grid before add or update.
        /// The lines are cleared first. Each record whose Active is true then gets a new line
        /// holding its active flag, property name and value, and inactive records are dropped.
        /// </summary>
        private void SynchProperTies()
        {
            DbdspropertyLines.Clear();
            // Maps each data table row to a PropertyViewModel; ObjectGenerator does the matching
            // of columns to members.
            var records = B1DataTable.ObjectGenerator<PropertyViewModel>.GetRecords(DataTableProperties);
            var offset = 0;

            foreach (var record in records)
            {
                if (record.Active)
                {
                    DbdspropertyLines.InsertRecord();
                    // InsertRecord adds a line, and the row at the running offset is looked up so
                    // it can be written. With three active records, the lines at offsets 0, 1 and
                    // 2 are filled in turn.
                    var dbdsRow = DbdspropertyLines.Rows.FirstOrDefault(x => x.Offset == offset);

                    if (dbdsRow != null)
                    {
                        dbdsRow.SetValue(SchedulesPropertyActive, record.Active);
                        dbdsRow.SetValue(SchedulesPropertPropertyName, record.Name);
                        dbdsRow.SetValue(SchedulesPropertValue, record.Value);

                        offset++;
                    }
                    else
                    {
                        // When no line matches, the property is reported on the status bar and not
                        // stored, and offset does not advance.
                        Notification.StatusbarError(String.Format("Could not set property: {0} as unable to locate row with offset {1} ", record.Name, offset));
                    }
                }
            }
        }

        /// <summary>
        /// Same procedure as SynchProperTies, applied to the UDF grid. The UDF line source is
        /// cleared, and one line holding the active flag, alias and value is added per active
        /// record.
        /// </summary>
        private void SynchUserdefinedFields()
        {
            DbdsUdfLines.Clear();
            var records = B1DataTable.ObjectGenerator<UdfViewModel>.GetRecords(DataTableUserdefinedFields);
            int offset = 0;

            foreach (var record in records)
            {
                if (record.Active)
                {
                    DbdsUdfLines.InsertRecord();
                    var dbdsRow = DbdsUdfLines.Rows.FirstOrDefault(x => x.Offset == offset);

                    if (dbdsRow != null)
                    {
                        dbdsRow.SetValue(SchedulesUdfActive, record.Active);
                        dbdsRow.SetValue(SchedulesUdfAlias, record.Alias);
                        dbdsRow.SetValue(SchedulesUdfValue, record.Value);
                        offset++;
                    }
                    else
                    {
                        Notification.StatusbarError(String.Format("Could not set Udf: {0} as unable to locate row with offset {1} ", record.Alias, offset));
                    }
                }
            }
        }

        /// <summary>
        /// Lists the settable properties of the interface T as rows of the properties grid. Each
        /// setter gives one row with Change "N" and the property name without its prefix. The
        /// setter's single parameter type decides the Description text, and enums also store their
        /// names for the value chooser. Rows are written from index 0, so the table is expected to
        /// be empty; FillPropertyList clears it first.
        /// </summary>
        private void FillProperties<T>()
        {
            // Property setters compile to methods named "set_X", so this keeps the writable
            // properties. Ordering by name gives the grid an alphabetical list.
            MethodInfo[] methods = typeof(T).GetMethods()
                                            .Where(x => x.Name.StartsWith("set_"))
                                            .OrderBy(x => x.Name)
                                            .ToArray();

            // Adds one row per setter to the data table.
            DataTableProperties.Rows.Add(methods.Length);
            var i = 0;

            foreach (var method in methods)
            {
                DataTableProperties.SetValue(DataTable.Properties.Columns.Change, i, "N");
                // Removes the four characters of "set_", so "set_Price" becomes "Price". That name
                // is what the line table stores and what FillPropertyList matches saved lines
                // against.
                DataTableProperties.SetValue(DataTable.Properties.Columns.Property, i, method.Name.Remove(0, 4));

                var parameters = method.GetParameters();

                // Setters with more or fewer than one parameter get no Description and no valid
                // values; their row keeps only the name and the "N" flag.
                if (parameters.Length == 1)
                {
                    var type = parameters[0].ParameterType;

                    if (type.IsEnum)
                    {
                        // An enum with the names A and B stores "A|B"; ChooseValue later splits it
                        // back into the options offered on double click.
                        DataTableProperties.SetValue(DataTable.Properties.Columns.ValidValuesString, i, string.Join("|", Enum.GetNames(type)));
                        DataTableProperties.SetValue(DataTable.Properties.Columns.Description, i, "Dbl. click to choose");
                    }
                    else if (type == typeof(int))
                    {
                        DataTableProperties.SetValue(DataTable.Properties.Columns.Description, i, "Integer");
                    }
                    else if (type == typeof(double))
                    {
                        DataTableProperties.SetValue(DataTable.Properties.Columns.Description, i, "Double (x.xx)");
                    }
                    else if (type == typeof(DateTime))
                    {
                        DataTableProperties.SetValue(DataTable.Properties.Columns.Description, i, "Date (yyyy-MM-dd)");
                    }
                    else
                    {
                        // Every other single-parameter type, bool included, is described as
                        // String.
                        DataTableProperties.SetValue(DataTable.Properties.Columns.Description, i, "String");
                    }
                }

                i++;
            }

            // Reapplies the column captions, editability and hidden columns to both grids after
            // the rows are written.
            Format();
        }

        /// <summary>
        /// Rebuilds the UDF grid for the selected type. Every UDF of the type's table becomes a row
        /// with Change "N" and an empty value. Saved UDF lines of this record then overwrite change
        /// and value by alias. Saved aliases with no matching UDF are reported on the status bar.
        /// When no type is selected, the method returns without touching the grid.
        /// </summary>
        private void FillUserDefinedFields()
        {
            using (Freeze())
            {
                string objectType = ComboBoxType.SelectedValue;

                if (String.IsNullOrWhiteSpace(objectType))
                    return;

                // GetUdfs throws InvalidOperationException when the type maps to no table, and the
                // exception leaves this method uncaught.
                UdfHelper.Udf[] udfs = GetUdfs(objectType).ToArray();
            
                DataTableUserdefinedFields.Rows.Clear();
                // Rows are cleared and re-added to exactly the number of UDFs, so data table row i
                // lines up with udfs[i].
                DataTableUserdefinedFields.Rows.Add(udfs.Length);

                foreach (int i in Enumerable.Range(0, udfs.Length))
                {
                    UdfHelper.Udf udf = udfs[i];

                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Table, i, udf.Table);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Alias, i, udf.Alias);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.EditType, i, udf.EditType);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Id, i, udf.FieldId);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.LinkedTable, i, udf.LinkedTable);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Description, i, udf.Description);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.SizeId, i, udf.SizeId);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Type, i, udf.Type);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Change, i, "N");
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Value, i, String.Empty);
                }

                // Keyed by alias. Each match is removed, so whatever remains are saved aliases
                // that have no UDF row.
                Dictionary<string, UdfSource> sources = GetReleveantConfigurationUdfLines();

                foreach (B1DataRow row in DataTableUserdefinedFields.Rows)
                {
                    string alias = row.GetValueAsString(DataTable.UserdefinedFields.Columns.Alias);

                    if (sources.ContainsKey(alias))
                    {
                        var source = sources[alias];
                        row.SetValue(DataTable.UserdefinedFields.Columns.Change, source.Active);
                        row.SetValue(DataTable.UserdefinedFields.Columns.Value, source.Value);
                        sources.Remove(alias);
                    }
                }

                // A count above zero means saved lines refer to UDFs that no longer exist;
                // CheckForUdfsFieldsThereNoLongerExsists offers to delete them when a record
                // loads.
                if (sources.Count > 0)
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreUdfSUsedInThisConfigurationDoesNoLongerExist);
                }
            }
        }

        private Dictionary<string, UdfSource> GetReleveantConfigurationUdfLines()
        {
            // Reads every UDF line from the line data source, keeps those whose DocEntry equals
            // the number field's integer value, and keys them by alias. Two kept lines with the
            // same alias would make ToDictionary throw ArgumentException.
            return B1DBDatasource.ObjectGenerator<UdfSource>.GetRecords(DbdsUdfLines)
                               .Where(x => x.DocEntry == EditTextNumber.ValueAsInteger)
                               .ToDictionary(x => x.Alias, y => y);
        }

        private B1DataTable DataTableUserdefinedFields { get { return DataTables[DataTable.UserdefinedFields.Uid]; } }

        /// <summary>
        /// Applies the column settings to both grids. It runs once from the constructor and again
        /// after FillProperties writes rows.
        /// </summary>
        private void Format()
        {
            FormatUserdefinedFieldsGrid();
            FormatPropertiesGrid();
        }

        /// <summary>
        /// Hides the metadata columns, captions the visible ones, and makes alias and description
        /// read-only, leaving change and value editable.
        /// </summary>
        private void FormatUserdefinedFieldsGrid()
        {
            var columnCollection = GridUserdefinedFields.Columns;

            columnCollection[DataTable.UserdefinedFields.Columns.Table].Visible = false;
            columnCollection[DataTable.UserdefinedFields.Columns.EditType].Visible = false;
            columnCollection[DataTable.UserdefinedFields.Columns.Id].Visible = false;
            columnCollection[DataTable.UserdefinedFields.Columns.LinkedTable].Visible = false;
            columnCollection[DataTable.UserdefinedFields.Columns.SizeId].Visible = false;
            columnCollection[DataTable.UserdefinedFields.Columns.Type].Visible = false;

            // Change is shown as a check box column; FillUserDefinedFields writes "N" into it and
            // grid validation writes a boolean.
            GridUserdefinedFields.CheckBoxColumns[DataTable.UserdefinedFields.Columns.Change].TitleObject.Caption = LRF.Translation.Change;

            var aliasColumn = GridUserdefinedFields.EditTextColumns[DataTable.UserdefinedFields.Columns.Alias];
            aliasColumn.TitleObject.Caption = SboTranslation.Udf;
            aliasColumn.TitleObject.Sortable = true;
            aliasColumn.Editable = false;

            var valueColumn = GridUserdefinedFields.EditTextColumns[DataTable.UserdefinedFields.Columns.Value];
            valueColumn.TitleObject.Caption = SboTranslation.Value;
            valueColumn.TitleObject.Sortable = true;

            var descriptionColumn = GridUserdefinedFields.EditTextColumns[DataTable.UserdefinedFields.Columns.Description];
            descriptionColumn.TitleObject.Caption = SboTranslation.Description;
            descriptionColumn.TitleObject.Sortable = true;
            descriptionColumn.Editable = false;

            GridUserdefinedFields.AutoResizeColumns();
        }

        /// <summary>
        /// Captions the properties grid, makes property and description read-only, and hides the
        /// valid-values column. The Description column is captioned as Type because it holds the
        /// setter's type text.
        /// </summary>
        private void FormatPropertiesGrid()
        {
            var changeColumn = GridProperties.CheckBoxColumns[DataTable.Properties.Columns.Change];
            changeColumn.TitleObject.Sortable = true;
            changeColumn.TitleObject.Caption = LRF.Translation.Change;

            var propertyColumn = GridProperties.Columns[DataTable.Properties.Columns.Property];
            propertyColumn.TitleObject.Sortable = true;
            propertyColumn.TitleObject.Caption = LRF.Translation.Property;
            propertyColumn.Editable = false;

            var valueColumn = GridProperties.Columns[DataTable.Properties.Columns.Value];
            valueColumn.TitleObject.Sortable = true;
            valueColumn.TitleObject.Caption = SboTranslation.Value;

            var descriptionColumn = GridProperties.Columns[DataTable.Properties.Columns.Description];
            descriptionColumn.TitleObject.Sortable = true;
            descriptionColumn.Editable = false;
            descriptionColumn.TitleObject.Caption = SboTranslation.Type;

            GridProperties.Columns[DataTable.Properties.Columns.ValidValuesString].Visible = false;

            GridProperties.AutoResizeColumns();
        }

        /// <summary>
        /// Resolves the object type to its table name and returns that table's UDFs. A type that
        /// resolves to no table throws InvalidOperationException naming the type, which reaches
        /// FillUserDefinedFields and CheckForUdfsFieldsThereNoLongerExsists.
        /// </summary>
        private IEnumerable<UdfHelper.Udf> GetUdfs(string objectType)
        {
            string table = SBO.ID.Table.GetFromObjectType(objectType);

            if (!String.IsNullOrWhiteSpace(table))
            {
                return UdfHelper.GetUdfsFromTable(table);
            }

            throw new InvalidOperationException(string.Format("Unable to determine table from object type '{0}'", objectType));
        }

        /// <summary>
        /// Dispatches item events. Base handling, tab switching and auto numbering run for every
        /// event first. Then the first matching branch handles one of: the preview button, a value
        /// double click, a Type combo select, a recurrence select, the OK button, or validation of
        /// the day field or of a value cell in either grid.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.HandleFolderPaneSwitch(this, Folder.Prefix);
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);

            if (pVal.IsItemPressed(Button.Preview))
            {
                OpenPreviewForm();
            }
            else if (pVal.IsDoubleClick(Grid.Properties, DataTable.Properties.Columns.Value) && pVal.Row > -1)
            {
                // Only non-negative grid rows reach the chooser, since a negative row has no data
                // table row behind it.
                ChooseValue(pVal);
            }
            else if (pVal.IsComboSelect(ComboBox.Type, EventState.ebeforeAction))
            {
                // In the before-action half the combo still holds the old type, which is stored
                // here for the after-action branch below.
                _selectedValueBefore = ComboBoxType.SelectedValue;
            }
            else if (pVal.IsComboSelect(ComboBox.Type))
            {
                // Prompts only when a previous type existed and the value actually changed.
                // Picking a type on an empty form refills the grids without asking.
                if (pVal.ItemChanged && !string.IsNullOrWhiteSpace(_selectedValueBefore))
                {
                    if (Notification.Prompt(LRF.Translation.ChangingTypeWillRemoveAllTheChangesYouHaveDoneToPropertiesAndUdfSAreYouSureYouWantToChangeType))
                    {
                        // Accepting clears the property and UDF line data sources first, so
                        // FillGrids finds no saved lines to merge and both grids start with
                        // nothing ticked.
                        ClearOldPropertyAndUdfValues();
                        FillGrids();
                        SetSql();
                        SetNumberofValuesToChange(false);
                    }
                    else
                    {
                        // Declining writes the previous type back into the data source, and the
                        // grids keep their current rows.
                        ComboBoxType.SetDatasourceValue(_selectedValueBefore);
                    }
                }
                else
                {
                    FillGrids();
                    SetSql();
                    SetNumberofValuesToChange(false);
                }

                // Cleared so that a later select cannot act on a stale previous value.
                _selectedValueBefore = null;
            }
            else if (pVal.IsComboSelect(ComboBox.RecurrenceType, EventState.eactionSuccess))
            {
                // Runs after the select succeeds, when the bound user data source already holds
                // the new recurrence type.
                ChangeScheduleRecurrencePane();
            }
            else if (pVal.IsItemPressed("1", EventState.ebeforeAction))
            {
                // Only add and update are validated; in any other mode the press passes through
                // without checks.
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    // The property/UDF check and the SQL check run first. ValidateAndSaveSchedule
                    // writes the schedule only when its own checks pass and nothing earlier has
                    // cancelled the add or update.
                    // Each validator sets BubbleEvent to false on failure but never resets it to
                    // true. The save is blocked if any one of the three fails.
                    ValidateIsAtLeastOnePropertyOrUdfUpdated(pVal);
                    ValidateSql(pVal);
                    ValidateAndSaveSchedule(pVal);
                }
            }
            else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.eactionSuccess))
            {
                // After a successful add, the schedule fields are emptied and the defaults,
                // including a new connection GUID, are applied for the next entry.
                ClearExistingData();
                SetDefault();
            }
            else if (pVal.IsValidate(EditText.DayOfTheMonth))
            {
                // Cancels the validate when the day lies outside 1 to 31.
                ValidateDayOfMonth(pVal);
            }
            else if (pVal.IsValidate(Grid.Properties, DataTable.Properties.Columns.Value) && pVal.ItemChanged)
            {
                using (Freeze())
                {
                    // Grid row numbers can differ from data table rows once a sortable column has
                    // been sorted, so the row is translated before reading.
                    int offset = GridProperties.GetDataTableRowIndex(pVal.Row);
                    string value = DataTableProperties.GetValueAsString(DataTable.Properties.Columns.Value, offset);
                    // Change follows the value: a non-blank value ticks the row, and clearing it
                    // to blank or spaces unticks it.
                    DataTableProperties.SetValue(DataTable.Properties.Columns.Change, offset, !String.IsNullOrWhiteSpace(value));
                }
            }
            else if (pVal.IsValidate(Grid.UserdefinedFields, DataTable.UserdefinedFields.Columns.Value) && pVal.ItemChanged)
            {
                using (Freeze())
                {
                    int offset = GridUserdefinedFields.GetDataTableRowIndex(pVal.Row);
                    string value = DataTableUserdefinedFields.GetValueAsString(DataTable.UserdefinedFields.Columns.Value, offset);
                    DataTableUserdefinedFields.SetValue(DataTable.UserdefinedFields.Columns.Change, offset, !String.IsNullOrWhiteSpace(value));
                }
            }
        }

        /// <summary>
        /// Runs the validation SQL for the selected type with the user's condition. Any exception
        /// cancels the add or update and shows the exception message with the error text.
        /// </summary>
        private void ValidateSql(B1ItemEvent pVal)
        {
            try
            {
                string input = ComboBoxType.SelectedValue;
                string where = EditTextCondition.ValueAsString;
                var sqlController = new SqlController();
                sqlController.ExecuteValidationSql(input, where);
            }
            catch (Exception e)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.Translation.TheGivenConditionIsNotValidPleaseCheckYourSql, e.Message);
            }
        }

        /// <summary>
        /// Counts the ticked rows in both grids; when each count is zero, the add or update is
        /// cancelled.
        /// </summary>
        private void ValidateIsAtLeastOnePropertyOrUdfUpdated(B1ItemEvent pVal)
        {
            var udfChanged = GetNumberOfPropertiesOrUdfChanged(DataTableUserdefinedFields, DataTable.UserdefinedFields.Columns.Change);
            var propertyChanged = GetNumberOfPropertiesOrUdfChanged(DataTableProperties, DataTable.Properties.Columns.Change);

            if (udfChanged == 0 && propertyChanged == 0)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.Translation.YouMustChangeAtLeastUpdateOneUdfOrPorpertyToAddUpdateASchedule);
            }
        }

        /// <summary>
        /// Returns the number of rows whose flag column reads as true; an empty table gives 0.
        /// </summary>
        private int GetNumberOfPropertiesOrUdfChanged(B1DataTable dataTable, string colUid)
        {
            return dataTable.Rows
                            .Count(x => x.GetValueAsBoolean(colUid));
        }

        /// <summary>
        /// Runs the type's select with the condition and opens the preview form with the returned
        /// keys. On any exception, the statement is built from the same type and condition and
        /// shown in the SQL error form instead. Without a type, only a status bar error is shown.
        /// </summary>
        private void OpenPreviewForm()
        {
            string componentType = ComboBoxType.SelectedValue;

            if (!string.IsNullOrWhiteSpace(componentType))
            {
                string where = EditTextCondition.ValueAsString;
                var sqlController = new SqlController();

                try
                {
                    var result = sqlController.ExecuteSqlAndGetPrimaryKeys(componentType, where);
                    new DataManagerSchedulePreviewForm(result);
                }
                catch (Exception)
                {
                    // The select text uses the same connection variant as SetSql, so the error
                    // form shows the statement that was attempted.
                    string sql = sqlController.GetSelectSql(componentType, SBO.QuariFen.Addon.IsHanaConnection);
                    var statement = sqlController.CreateSqlStatement(sql, where);
                    SqlErrorForm.OpenForm(statement);
                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.UnableToPreviewPleaseSelectType);
            }
        }

        /// <summary>
        /// Fills the SQL preview with the select for the selected type, passing
        /// Addon.IsHanaConnection so the text matches the connected database.
        /// </summary>
        private void SetSql()
        {
            string sql = new SqlController().GetSelectSql(ComboBoxType.SelectedValue, SBO.QuariFen.Addon.IsHanaConnection);
            EditTextSql.ValueAsString = sql;
        }

        /// <summary>
        /// Handles the add, find, delete and duplicate menus. Auto-number setup runs for every menu
        /// event before the switch.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);
            pVal.SetupAutoNumberControl(this, FormType, EditText.Name);

            switch (pVal.MenuUID)
            {
                // add mode
                case "1282":
                {
                    // After the switch to add mode, the schedule fields are emptied, defaults and
                    // a new GUID are set, the SQL preview is cleared and both grids are emptied.
                    if (!pVal.BeforeAction)
                    {
                        ClearExistingData();
                        SetDefault();
                        EditTextSql.ValueAsString = string.Empty;
                        SetNumberofValuesToChange(true);
                    }

                    break;
                }

                // Find mode
                case "1281":
                {
                    // In Find mode, Duplicate is disabled and both grids and the schedule fields
                    // are emptied, so only header fields serve as search criteria.
                    EditTextName.Focus();
                    EditTextSql.ValueAsString = string.Empty;
                    EnableMenu("1287", false);
                    ClearExistingData();
                    SetNumberofValuesToChange(true);
                    break;
                }

                // delete record
                case "1283":
                {
                    if (pVal.BeforeAction)
                    {
                        // Checks BubbleEvent first, so a delete already cancelled elsewhere is
                        // neither prompted nor acted on. Declining the prompt cancels the delete.
                        if (pVal.BubbleEvent && !Notification.Prompt(Shared.LRF.Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else if (pVal.BubbleEvent)
                        {
                            string connectionId = DbdsHeader.GetValueAsString(HeaderConnectionGuid);
                            // The recurring schedule is removed in the before-action half, using
                            // the GUID read while the header still holds the record being deleted.
                            new RecurringScheduleController().Remove(connectionId);
                            ClearExistingData();
                            SetNumberofValuesToChange(true);
                        }
                    }

                    break;
                }

                // duplicate
                case "1287":
                {
                    if (!pVal.BeforeAction)
                    {
                        // After duplicating, the copy gets the next number and a new connection
                        // GUID, so saving it creates its own schedule instead of updating the
                        // original one.
                        EnableMenu("1287", false);
                        SetNextAutoNumber(EditText.Number);
                        DBDatasources[HeaderTable].SetValue(HeaderConnectionGuid, Guid.NewGuid().ToString());
                    }
                    break;
                }
            }
        }

        private void ValidateDayOfMonth(B1ItemEvent pVal)
        {
            int dayInMonth = UserdataSourceDayInMonth.ValueAsInteger;

            // 0 or 32 is rejected and 31 is accepted, whatever the month.
            if (dayInMonth < 1 || dayInMonth > 31)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Shared.LRF.Translation.DayNeedToBeBetween1And31);
            }
        }

        /// <summary>
        /// Shows the pane for the stored recurrence type: Minutely 4, Hourly 5, Daily 6, Weekly 7,
        /// Monthly 8. Any other value leaves PaneLevel unchanged.
        /// </summary>
        private void ChangeScheduleRecurrencePane()
        {
            switch ((RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger)
            {
                case RecuringTypeEnum.Minutely:
                    PaneLevel = Panelevel.ScheduleMinutely;
                    break;
                case RecuringTypeEnum.Hourly:
                    PaneLevel = Panelevel.ScheduleHourly;
                    break;
                case RecuringTypeEnum.Daily:
                    PaneLevel = Panelevel.ScheduleDaily;
                    break;
                case RecuringTypeEnum.Weekly:
                    PaneLevel = Panelevel.ScheduleWeekly;
                    break;
                case RecuringTypeEnum.Monthly:
                    PaneLevel = Panelevel.ScheduleMonthly;
                    break;
            }
        }

        /// <summary>
        /// Fills properties before UDFs; both read the selected type and the saved lines of the
        /// current record.
        /// </summary>
        private void FillGrids()
        {
            FillPropertyList();
            FillUserDefinedFields();
        }

        /// <summary>
        /// Empties both line data sources, discarding the saved property and UDF lines of the
        /// record loaded in the form.
        /// </summary>
        private void ClearOldPropertyAndUdfValues()
        {
            DbdspropertyLines.Clear();
            DbdsUdfLines.Clear();
        }

        /// <summary>
        /// Updates the first two tab captions with the number of ticked rows; two ticked
        /// properties, for example, give the Properties caption followed by " (2)". Passing true
        /// first empties both data tables, so both captions end in " (0)".
        /// </summary>
        private void SetNumberofValuesToChange(bool clearDataTableRows)
        {
            if (clearDataTableRows)
            {
                DataTableProperties.Rows.Clear();
                DataTableUserdefinedFields.Rows.Clear();
            }

            var propertyFolder = Folders[Folder.Prefix + "_" + Panelevel.Properties];
            var numberOfPropertiesChanged = GetNumberOfPropertiesOrUdfChanged(DataTableProperties, DataTable.Properties.Columns.Change);
            propertyFolder.Caption = SboTranslation.Properties + String.Format(" ({0})", numberOfPropertiesChanged);

            var folderUdfs = Folders[Folder.Prefix + "_" + Panelevel.UserDefineFields];
            var numberOfUdfsChanged = GetNumberOfPropertiesOrUdfChanged(DataTableUserdefinedFields, DataTable.UserdefinedFields.Columns.Change);
            folderUdfs.Caption = LRF.Translation.UserDefinedFields + String.Format(" ({0})", numberOfUdfsChanged);
        }

        /// <summary>
        /// Before add or update, a missing type cancels the action; otherwise the grid rows are
        /// copied into the line data sources. After an add, the grids and the SQL preview are
        /// reset. After a load, Duplicate is enabled, stale UDF lines are checked, the schedule is
        /// reloaded by GUID, and the grids and SQL are rebuilt from the loaded record.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            if ((pVal.IsDataAdd() || pVal.IsDataUpdate()) && pVal.BeforeAction)
            {
                // With no type there is nothing to build the lines from, so the action is
                // cancelled without a message from this method.
                if (String.IsNullOrWhiteSpace(ComboBoxType.SelectedValue))
                {
                    pVal.BubbleEvent = false;
                }
                else
                {
                    // Has to run in the before-action half, so the lines are already in the data
                    // sources when the record is written.
                    SyncGridValueswithDataBase();

                    if (pVal.IsDataUpdate())
                    {
                        SetNumberofValuesToChange(false);
                    }
                }
            }
            else if (pVal.IsDataAdd() && pVal.ActionSuccess)
            {
                FillGrids();
                EditTextSql.ValueAsString = String.Empty;
                SetNumberofValuesToChange(true);
            }
            else if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                EnableMenu("1287", true);
                // Stale UDF lines are checked before the grids are built from the loaded record.
                CheckForUdfsFieldsThereNoLongerExsists();
                LoadScheduleInformation();
                FillGrids();
                SetSql();
                SetNumberofValuesToChange(false);
            }
        }

        /// <summary>
        /// Compares this record's saved UDF lines with the UDFs that still exist on the type's
        /// table. Aliases without a matching UDF are listed in a prompt and, on confirmation,
        /// removed through MasterDataManagerScheduleController by record number. Nothing happens
        /// when no type is selected or every alias still exists.
        /// </summary>
        private void CheckForUdfsFieldsThereNoLongerExsists()
        {
            string objectType = ComboBoxType.SelectedValue;

            if (String.IsNullOrWhiteSpace(objectType))
                return;

            UdfHelper.Udf[] udfs = GetUdfs(objectType).ToArray();
            Dictionary<string, UdfSource> sources = GetReleveantConfigurationUdfLines();

            foreach (var udf in udfs)
            {
                if (sources.ContainsKey(udf.Alias))
                    sources.Remove(udf.Alias);
            }

            int count = sources.Count;

            if (count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(
                    String.Format(LRF.Translation.ThereExistsConfigurationsForUdfSThereNoLongerExistsTheScheduleWillNotRunAsLongAsThereAreNotDeletedFromTheDatabaseDoYouWantToDeleteThem, count));
                sb.AppendLine(LRF.Translation.MissingUdfS);

                foreach (var source in sources)
                {
                    // Aliases U_A and U_B give "U_A; U_B; " after the two message lines.
                    sb.Append(source.Key + "; ");
                }

                if (Notification.Prompt(sb.ToString()))
                {
                    var controller = new MasterDataManagerScheduleController();
                    controller.RemoveUdfLines(EditTextNumber.ValueAsInteger, sources);   
                }
            }
        }

        private void SyncGridValueswithDataBase()
        {
            SynchProperTies();
            SynchUserdefinedFields();
        }

        /// <summary>
        /// Rebuilds the properties grid for the selected type and merges in the saved property
        /// lines. The type decides which interface FillProperties reflects over, and a type outside
        /// the listed codes leaves the grid empty. Rows whose property name matches a saved line
        /// take that line's active flag and value.
        /// </summary>
        private void FillPropertyList()
        {
            using (Freeze())
            {
                DataTableProperties.Rows.Clear();

                string objectType = ComboBoxType.SelectedValue;

                if (string.IsNullOrWhiteSpace(objectType))
                    return;

                switch (objectType)
                {
                    case "2":
                        // BusinessPartners
                        FillProperties<IBusinessPartners>();
                        break;
                    case "4":
                        // Items
                        FillProperties<IItems>();
                        break;
                    // These type codes all share the documents interface and so offer the same
                    // property list.
                    case "23":
                    case "17":
                    case "15":
                    case "16":
                    case "13":
                    case "14":
                    case "540000006":
                    case "22":
                    case "20":
                    case "21":
                    case "18":
                    case "19":
                        // Documents
                        FillProperties<IDocuments>();
                        break;
                }

                // This record's saved lines, keyed by property name; two lines with the same name
                // would make ToDictionary throw.
                var linesDictionary = B1DBDatasource.ObjectGenerator<PropertySource>.GetRecords(DbdspropertyLines)
                                                       .Where(x => x.DocEntry == EditTextNumber.ValueAsInteger)
                                                       .ToDictionary(x => x.PropertyName, y => y);

                foreach (B1DataRow row in DataTableProperties.Rows)
                {
                    var propertyName = row.GetValueAsString(DataTable.Properties.Columns.Property);

                    // Rows without a saved line keep Change "N" and the empty value left by
                    // FillProperties.
                    if (linesDictionary.ContainsKey(propertyName))
                    {
                        var source = linesDictionary[propertyName];
                        row.SetValue(DataTable.Properties.Columns.Change, source.Active);
                        row.SetValue(DataTable.Properties.Columns.Value, source.Value);
                    }
                }
            }
        }

        /// <summary>
        /// On a double click in a Value cell, offers the enum names stored for that row. The
        /// chooser form receives this form's UID, the data table, the value and change columns and
        /// the row, so it can write the choice back. Rows without stored names, such as non-enum
        /// properties, open nothing.
        /// </summary>
        private void ChooseValue(B1ItemEvent pVal)
        {
            var datatabel = GridProperties.DataTable;
            var offset = GridProperties.GetDataTableRowIndex(pVal.Row);
            string validValuesString = datatabel.GetValueAsString(DataTable.Properties.Columns.ValidValuesString, offset);

            if (!string.IsNullOrEmpty(validValuesString))
            {
                // Each name becomes both key and value; empty pieces from a leading, trailing or
                // doubled "|" are dropped.
                var values = validValuesString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);
                ChooseValidValueForm.OpenForm(UniqueID, DataTable.Properties.Uid, DataTable.Properties.Columns.Value, DataTable.Properties.Columns.Change, offset, values);
            }
        }

        /// <summary>
        /// Fetches the schedule by the header's GUID and copies it into the schedule user data
        /// sources. The run time comes from the start date's hour and minute, and the interval goes
        /// to the hourly or minutely field depending on the recurrence type. When no schedule is
        /// found, a message is shown and a new GUID is written, so the next save creates a new
        /// schedule.
        /// </summary>
        private void LoadScheduleInformation()
        {
            string connectionId = DbdsHeader.GetValueAsString(HeaderConnectionGuid);
            var schedule = new RecurringScheduleController().Get(connectionId);

            if (schedule != null)
            {
                UserdataSourceRecuringType.ValueAsInteger = (int)schedule.RecuringType;
                UserdataSourceStartDate.ValueAsDateTime = schedule.StartDate;
                UserdataSourceRunTimeHour.ValueAsInteger = schedule.StartDate.Hour;
                UserdataSourceRunTimeMin.ValueAsInteger = schedule.StartDate.Minute;

                if (schedule.EndType == EndTypeEnum.EndByDate)
                {
                    UserdataSourceNoEndDate.ValueAsInteger = 2;
                    UserdataSourceEndBy.ValueAsInteger = 2;
                    UserdataSourceEndDate.ValueAsDateTime = schedule.EndDate;
                }
                else
                {
                    UserdataSourceNoEndDate.ValueAsInteger = 1;
                }

                UserdataSourceMonday.ValueAsBoolean = schedule.Monday;
                UserdataSourceTuesday.ValueAsBoolean = schedule.Tuesday;
                UserdataSourceWednesday.ValueAsBoolean = schedule.Wednesday;
                UserdataSourceThursday.ValueAsBoolean = schedule.Thursday;
                UserdataSourceFriday.ValueAsBoolean = schedule.Friday;
                UserdataSourceSaturday.ValueAsBoolean = schedule.Saturday;
                UserdataSourceSunday.ValueAsBoolean = schedule.Sunday;
                UserdataSourceDayInMonth.ValueAsInteger = schedule.DayInMonth;
                UserdataSourceSuccessEmail.ValueAsString = schedule.SuccessEmail;
                UserdataSourceErrorEmail.ValueAsString = schedule.ErrorEmail;
                UserdataSourceKillIfFinished.ValueAsBoolean = schedule.KillIfNotFinished;
                UserdataSourceRetryCountBeforeKill.ValueAsInteger = schedule.RetryCountBeforeKill;

                // The interval is copied only for hourly and minutely schedules; other types leave
                // both fields as they were.
                if (schedule.RecuringType == RecuringTypeEnum.Hourly)
                {
                    UserdataSourceHourly.ValueAsInteger = schedule.Interval;
                }
                else if (schedule.RecuringType == RecuringTypeEnum.Minutely)
                {
                    UserdataSourceMinutely.ValueAsInteger = schedule.Interval;
                }
            }
            else
            {
                Notification.MessageBox(Shared.LRF.Translation.ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
                DbdsHeader.SetValue(HeaderConnectionGuid, Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Checks the schedule fields in order and stops at the first failure, which is reported
        /// and cancels the action. The order is: name, run time present, start date, end date when
        /// End by is selected, error e-mail, run time within 00:00 to 23:59, day 1 to 31 for
        /// monthly, at least 5 minutes for minutely, at least 1 hour for hourly. The schedule is
        /// saved only when all pass and BubbleEvent is still true.
        /// </summary>
        private void ValidateAndSaveSchedule(B1ItemEvent pVal)
        {
            int hour = UserdataSourceRunTimeHour.ValueAsInteger;
            int min = UserdataSourceRunTimeMin.ValueAsInteger;
            int dayInMonth = UserdataSourceDayInMonth.ValueAsInteger;
            int minutely = UserdataSourceMinutely.ValueAsInteger;
            int hourly = UserdataSourceHourly.ValueAsInteger;
            var recuringType = (RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger;

            if (string.IsNullOrEmpty(EditTextName.GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseInputAName);
                pVal.BubbleEvent = false;
            }
            else if (String.IsNullOrEmpty(UserdataSourceRunTimeHour.ValueAsString) || String.IsNullOrEmpty(UserdataSourceRunTimeMin.ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideServerRunTime);
                pVal.BubbleEvent = false;
            }
            else if (String.IsNullOrEmpty(UserdataSourceStartDate.ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideAStartDate);
                pVal.BubbleEvent = false;
            }
            else if (RadioButtonEndBy.Selected && String.IsNullOrEmpty(UserdataSourceEndDate.ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideEndDate);
                pVal.BubbleEvent = false;
            }
            else if (String.IsNullOrEmpty(UserdataSourceErrorEmail.ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideAnErrorEmail);
                pVal.BubbleEvent = false;
            }
            else if (hour < 0 || hour > 23 || min < 0 || min > 59)
            {
                // Hour 24 or minute 60 lands here; 23 and 59 are the largest values accepted.
                Notification.StatusbarError(Shared.LRF.Translation.InvalidServerStartTime);
                pVal.BubbleEvent = false;
            }
            else if (recuringType == RecuringTypeEnum.Monthly && (dayInMonth <= 0 || dayInMonth > 31))
            {
                Notification.StatusbarError(Shared.LRF.Translation.InvalidServerDayInTheMonth);
                pVal.BubbleEvent = false;
            }
            else if (recuringType == RecuringTypeEnum.Minutely && minutely < 5)
            {
                // An interval of 4 minutes is rejected, while the default of 30 from SetDefault
                // passes.
                Notification.StatusbarError(Shared.LRF.Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
                pVal.BubbleEvent = false;
            }
            else if (recuringType == RecuringTypeEnum.Hourly && hourly <= 0)
            {
                Notification.StatusbarError(Shared.LRF.Translation.InvalidHourlyInterval);
                pVal.BubbleEvent = false;
            }
            else if (pVal.BubbleEvent)
            {
                SaveSchedule();
            }
        }

        /// <summary>
        /// Builds a RecurringSchedule from the form fields and hands it to
        /// RecurringScheduleController.AddOrUpdate, keyed by the header's connection GUID.
        /// </summary>
        private void SaveSchedule()
        {
            var sourceName = EditTextName.GetDataSourceValueAsString();
            var recuringType = (RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger;
            var startDateTime = UserdataSourceStartDate.ValueAsDateTime;
            int hour = UserdataSourceRunTimeHour.ValueAsInteger;
            int min = UserdataSourceRunTimeMin.ValueAsInteger;
            // The start date's time of day is replaced by the run time, so hour 2 and minute 0
            // give that day at 02:00:00. LoadScheduleInformation reads the hour and minute back
            // from this value.
            var dateTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day, hour, min, 0);

            var endType = EndTypeEnum.NoEndDate;
            // Without an end date, the schedule gets DateTime.MaxValue as its end.
            var endDate = DateTime.MaxValue;

            if (RadioButtonEndBy.Selected)
            {
                endType = EndTypeEnum.EndByDate;
                endDate = UserdataSourceEndDate.ValueAsDateTime;
            }

            var monday = UserdataSourceMonday.ValueAsBoolean;
            var tuesday = UserdataSourceTuesday.ValueAsBoolean;
            var wednesday = UserdataSourceWednesday.ValueAsBoolean;
            var thursday = UserdataSourceThursday.ValueAsBoolean;
            var friday = UserdataSourceFriday.ValueAsBoolean;
            var saturday = UserdataSourceSaturday.ValueAsBoolean;
            var sunday = UserdataSourceSunday.ValueAsBoolean;
            var dayInMonth = UserdataSourceDayInMonth.ValueAsInteger;
            var successMail = UserdataSourceSuccessEmail.ValueAsString;
            var errorMail = UserdataSourceErrorEmail.ValueAsString;
            var connectionId = DbdsHeader.GetValueAsString(HeaderConnectionGuid);
            var killIfNotFinsihed = UserdataSourceKillIfFinished.ValueAsBoolean;
            var retryCountBeforeKill = UserdataSourceRetryCountBeforeKill.ValueAsInteger;

            // The interval stays 0 for every recurrence type other than hourly and minutely.
            var interval = 0;

            if (recuringType == RecuringTypeEnum.Hourly)
            {
                interval = UserDatasources[UserdataSource.Hourly].ValueAsInteger;
            }
            else if (recuringType == RecuringTypeEnum.Minutely)
            {
                interval = UserDatasources[UserdataSource.Minutely].ValueAsInteger;
            }

            // The argument order must match the RecurringSchedule constructor. Many neighbouring
            // arguments share a type, such as the seven weekday booleans, so a swap would still
            // compile.
            var schedule = new RecurringSchedule(
                connectionId,
                sourceName,
                ComponentName,
                ServerPath,
                dayInMonth,
                interval,
                recuringType,
                endType,
                monday,
                tuesday,
                wednesday,
                thursday,
                friday,
                saturday,
                sunday,
                dateTime, endDate, successMail, errorMail, killIfNotFinsihed, retryCountBeforeKill);

            var recurringController = new RecurringScheduleController();
            recurringController.AddOrUpdate(schedule);
        }

        // Set values/defaults if user doesn't change them
        private void SetDefault()
        {
            // The defaults are no end date, a start of today, a run time of 02:00, a 30-minute
            // interval and a 1-hour interval. The new GUID gives a record started from these
            // defaults its own schedule.
            UserdataSourceNoEndDate.ValueAsInteger = 1;
            UserdataSourceStartDate.ValueAsDateTime = DateTime.Today;
            UserdataSourceRunTimeHour.ValueAsInteger = 2;
            UserdataSourceRunTimeMin.ValueAsInteger = 0;
            UserdataSourceMinutely.ValueAsInteger = 30;
            UserdataSourceHourly.ValueAsInteger = 1;
            UserdataSourceRecuringType.ValueAsInteger = 3;
            DbdsHeader.SetValue(HeaderConnectionGuid, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Empties the schedule user data sources and disables Duplicate. It sets no new GUID, so
        /// add mode calls SetDefault afterwards.
        /// </summary>
        private void ClearExistingData()
        {
            UserdataSourceMonday.ValueAsBoolean = false;
            UserdataSourceTuesday.ValueAsBoolean = false;
            UserdataSourceWednesday.ValueAsBoolean = false;
            UserdataSourceThursday.ValueAsBoolean = false;
            UserdataSourceFriday.ValueAsBoolean = false;
            UserdataSourceSaturday.ValueAsBoolean = false;
            UserdataSourceSunday.ValueAsBoolean = false;
            UserdataSourceStartDate.ValueAsString = String.Empty;
            UserdataSourceEndDate.ValueAsString = String.Empty;

            UserdataSourceDayInMonth.ValueAsInteger = 0;
            UserdataSourceSuccessEmail.ValueAsString = String.Empty;
            UserdataSourceErrorEmail.ValueAsString = String.Empty;
            UserdataSourceRunTimeHour.ValueAsInteger = 0;
            UserdataSourceRunTimeMin.ValueAsInteger = 0;
            UserdataSourceHourly.ValueAsInteger = 0;
            UserdataSourceMinutely.ValueAsInteger = 0;
            UserdataSourceNoEndDate.ValueAsInteger = 1;

            EnableMenu("1287", false);
        }

        #region UI

        #region DataTable

        #region Properties

        /// <summary>
        /// Each accessor in this region looks its item up by UID on every call instead of holding a
        /// reference.
        /// </summary>
        private B1DataTable DataTableProperties { get { return DataTables[DataTable.Properties.Uid]; } }

        #endregion Properties

        #region UserdefinedFields

        #endregion UserdefinedFields

        #endregion DataTable

        #region Grid

        #region Properties

        private B1Grid GridProperties { get { return Grids[Grid.Properties]; } }

        #endregion Properties

        #region DBDatasource

        private B1DBDatasource DbdspropertyLines { get { return DBDatasources[PropertyLinesTable]; } }

        private B1DBDatasource DbdsHeader { get { return DBDatasources[HeaderTable]; } }

        private B1DBDatasource DbdsUdfLines { get { return DBDatasources[UdfLinesTable]; } }

        private B1ComboBox ComboBoxType { get { return ComboBoxes[ComboBox.Type]; } }

        private B1EditText EditTextNumber { get { return EditTexts[EditText.Number]; } }

        #endregion DBDatasource

        #region UserdefinedFields

        private B1Grid GridUserdefinedFields { get { return Grids[Grid.UserdefinedFields]; } }
        #endregion UserdefinedFields

        #endregion Grid

        #region UserDatasource

        #region schedules

        /// <summary>
        /// Accessors for the schedule user data sources; their values are not part of the header
        /// record and are saved only through SaveSchedule.
        /// </summary>
        private B1UserDatasource UserdataSourceRecuringType { get { return UserDatasources[UserdataSource.RecuringType]; } }

        private B1UserDatasource UserdataSourceDayInMonth
        {
            get { return UserDatasources[UserdataSource.DayInMonth]; }
        }

        private B1UserDatasource UserdataSourceRunTimeMin
        {
            get { return UserDatasources[UserdataSource.RunTimeMin]; }
        }

        private B1UserDatasource UserdataSourceRunTimeHour
        {
            get { return UserDatasources[UserdataSource.RunTimeHour]; }
        }

        private B1UserDatasource UserdataSourceStartDate
        {
            get { return UserDatasources[UserdataSource.StartDate]; }
        }

        private B1UserDatasource UserdataSourceEndDate { get { return UserDatasources[UserdataSource.EndDate]; } }

        private B1UserDatasource UserdataSourceEndBy { get { return UserDatasources[UserdataSource.EndBy]; } }

        private B1UserDatasource UserdataSourceNoEndDate
        {
            get { return UserDatasources[UserdataSource.NoEndDate]; }
        }

        private B1UserDatasource UserdataSourceRetryCountBeforeKill
        {
            get { return UserDatasources[UserdataSource.RetryCountBeforeKill]; }
        }

        private B1UserDatasource UserdataSourceKillIfFinished
        {
            get { return UserDatasources[UserdataSource.KillIfFinished]; }
        }

        private B1UserDatasource UserdataSourceErrorEmail
        {
            get { return UserDatasources[UserdataSource.ErrorEmail]; }
        }

        private B1UserDatasource UserdataSourceSuccessEmail
        {
            get { return UserDatasources[UserdataSource.SuccessEmail]; }
        }

        private B1UserDatasource UserdataSourceSunday
        {
            get { return UserDatasources[UserdataSource.Sunday]; }
        }

        private B1UserDatasource UserdataSourceSaturday
        {
            get { return UserDatasources[UserdataSource.Saturday]; }
        }

        private B1UserDatasource UserdataSourceFriday
        {
            get { return UserDatasources[UserdataSource.Friday]; }
        }

        private B1UserDatasource UserdataSourceThursday
        {
            get { return UserDatasources[UserdataSource.Thursday]; }
        }

        private B1UserDatasource UserdataSourceWednesday
        {
            get { return UserDatasources[UserdataSource.Wednesday]; }
        }

        private B1UserDatasource UserdataSourceTuesday
        {
            get { return UserDatasources[UserdataSource.Tuesday]; }
        }

        private B1UserDatasource UserdataSourceMonday
        {
            get { return UserDatasources[UserdataSource.Monday]; }
        }

        private B1UserDatasource UserdataSourceMinutely
        {
            get { return UserDatasources[UserdataSource.Minutely]; }
        }

        private B1UserDatasource UserdataSourceHourly { get { return UserDatasources[UserdataSource.Hourly]; } }

        #endregion

        #endregion

        #region OptionBtn

        private B1OptionBtn RadioButtonEndBy { get { return OptionBtns[RadioButton.EndBy]; } }

        #endregion OptionBtn

        #region Editext

        private B1EditText EditTextName { get { return EditTexts[EditText.Name]; } }
        #endregion

        #region ComboBox

        private B1ComboBox ComboBoxRecurrenceType { get { return ComboBoxes[ComboBox.RecurrenceType]; } }
        #endregion

        #region EditText

        private B1EditText EditTextSql { get { return EditTexts[EditText.Sql]; } }
        private B1EditText EditTextCondition { get { return EditTexts[EditText.Condition]; } }

        #endregion EditText

        #region Button

        private B1Button ButtonPreview { get { return Buttons[Button.Preview]; } }
        #endregion

        #region EditText

        private B1EditText EditTextRunTimeHour
        {
            get { return EditTexts[EditText.RunTimeHour]; }
        }

        private B1EditText EditTextRunTimeMin
        {
            get { return EditTexts[EditText.RunTimeMin]; }
        }

        private B1EditText EditTextStartRecurrence
        {
            get { return EditTexts[EditText.StartRecurrence]; }
        }

        private B1EditText EditTextEndBy
        {
            get { return EditTexts[EditText.EndBy]; }
        }

        private B1EditText EditTextDayOfTheMonth
        {
            get { return EditTexts[EditText.DayOfTheMonth]; }
        }

        private B1EditText EditTextHourly
        {
            get { return EditTexts[EditText.Hourly]; }
        }
        private B1EditText EditTextMinutely
        {
            get { return EditTexts[EditText.Minutely]; }
        }

        private B1EditText EditTextSuccessEmail
        {
            get { return EditTexts[EditText.SuccessEmail]; }
        }

        private B1EditText EditTextErrorEmail
        {
            get { return EditTexts[EditText.ErrorEmail]; }
        }
        #endregion

        #region CheckBox

        private B1CheckBox CheckBoxMonday
        {
            get { return CheckBoxes[CheckBox.Monday]; }
        }

        private B1CheckBox CheckBoxTuesday
        {
            get { return CheckBoxes[CheckBox.Tuesday]; }
        }

        private B1CheckBox CheckBoxWednesday
        {
            get { return CheckBoxes[CheckBox.Wednesday]; }
        }

        private B1CheckBox CheckBoxThursday
        {
            get { return CheckBoxes[CheckBox.Thursday]; }
        }

        private B1CheckBox CheckBoxFriday
        {
            get { return CheckBoxes[CheckBox.Friday]; }
        }

        private B1CheckBox CheckBoxSaturday
        {
            get { return CheckBoxes[CheckBox.Saturday]; }
        }

        private B1CheckBox CheckBoxSunday
        {
            get { return CheckBoxes[CheckBox.Sunday]; }
        }
        #endregion

        #region RadioButton

        private B1OptionBtn RadioButtonNoEndDate
        {
            get { return OptionBtns[RadioButton.NoEndDate]; }
        }
        #endregion

        #endregion UI

        /// <summary>
        /// Points the help request at this form's topic after the base handling.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "MasterDataManagerSchedule";
        }

        #region UI

        #region Names

        /// <summary>
        /// Item UIDs under which DesignForm creates the items and by which the accessors find them
        /// again.
        /// </summary>
        private struct Button
        {
            public const string Preview = "BOY_B1";
        }

        private struct CheckBox
        {
            public const string Active = "BOY_CH1";
            public const string Monday = "BOY_CH2";
            public const string Tuesday = "BOY_CH3";
            public const string Wednesday = "BOY_CH4";
            public const string Thursday = "BOY_CH5";
            public const string Friday = "BOY_CH6";
            public const string Saturday = "BOY_CH7";
            public const string Sunday = "BOY_CH8";
            public const string UseTransaction = "BOY_CH9";
        }

        private struct ComboBox
        {
            public const string Type = "BOY_CB1";
            public const string RecurrenceType = "BOY_CB2";
        }

        #region DataTable

        /// <summary>
        /// Declared internal, unlike the other UID structs; its data table and column UIDs are also
        /// passed to ChooseValidValueForm.
        /// </summary>
        internal struct DataTable
        {
            #region Properties

            public struct Properties
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string Change = "BOY_DT1A";
                    public const string Property = "BOY_DT1B";
                    public const string Value = "BOY_DT1C";
                    public const string ValidValuesString = "BOY_DT1D";
                    public const string Description = "BOY_DT1E";
                }
            }

            #endregion

            #region UserdefinedFields

            public struct UserdefinedFields
            {
                public const string Uid = "BOY_DT2";

                public struct Columns
                {
                    public const string Table = "BOY_DT2A";
                    public const string Alias = "BOY_DT2B";
                    public const string EditType = "BOY_DT2C";
                    public const string Id = "BOY_DT2D";
                    public const string LinkedTable = "BOY_DT2E";
                    public const string Description = "BOY_DT2F";
                    public const string SizeId = "BOY_DT2G";
                    public const string Type = "BOY_DT2H";
                    public const string Change = "BOY_DT2I";
                    public const string Value = "BOY_DT2J";
                }
            }

            #endregion
        }

        #endregion DataTable

        private struct EditText
        {
            public const string Condition = "BOY_E1";
            public const string Number = "BOY_E2";
            public const string Name = "BOY_E3";
            public const string RunTimeHour = "BOY_E4";
            public const string RunTimeMin = "BOY_E5";
            public const string DayOfTheMonth = "BOY_E6";
            public const string StartRecurrence = "BOY_E7";
            public const string EndBy = "BOY_E8";
            public const string ErrorEmail = "BOY_E9";
            public const string SuccessEmail = "BOY_E10";
            public const string Minutely = "BOY_E11";
            public const string Hourly = "BOY_E12";
            public const string Sql = "BOY_E13";
        }

        private struct Folder
        {
            public const string Prefix = "BOY_F1";
        }

        /// <summary>
        /// UIDs of the user data sources that hold the values not stored in the header table.
        /// </summary>
        private struct UserdataSource
        {
            public const string RecuringType = "BOY_U1";
            public const string NoEndDate = "BOY_U2";
            public const string StartDate = "BOY_U3";
            public const string RunTimeHour = "BOY_U4";
            public const string RunTimeMin = "BOY_U5";
            public const string EndDate = "BOY_U6";
            public const string Monday = "BOY_U7";
            public const string Tuesday = "BOY_U8";
            public const string Wednesday = "BOY_U9";
            public const string Thursday = "BOY_U10";
            public const string Friday = "BOY_U11";
            public const string Saturday = "BOY_U12";
            public const string Sunday = "BOY_U13";
            public const string DayInMonth = "BOY_U14";
            public const string SuccessEmail = "BOY_U15";
            public const string ErrorEmail = "BOY_U16";
            public const string EndBy = "BOY_U17";
            public const string Minutely = "BOY_U18";
            public const string Hourly = "BOY_U19";
            public const string KillIfFinished = "BOY_U20";
            public const string RetryCountBeforeKill = "BOY_U21";
            public const string Sql = "BOY_U22";
        }

        private struct Grid
        {
            public const string Properties = "BOY_G1";
            public const string UserdefinedFields = "BOY_G2";
        }

        /// <summary>
        /// Panes 1 and 2 are the property and UDF tabs, 3 is the schedule tab, and 4 to 8 are its
        /// sub-panes, one per recurrence type. Schedule-tab items span 3 to 8 so they stay visible
        /// in every sub-pane.
        /// </summary>
        private struct Panelevel
        {
            public const int Properties = 1;
            public const int UserDefineFields = 2;
            public const int Schedule = 3;
            public const int ScheduleMinutely = 4;
            public const int ScheduleHourly = 5;
            public const int ScheduleDaily = 6;
            public const int ScheduleWeekly = 7;
            public const int ScheduleMonthly = 8;
        }

        private struct RadioButton
        {
            public const string NoEndDate = "BOY_RB1";
            public const string EndBy = "BOY_RB2";
        }

        private struct Rectangle
        {
            public const string RecurrencePattern = "BOY_R1";
            public const string RangeOfReccurence = "BOY_R2";
        }

        private struct StaticText
        {
            public const string Type = "BOY_S1";
            public const string Number = "BOY_S2";
            public const string Condition = "BOY_S3";
            public const string ScheduleTime = "BOY_S4";
            public const string RecurrencePattern = "BOY_S5";
            public const string RangeOfRecurrence = "BOY_S6";
            public const string TimeSeperator = "BOY_S7";
            public const string DayOfTheMonth = "BOY_S8";
            public const string StartRecurrence = "BOY_S9";
            public const string ErrorEmail = "BOY_S10";
            public const string SuccessEmail = "BOY_S11";
            public const string NoExtraOptions = "BOY_S12";
            public const string Minutely = "BOY_S13";
            public const string Hourly = "BOY_S14";
            public const string Name = "BOY_S15";
            public const string Sql = "BOY_S16";
            public const string TipUdfUseProperty = "BOY_S17";
            public const string TipUdfUseSql = "BOY_S18";
        }

        #endregion Names

        #endregion UI
    }
}
