/*
 * Builds and drives a fixed-size SAP Business One form that keeps a schedule record in the
 * @BOY_41_UFSCHEDULES table and mirrors its timing into a RecurringSchedule handled by
 * RecurringScheduleController. The table row holds the name, the schedule type and the chosen
 * configuration code. Start time, recurrence, end date, weekdays and e-mails live in user
 * datasources and reach storage only through the RecurringSchedule keyed by the GUID in
 * U_BOY_CONFID. Pressing item "1" in add or update mode validates those fields and saves the
 * schedule before the row is written; the form-data handler then copies the code into U_BOY_UNI,
 * and loading a row reverses this path. The schedule type combo decides between a batch and a
 * dynamic-code configuration, which code field is shown and which executable path goes into the
 * schedule.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Registers this form type for item press, choose-from-list, form load, the four form-data
    /// events, combo select and validate; EventItem and EventFormData below tell them apart by
    /// event type and by before/after state.
    /// </summary>
    [B1FormAttribute(FormType, SBO.UI.B1EventTypes.et_ITEM_PRESSED, 
        SBO.UI.B1EventTypes.et_CHOOSE_FROM_LIST,
        SBO.UI.B1EventTypes.et_FORM_LOAD,
        SBO.UI.B1EventTypes.et_FORM_DATA_LOAD,
        SBO.UI.B1EventTypes.et_FORM_DATA_UPDATE,
        SBO.UI.B1EventTypes.et_FORM_DATA_ADD,
        SBO.UI.B1EventTypes.et_FORM_DATA_DELETE,
        SBO.UI.B1EventTypes.et_COMBO_SELECT,
        SBO.UI.B1EventTypes.et_VALIDATE)]
    public class ScheduleForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Passed unchanged as the component name into every RecurringSchedule built in
        /// SaveSchedule.
        /// </summary>
        private const string ComponentName = "UF";

        /// <summary>
        /// Used in the attribute, the base constructor, the EventItem filter and the auto-number
        /// calls, so all of them see the same form type string.
        /// </summary>
        public const string FormType = "BOY_41_UFSCHEDULE";

        /// <summary>
        /// Relative executable paths; SaveSchedule puts one of the three into the schedule: UFFE by
        /// default for a batch, UFFI when GetUfBatchComponentPath matches the function, and the
        /// dynamic-code path for the dynamic-code type.
        /// </summary>
        public const string UffeServerPath = @"\Components\UFFE\UFFE.exe";
        public const string UffiServerPath = @"\Components\UFFI\UFFI.exe";
        public const string DynamicCodeServerPath = @"\Components\DynamicCode\DynamicCode.exe";

        #region Init
        /// <summary>
        /// Passes the translated title, a fixed border, the two size values and the form type to
        /// the base form, then builds the layout through DesignForm.
        /// </summary>
        public ScheduleForm() :
            base(Translation.UniversalFunctionSchedules, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 530, 420, FormType)
        {
            DesignForm();
        }
        #endregion

        /// <summary>
        /// Checks the cases in a fixed order, and the first case that matches handles the event and
        /// returns, so a new case placed above an existing one can hide it. For other form types
        /// only the base call and the auto-number call run.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Runs before the form-type filter below, so it is reached for every item event that
            // arrives here, not only for this form's events.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);

            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + PaneLevels.Options, EventState.ebs_BeforeAction))
            {
                PaneLevel = PaneLevels.Options;
                HandlePaneChange();
                return;
            }

            // Clicking the Schedule tab first sets pane 4, then ChangeScheduleRecurrencePane moves
            // to the current recurrence type's pane; for example Hourly gives pane 6, and a type
            // that matches no case leaves the pane at 4.
            if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + PaneLevels.Schedule, EventState.ebs_BeforeAction))
            {
                PaneLevel = PaneLevels.Schedule;
                ChangeScheduleRecurrencePane();
                return;
            }

            // Before item "1" acts in add or update mode, the fields are checked and the recurring
            // schedule is saved; any failed check sets BubbleEvent to false, so the row is not
            // written.
            if (pVal.IsItemPressed("1", EventState.ebs_BeforeAction) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
            {
                ValidateAndSaveSchedule(pVal);
                return;
            }

            // After item "1" succeeds in add mode the form is reset: ClearExistingData blanks the
            // schedule fields and returns to the Options tab, then SetDefault fills the defaults
            // and a fresh U_BOY_CONFID GUID, so the next row does not reuse the previous schedule
            // key.
            if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ebs_AfterAction))
            {
                ClearExistingData();
                SetDefault();
                return;
            }

            // Changing the recurrence type switches to the matching pane, so only that type's
            // controls show.
            if (pVal.IsComboSelect(ComboBox.RecurrenceType,EventState.ebs_AfterAction))
            {
                ChangeScheduleRecurrencePane();
                return;
            }

            // The chosen row's Code goes into the edit text's datasource; that edit text is bound
            // to the BOY_U2 user datasource and not to the table, which is why SetUfUserDatasource
            // later copies the code into U_BOY_UNI.
            if (pVal.IsChooseFromList(EditText.UFBatchConfiguration,ChooseFromList.UFBacthConfiguration))
            {
                string code = pVal.SelectedObjects.GetValueAsString("Code");
                EditTextUFBatchConfiguration.SetDatasourceValue(code);
                return;
            }

            // Same as the batch case, but for the dynamic-code list, whose rows are limited by the
            // U_BOY_FUNC condition set in DesignForm; the code lands in the BOY_U1 user
            // datasource.
            if (pVal.IsChooseFromList(EditText.UfDynamicCodeConfiguration, ChooseFromList.UfDynamicCodeConfiguration))
            {
                string code = pVal.SelectedObjects.GetValueAsString("Code");
                EditTextUfDynamicCodeConfiguration.SetDatasourceValue(code);
                return;
            }

            // After a press on a linked button whose UID starts with the batch linked-button UID,
            // the button's LinkTo names its edit text, and that edit text's current datasource
            // value is the code handed to BatchConfigurationForm.
            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID.StartsWith(LinkedButton.UFBatchConfiguration))
            {
                string linkedTo = LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                string code = EditTexts[linkedTo].GetDataSourceValueAsString();

                BatchConfigurationForm.OpenForm(code);
                return;
            }

            // Same lookup as for the batch linked button, but the code opens ConfigurationForm.
            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID.StartsWith(LinkedButton.UfDynamicCodeConfiguration))
            {
                string linkedTo = LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                string code = EditTexts[linkedTo].GetDataSourceValueAsString();

                ConfigurationForm.OpenForm(code);
                return;
            }

            // Looks up the batch configuration by the code in the batch field and opens the
            // preview with its Sql; the Preview button is only shown for the batch type.
            if (pVal.IsItemPressed(Button.Preview))
            {
                ScheduleFormPreview.OpenForm(UniversalFunctionBatchController.GetConfiguration(EditTextUFBatchConfiguration.ValueAsString).Sql);
                return;
            }

            // "BOY_71" is the day-of-month edit text; ValidateDayOfMonth checks its value when it
            // is validated.
            if (pVal.IsValidate("BOY_71"))
            {
                ValidateDayOfMonth(pVal);
                return;
            }

            // "BOY_CB1" is the schedule type combo; its selected value is parsed as an int and
            // cast to ScheduleTypes, and a value that is neither Batch nor DynamicCode throws
            // ArgumentOutOfRangeException.
            if (pVal.IsComboSelect("BOY_CB1"))
            {
                switch ((ScheduleTypes)Convert.ToInt32(ComboBoxScheduleType.SelectedValue))
                {
                    case ScheduleTypes.Batch:
                        ShowBatchHideDynamicCodeUf(true);
                        break;
                    case ScheduleTypes.DynamicCode:
                        ShowBatchHideDynamicCodeUf(false);
                        break;
                    default: throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Shows one of two mutually exclusive groups: true shows the batch field, its label, its
        /// linked button and Preview, and hides the dynamic-code field, label and linked button;
        /// false does the reverse. Hiding a field does not clear its value.
        /// </summary>
        private void ShowBatchHideDynamicCodeUf(bool showBatchOption)
        {
            EditTextUFBatchConfiguration.Visible = showBatchOption;
            StaticTexts[StaticText.SelectUfBatch].Visible = showBatchOption;
            LinkedButtons[LinkedButton.UFBatchConfiguration].Visible = showBatchOption;
            Buttons[Button.Preview].Visible = showBatchOption;

            EditTexts[EditText.UfDynamicCodeConfiguration].Visible = !showBatchOption;
            StaticTexts[StaticText.SelectUfDynamicCode].Visible = !showBatchOption;
            LinkedButtons[LinkedButton.UfDynamicCodeConfiguration].Visible = !showBatchOption;
        }

        /// <summary>
        /// Cancels the validate event and shows a status-bar error for values outside 1 to 31; for
        /// example 0 or 32 fail and 31 passes. The real length of a month is not checked, so 31
        /// passes for every month.
        /// </summary>
        private void ValidateDayOfMonth(B1ItemEvent pVal)
        {
            int value = UserdataSourceDayInMonth.ValueAsInteger;
            if (value < 1 || value > 31)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.DayNeedToBeBetween1And31);
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, which shows one
        /// status-bar error and sets BubbleEvent to false; SaveSchedule runs only when every check
        /// passes. The numeric values are read up front, before the empty-string checks below.
        /// </summary>
        private void ValidateAndSaveSchedule(B1ItemEvent pVal)
        {
            int serverTimeHour = UserdataSourceRunTimeHour.ValueAsInteger;
            int serverTimeMin = UserdataSourceRunTimeMin.ValueAsInteger;
            int dayInMonth = UserdataSourceDayInMonth.ValueAsInteger;
            int minutely = UserdataSourceMinutely.ValueAsInteger;
            int hourly = UserdataSourceHourly.ValueAsInteger;
            RecuringTypeEnum recurringType = (RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger;

            // IsUniversalFunctionSelected returns true when the code field for the selected
            // schedule type is empty, so this branch fires when no configuration has been chosen.
            if (IsUniversalFunctionSelected())
            {
                Notification.StatusbarError(Translation.PleaseSelectAUniversalFunction);
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(EditTexts[EditText.Name].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(Translation.PleaseInputAName);
                pVal.BubbleEvent = false;
                return;
            }

            // Empty hour or minute strings are rejected here, before the range check further down
            // looks at the integer values.
            if (string.IsNullOrEmpty(UserDatasources[UserdataSource.RunTimeHour].ValueAsString) || string.IsNullOrEmpty(UserDatasources[UserdataSource.RunTimeMin].ValueAsString))
            {
                Notification.StatusbarError(Translation.PleaseProvideServerRunTime);
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(UserDatasources[UserdataSource.StartDate].ValueAsString))
            {
                Notification.StatusbarError(Translation.PleaseProvideAStartDate);
                pVal.BubbleEvent = false;
                return;
            }

            // "BOY_75" is the End-by option button; an end date is required only when it is
            // selected.
            if (OptionBtns["BOY_75"].Selected && string.IsNullOrEmpty(UserDatasources[UserdataSource.EndDate].ValueAsString))
            {
                Notification.StatusbarError(Translation.PleaseProvideEndDate);
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
            {
                Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                pVal.BubbleEvent = false;
                return;
            }

            // The hour must lie in 0 to 23 and the minute in 0 to 59; for example 24:00 or 10:60
            // fail. These bounds also keep the DateTime built in SaveSchedule within its valid
            // range.
            if (serverTimeHour < 0 || serverTimeHour > 23 || serverTimeMin < 0 || serverTimeMin > 59)
            {
                Notification.StatusbarError(Translation.InvalidServerStartTime);
                pVal.BubbleEvent = false;
                return;
            }

            // The day of month is checked only for the Monthly type; the other types ignore it
            // here.
            if (recurringType == RecuringTypeEnum.Monthly)
            {
                if (dayInMonth <= 0 || dayInMonth > 31)
                {
                    Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
                    pVal.BubbleEvent = false;
                    return;
                }
            }

            // Minutely intervals need at least 5: 4 fails and 5 passes. Hourly intervals only need
            // to be above 0.
            if (recurringType == RecuringTypeEnum.Minutely && minutely < 5)
            {
                Notification.StatusbarError(Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
                pVal.BubbleEvent = false;
                return;
            }

            if (recurringType == RecuringTypeEnum.Hourly && hourly <= 0)
            {
                Notification.StatusbarError(Translation.InvalidHourlyInterval);
                pVal.BubbleEvent = false;
                return;
            }

            SaveSchedule(pVal);
        }

        /// <summary>
        /// Returns true when the selected type's code field is empty: Batch with an empty batch
        /// field, or DynamicCode with an empty dynamic-code field. A filled field of the other type
        /// does not count.
        /// </summary>
        private bool IsUniversalFunctionSelected()
        {
            ScheduleTypes scheduleType = (ScheduleTypes)Convert.ToInt32(ComboBoxScheduleType.SelectedValue);
            return (string.IsNullOrEmpty(EditTextUFBatchConfiguration.ValueAsString) && scheduleType == ScheduleTypes.Batch) || (string.IsNullOrEmpty(EditTextUfDynamicCodeConfiguration.ValueAsString) && scheduleType == ScheduleTypes.DynamicCode);
        }

        /// <summary>
        /// Builds a RecurringSchedule from the user datasources and the U_BOY_CONFID GUID and
        /// passes it to RecurringScheduleController.AddOrUpdate. It first checks name, code and
        /// error e-mail once more and cancels the event if any of them is empty.
        /// </summary>
        private void SaveSchedule(B1ItemEvent pVal)
        {
            string name = EditTextName.GetDataSourceValueAsString();
            string ufCode = GetUfCodeDependentOnScheduleType();
            string errorEmail = UserdataSourceErrorEmail.ValueAsString;

            if (string.IsNullOrEmpty(ufCode) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(errorEmail))
            {
                Notification.StatusbarError(Translation.NameUniversalFunctionAndEmailRequired);
                pVal.BubbleEvent = false;
                return;
            }

            RecuringTypeEnum recurringType = (RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger;
            DateTime startDate = UserdataSourceStartDate.ValueAsDateTime;
            int runTimeHour = UserdataSourceRunTimeHour.ValueAsInteger;
            int runTimeMinute = UserdataSourceRunTimeMin.ValueAsInteger;
            // Folds the run time into the start date: the start day with hour 2 and minute 30
            // gives that day at 02:30:00. LoadScheduleInformation reads the hour and minute back
            // out of this value.
            DateTime timeOfStart = new DateTime(startDate.Year, startDate.Month, startDate.Day, runTimeHour, runTimeMinute, 0);

            // Without End by, the end type is NoEndDate and DateTime.MaxValue is passed as the end
            // date; with End by, the end date datasource is used.
            EndTypeEnum endType = EndTypeEnum.NoEndDate;
            DateTime endDate = DateTime.MaxValue;
            if (OptionBtns[RadioButton.EndBy].Selected)
            {
                endType = EndTypeEnum.EndByDate;
                endDate = UserdataSourceEndDate.ValueAsDateTime;
            }

            // The weekday flags are passed for every recurrence type, not only for Weekly.
            bool monday = UserdataSourceMonday.ValueAsBoolean;
            bool tuesday = UserdataSourceTuesday.ValueAsBoolean;
            bool wednesday = UserdataSourceWednesday.ValueAsBoolean;
            bool thursday = UserdataSourceThursday.ValueAsBoolean;
            bool friday = UserdataSourceFriday.ValueAsBoolean;
            bool saturday = UserdataSourceSaturday.ValueAsBoolean;
            bool sunday = UserdataSourceSunday.ValueAsBoolean;

            // The day in month is passed for every type. DesignForm creates no control for
            // KillIfFinished or RetryCountBeforeKill, so they carry whatever their datasources
            // hold, such as values restored by LoadScheduleInformation.
            int dayInMonth = UserdataSourceDayInMonth.ValueAsInteger;
            bool killIfNotFinished = UserdataSourceKillIfFinished.ValueAsBoolean;
            int retryCountBeforeKill = UserdataSourceRetryCountBeforeKill.ValueAsInteger;
            string successEmail = UserdataSourceSuccessEmail.ValueAsString;
            // This GUID is the key that ties the row to its RecurringSchedule; AddOrUpdate, Get
            // and Remove all use it.
            string scheduleId = DbDsUniversalFunctionSchedules.GetValueAsString("U_BOY_CONFID");

            // Only Hourly and Minutely carry an interval; Daily, Weekly and Monthly pass 0.
            int interval = 0;
            if (recurringType == RecuringTypeEnum.Hourly)
            {
                interval = UserdataSourceHourly.ValueAsInteger;
            }
            else if (recurringType == RecuringTypeEnum.Minutely)
            {
                interval = UserdataSourceMinutely.ValueAsInteger;
            }

            // The batch configuration is looked up by code even for the dynamic-code type; it is
            // only used below when the type is Batch.
            UniversalFunctionBatch batchConfiguration = UniversalFunctionBatchController.GetConfiguration(ufCode);

            // Only moves the focus to the name field.
            ChangeVisibleItemsBasedOnFunction();

            ScheduleTypes scheduleType = (ScheduleTypes)Convert.ToInt32(ComboBoxScheduleType.SelectedValue);
            string serverPath;
            // The schedule type picks the executable path; an unknown type throws
            // ArgumentOutOfRangeException.
            switch (scheduleType)
            {
                case ScheduleTypes.Batch:
                    serverPath = GetUfBatchComponentPath(batchConfiguration);
                    break;
                case ScheduleTypes.DynamicCode:
                    serverPath = DynamicCodeServerPath;
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            RecurringSchedule schedule = new RecurringSchedule(
                scheduleId,
                name,
                ComponentName,
                serverPath,
                dayInMonth,
                interval,
                recurringType,
                endType,
                monday,
                tuesday,
                wednesday,
                thursday,
                friday,
                saturday,
                sunday,
                timeOfStart,
                endDate,
                successEmail,
                errorEmail,
                killIfNotFinished,
                retryCountBeforeKill);

            // Runs during the before-action of item "1", so the schedule is stored before the form
            // writes its own row.
            new RecurringScheduleController().AddOrUpdate(schedule);
        }

        /// <summary>
        /// Returns the code from the field that belongs to the selected schedule type; any other
        /// type throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetUfCodeDependentOnScheduleType()
        {
            ScheduleTypes scheduleType = (ScheduleTypes)Convert.ToInt32(ComboBoxScheduleType.SelectedValue);
            switch (scheduleType)
            {
                case ScheduleTypes.Batch:
                    return EditTextUFBatchConfiguration.ValueAsString;
                case ScheduleTypes.DynamicCode:
                    return EditTextUfDynamicCodeConfiguration.ValueAsString;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Looks up the configuration named by the batch's UniversalFunction and returns the UFFI
        /// path when its Function equals Module.GetPaneLevelAsString(11); otherwise it returns the
        /// UFFE path.
        /// </summary>
        private string GetUfBatchComponentPath(UniversalFunctionBatch batchConfiguration)
        {
            Configuration singleConfiguration = ConfigurationController.GetConfiguration(batchConfiguration.UniversalFunction);

            string serverPath = UffeServerPath;

            if (singleConfiguration.Function == Module.GetPaneLevelAsString(11))
            {
                serverPath = UffiServerPath;
            }
            return serverPath;
        }

        /// <summary>
        /// Maps the recurrence type to pane 5 (Minutely), 6 (Hourly), 7 (Daily), 8 (Weekly) or 9
        /// (Monthly), and an unmatched value leaves PaneLevel as it was. The shared schedule
        /// controls span panes 4 to 9, so they stay visible on each of these panes.
        /// </summary>
        private void ChangeScheduleRecurrencePane()
        {
            RecuringTypeEnum recurringType = (RecuringTypeEnum)UserdataSourceRecuringType.ValueAsInteger;

            switch (recurringType)
            {
                case RecuringTypeEnum.Minutely:
                    PaneLevel = PaneLevels.ScheduleMinutely;
                    break;
                case RecuringTypeEnum.Hourly:
                    PaneLevel = PaneLevels.ScheduleHourly;
                    break;
                case RecuringTypeEnum.Daily:
                    PaneLevel = PaneLevels.ScheduleDaily;
                    break;
                case RecuringTypeEnum.Weekly:
                    PaneLevel = PaneLevels.ScheduleWeekly;
                    break;
                case RecuringTypeEnum.Monthly:
                    PaneLevel = PaneLevels.ScheduleMonthly;
                    break;
            }
        }

        private void HandlePaneChange()
        {
            try
            {
                Freeze();
            }
            finally
            {
                UnFreeze();
            }
        }

        /// <summary>
        /// The base handler, the auto-number setup and a refresh of
        /// UniversalFunctionBatchController run for every menu event, in both the before and the
        /// after phase; the switch then handles four menu UIDs.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            pVal.SetupAutoNumberControl(this, FormType, EditText.Name);

            UniversalFunctionBatchController.Refresh();

            switch (pVal.MenuUID)
            {
                // For "1283" the work happens in the before-action phase: once the remove prompt
                // is confirmed, the RecurringSchedule under this row's U_BOY_CONFID is removed and
                // the fields are cleared, all before the row itself goes.
                case "1283":
                    if (pVal.BeforeAction)
                    {
                        // The prompt is shown only while BubbleEvent is still true; declining it
                        // sets BubbleEvent to false and returns before anything is removed.
                        if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                            return;
                        }

                        string configurationId = DbDsUniversalFunctionSchedules.GetValueAsString("U_BOY_CONFID");
                        new RecurringScheduleController().Remove(configurationId);
                        ClearExistingData();
                        ChangeVisibleItemsBasedOnFunction();
                    }
                    break;
                // After "1287" acts, the menu is disabled, the name gets the next auto number and
                // U_BOY_CONFID gets a new GUID, so the copied row has its own schedule key instead
                // of pointing at the source row's schedule.
                case "1287":
                    if (!pVal.BeforeAction)
                    {
                        EnableMenu("1287",false);
                        SetNextAutoNumber(EditText.Name);
                        DbDsUniversalFunctionSchedules.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
                    }
                    break;
                // The "1281" and "1282" branches have no BeforeAction check, so they run in both
                // phases. "1281" focuses the name, opens the Options tab, disables "1287" and
                // clears the schedule fields.
                case "1281":
                    EditTextName.Focus();
                    ChangeVisibleItemsBasedOnFunction();
                    Folders[Folder.FolderPrefix + "_" + PaneLevels.Options].Click();
                    EnableMenu("1287",false);
                    ClearExistingData();
                    break;
                // "1282" clears the fields and then applies SetDefault, which also writes a new
                // U_BOY_CONFID GUID and sets the schedule type to Batch.
                case "1282":
                    ChangeVisibleItemsBasedOnFunction();
                    ClearExistingData();
                    SetDefault();
                    break;
            }
        }

        /// <summary>
        /// Fills the defaults for a new row: no end date, start today, run time 02:00, minutely
        /// interval 30, hourly interval 1, recurrence Daily, a new GUID and schedule type Batch.
        /// Call it after ClearExistingData, because that method sets several of these fields back
        /// to 0 or empty.
        /// </summary>
        private void SetDefault()
        {
            UserdataSourceNoEndDate.ValueAsInteger = 1;
            UserdataSourceStartDate.ValueAsDateTime = DateTime.Today;
            UserdataSourceRunTimeHour.ValueAsInteger = 2;
            UserdataSourceRunTimeMin.ValueAsInteger = 0;
            UserdataSourceMinutely.ValueAsInteger = 30;
            UserdataSourceHourly.ValueAsInteger = 1;
            UserdataSourceRecuringType.ValueAsInteger = (int)RecuringTypeEnum.Daily;
            DbDsUniversalFunctionSchedules.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            ComboBoxScheduleType.SetDatasourceValue(Convert.ToInt32(ScheduleTypes.Batch));
        }

        /// <summary>
        /// Blanks the schedule datasources, the weekdays and both configuration codes (BOY_U1 and
        /// BOY_U2), keeps NoEndDate at 1, disables "1287" and returns to the Options tab. The
        /// recurrence type, EndBy, KillIfFinished and RetryCountBeforeKill are left as they are.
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

            UserdataSourceStartDate.ValueAsString = string.Empty;
            UserdataSourceEndDate.ValueAsString = string.Empty;
            UserdataSourceDayInMonth.ValueAsInteger = 0;
            UserdataSourceSuccessEmail.ValueAsString = string.Empty;
            UserdataSourceErrorEmail.ValueAsString = string.Empty;
            UserdataSourceRunTimeHour.ValueAsInteger = 0;
            UserdataSourceRunTimeMin.ValueAsInteger = 0;
            UserdataSourceHourly.ValueAsInteger = 0;
            UserdataSourceMinutely.ValueAsInteger = 0;
            UserdataSourceNoEndDate.ValueAsInteger = 1;
            UserDatasources["BOY_U1"].ValueAsString = string.Empty;
            UserDatasources["BOY_U2"].ValueAsString = string.Empty;
            EnableMenu("1287",false);
            Folders[Folder.FolderPrefix + "_" + PaneLevels.Options].Click();
        }

        /// <summary>
        /// After a successful load, rebuilds the user datasources from the table row and the stored
        /// RecurringSchedule; before an add or update, copies the selected code into U_BOY_UNI.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                // The Schedule tab is clicked first, and ChangeScheduleRecurrencePane at the end
                // of this branch then moves to the recurrence pane.
                Folders[Folder.FolderPrefix + "_" + PaneLevels.Schedule].Click();
                EnableMenu("1287",true);
                string configurationId = DbDsUniversalFunctionSchedules.GetValueAsString("U_BOY_CONFID");
                string value = DbDsUniversalFunctionSchedules.GetValueAsString("U_BOY_UNI");
                // U_BOY_UNITYPE holds the schedule type as an integer and U_BOY_UNI holds the
                // code. The code goes into the user datasource of that type, because the code
                // fields are bound to user datasources and not to the table; an unknown type
                // throws ArgumentOutOfRangeException.
                ScheduleTypes scheduleType = (ScheduleTypes)DbDsUniversalFunctionSchedules.GetValueAsInteger("U_BOY_UNITYPE");

                switch (scheduleType)
                {
                    case ScheduleTypes.Batch:
                        ChangeVisibleItemsBasedOnFunction();
                        UserdataSourceUfBatchConfiguration.ValueAsString = value;
                        ShowBatchHideDynamicCodeUf(true);
                        break;
                    case ScheduleTypes.DynamicCode:
                        UserdataSourceUfDynamicCodeConfiguration.ValueAsString = value;
                        ShowBatchHideDynamicCodeUf(false);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
                // The schedule is loaded before the pane change, because the pane is chosen from
                // the recurrence type that LoadScheduleInformation writes.
                LoadScheduleInformation(configurationId);
                ChangeScheduleRecurrencePane();
                return;
            }

            if (pVal.IsDataAdd() || pVal.IsDataUpdate())
            {
                if (pVal.BeforeAction)
                {
                    // Runs only in the before-action phase, so U_BOY_UNI is set before the row is
                    // written.
                    SetUfUserDatasource();
                }
            }
        }

        /// <summary>
        /// Copies the selected type's code from its user datasource (BOY_U2 for Batch, BOY_U1 for
        /// DynamicCode) into U_BOY_UNI; the other type's code is not stored. An unknown type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetUfUserDatasource()
        {
            ScheduleTypes scheduleType = (ScheduleTypes)Convert.ToInt32(ComboBoxScheduleType.SelectedValue);

            switch (scheduleType)
            {
                case ScheduleTypes.Batch:
                    string ufCode = UserDatasources[UserdataSource.UfBatchConfiguration].ValueAsString;
                    DbDsUniversalFunctionSchedules.SetValue("U_BOY_UNI", ufCode);
                    break;
                case ScheduleTypes.DynamicCode:
                    string ufDynamicCode = UserDatasources[UserdataSource.UfDynamicCodeConfiguration].ValueAsString;
                    DbDsUniversalFunctionSchedules.SetValue("U_BOY_UNI", ufDynamicCode);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Fetches the schedule by GUID and unpacks what SaveSchedule packed: the hour and minute
        /// come back out of StartDate, and the interval goes to the hourly or minutely field
        /// according to the recurrence type. When no schedule is found, a message box is shown and
        /// U_BOY_CONFID gets a new GUID, so the next save uses a new key.
        /// </summary>
        private void LoadScheduleInformation(string configurationId)
        {
            RecurringScheduleController scheduleController = new RecurringScheduleController();
            RecurringSchedule schedule = scheduleController.Get(configurationId);

            if (schedule != null)
            {
                UserdataSourceRecuringType.ValueAsInteger = (int)schedule.RecuringType;
                UserdataSourceStartDate.ValueAsDateTime = schedule.StartDate;

                UserdataSourceRunTimeHour.ValueAsInteger = schedule.StartDate.Hour;
                UserdataSourceRunTimeMin.ValueAsInteger = schedule.StartDate.Minute;

                // End by is restored by setting both option datasources to 2 and writing the end
                // date; otherwise NoEndDate is set to 1 and the end date field keeps whatever it
                // held before.
                if (schedule.EndType == EndTypeEnum.EndByDate)
                {
                    UserdataSourceNoEndDate.ValueAsInteger = 2;
                    UserdataSourceEndBy.ValueAsInteger = 2;
                    UserdataSourceEndDate.ValueAsDateTime = schedule.EndDate;
                }
                else
                    UserdataSourceNoEndDate.ValueAsInteger = 1;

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
                Notification.MessageBox(Translation.ScheduleNotFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
                DbDsUniversalFunctionSchedules.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            }
        }

        #region Properties
        /// <summary>
        /// The table datasource behind the stored row; U_BOY_CONFID, U_BOY_UNI and U_BOY_UNITYPE
        /// are read and written through it.
        /// </summary>
        private B1DBDatasource DbDsUniversalFunctionSchedules
        {
            get { return DBDatasources["@BOY_41_UFSCHEDULES"]; }
        }
        #endregion

        /// <summary>
        /// Only moves the focus to the name field; callers use it after clearing or loading.
        /// </summary>
        private void ChangeVisibleItemsBasedOnFunction()
        {
            EditTextName.Focus();
        }

        #region Static Methods
        /// <summary>
        /// Creates the form and, inside the freeze scope, adds environment details to the title,
        /// fills the combo lists, sets enabled states per mode, shows the Schedule tab, takes the
        /// next auto number and applies SetDefault. The schedule type is set to Batch here and
        /// again in SetDefault.
        /// </summary>
        public static void OpenForm()
        {
            ScheduleForm form = new ScheduleForm();

            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                form.ComboBoxScheduleType.SetDatasourceValue(Convert.ToInt32(ScheduleTypes.Batch));
                form.SetupValidValues();
                // Preview and the recurrence combo are disabled in find mode, the number and
                // Preview in add mode, and the number in OK mode.
                form.MassSetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Find, false, new[] { ComboBox.RecurrenceType, Button.Preview });
                form.MassSetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Add, false, new[] { EditText.Number, Button.Preview });
                form.MassSetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Ok, false, new[] { EditText.Number });

                form.Folders[Folder.FolderPrefix + "_" + PaneLevels.Schedule].Click();
                form.SetNextAutoNumber(EditText.Name);
                form.SetDefault();
            }
        }

        /// <summary>
        /// Fills both combos with value-description pairs whose keys are the enum values as decimal
        /// strings; Convert.ToInt32 on the selected value followed by a cast back to the enum
        /// recovers the type.
        /// </summary>
        private void SetupValidValues()
        {
            ComboBoxRecurrenceType.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            Dictionary<string, string> dict = new Dictionary<string, string>
            {
                {((int)RecuringTypeEnum.Minutely).ToString(), Translation.Minutely},
                {((int)RecuringTypeEnum.Hourly).ToString(), Translation.Hourly},
                {((int)RecuringTypeEnum.Daily).ToString(), Translation.Daily},
                {((int)RecuringTypeEnum.Weekly).ToString(), Translation.Weekly},
                {((int)RecuringTypeEnum.Monthly).ToString(), Translation.Monthly}
            };

            ComboBoxRecurrenceType.SetValidValues(dict);

            ComboBoxScheduleType.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            dict = new Dictionary<string, string>
            {
                {((int)ScheduleTypes.Batch).ToString(), Translation.Batch},
                {((int)ScheduleTypes.DynamicCode).ToString(), Translation.DynamicCode}
            };

            ComboBoxScheduleType.SetValidValues(dict);
        }
        #endregion

        #region Design
        /// <summary>
        /// Creates the datasources, lists, folders, items, pane ranges, layout, linked buttons and
        /// tab order, and ends with SaveToXML; when LoadedFromXml returns true, none of this runs.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
                return;

            // The weekday, NoEndDate, EndBy and KillIfFinished values are single-character text,
            // while times, intervals and the day of month are numbers. The two configuration codes
            // are 50-character text.
            UserDatasources.Add(UserdataSource.StartDate, BoDataType.dt_DATE);
            UserDatasources.Add(UserdataSource.EndDate, BoDataType.dt_DATE);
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
            UserDatasources.Add(UserdataSource.KillIfFinished, BoDataType.dt_SHORT_TEXT,1);
            UserDatasources.Add(UserdataSource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);
            UserDatasources.Add(UserdataSource.UfBatchConfiguration, BoDataType.dt_SHORT_TEXT, 50);
            UserDatasources.Add(UserdataSource.UfDynamicCodeConfiguration, BoDataType.dt_SHORT_TEXT, 50);

            // Batch configurations come from BOY_41_UFBATCH with no filter condition.
            ChooseFromLists.Add(ChooseFromList.UFBacthConfiguration, "BOY_41_UFBATCH", false);

            // The dynamic-code type padded to eight digits gives "00000008". The list shows only
            // records whose U_BOY_FUNC equals that exact 8-character string.
            B1Conditions filterConditions = new B1Conditions("U_BOY_FUNC", ConfigurationType.DynamicCode.ToString().PadLeft(8, '0'));
            ChooseFromLists.Add(ChooseFromList.UfDynamicCodeConfiguration, "BOY_41_FUNCTIONS", false, filterConditions);

            // Both tabs share the prefix, and each tab's UID is the prefix, an underscore and the
            // pane number, for example "BOY_35_4" for Schedule; EventItem and the folder clicks
            // build the same strings to find them.
            Folders.AddRangeEx(
                Folder.FolderPrefix,
                new Dictionary<int, string>
                {
                    { PaneLevels.Options, Translation.Options},
                    { PaneLevels.Schedule, Translation.Schedule}
                }, 500, 230, 5, 85);

            Buttons.AddBottomRight(Button.Preview, Translation.Preview);

            B1StaticText name = StaticTexts.Add(StaticText.Name, SBO.QuariFen.LRF.SboTranslation.Name, 130);
            B1StaticText number = StaticTexts.Add(StaticText.Number, SBO.QuariFen.LRF.SboTranslation.Number, 40);

            B1StaticText selectUfBatch = StaticTexts.Add(StaticText.SelectUfBatch, Translation.SelectUFBatch, 130);
            B1StaticText successEmail = StaticTexts.Add(StaticText.SuccessEmail, Translation.SuccessEmail + " (" + Shared.LRF.Translation.Optional + ")", 130);
            B1StaticText errorEmail = StaticTexts.Add(StaticText.ErrorEmail, Translation.ErrorEmail, 130);
            B1StaticText noAdditionalOption = StaticTexts.Add(StaticText.NoAdditionalOptions, Translation.NoAdditionalOptions, 130);
            // These two labels carry fixed captions rather than Translation entries.
            B1StaticText scheduleTypeSt = StaticTexts.Add(StaticText.ScheduleType, "ScheduleType", 130);
            B1StaticText selectUfCode = StaticTexts.Add(StaticText.SelectUfDynamicCode, "SelectUf", 130);

            // The number is bound to DocNum and the name to U_BOY_NAME in the table, but the two
            // code fields are bound to user datasources. This split is why EventFormData and
            // SetUfUserDatasource copy the code by hand.
            B1EditText numberEt = EditTexts.Add(EditText.Number, SBO.QuariFen.LRF.SboTranslation.Number, "@BOY_41_UFSCHEDULES", "DocNum", 35);
            B1EditText nameEt = EditTexts.Add(EditText.Name, SBO.QuariFen.LRF.SboTranslation.Name, "@BOY_41_UFSCHEDULES", "U_BOY_NAME", 105);
            B1EditText linkUf = EditTexts.Add(EditText.UFBatchConfiguration, Translation.UniversalFunction, UserdataSource.UfBatchConfiguration, 105);
            B1EditText selectUfDynamicCode = EditTexts.Add(EditText.UfDynamicCodeConfiguration,"", UserdataSource.UfDynamicCodeConfiguration, 105);
            B1CheckBox active = CheckBoxes.Add(CheckBox.Active, SBO.QuariFen.LRF.SboTranslation.Active + " " + Shared.LRF.Translation.NbServerComponentNeedToBeInstalledAndConfigured, "@BOY_41_UFSCHEDULES", "U_BOY_ACTIVE", 360);
            B1EditText successEmailEt = EditTexts.Add(EditText.SuccessEmail, Translation.SuccessEmail, UserdataSource.SuccessEmail, 210);
            B1EditText errorEmailEt = EditTexts.Add(EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail, 210);

            Buttons.AddOk();
            Buttons.AddCancel();

            // Bound to U_BOY_UNITYPE, so the schedule type is stored with the row and read back
            // when a row loads.
            B1ComboBox scheduleTypeCb = ComboBoxes.Add(ComboBox.ScheduleType, true, "@BOY_41_UFSCHEDULES", "U_BOY_UNITYPE", 105);

            B1StaticText scheduleTimeSt = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.ScheduleTime, Translation.ServerStartTime, 125);
            B1StaticText recurrencePattern = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.RecurrencePattern, Translation.RecurrencePattern, 125);

            B1StaticText rangeOfReccurance = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.RangeOfRecurrence, Translation.RangeOfRecurrence, 125);

            B1StaticText timeSeperator = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.TimeSeperator, ":", 5);
            B1EditText runTimeHour = EditTexts.AddToPane(PaneLevels.Schedule, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.RunTimeHour, 25);
            B1EditText runTimeMin = EditTexts.AddToPane(PaneLevels.Schedule, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.RunTimeMin, 25);

            // Bound only to a user datasource, so the recurrence type reaches storage through the
            // RecurringSchedule and not through the table row.
            B1ComboBox recurrenceCb = ComboBoxes.AddToPane(PaneLevels.Schedule, ComboBox.RecurrenceType,true, UserdataSource.RecuringType, 211);

            B1Rectangle recurrenceReactangle = Rectangles.AddToPane(PaneLevels.Schedule, Rectangle.RecurrencePattern, 488, 60);
            B1Rectangle rangeOfRecurranceRectangle = Rectangles.AddToPane(PaneLevels.Schedule, Rectangle.RangeOfReccurence, 488, 102);

            #region Minutely Pane

            // Controls added to panes 5 to 9 appear only while their pane is active;
            // ChangeScheduleRecurrencePane chooses which pane that is.
            B1StaticText minuteInterval = StaticTexts.AddToPane(PaneLevels.ScheduleMinutely, StaticText.Minutely, Translation.IntervalInMinutes, 120);
            B1EditText minuteIntervalEt = EditTexts.AddToPane(PaneLevels.ScheduleMinutely, EditText.Minutely,Translation.IntervalInMinutes,UserdataSource.Minutely, 88);

            #endregion

            #region Hourly Pane

            B1StaticText hourlyInterval = StaticTexts.AddToPane(PaneLevels.ScheduleHourly, StaticText.Hourly,Translation.IntervalInHours, 120);
            B1EditText hourlyIntervalEt = EditTexts.AddToPane(PaneLevels.ScheduleHourly, EditText.Hourly,Translation.IntervalInHours, UserdataSource.Hourly, 88);

            #endregion

            #region Daily Pane

            B1StaticText noExtraOptions = StaticTexts.AddToPane(PaneLevels.ScheduleDaily, StaticText.NoExtraOptions, Translation.NoExtraOptions, 125);
            #endregion

            #region Weekly Pane

            B1CheckBox mondayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Monday, Translation.Monday, UserdataSource.Monday, 80);
            B1CheckBox tuesdayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Tuesday, Translation.Tuesday, UserdataSource.Tuesday, 80);
            B1CheckBox wednesdayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Wednesday, Translation.Wednesday, UserdataSource.Wednesday, 80);
            B1CheckBox thursdayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Thursday, Translation.Thursday, UserdataSource.Thursday, 80);
            B1CheckBox fridayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Friday, Translation.Friday, UserdataSource.Friday, 80);
            B1CheckBox saturdayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Saturday, Translation.Saturday, UserdataSource.Saturday, 80);
            B1CheckBox sundayCb = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Sunday, Translation.Sunday, UserdataSource.Sunday, 80);
            #endregion

            #region Monthly Pane

            B1StaticText dayOfTheMonthSt = StaticTexts.AddToPane(PaneLevels.ScheduleMonthly, StaticText.DayOfTheMonth, Translation.DayOfTheMonth, 120);
            B1EditText dayOfTheMonthEt = EditTexts.AddToPane(PaneLevels.ScheduleMonthly, EditText.DayOfTheMonth, Translation.DayOfTheMonth, UserdataSource.DayInMonth, 88);

            #endregion

            B1StaticText startOfReccuranceSt = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.StartRecurrence, Translation.Start, 40);
            B1EditText startOfReccuranceEt = EditTexts.AddToPane(PaneLevels.Schedule, EditText.StartRecurrence, Translation.Start, UserdataSource.StartDate, 88);

            B1EditText endOfReccuranceEt = EditTexts.AddToPane(PaneLevels.Schedule, EditText.EndBy, Translation.EndBy, UserdataSource.EndDate, 88);

            // Adding End by with the NoEndDate UID groups the two option buttons; each button
            // still has its own user datasource.
            B1OptionBtn noEndDate = OptionBtns.AddToPane(PaneLevels.Schedule, RadioButton.NoEndDate, Translation.NoEndDate, UserdataSource.NoEndDate, string.Empty);

            B1OptionBtn endBy = OptionBtns.AddToPane(PaneLevels.Schedule, RadioButton.EndBy, Translation.EndBy, UserdataSource.EndBy, RadioButton.NoEndDate);

            noEndDate.ValOff = Guid.NewGuid().ToString();
            noEndDate.ValOn = Guid.NewGuid().ToString();
            endBy.ValOff = Guid.NewGuid().ToString();
            endBy.ValOn = Guid.NewGuid().ToString();

            // The final on/off values come from EndTypeEnum: No end date is on with NoEndDate's
            // value and off with EndByDate's, and End by is the reverse.
            noEndDate.ValOff = Convert.ToInt32(EndTypeEnum.EndByDate).ToString();
            noEndDate.ValOn = Convert.ToInt32(EndTypeEnum.NoEndDate).ToString();
            endBy.ValOff = Convert.ToInt32(EndTypeEnum.NoEndDate).ToString();
            endBy.ValOn = Convert.ToInt32(EndTypeEnum.EndByDate).ToString();
            endBy.Width = 80;
            noEndDate.Width = 80;

            // The shared schedule controls get FromPane 4 and ToPane 9, so they stay visible while
            // any recurrence pane from 5 to 9 is active, not only on pane 4.
            SetPaneLevelFromTo(scheduleTimeSt,PaneLevels.Schedule,PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(recurrencePattern, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rangeOfReccurance, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(timeSeperator, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(runTimeHour, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(runTimeMin, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(recurrenceCb, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(recurrenceReactangle, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rangeOfRecurranceRectangle, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(startOfReccuranceSt, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(startOfReccuranceEt, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(endOfReccuranceEt, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(noEndDate, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(endBy, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);

            // Layout starts from the name label at 5,5; PlaceItems positions the listed labels and
            // fields from there, and the number, dynamic-code and Active items are placed relative
            // to them.
            name.Move(5, 5);
            PlaceItems(2, true, name, nameEt, scheduleTypeSt, scheduleTypeCb, selectUfBatch, linkUf, successEmail, successEmailEt, errorEmail, errorEmailEt);
            number.PlaceRightTo(nameEt);
            numberEt.PlaceRightTo(number);
            selectUfCode.PlaceBelow(scheduleTypeSt);
            selectUfDynamicCode.PlaceRightTo(selectUfCode);
            active.PlaceAboveEx("1");

            noAdditionalOption.Move(10, 110);
            scheduleTimeSt.Move(10, 110);
            runTimeHour.PlaceRightTo(scheduleTimeSt);
            timeSeperator.PlaceRightTo(runTimeHour);
            runTimeMin.PlaceRightTo(timeSeperator);

            recurrencePattern.PlaceBelow(scheduleTimeSt);
            recurrenceCb.PlaceRightTo(recurrencePattern);

            recurrenceReactangle.PlaceBelow(recurrencePattern);
            rangeOfReccurance.PlaceBelow(recurrenceReactangle,10);
            rangeOfRecurranceRectangle.PlaceBelow(rangeOfReccurance);

            // The first control of each recurrence pane sits below the recurrence pattern label
            // with the same offsets, so they share one spot and only the active pane's control
            // shows.
            minuteInterval.PlaceBelow(recurrencePattern,5);
            minuteInterval.Move(5, 0);
            minuteIntervalEt.PlaceRightTo(minuteInterval);

            hourlyInterval.PlaceBelow(recurrencePattern, 5);
            hourlyInterval.Move(5, 0);
            hourlyIntervalEt.PlaceRightTo(hourlyInterval);

            noExtraOptions.PlaceBelow(recurrencePattern, 5);
            noExtraOptions.Move(5, 0);

            mondayCb.PlaceBelow(recurrencePattern, 5);
            mondayCb.Move(5, 0);

            tuesdayCb.PlaceRightTo(mondayCb);
            wednesdayCb.PlaceRightTo(tuesdayCb);
            thursdayCb.PlaceRightTo(wednesdayCb);

            fridayCb.PlaceBelow(mondayCb);
            saturdayCb.PlaceRightTo(fridayCb);
            sundayCb.PlaceRightTo(saturdayCb);

            dayOfTheMonthSt.PlaceBelow(recurrencePattern, 5);
            dayOfTheMonthSt.Move(5, 0);

            dayOfTheMonthEt.PlaceRightTo(dayOfTheMonthSt);

            startOfReccuranceSt.PlaceBelow(rangeOfReccurance, 5);
            startOfReccuranceSt.Move(5, 0);

            startOfReccuranceEt.PlaceRightTo(startOfReccuranceSt);

            noEndDate.PlaceRightTo(startOfReccuranceEt);
            endBy.PlaceBelow(noEndDate);
            endOfReccuranceEt.PlaceRightTo(endBy);

            // Record browsing goes by the document number field.
            BrowseBy = EditText.Number;

            linkUf.SetChooseFromList(ChooseFromList.UFBacthConfiguration, "Code");
            selectUfDynamicCode.SetChooseFromList(ChooseFromList.UfDynamicCodeConfiguration, "Code");
           
            // Each linked button is added with the UID of its edit text; EventItem reads that link
            // back through InnerItem.LinkTo to find the code.
            B1LinkedButton linkUfBatchConfiguration = LinkedButtons.Add(LinkedButton.UFBatchConfiguration, EditText.UFBatchConfiguration);
            B1LinkedButton linkUfDynamicCodeConfiguration = LinkedButtons.Add(LinkedButton.UfDynamicCodeConfiguration, EditText.UfDynamicCodeConfiguration);

            linkUf.LinkToLinkButton(linkUfBatchConfiguration);
            selectUfDynamicCode.LinkToLinkButton(linkUfDynamicCodeConfiguration);

            // The tab order lists both code fields and every recurrence field, including those
            // that are hidden for the current type or pane.
            SetTabOrder(
                new B1Item[]
                {
                    nameEt,
                    scheduleTypeCb,
                    linkUf,                   
                    selectUfDynamicCode,
                    successEmailEt,
                    errorEmailEt,
                    runTimeHour,
                    runTimeMin,
                    recurrenceCb,
                    minuteIntervalEt,
                    hourlyIntervalEt,
                    dayOfTheMonthEt,
                    startOfReccuranceEt,
                    endOfReccuranceEt
                });

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        /// <summary>
        /// Sets the item's pane range; SAP Business One shows an item while the form's pane level
        /// lies between FromPane and ToPane, inclusive.
        /// </summary>
        private static void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo)
        {
            item.FromPane = panelevelFrom;
            item.ToPane = panelevelTo;
        }
        #endregion

        /// <summary>
        /// Sets the help topic after the base handler has run.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "UniversalFunctionSchedules";
        }

        #region Fields
        private struct Folder
        {
            public const string FolderPrefix = "BOY_35";
        }

        private struct StaticText
        {
            public const string Name = "BOY_33";
            public const string Number = "BOY_34";
            public const string SelectUfDynamicCode = "BOY_S2";

            public const string SelectUfBatch = "BOY_1";
            public const string ScheduleType = "BOY_S1";
            public const string ScheduleTime = "BOY_51";
            public const string RecurrencePattern = "BOY_56";
            public const string RangeOfRecurrence = "BOY_54";
            public const string TimeSeperator = "BOY_60";
            public const string DayOfTheMonth = "BOY_70";
            public const string StartRecurrence = "BOY_72";
            public const string ErrorEmail = "BOY_80";
            public const string SuccessEmail = "BOY_81";
            public const string NoExtraOptions = "BOY_62";
            public const string Minutely = "BOY_85";
            public const string Hourly = "BOY_86";
            public const string NoAdditionalOptions = "BOY_109";
        }

        /// <summary>
        /// DayOfTheMonth "BOY_71" also appears as a literal in EventItem, so changing it here means
        /// changing it there too.
        /// </summary>
        public struct EditText
        {
            public const string Number = "BOY_29";
            public const string Name = "BOY_30";
            public const string UFBatchConfiguration = "BOY_100";
            public const string UfDynamicCodeConfiguration = "BOY_E1";
            public const string RunTimeHour = "BOY_58";
            public const string RunTimeMin = "BOY_59";
            public const string DayOfTheMonth = "BOY_71";
            public const string StartRecurrence = "BOY_79";
            public const string EndBy = "BOY_78";
            public const string ErrorEmail = "BOY_82";
            public const string SuccessEmail = "BOY_83";
            public const string Minutely = "BOY_87";
            public const string Hourly = "BOY_88";
        }

        private struct CheckBox
        {
            public const string Active = "BOY_12";
            public const string Monday = "BOY_69";
            public const string Tuesday = "BOY_63";
            public const string Wednesday = "BOY_64";
            public const string Thursday = "BOY_65";
            public const string Friday = "BOY_66";
            public const string Saturday = "BOY_67";
            public const string Sunday = "BOY_68";
        }

        /// <summary>
        /// ScheduleType "BOY_CB1" also appears as a literal in EventItem.
        /// </summary>
        private struct ComboBox
        {
            public const string RecurrenceType = "BOY_57";
            public const string ScheduleType = "BOY_CB1";
        }

        private struct Button
        {
            public const string Preview = "BOY_91";
        }

        /// <summary>
        /// Keys of the user datasources; UfDynamicCodeConfiguration and UfBatchConfiguration are
        /// also cleared through their literal keys in ClearExistingData.
        /// </summary>
        private struct UserdataSource
        {
            public const string RecuringType = "BOY_38";
            public const string NoEndDate = "BOY_39";
            public const string StartDate = "BOY_40";
            public const string RunTimeHour = "BOY_52";
            public const string RunTimeMin = "BOY_58";
            public const string EndDate = "BOY_41";
            public const string Monday = "BOY_42";
            public const string Tuesday = "BOY_43";
            public const string Wednesday = "BOY_44";
            public const string Thursday = "BOY_45";
            public const string Friday = "BOY_46";
            public const string Saturday = "BOY_47";
            public const string Sunday = "BOY_48";
            public const string DayInMonth = "BOY_49";
            public const string SuccessEmail = "BOY_50";
            public const string ErrorEmail = "BOY_51";
            public const string EndBy = "BOY_77";
            public const string Minutely = "BOY_89";
            public const string Hourly = "BOY_90";
            public const string KillIfFinished = "BOY_92";
            public const string RetryCountBeforeKill = "BOY_93";
            public const string UfDynamicCodeConfiguration = "BOY_U1";
            public const string UfBatchConfiguration = "BOY_U2";
        }
	    
        private struct ChooseFromList
        {
            public const string UFBacthConfiguration = "BOY_101";
            public const string UfDynamicCodeConfiguration = "BOY_CFL!";
        }

        private struct LinkedButton
        {
            public const string UFBatchConfiguration = "BOY_102";
            public const string UfDynamicCodeConfiguration = "BOY_LB1";
        }

        private struct Rectangle
        {
            public const string RecurrencePattern = "BOY_53";
            public const string RangeOfReccurence ="BOY_55";
        }

        /// <summary>
        /// Pane 1 is the Options tab and pane 4 the Schedule tab, and 5 to 9 are the recurrence
        /// panes that the shared schedule controls span together with pane 4.
        /// </summary>
        private struct PaneLevels
        {
            public const int Options = 1;
            public const int Schedule = 4;
            public const int ScheduleMinutely = 5;
            public const int ScheduleHourly = 6;
            public const int ScheduleDaily = 7;
            public const int ScheduleWeekly = 8;
            public const int ScheduleMonthly = 9;
        }

        /// <summary>
        /// EndBy "BOY_75" also appears as a literal in ValidateAndSaveSchedule.
        /// </summary>
        private struct RadioButton
        {
            public const string NoEndDate = "BOY_73";
            public const string EndBy = "BOY_75";
        }
        
        #region Properties
        /// <summary>
        /// Each accessor looks its item or datasource up by UID on every access and holds no state
        /// of its own.
        /// </summary>
        private B1ComboBox ComboBoxRecurrenceType
        {
            get{ return ComboBoxes[ComboBox.RecurrenceType];}
        }

        private B1EditText EditTextName
        {
            get{ return EditTexts[EditText.Name];}
        }

        private B1UserDatasource UserdataSourceRecuringType
        {
            get{ return UserDatasources[UserdataSource.RecuringType];}
        }

        private B1UserDatasource UserdataSourceStartDate
        {
            get{ return UserDatasources[UserdataSource.StartDate];}
        }

        private B1UserDatasource UserdataSourceRunTimeHour
        {
            get{ return UserDatasources[UserdataSource.RunTimeHour];}
        }

        private B1UserDatasource UserdataSourceRunTimeMin
        {
            get{ return UserDatasources[UserdataSource.RunTimeMin];}
        }

        /// <summary>
        /// These two back the option buttons: LoadScheduleInformation writes 2 to both for an end
        /// date, while SetDefault and ClearExistingData write 1 to NoEndDate.
        /// </summary>
        private B1UserDatasource UserdataSourceNoEndDate
        {
            get{ return UserDatasources[UserdataSource.NoEndDate];}
        }

        private B1UserDatasource UserdataSourceEndBy
        {
            get{ return UserDatasources[UserdataSource.EndBy];}
        }

        private B1UserDatasource UserdataSourceEndDate
        {
            get{ return UserDatasources[UserdataSource.EndDate];}
        }

        private B1UserDatasource UserdataSourceMonday
        {
            get{ return UserDatasources[UserdataSource.Monday];}
        }

        private B1UserDatasource UserdataSourceTuesday
        {
            get{ return UserDatasources[UserdataSource.Tuesday];}
        }

        private B1UserDatasource UserdataSourceWednesday
        {
            get{ return UserDatasources[UserdataSource.Wednesday];}
        }

        private B1UserDatasource UserdataSourceThursday
        {
            get{ return UserDatasources[UserdataSource.Thursday];}
        }

        private B1UserDatasource UserdataSourceFriday
        {
            get{ return UserDatasources[UserdataSource.Friday];}
        }

        private B1UserDatasource UserdataSourceSaturday
        {
            get{ return UserDatasources[UserdataSource.Saturday];}
        }

        private B1UserDatasource UserdataSourceSunday
        {
            get{ return UserDatasources[UserdataSource.Sunday];}
        }

        private B1UserDatasource UserdataSourceDayInMonth
        {
            get{ return UserDatasources[UserdataSource.DayInMonth];}
        }

        private B1UserDatasource UserdataSourceErrorEmail
        {
            get{ return UserDatasources[UserdataSource.ErrorEmail];}
        }

        private B1UserDatasource UserdataSourceSuccessEmail
        {
            get{ return UserDatasources[UserdataSource.SuccessEmail];}
        }

        private B1UserDatasource UserdataSourceKillIfFinished
        {
            get{ return UserDatasources[UserdataSource.KillIfFinished];}
        }

        private B1UserDatasource UserdataSourceRetryCountBeforeKill
        {
            get{ return UserDatasources[UserdataSource.RetryCountBeforeKill];}
        }

        private B1UserDatasource UserdataSourceHourly
        {
            get{ return UserDatasources[UserdataSource.Hourly];}
        }

        private B1UserDatasource UserdataSourceMinutely
        {
            get{ return UserDatasources[UserdataSource.Minutely];}
        }
        
        /// <summary>
        /// The batch and dynamic-code code fields are bound to the BOY_U2 and BOY_U1 user
        /// datasources in DesignForm.
        /// </summary>
        private B1EditText EditTextUFBatchConfiguration
        {
            get { return EditTexts[EditText.UFBatchConfiguration]; }
        }

        private B1ComboBox ComboBoxScheduleType
        {
            get { return ComboBoxes[ComboBox.ScheduleType];}
        }
        
        private B1EditText EditTextUfDynamicCodeConfiguration
        {
            get { return EditTexts[EditText.UfDynamicCodeConfiguration]; }
        }

        /// <summary>
        /// These two datasources carry the codes between U_BOY_UNI and the code fields:
        /// EventFormData fills them on load, and SetUfUserDatasource reads them before a write.
        /// </summary>
        private B1UserDatasource UserdataSourceUfDynamicCodeConfiguration
        {
            get{ return UserDatasources[UserdataSource.UfDynamicCodeConfiguration];}
        }

        private B1UserDatasource UserdataSourceUfBatchConfiguration
        {
            get{ return UserDatasources[UserdataSource.UfBatchConfiguration];}
        }
        #endregion
        #endregion
    }
}
