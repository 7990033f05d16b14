/*
 * Edits scheduled dashboard jobs. Each record of the schedule UDO table names a set of dashboards,
 * an action (email or save to a folder) and a file format, and points through its ConfId field to
 * a recurring schedule kept by RecurringScheduleController. The constructor builds or loads the
 * layout, fills the combos and the dashboard grid, then writes defaults. When a record loads,
 * LoadSavedInformation copies the matching schedule into user data sources and ticks the saved
 * dashboards. Pressing OK in Add or Update mode validates those values and, before the record
 * itself is saved, writes the schedule and the selected dashboard codes. Menu handlers keep ConfId
 * and the user data sources in step with the record shown, and folder clicks and combo choices
 * switch the pane level to show the matching group of items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Shared;
using Shared.Control;
using Shared.Model;

using BoExpandType = SAPbouiCOM.BoExpandType;

namespace B1Dashboard.View {
    /// <summary>
    /// Ties FormType to the event kinds the handlers below react to: item presses, combo
    /// selections, form data add, load and update, validation and right-clicks.
    /// </summary>
    [B1Form(FormType, B1EventTypes.itemPressed, B1EventTypes.comboSelect, B1EventTypes.formDataAdd, B1EventTypes.formDataLoad, B1EventTypes.formDataUpdate, B1EventTypes.validate, B1EventTypes.rightClick)]
    public class DashboardSchedulerForm : ModuleFormAdapterEx {

        #region Constant
        /// <summary>The form's DB data source: the UDO table GARRINEX_SCHEDULES and its fields (Company.SetupFields).</summary>
        private static class DBDataSources {
            /// <summary>
            /// Table and field names used as keys into DBDatasources. Every record field the form
            /// reads, writes or binds goes through these constants, so a renamed field must change
            /// here.
            /// </summary>
            public static class Schedule {
                public const string TableName = "@GARRINEX_SCHEDULES";
                public static class UDF {
                    /// <summary>
                    /// DocNum is bound to the Number edit text, which is also the BrowseBy item and
                    /// is kept read-only in Add and Ok modes.
                    /// </summary>
                    public const string Number = "DocNum";
                    public const string Name = "U_BOY_NAME";
                    /// <summary>
                    /// Holds the selected dashboard codes joined with ";". SaveSchedule writes it
                    /// and LoadSavedInformation splits it back onto the grid rows.
                    /// </summary>
                    public const string DashboardSelection = "U_BOY_DASHBOARDS";
                    /// <summary>
                    /// Key that joins this record to its RecurringSchedule. A fresh GUID is written
                    /// by SetDefault, by menu 1287, and by LoadSavedInformation when no schedule is
                    /// found for the stored key. Remove and SaveSchedule read it.
                    /// </summary>
                    public const string ConfId = "U_BOY_CONFID";
                    public const string Recipients = "U_BOY_RECIPIENTS";
                    public const string Active = "U_BOY_ACTIVE";
                    public const string Action = "U_BOY_ACTION";
                    public const string Type = "U_BOY_TYPE";
                    public const string Folder = "U_BOY_FOLDER";
                    public const string Body = "U_BOY_BODY";
                    public const string Subject = "U_BOY_SUBJECT";
                }
            }
        }

        /// <summary>
        /// Used in the B1Form attribute, to filter events by FormTypeEx or TypeEx, and as the form
        /// type passed to the auto-number helpers.
        /// </summary>
        public const string FormType = "GARRINEX_SCHEDULE";
        /// <summary>
        /// ComponentName and ServerPath are passed unchanged into every RecurringSchedule that
        /// SaveSchedule builds.
        /// </summary>
        private const string ComponentName = "B1 Dashboard";
        public const string ServerPath = "DashboardComponent.exe";

        #endregion

        #region Constructor
        /// <summary>
        /// DesignForm must run first, because every later step looks up items, data sources and the
        /// data table that it creates or loads from XML.
        /// </summary>
        public DashboardSchedulerForm()
            : base(Translation.DashboardScheduling, BoFormBorderStyle.fbs_Sizable, 430, 405, FormType) {
            DesignForm();

            // All setup runs inside the disposable returned by Freeze, which is disposed when the
            // using block ends.
            using (Freeze()) {

                B1ComboBox comboRecurrenceType = ComboBoxRecurrenceType;
                comboRecurrenceType.ExpandType = BoExpandType.et_DescriptionOnly;
                // Combo keys are the enum values as integer strings and the captions are
                // translations; et_DescriptionOnly shows only the caption.
                // ChangeScheduleRecurrencePane and ValidateAndSaveSchedule cast the stored number
                // back to RecuringTypeEnum, so keys and enum must stay in step.
                var typeValidValues = new Dictionary<string, string> {
                    {
                        Convert.ToInt32(RecuringTypeEnum.Min).ToString(),
                        Translation.Minutely
                    },
                    {Convert.ToInt32(RecuringTypeEnum.Hour).ToString(), Translation.Hourly},
                    {Convert.ToInt32(RecuringTypeEnum.Day).ToString(), Translation.Daily},
                    {Convert.ToInt32(RecuringTypeEnum.Week).ToString(), Translation.Weekly},
                    {Convert.ToInt32(RecuringTypeEnum.Month).ToString(), Translation.Monthly},
                };
                comboRecurrenceType.SetValidValues(typeValidValues);
                // Same pattern for the action: the stored value is the ScheduleAction number, read
                // back as an integer by HandleTypeChange and ValidateAndSaveSchedule.
                var actionValidValues = new Dictionary<string, string> {
                    {
                        Convert.ToInt32(ScheduleAction.Email).ToString(),
                        Translation.Email
                    },
                    {
                        Convert.ToInt32(ScheduleAction.Save).ToString(),
                        Translation.Save
                    },
                   
                };
                ComboAction.SetValidValues(actionValidValues);
                ComboAction.ExpandType = BoExpandType.et_DescriptionOnly;

                // File format choices are keyed by ScheduleFormat numbers. SetDefault preselects
                // Png by writing its number into the Type field.
                var typeValidValues2 = new Dictionary<string, string> {
                    {
                        Convert.ToInt32(ScheduleFormat.Png).ToString(),
                        Translation.Image
                    },
                    {
                        Convert.ToInt32(ScheduleFormat.Pdf).ToString(),
                        Translation.Pdf
                    },
                   
                };
                ComboType.SetValidValues(typeValidValues2);
                ComboType.ExpandType = BoExpandType.et_DescriptionOnly;
                // The recurrence type combo, bound to a user data source rather than a record
                // field, is disabled in Find mode. The document number is disabled in Add and Ok
                // modes.
                MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, ComboBox.RecurrenceType);
                MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, EditText.Number);
                MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Number);
                // FormatGrid sets captions and editability on the columns created in DesignForm,
                // then FillGrid adds one row per dashboard.
                FormatGrid();
                FillGrid();
                Centrer();
                // The Name edit text is the same item passed to SetupAutoNumberControl and
                // SetNextAutoNumberOnActionSucess in the event handlers.
                SetNextAutoNumber(EditText.Name);
                // SetDefault also writes a new ConfId, so a record created from the first form
                // shown gets its own schedule key.
                SetDefault();
                // Clicking the first folder tab selects the Selection pane, because EventItem sets
                // PaneLevel 1 for that press.
                this.Folders[Folder.FolderPrefix + "_" + 1].Click();
            }
        }

        /// <summary>
        /// Builds one unchecked row per dashboard returned by DashboardController, in list order,
        /// storing Code in the hidden column and Title as the visible name. Rows.Add(count) adds
        /// all rows in one call, so index i addresses the row written for dashboards[i].
        /// </summary>
        private void FillGrid() {
            var dashboards = DashboardController.Instance.GetAll();
            var dt = DataTables[DataTable.DashboardSelection.Uid];
            dt.Rows.Add(dashboards.Count);
            for (int i = 0; i < dashboards.Count; i++) {
                var dashboard = dashboards[i];
                dt.SetValue(DataTable.DashboardSelection.Columns.Active, i, false);
                dt.SetValue(DataTable.DashboardSelection.Columns.Code, i, dashboard.Code);
                dt.SetValue(DataTable.DashboardSelection.Columns.Name, i, dashboard.Title);
            }
        }

        /// <summary>
        /// The Code column is hidden and read-only but must stay, because LoadSavedInformation and
        /// SaveSchedule match and collect selections by it. Only the Active check box column is
        /// left editable, and every column is sortable.
        /// </summary>
        private void FormatGrid() {
            B1Grid  grid = GridDashboardSelection;
            var active = grid.CheckBoxColumns[DataTable.DashboardSelection.Columns.Active];
            active.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;
            active.TitleObject.Sortable = true;

            var code = grid.EditTextColumns[DataTable.DashboardSelection.Columns.Code];
            code.Editable = false;
            code.Visible = false;
            code.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Code;
            code.TitleObject.Sortable = true;

            var name = grid.EditTextColumns[DataTable.DashboardSelection.Columns.Name];
            name.Editable = false;
            name.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
            name.TitleObject.Sortable = true;

            grid.AutoResizeColumns();
        }

        #endregion

        #region Events
        /// <summary>
        /// Acts only after a successful data load of this form type. It enables menu 1287 for the
        /// loaded record, refreshes the schedule fields from the stored ConfId and returns to the
        /// first tab. Add and update events go only to the base class.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal) {
            base.EventFormData(pVal);
            if (pVal.FormTypeEx == FormType && pVal.IsDataLoad() && pVal.ActionSuccess) {
                this.EnableMenu("1287", true);
                LoadSavedInformation();  
                this.Folders[Folder.FolderPrefix + "_" + 1].Click();
            }
        }

        /// <summary>
        /// Works as SaveSchedule in reverse: grid checks come from the DashboardSelection field,
        /// and user data sources come from the RecurringSchedule found by ConfId. When a schedule
        /// is found its values replace those left from the previous record. EndDate, EndBy and the
        /// interval field that does not match the recurrence type keep what they held.
        /// </summary>
        private void LoadSavedInformation() {
            // DashboardSelection holds dashboard codes separated by ";", as built in SaveSchedule.
            // Empty entries are dropped, so an empty field leaves every row unchecked.
            var dashboardSelection = DBDatasources[DBDataSources.Schedule.TableName].GetValueAsString(DBDataSources.Schedule.UDF.DashboardSelection);
            var codes = dashboardSelection.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);

            // Rows whose Code matches a saved code are checked. Every other row is cleared.
            foreach (var row in DataTables[DataTable.DashboardSelection.Uid].Rows) {
                row.SetValue(DataTable.DashboardSelection.Columns.Active, codes.Any(x => x == row.GetValueAsString(DataTable.DashboardSelection.Columns.Code)));
            }

            var confId = DBDatasources[DBDataSources.Schedule.TableName].GetValueAsString(DBDataSources.Schedule.UDF.ConfId);
            var schedule = new RecurringScheduleController().Get(confId);
            // When Get returns a schedule, each stored value is copied to its user data source.
            // The run time is split out of StartDate, so a start at hour 2, minute 0 fills
            // RunTimeHour 2 and RunTimeMin 0.
            if (schedule != null) {
                UserDatasources[UserDatasource.RecuringType].ValueAsInteger = (int)schedule.RecuringType;

                UserDatasources[UserDatasource.StartDate].ValueAsDateTime = schedule.StartDate;
                UserDatasources[UserDatasource.RunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
                UserDatasources[UserDatasource.RunTimeMin].ValueAsInteger = schedule.StartDate.Minute;
                // An EndBy schedule sets both option data sources to 2 and loads EndDate. Any
                // other end type sets NoEndDate to 1, the same value SetDefault and
                // ClearExistingData use.
                if (schedule.EndType == EndTypeEnum.EndBy)
                {
                    UserDatasources[UserDatasource.NoEndDate].ValueAsInteger = 2;
                    UserDatasources[UserDatasource.EndBy].ValueAsInteger = 2;
                    UserDatasources[UserDatasource.EndDate].ValueAsDateTime = schedule.EndDate;
                }
                else
                {
                    UserDatasources[UserDatasource.NoEndDate].ValueAsInteger = 1;
                }
                UserDatasources[UserDatasource.Monday].ValueAsBoolean = schedule.Monday;
                UserDatasources[UserDatasource.Tuesday].ValueAsBoolean = schedule.Tuesday;
                UserDatasources[UserDatasource.Wednesday].ValueAsBoolean = schedule.Wednesday;
                UserDatasources[UserDatasource.Thursday].ValueAsBoolean = schedule.Thursday;
                UserDatasources[UserDatasource.Friday].ValueAsBoolean = schedule.Friday;
                UserDatasources[UserDatasource.Saturday].ValueAsBoolean = schedule.Saturday;
                UserDatasources[UserDatasource.Sunday].ValueAsBoolean = schedule.Sunday;

                UserDatasources[UserDatasource.DayInMonth].ValueAsInteger = schedule.DayInMonth;
                UserDatasources[UserDatasource.SuccessEmail].ValueAsString = schedule.SuccessEmail;
                UserDatasources[UserDatasource.ErrorEmail].ValueAsString = schedule.ErrorEmail;

                // The schedule's KillIfNotFinished is shown in the KillIfFinished data source, and
                // SaveSchedule reads that data source back into the schedule it builds.
                UserDatasources[UserDatasource.KillIfFinished].ValueAsBoolean = schedule.KillIfNotFinished;
                UserDatasources[UserDatasource.RetryCountBeforeKill].ValueAsInteger = schedule.RetryCountBeforeKill;
                // Interval is one stored number whose meaning depends on the type: hours for Hour,
                // minutes for Min. Other types leave both fields as they were.
                if (schedule.RecuringType == RecuringTypeEnum.Hour) {
                    UserDatasources[UserDatasource.Hourly].ValueAsInteger = schedule.Interval;
                } else if (schedule.RecuringType == RecuringTypeEnum.Min) {
                    UserDatasources[UserDatasource.Minutely].ValueAsInteger = schedule.Interval;
                }
            } else {
                // When no schedule is found, the user is told to re-enter it and a new GUID
                // replaces ConfId, so the next save passes that new key to AddOrUpdate.
                Notification.MessageBox(Translation.ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
                DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.ConfId, Guid.NewGuid().ToString());
            }

        }

        /// <summary>
        /// SetupAutoNumberControl runs for every menu event before the switch. The Add and 1281
        /// cases have no BeforeAction check, so their steps run in both phases of the menu event.
        /// Remove and 1287 act in one phase only.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal) {
            base.EventMenu(pVal);
            // The Name edit text is the same item used by the constructor's SetNextAutoNumber
            // call.
            pVal.SetupAutoNumberControl(this, FormType, EditText.Name);
            switch (pVal.MenuUID) {
                case MenuUID.Generic.Remove:
                    if (pVal.BeforeAction && TypeEx == FormType) {
                        // The prompt is shown only if an earlier handler has not already cancelled
                        // the event. If it was cancelled, the schedule is kept.
                        if (!pVal.BubbleEvent || !Notification.Prompt(Translation.AreYouSureYouWantToRemove)) {
                            pVal.BubbleEvent = false;
                        } else {
                            // The schedule is removed by ConfId in the before phase, ahead of the
                            // record itself. The user data sources and grid checks are then
                            // cleared.
                            var confId = DBDatasources[DBDataSources.Schedule.TableName].GetValueAsString(DBDataSources.Schedule.UDF.ConfId);
                            new RecurringScheduleController().Remove(confId);
                            ClearExistingData();
                            this.Folders[Folder.FolderPrefix + "_" + 1].Click();
                        }
                    }
                    break;
                // A new record clears the schedule values and sets the defaults, including a new
                // ConfId, so it never shares a key with the record shown before.
                case MenuUID.Generic.Add:
                    ClearExistingData();
                    SetDefault();
                    this.Folders[Folder.FolderPrefix + "_" + 1].Click();
                    break;
                // Menu 1281 focuses Name, disables menu 1287 and clears the schedule values and
                // grid checks. ClearExistingData leaves the DB fields alone.
                case "1281":
                    this.EditTexts[EditText.Name].Focus();
                    this.EnableMenu("1287", false);
                    ClearExistingData();
                    this.Folders[Folder.FolderPrefix + "_" + 1].Click();
                    break;
                // After menu 1287 runs on this form, the menu is disabled, Name gets the next auto
                // number, and ConfId gets a new GUID. The resulting record therefore does not
                // share its RecurringSchedule with the record shown before. The schedule values
                // already in the user data sources are kept and are saved under the new key on OK.
                case "1287":
                    if (pVal.BeforeAction == false && TypeEx == FormType) {
                        this.EnableMenu("1287", false);
                        SetNextAutoNumber(EditText.Name);
                        DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.ConfId, Guid.NewGuid().ToString());
                        this.Folders[Folder.FolderPrefix + "_" + 1].Click();
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first match returns, so each event triggers at most
        /// one branch. Folder tabs set the base pane, then a helper may move to a sub-pane. That
        /// sub-pane lies within the shared items' FromPane to ToPane range, so those items stay
        /// visible.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal) {
            base.EventItem(pVal);
            // This runs before the FormType filter below, with FormType passed to it.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
            if (pVal.FormTypeEx == FormType) {
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folder.FolderPrefix, 1), EventState.ebsBeforeAction)) {
                    PaneLevel = 1;
                    return;
                }
                // The Action tab first shows pane 2, the Save layout, then HandleTypeChange moves
                // to pane 3 when the stored action is Email. Example: action Email gives PaneLevel
                // 3, where the combos (panes 2 to 3) and the email items (pane 3) show but the
                // folder items (pane 2 only) do not.
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folder.FolderPrefix, 2), EventState.ebsBeforeAction)) {
                    PaneLevel = 2;
                    HandleTypeChange();
                    return;
                }
                if (pVal.IsComboSelect(ComboBox.Action) && !pVal.InnerEvent) {
                    HandleTypeChange();
                    return;
                }
                // Pane 5 is set first, then ChangeScheduleRecurrencePane moves to a pane from 6 to
                // 10 for the current recurrence type. The shared schedule items span panes 5 to
                // 10, so they stay visible on each.
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folder.FolderPrefix, 5), EventState.ebsBeforeAction)) {
                    PaneLevel = 5;
                    ChangeScheduleRecurrencePane();
                    return;
                }
                // Saving is validated before the action. A failed check sets BubbleEvent false,
                // which stops the add or update. In other modes OK passes through untouched.
                if (pVal.IsItemPressed(SboButton.Ok, EventState.ebsBeforeAction)) {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate) {
                        ValidateAndSaveSchedule(pVal);
                        return;
                    }
                }
                // After OK in Add mode has completed, the schedule values are cleared and the
                // defaults, with a new ConfId, are written for the next entry.
                if (pVal.IsItemPressed(SboButton.Ok, BoFormMode.fm_ADD_MODE, EventState.ebsAfterAction)) {
                    ClearExistingData();
                    SetDefault();
                    return;
                }
                // Choosing a recurrence type shows its sub-pane right away, after the combo value
                // is stored.
                if (pVal.IsComboSelect(ComboBox.RecurrenceType, EventState.ebsAfterAction)) {
                    ChangeScheduleRecurrencePane();
                    return;
                }
                // ValidateDayOfMonth can cancel the validate event for the day-of-month field.
                if (pVal.IsValidate(EditText.DayOfTheMonth)) {
                    ValidateDayOfMonth(pVal);
                    return;
                }
                // BOY_B1 is the Button.SelectFolder item on the Save pane; the two literals must
                // stay equal.
                if (pVal.IsItemPressed("BOY_B1")) {
                    SelectFolder();
                }
            }
        }

        /// <summary>
        /// Writes whatever ChooseFolder returns straight into the Folder field, which the
        /// SaveFolder edit text shows.
        /// </summary>
        private void SelectFolder() {
            var folder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder();
            DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.Folder, folder);
        }

        /// <summary>
        /// Maps the stored action to its pane: Email to 3, Save to 2. Any other value leaves
        /// PaneLevel unchanged.
        /// </summary>
        private void HandleTypeChange() {
            switch ((ScheduleAction)ComboAction.GetDataSourceValueAsInteger()) {
                case ScheduleAction.Email:
                    PaneLevel = 3;
                    break;
                case ScheduleAction.Save:
                    PaneLevel = 2;
                    break;
            }
        }


        /// <summary>
        /// Resets the schedule values held in user data sources and unchecks every dashboard row,
        /// and leaves the DB record fields alone. NoEndDate is set to 1 so the No End option is
        /// selected.
        /// </summary>
        private void ClearExistingData() {
            UserDatasources[UserDatasource.Monday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Tuesday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Wednesday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Thursday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Friday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Saturday].ValueAsBoolean = false;
            UserDatasources[UserDatasource.Sunday].ValueAsBoolean = false;
            // StartDate and EndDate are emptied as strings. ValidateAndSaveSchedule then reports
            // no start date until one is entered or SetDefault refills it.
            UserDatasources[UserDatasource.StartDate].ValueAsString = string.Empty;
            UserDatasources[UserDatasource.EndDate].ValueAsString = string.Empty;
            UserDatasources[UserDatasource.DayInMonth].ValueAsInteger = 0;
            UserDatasources[UserDatasource.SuccessEmail].ValueAsString = string.Empty;
            UserDatasources[UserDatasource.ErrorEmail].ValueAsString = string.Empty;
            UserDatasources[UserDatasource.RunTimeHour].ValueAsInteger = 0;
            UserDatasources[UserDatasource.RunTimeMin].ValueAsInteger = 0;
            UserDatasources[UserDatasource.Hourly].ValueAsInteger = 0;
            UserDatasources[UserDatasource.Minutely].ValueAsInteger = 0;
            UserDatasources[UserDatasource.NoEndDate].ValueAsInteger= 1;
            foreach (var row in DataTables[DataTable.DashboardSelection.Uid].Rows) {
                row.SetValue(DataTable.DashboardSelection.Columns.Active, false);
            }
            // Menu 1287 stays disabled after a clear until EventFormData enables it on the next
            // successful load.
            this.EnableMenu("1287", false);
        }

        /// <summary>
        /// Defaults for a new record: start today at 02:00 with no end date, recurrence value 3, a
        /// 30-minute and a 1-hour interval prefilled, action Email and format Png. It also writes a
        /// new ConfId GUID, so every reset gives a fresh schedule key. Other schedule values are
        /// left as they are.
        /// </summary>
        private void SetDefault() {
            UserDatasources[UserDatasource.NoEndDate].ValueAsInteger = 1;
            UserDatasources[UserDatasource.StartDate].ValueAsDateTime = DateTime.Today;
            UserDatasources[UserDatasource.RunTimeHour].ValueAsInteger = 2;
            UserDatasources[UserDatasource.RunTimeMin].ValueAsInteger = 0;
            UserDatasources[UserDatasource.Minutely].ValueAsInteger = 30;
            UserDatasources[UserDatasource.Hourly].ValueAsInteger = 1;
            UserDatasources[UserDatasource.RecuringType].ValueAsInteger = 3; //daily
            DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.ConfId, Guid.NewGuid().ToString());
            DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.Action, Convert.ToInt32(ScheduleAction.Email).ToString());
            DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.Type, Convert.ToInt32(ScheduleFormat.Png).ToString());
        }

        /// <summary>
        /// Picks the sub-pane for the recurrence type held in the user data source: Min 6, Hour 7,
        /// Day 8, Week 9, Month 10, matching PaneLevels. Any other value leaves the pane as it is.
        /// </summary>
        private void ChangeScheduleRecurrencePane() {
            switch ((RecuringTypeEnum)UserDatasources[UserDatasource.RecuringType].ValueAsInteger) {
                case RecuringTypeEnum.Min:
                    PaneLevel = 6;
                    break;
                case RecuringTypeEnum.Hour:
                    PaneLevel = 7;
                    break;
                case RecuringTypeEnum.Day:
                    PaneLevel = 8;
                    break;
                case RecuringTypeEnum.Week:
                    PaneLevel = 9;
                    break;
                case RecuringTypeEnum.Month:
                    PaneLevel = 10;
                    break;
            }
        }

        /// <summary>
        /// Checks bounds only: any value from 1 to 31 passes, whatever month it will run in.
        /// Outside that range the validate event is cancelled with a status bar error. It runs on
        /// every validation of the field, whatever recurrence type is chosen.
        /// </summary>
        private void ValidateDayOfMonth(B1ItemEvent pVal) {
            int dayInMonth = UserDatasources[UserDatasource.DayInMonth].ValueAsInteger;
            if (dayInMonth < 1 || dayInMonth > 31) {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.DayNeedToBeBetween1And31);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows one status bar
        /// message and cancels the OK press through BubbleEvent. Only when every check passes does
        /// SaveSchedule run, still in the before-action phase.
        /// </summary>
        private void ValidateAndSaveSchedule(B1ItemEvent pVal) {
            int runTimeHour = UserDatasources[UserDatasource.RunTimeHour].ValueAsInteger;
            int runTimeMin = UserDatasources[UserDatasource.RunTimeMin].ValueAsInteger;
            int dayInMonth = UserDatasources[UserDatasource.DayInMonth].ValueAsInteger;
            int minutely = UserDatasources[UserDatasource.Minutely].ValueAsInteger;
            int hourly = UserDatasources[UserDatasource.Hourly].ValueAsInteger;
            var type = (RecuringTypeEnum)UserDatasources[UserDatasource.RecuringType].ValueAsInteger;
            var action = (ScheduleAction)ComboAction.GetDataSourceValueAsInteger();
            var subject = EditTexts[EditText.Subject].GetDataSourceValueAsString();
            if (string.IsNullOrEmpty(EditTexts[EditText.Name].GetDataSourceValueAsString())) {
                Notification.StatusbarError(Translation.PleaseInputAName);
                pVal.BubbleEvent = false;
            } else if (string.IsNullOrEmpty(UserDatasources[UserDatasource.RunTimeHour].ValueAsString) || string.IsNullOrEmpty(UserDatasources[UserDatasource.RunTimeMin].ValueAsString)) {
                Notification.StatusbarError(Translation.PleaseProvideServerRunTime);
                pVal.BubbleEvent = false;
            } else if (string.IsNullOrEmpty(UserDatasources[UserDatasource.StartDate].ValueAsString)) {
                Notification.StatusbarError(Translation.PleaseProvideAStartDate);
                pVal.BubbleEvent = false;
            } else if (OptionBtns[OptionBtn.EndBy].Selected && string.IsNullOrEmpty(UserDatasources[UserDatasource.EndDate].ValueAsString)) {
                Notification.StatusbarError(Translation.PleaseProvideEndDate);
                pVal.BubbleEvent = false;
            } else if (string.IsNullOrEmpty(UserDatasources[UserDatasource.ErrorEmail].ValueAsString)) {
                Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                pVal.BubbleEvent = false;
            } else if (runTimeHour < 0 || runTimeHour > 23 || runTimeMin < 0 || runTimeMin > 59) {
                Notification.StatusbarError(Translation.InvalidServerStartTime);
                pVal.BubbleEvent = false;
            } else if (type == RecuringTypeEnum.Month && (dayInMonth <= 0 || dayInMonth > 31)) {
                Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
                pVal.BubbleEvent = false;
            } else if (type == RecuringTypeEnum.Min && minutely < 5) {
                Notification.StatusbarError(Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
                pVal.BubbleEvent = false;
            } else if (type == RecuringTypeEnum.Hour && hourly <= 0) {
                Notification.StatusbarError(Translation.InvalidHourlyInterval);
                pVal.BubbleEvent = false;
            } else if (action == ScheduleAction.Email &&  string.IsNullOrWhiteSpace(subject)) {
                Notification.StatusbarError(Translation.PleaseProvideASubject);
                pVal.BubbleEvent = false;
            } else if (action == ScheduleAction.Email && string.IsNullOrEmpty(EditTexts[EditText.Recipients].GetDataSourceValueAsString())) {
                Notification.StatusbarError(Translation.PleaseDefineTheEmailOfTheRecipients);
                pVal.BubbleEvent = false;
            } else {
                // SaveSchedule runs before the form's own add or update, so the DashboardSelection
                // value it writes is part of the record saved next.
                SaveSchedule();
            }
        }

        /// <summary>
        /// Gathers the user data sources into one RecurringSchedule keyed by ConfId and stores it
        /// through the controller. It also writes the checked dashboard codes into the DB data
        /// source, whose fields are saved by the form's add or update that follows.
        /// </summary>
        private void SaveSchedule() {
            string name = EditTexts[EditText.Name].GetDataSourceValueAsString();
            var recuringType = (RecuringTypeEnum)UserDatasources[UserDatasource.RecuringType].ValueAsInteger;
            DateTime startDate = UserDatasources[UserDatasource.StartDate].ValueAsDateTime;
            int runTimeHour = UserDatasources[UserDatasource.RunTimeHour].ValueAsInteger;
            int runTimeMin = UserDatasources[UserDatasource.RunTimeMin].ValueAsInteger;

            // The start date's day is combined with the run time, and seconds are 0. Example: a
            // start date with RunTimeHour 2 and RunTimeMin 30 gives that day at 02:30:00.
            DateTime startDateWithTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, runTimeHour, runTimeMin, 0);

            // Without the End By option, the schedule is NoEnd with DateTime.MaxValue as its end
            // date.
            EndTypeEnum endType = EndTypeEnum.NoEnd;
            DateTime endDate = DateTime.MaxValue;
            if (OptionBtns[OptionBtn.EndBy].Selected) {
                endType = EndTypeEnum.EndBy;
                endDate = UserDatasources[UserDatasource.EndDate].ValueAsDateTime;
            }
            bool monday = UserDatasources[UserDatasource.Monday].ValueAsBoolean;
            bool tuesday = UserDatasources[UserDatasource.Tuesday].ValueAsBoolean;
            bool wednesday = UserDatasources[UserDatasource.Wednesday].ValueAsBoolean;
            bool thursday = UserDatasources[UserDatasource.Thursday].ValueAsBoolean;
            bool friday = UserDatasources[UserDatasource.Friday].ValueAsBoolean;
            bool saturday = UserDatasources[UserDatasource.Saturday].ValueAsBoolean;
            bool sunday = UserDatasources[UserDatasource.Sunday].ValueAsBoolean;

            int dayInMonth = UserDatasources[UserDatasource.DayInMonth].ValueAsInteger;
            var success = UserDatasources[UserDatasource.SuccessEmail].ValueAsString;
            var error = UserDatasources[UserDatasource.ErrorEmail].ValueAsString;
            // ConfId is read from the DB data source, where SetDefault, menu 1287 or
            // LoadSavedInformation left it.
            var confid = DBDatasources[DBDataSources.Schedule.TableName].GetValueAsString(DBDataSources.Schedule.UDF.ConfId);
            bool killIfFinished = UserDatasources[UserDatasource.KillIfFinished].ValueAsBoolean;
            int retryCount = UserDatasources[UserDatasource.RetryCountBeforeKill].ValueAsInteger;
            // Interval stays 0 for daily, weekly and monthly schedules. Only Hour and Min take it
            // from their fields, as LoadSavedInformation does in reverse.
            int interval = 0;
            if (recuringType == RecuringTypeEnum.Hour) {
                interval = UserDatasources[UserDatasource.Hourly].ValueAsInteger;
            } else if (recuringType == RecuringTypeEnum.Min) {
                interval = UserDatasources[UserDatasource.Minutely].ValueAsInteger;
            }
            // Collects the codes of checked rows in grid order. Example: checked rows with codes X
            // and Y give "X;Y"; none checked gives an empty string, which LoadSavedInformation
            // reads back as no selection.
            var codes = DataTables[DataTable.DashboardSelection.Uid].Rows.Where(x => x.GetValueAsBoolean(DataTable.DashboardSelection.Columns.Active))
                     .Select(y => y.GetValueAsString(DataTable.DashboardSelection.Columns.Code)).ToList();

            var code = string.Join(";",codes);
            DBDatasources[DBDataSources.Schedule.TableName].SetValue(DBDataSources.Schedule.UDF.DashboardSelection, code);
            // Argument order follows the RecurringSchedule constructor; the day flags must stay in
            // order from Monday to Sunday.
            var schedule = new RecurringSchedule(confid, name, ComponentName, ServerPath, dayInMonth, interval,
                recuringType, endType, monday, tuesday, wednesday, thursday, friday, saturday, sunday, startDateWithTime,
                endDate, success, error, killIfFinished, retryCount);
            // The same call is made in Add and Update modes, with ConfId as the key.
            new RecurringScheduleController().AddOrUpdate(schedule);
        }

        #endregion

        #region Designer

        /// <summary>
        /// When LoadedFromXml returns true nothing below runs, and the layout comes from XML stored
        /// by SaveToXML at the end of an earlier run.
        /// </summary>
        private void DesignForm() {
            if (LoadedFromXml()) {
                return;
            }
            // User data sources hold the schedule values that have no field in the UDO table, and
            // they are saved through RecurringSchedule, not with the record. Check boxes and
            // option buttons use one-character text, and numbers use long or short number types.
            UserDatasources.Add(UserDatasource.StartDate, BoDataType.dt_DATE);
            UserDatasources.Add(UserDatasource.EndDate, BoDataType.dt_DATE);
            UserDatasources.Add(UserDatasource.Monday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.RecuringType, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.Tuesday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Wednesday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Thursday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Friday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Saturday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Sunday, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.DayInMonth, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.RunTimeHour, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.RunTimeMin, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.NoEndDate, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.EndBy, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.Minutely, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.Hourly, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.KillIfFinished, BoDataType.dt_SHORT_TEXT, 1);
            UserDatasources.Add(UserDatasource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);
            // Data table behind the dashboard grid. Active is a one-character text column, which
            // FormatGrid reads as a check box column.
            var dtDashboard = DataTables.Add(DataTable.DashboardSelection.Uid);
            dtDashboard.Columns.Add(DataTable.DashboardSelection.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
            dtDashboard.Columns.Add(DataTable.DashboardSelection.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);
            dtDashboard.Columns.Add(DataTable.DashboardSelection.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
            // Folder keys 1, 2 and 5 match the tab UIDs prefix_1, prefix_2 and prefix_5 that
            // EventItem tests, and each equals the pane its tab shows. Panes 3 and 6 to 10 have no
            // tab and are reached through HandleTypeChange and ChangeScheduleRecurrencePane.
            var folders = new Dictionary<int,string> {
                { 1, Translation.Selection},
                        { 2, Translation.Action},
                        { 5, Translation.Schedule},
                    };
            Folders.AddRangeEx(Folder.FolderPrefix,folders,400,200,5,70);

            B1StaticText name = StaticTexts.Add(StaticText.Name, SBO.QuariFen.LRF.SboTranslation.Name, 130);
            B1StaticText number = StaticTexts.Add(StaticText.Number, SBO.QuariFen.LRF.SboTranslation.Number, 40);

            B1StaticText successEmail = StaticTexts.Add(StaticText.SuccessEmail, Translation.SuccessEmail + " (" + Shared.LRF.Translation.Optional + ")", 130);
            B1StaticText errorEmail = StaticTexts.Add(StaticText.ErrorEmail, Translation.ErrorEmail, 130);

            B1EditText editNumber = EditTexts.Add(EditText.Number, SBO.QuariFen.LRF.SboTranslation.Number, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Number, 35);
            B1EditText editName = EditTexts.Add(EditText.Name, SBO.QuariFen.LRF.SboTranslation.Name, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Name, 105);

            // The Active check box is bound to the record's Active field and placed above the OK
            // button.
            B1CheckBox chkActive = CheckBoxes.Add(CheckBox.Active, SBO.QuariFen.LRF.SboTranslation.Active + " " + Shared.LRF.Translation.NbServerComponentNeedToBeInstalledAndConfigured, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Active, 360);

            B1EditText editSuccessEmail = EditTexts.Add(EditText.SuccessEmail, Translation.SuccessEmail, UserDatasource.SuccessEmail, 210);
            B1EditText editErrorEmail = EditTexts.Add(EditText.ErrorEmail, Translation.ErrorEmail, UserDatasource.ErrorEmail, 210);
           
            B1Grid gridDashboard = Grids.AddToPane(PaneLevels.Selection, Grid.DashboardSelection, dtDashboard, 380, 170, BoMatrixSelect.ms_None);

            B1StaticText actionText = StaticTexts.AddToPane(PaneLevels.Action, StaticText.Action, Translation.Action, 130);
            B1ComboBox comboAction = ComboBoxes.AddToPane(PaneLevels.Action, ComboBox.Action, true, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Action, 210);

            B1StaticText fileTypeText = StaticTexts.AddToPane(PaneLevels.Action, StaticText.Type, Translation.FileType, 130);
            B1ComboBox comboType = ComboBoxes.AddToPane(PaneLevels.Action, ComboBox.Type, true, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Type, 210);

            B1StaticText emailText = StaticTexts.AddToPane(PaneLevels.ActionEmail, StaticText.Recipients, Translation.Recipients, 130);
            // The email items sit on pane 3 and the folder items on pane 2, the Save pane.
            B1EditText editEmail = EditTexts.AddToPane(PaneLevels.ActionEmail, EditText.Recipients, Translation.Recipients, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Recipients, 210);

            B1StaticText saveText = StaticTexts.AddToPane(PaneLevels.ActionSave, StaticText.SaveFolder, Translation.Folder, 130);
            B1EditText saveFolder = EditTexts.AddToPane(PaneLevels.ActionSave, EditText.SaveFolder, Translation.Folder, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Folder, 196);
            // The "..." button opens the folder chooser through EventItem, which matches its UID.
            B1Button button = Buttons.AddToPane(PaneLevels.ActionSave, Button.SelectFolder, "...", 14,14);

            B1StaticText subjectText = StaticTexts.AddToPane(PaneLevels.ActionEmail, StaticText.Subject, Translation.Subject, 130);
            B1EditText editSubject = EditTexts.AddToPane(PaneLevels.ActionEmail, EditText.Subject, Translation.Subject, DBDataSources.Schedule.TableName, DBDataSources.Schedule.UDF.Subject, 210);
            
            B1StaticText bodyText = StaticTexts.AddToPane(PaneLevels.ActionEmail, StaticText.Body, Translation.Body, 130);

            B1EditText htmlText = EditTexts.AddTextAreaToPane(PaneLevels.ActionEmail, TextArea.Body, Translation.Body, DBDataSources.Schedule.TableName,
               DBDataSources.Schedule.UDF.Body, 210, 110, true);

            B1StaticText emailWarning = StaticTexts.AddToPane(PaneLevels.ActionEmail, StaticText.EmailWarning, Translation.RememberToProvideSmtpInformationInTheServerComponent, 300);
            emailWarning.ForeColorEx = System.Drawing.Color.Maroon;

            B1StaticText starttime = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.ScheduleTime, Translation.ServerStartTime, 125);
            B1StaticText recurrencePattern = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.RecurrencePattern, Translation.RecurrencePattern, 125);
            B1StaticText rangeOfRecurrence = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.RangeOfRecurrence, Translation.RangeOfRecurrence, 125);
            B1StaticText rangeOfRecurrenceStatic = StaticTexts.AddToPane(PaneLevels.Schedule, StaticText.TimeSeperator, ":", 5);

            B1EditText runTimeHour = EditTexts.AddToPane(PaneLevels.Schedule, EditText.RunTimeHour, Translation.ServerRunTime, UserDatasource.RunTimeHour, 25);
            B1EditText runTimeMin = EditTexts.AddToPane(PaneLevels.Schedule, EditText.RunTimeMin, Translation.ServerRunTime, UserDatasource.RunTimeMin, 25);
              
            // The recurrence type combo is bound to a user data source, so its value is saved only
            // through RecurringSchedule.
            B1ComboBox comboBoxType = ComboBoxes.AddToPane(PaneLevels.Schedule, ComboBox.RecurrenceType, true, UserDatasource.RecuringType, 211);

            B1Rectangle rectRecurrencePattern = Rectangles.AddToPane(PaneLevels.Schedule, Rectangle.RecurrencePattern, 390, 60);
            B1Rectangle rectRangeOfOccurrence = Rectangles.AddToPane(PaneLevels.Schedule, Rectangle.RangeOfRecurrence, 390, 60); 

            B1StaticText minutelyText = StaticTexts.AddToPane(PaneLevels.ScheduleMinutely, StaticText.Minutely, Translation.IntervalInMinutes, 120);
            B1EditText minutelyEdit = EditTexts.AddToPane(PaneLevels.ScheduleMinutely, EditText.Minutely, Translation.IntervalInMinutes, UserDatasource.Minutely, 88);

            B1StaticText hourlyText = StaticTexts.AddToPane(PaneLevels.ScheduleHourly, StaticText.Hourly, Translation.IntervalInHours, 120);
            B1EditText hourlyEdit = EditTexts.AddToPane(PaneLevels.ScheduleHourly, EditText.Hourly, Translation.IntervalInHours, UserDatasource.Hourly, 88);
            B1StaticText noExtraItemText = StaticTexts.AddToPane(PaneLevels.ScheduleDaily, StaticText.NoExtraOptions, Translation.NoExtraOptions, 125);

            B1CheckBox checkBoxMonday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Monday, Translation.Monday, UserDatasource.Monday, 80);
            B1CheckBox checkBoxTuesday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Tuesday, Translation.Tuesday, UserDatasource.Tuesday, 80);
            B1CheckBox checkBoxWednesday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Wednesday, Translation.Wednesday, UserDatasource.Wednesday, 80);
            B1CheckBox checkBoxThursday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Thursday, Translation.Thursday, UserDatasource.Thursday, 80);
            B1CheckBox checkBoxFriday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Friday, Translation.Friday, UserDatasource.Friday, 80);
            B1CheckBox checkBoxSaturday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Saturday, Translation.Saturday, UserDatasource.Saturday, 80);
            B1CheckBox checkBoxSunday = CheckBoxes.AddToPane(PaneLevels.ScheduleWeekly, CheckBox.Sunday, Translation.Sunday, UserDatasource.Sunday, 80);

            B1StaticText monthlyDayInMonth = StaticTexts.AddToPane(PaneLevels.ScheduleMonthly, StaticText.DayOfTheMonth, Translation.DayOfTheMonth, 120);
            B1EditText monthlyDayInMonthEdit = EditTexts.AddToPane(PaneLevels.ScheduleMonthly, EditText.DayOfTheMonth, Translation.DayOfTheMonth, UserDatasource.DayInMonth, 88);

            B1StaticText startRecurrenceText = StaticTexts.Add(StaticText.StartRecurrence, Translation.Start, 40);
            B1EditText startRecurrence = EditTexts.Add(EditText.StartRecurrence, Translation.Start, UserDatasource.StartDate, 88);
            B1EditText endRecurrence = EditTexts.Add(EditText.EndBy, Translation.EndBy, UserDatasource.EndDate, 88);
            // End By is grouped with No End Date so the two act as one choice, and each writes
            // into its own user data source.
            B1OptionBtn radioEndNever = OptionBtns.Add(OptionBtn.NoEndDate, Translation.NoEndDate, UserDatasource.NoEndDate, string.Empty);
            B1OptionBtn radioEndBy = OptionBtns.Add(OptionBtn.EndBy, Translation.EndBy, UserDatasource.EndBy, OptionBtn.NoEndDate);
            radioEndNever.ValOff = Guid.NewGuid().ToString();
            radioEndNever.ValOn = Guid.NewGuid().ToString();
            radioEndBy.ValOff = Guid.NewGuid().ToString();
            radioEndBy.ValOn = Guid.NewGuid().ToString();
            // Each option writes an EndTypeEnum number when on and the other end type's number
            // when off. SaveSchedule, though, decides the end type from OptionBtn.EndBy.Selected.
            radioEndNever.ValOff = Convert.ToInt32(EndTypeEnum.EndBy).ToString();
            radioEndNever.ValOn = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
            radioEndBy.ValOff = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
            radioEndBy.ValOn = Convert.ToInt32(EndTypeEnum.EndBy).ToString();

            radioEndBy.Width = 80;
            radioEndNever.Width = 80;

            // Items given a range show on every pane from FromPane to ToPane. The action combos
            // stay visible on panes 2 and 3, and the schedule items on panes 5 to 10, so switching
            // sub-panes only swaps the pattern-specific items.
            SetPaneLevelFromTo(actionText, PaneLevels.Action, PaneLevels.ActionEmail);
            SetPaneLevelFromTo(comboAction, PaneLevels.Action, PaneLevels.ActionEmail);
            SetPaneLevelFromTo(fileTypeText, PaneLevels.Action, PaneLevels.ActionEmail);
            SetPaneLevelFromTo(comboType, PaneLevels.Action, PaneLevels.ActionEmail);

            SetPaneLevelFromTo(starttime, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(recurrencePattern, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rangeOfRecurrence, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rangeOfRecurrenceStatic, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(runTimeHour, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(runTimeMin, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(comboBoxType, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rectRecurrencePattern, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(rectRangeOfOccurrence, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(startRecurrenceText, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(startRecurrence, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(endRecurrence, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(radioEndNever, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            SetPaneLevelFromTo(radioEndBy, PaneLevels.Schedule, PaneLevels.ScheduleMonthly);
            
            Buttons.AddOk();
            Buttons.AddCancel();

            name.Move(5, 5);
            PlaceItems(2, true, name, editName, successEmail,editSuccessEmail, errorEmail,editErrorEmail);
            number.PlaceRightTo(editName);
            editNumber.PlaceRightTo(number);
            chkActive.PlaceAboveEx(SboButton.Ok);
            gridDashboard.Move(10, 95);
            actionText.Move(10, 95);
            comboAction.PlaceRightTo(actionText);
            fileTypeText.PlaceBelow(actionText);
            comboType.PlaceRightTo(fileTypeText);
            emailText.PlaceBelow(fileTypeText);
            editEmail.PlaceRightTo(emailText);
            // The Save folder items share the rows of the recipients items. They never show
            // together, because Save uses pane 2 and email uses pane 3.
            saveText.PlaceBelow(fileTypeText);
            saveFolder.PlaceRightTo(emailText);
            button.PlaceRightTo(saveFolder,0);
            subjectText.PlaceBelow(emailText);
            editSubject.PlaceRightTo(subjectText);
            bodyText.PlaceBelow(subjectText);
            htmlText.PlaceRightTo(bodyText);
            emailWarning.Move(10, 270);
            starttime.Move(10, 95);
            runTimeHour.PlaceRightTo(starttime);
            rangeOfRecurrenceStatic.PlaceRightTo(runTimeHour);
            runTimeMin.PlaceRightTo(rangeOfRecurrenceStatic);

            recurrencePattern.PlaceBelow(starttime);
            comboBoxType.PlaceRightTo(recurrencePattern);
            rectRecurrencePattern.PlaceBelow(recurrencePattern);
            rangeOfRecurrence.PlaceBelow(rectRecurrencePattern, 10);
            rectRangeOfOccurrence.PlaceBelow(rangeOfRecurrence);

            // Each recurrence sub-pane places its items at the same spot below the pattern label.
            // This works because only one of panes 6 to 10 shows at a time.
            minutelyText.PlaceBelow(recurrencePattern, 5);
            minutelyText.Move(5, 0);
            minutelyEdit.PlaceRightTo(minutelyText);
            hourlyText.PlaceBelow(recurrencePattern, 5);
            hourlyText.Move(5, 0);
            hourlyEdit.PlaceRightTo(hourlyText);
            noExtraItemText.PlaceBelow(recurrencePattern, 5);
            noExtraItemText.Move(5, 0);
            checkBoxMonday.PlaceBelow(recurrencePattern, 5);
            checkBoxMonday.Move(5, 0);
            checkBoxTuesday.PlaceRightTo(checkBoxMonday);
            checkBoxWednesday.PlaceRightTo(checkBoxTuesday);
            checkBoxThursday.PlaceRightTo(checkBoxWednesday);
            checkBoxFriday.PlaceBelow(checkBoxMonday);
            checkBoxSaturday.PlaceRightTo(checkBoxFriday);
            checkBoxSunday.PlaceRightTo(checkBoxSaturday);
            monthlyDayInMonth.PlaceBelow(recurrencePattern, 5);
            monthlyDayInMonth.Move(5, 0);
            monthlyDayInMonthEdit.PlaceRightTo(monthlyDayInMonth);

            startRecurrenceText.PlaceBelow(rangeOfRecurrence,5);
            startRecurrenceText.Move(5, 0);
            startRecurrence.PlaceRightTo(startRecurrenceText);
            radioEndNever.PlaceRightTo(startRecurrence);
            radioEndBy.PlaceBelow(radioEndNever);
            endRecurrence.PlaceRightTo(radioEndBy);

            runTimeMin.LinkTo(name);
            checkBoxThursday.LinkTo(name);
            endRecurrence.LinkTo(startRecurrenceText);

            // The Number item, bound to DocNum, is the browse-by item for record navigation.
            BrowseBy = EditText.Number;
            AddSupportForHebrewLanguage();
            // Stores the finished layout so that LoadedFromXml can skip this method on a later
            // run.
            SaveToXML();
        }

        /// <summary>
        /// Sets the inclusive pane range in which the item is visible.
        /// </summary>
        private static void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo) {
            item.FromPane = panelevelFrom;
            item.ToPane = panelevelTo;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property looks its item up by UID on every access.
        /// </summary>
        private B1ComboBox ComboBoxRecurrenceType {
            get { return ComboBoxes[ComboBox.RecurrenceType]; }
        }

        private B1ComboBox ComboAction {
            get { return ComboBoxes[ComboBox.Action]; }
        }

        private B1ComboBox ComboType {
            get { return ComboBoxes[ComboBox.Type]; }
        }

        private B1Grid GridDashboardSelection {
            get { return Grids[Grid.DashboardSelection]; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// The SelectFolder UID is also tested as the literal "BOY_B1" in EventItem, so the two
        /// must stay equal.
        /// </summary>
        private struct Button {
            public const string SelectFolder = "BOY_B1";
        }

    

        private struct ComboBox {
            public const string RecurrenceType = "BOY_CB2";
            public const string Action = "BOY_CB3";
            public const string Type = "BOY_CB4";
        }

        private struct CheckBox {
            public const string Active = "BOY_CK1";
        
            public const string Monday = "BOY_CK2";
            public const string Tuesday = "BOY_CK3";
            public const string Wednesday = "BOY_CK4";
            public const string Thursday = "BOY_CK5";
            public const string Friday = "BOY_CK6";
            public const string Saturday = "BOY_CK7";
            public const string Sunday = "BOY_CK8";
        }

        /// <summary>
        /// Column UIDs A, B and C hold the include check box, the hidden dashboard code and the
        /// dashboard title.
        /// </summary>
        private struct DataTable {
            public struct DashboardSelection {
                public const string Uid = "BOY_DT1";
                public struct Columns {
                    public const string Active = "A";
                    public const string Code = "B";
                    public const string Name = "C";
                }
            }
        }

        private struct EditText {
            public const string Number = "BOY_E1";
            public const string Name = "BOY_E2";

            public const string RunTimeHour = "BOY_E3";
            public const string RunTimeMin = "BOY_E4";

            public const string DayOfTheMonth = "BOY_E5";

            public const string StartRecurrence = "BOY_E6";
            public const string EndBy = "GARRINEX";

            public const string ErrorEmail = "BOY_E8";
            public const string SuccessEmail = "BOY_E9";

            public const string Minutely = "BOY_E10";
            public const string Hourly = "BOY_E11";

            public const string Recipients = "BOY_E12";

            public const string SaveFolder = "BOY_E13";

            public const string Subject = "BOY_E14";
        }

        /// <summary>
        /// Tab UIDs are this prefix plus "_" and the pane number, for example prefix_2 for the
        /// Action tab.
        /// </summary>
        private struct Folder {
            public const string FolderPrefix = "BOY_F1";
        }

        private struct Grid {
            public const string DashboardSelection = "BOY_G1";
        }

        private struct OptionBtn {
            public const string NoEndDate = "BOY_RB1";
            public const string EndBy = "BOY_RB2";
        }

        /// <summary>
        /// ActionSave equals Action, so the save items share the base Action pane 2 and are hidden
        /// when Email selects pane 3. Schedule sub-panes 6 to 10 follow the recurrence types in
        /// ChangeScheduleRecurrencePane.
        /// </summary>
        private struct PaneLevels {
            public const int Selection = 1;
            public const int Action = 2;
            public const int ActionSave = 2;
            public const int ActionEmail = 3;
            public const int Schedule = 5;
            public const int ScheduleMinutely = 6;
            public const int ScheduleHourly = 7;
            public const int ScheduleDaily = 8;
            public const int ScheduleWeekly = 9;
            public const int ScheduleMonthly = 10;

        }

        private struct Rectangle {
            public const string RecurrencePattern = "BOY_R1";
            public const string RangeOfRecurrence = "BOY_R2";
        }

        private struct StaticText {
            public const string Name = "BOY_S1";
            public const string Number = "BOY_S2";
            public const string RecurrencePattern = "BOY_S4";
            public const string RangeOfRecurrence = "BOY_S5";
            public const string TimeSeperator = "BOY_S6";
            public const string DayOfTheMonth = "BOY_S7";
            public const string StartRecurrence = "BOY_S8";
            public const string ErrorEmail = "BOY_S9";
            public const string SuccessEmail = "BOY_S10";
            public const string NoExtraOptions = "BOY_S11";
            public const string Minutely = "BOY_S12";
            public const string Hourly = "BOY_S13";
            public const string ScheduleTime = "BOY_S14";
            public const string Recipients = "BOY_S16";
            public const string Action = "BOY_S17";
            public const string Type = "BOY_S18";
            public const string SaveFolder = "BOY_S19";
            public const string Subject = "BOY_S20";
            public const string Body = "BOY_S21";
            public const string EmailWarning = "BOY_S22";
        
        }

        private struct TextArea {
            public const string Body = "BOY_TA1";
        }

        /// <summary>
        /// UIDs of the user data sources created in DesignForm. They hold the schedule values read
        /// and written by LoadSavedInformation, ClearExistingData, SetDefault and SaveSchedule.
        /// </summary>
        private struct UserDatasource {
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
        }

        #endregion
    }
}
