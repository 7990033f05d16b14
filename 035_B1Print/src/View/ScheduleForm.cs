/*
 * Builds and drives a form for scheduling print and delivery runs. The form has a Filter tab,
 * whose pane depends on the chosen mass-delivery configuration, and a Schedule tab, whose sub-pane
 * depends on the recurrence type. Each form record lives in the @BOY_85_SCHEDULES datasource. The
 * run time, recurrence, end and email settings sit in user datasources instead; they are copied
 * into a RecurringSchedule and stored through RecurringScheduleController, keyed by the GUID in
 * the record's U_BOY_CONFID column. EventItem routes tab clicks, combo selections,
 * choose-from-lists, validation and the OK button, while EventMenu and EventFormData handle add,
 * find, remove, duplicate and record loading. OpenForm builds or loads the layout, fills the
 * combos and sets defaults before the user works with the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.UI;
using SAPbouiCOM;
using SBO.Businesslogic;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;

namespace B1Print.View
{
    /// <summary>
    /// Event adapter for the schedule form. Each override calls its base handler first. The item,
    /// right-click and data handlers then act only when the event's form type is FormType, while
    /// two menu cases in EventMenu act for any form.
    /// </summary>
    public class ScheduleForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Folder item IDs are this prefix, an underscore and a pane level. For example, BOY_35_1
        /// is the Filter tab and BOY_35_4 the Schedule tab, which is how EventItem and the Folders
        /// lookups build them.
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_35";
        }


        #region Constants
        /// <summary>
        /// Pane levels for showing and hiding items. Levels 1 to 3 are the filter variants and
        /// share the posting-date and internal-number fields through a From/To pane range. Levels 4
        /// to 9 are the schedule variants, and their shared fields span 4 to 9. Level 10 holds the
        /// account-balance filter. No item is placed on 99, so switching to it leaves only the
        /// items not bound to a pane.
        /// </summary>
        private struct PaneLevel
        {
            public const int Filter = 1;
            public const int FilterDocuments = 2;
            public const int FilterPayments = 3;
            public const int Schedule = 4;
            public const int ScheduleMinutely = 5;
            public const int ScheduleHourly = 6;
            public const int ScheduleDaily = 7;
            public const int ScheduleWeekly = 8;
            public const int ScheduleMonthly = 9;
            public const int FilterAccountBalance = 10;
            public const int FilterNone = 99;
        }

        /// <summary>
        /// Item IDs of the combo boxes; the mass-configuration and action combos are disabled in
        /// Find mode by OpenForm, using these same IDs as literals.
        /// </summary>
        private struct ComboBox
        {
            public const string SelectReportConfigurtion = "BOY_37";
            public const string SelectMassConfigurtion = "BOY_2";
            public const string Action = "BOY_4";
            public const string RecurrenceType = "BOY_57";
            public const string BpGroup = "BOY_98";
        }

        private struct EditText
        {
            public const string Number = "BOY_29";
            public const string Name = "BOY_30";
            public const string PostingDateFrom = "BOY_25";
            public const string PostingDateTo = "BOY_26";
            public const string InternalNumberFrom = "BOY_27";
            public const string InternalNumberTo = "BOY_28";
            public const string RunTimeHour = "BOY_58";
            public const string RunTimeMin = "BOY_59";
            public const string DayOfTheMonth = "BOY_71";
            public const string StartRecurrence = "BOY_79";
            public const string EndBy = "BOY_78";
            public const string ErrorEmail = "BOY_82";
            public const string SuccessEmail = "BOY_83";
            public const string Minutely = "BOY_87";
            public const string Hourly = "BOY_88";
            public const string BpFrom = "BOY_96";
            public const string BpTo = "BOY_97";
        }

        private struct StaticText
        {
            public const string Name = "BOY_33";
            public const string Number = "BOY_34";
            public const string SelectMassConfigurtion = "BOY_1";
            public const string Action = "BOY_6";
            public const string PostingDateFrom = "BOY_17";
            public const string PostingDateTo = "BOY_18";
            public const string InternalNumberFrom = "BOY_19";
            public const string InternalNumberTo = "BOY_20";
            public const string SelectReportConfigurtion = "BOY_36";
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
            public const string BpCode = "BOY_92";
            public const string BpFrom = "BOY_93";
            public const string BpTo = "BOY_94";
            public const string Group = "BOY_95";
        }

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

            /// <summary>
            /// No item in DesignForm is bound to these two. They carry the kill flag and retry
            /// count from a loaded schedule back into SaveSchedule, and ClearExistingData does not
            /// reset them.
            /// </summary>
            public const string KillIfFinished = "BOY_103";
            public const string RetryCountBeforeKill = "BOY_104";
        }

        private struct CheckBox
        {
            public const string IncludeAlreadyHandled = "BOY_9";
            public const string Active = "BOY_12";
            public const string IncludDocumentsAlreadyPrinted = "BOY_13";
            public const string OpenDocumentsOnly = "BOY_15";
            public const string Monday = "BOY_69";
            public const string Tuesday = "BOY_63";
            public const string Wednesday = "BOY_64";
            public const string Thursday = "BOY_65";
            public const string Friday = "BOY_66";
            public const string Saturday = "BOY_67";
            public const string Sunday = "BOY_68";
            public const string BpIncludeBpsWithZeroBalance = "BOY_99";
            public const string ExcludeCanceled = "BOY_CB1";
        }

        /// <summary>
        /// The two option buttons form one group because EndBy is grouped with NoEndDate in
        /// DesignForm. Whether EndBy is selected decides if an end date is required and stored.
        /// </summary>
        private struct RadioButton
        {
            public const string NoEndDate = "BOY_73";
            public const string EndBy = "BOY_75";
        }

        /// <summary>
        /// Both lists are over object type "2" and filtered by CommonConditions.BpOnlyCustomers;
        /// their picks are copied in ChooseBpFrom and ChooseBpTo.
        /// </summary>
        private struct ChooseFromList
        {
            public const string BpFrom = "BOY_101";
            public const string BpTo = "BOY_102";
        }

        private struct Rectangle
        {
            public const string RecurrencePattern = "BOY_53";
            public const string RangeOfReccurence = "BOY_55";
        }

        private struct Buttons
        {
            public const string Preview = "BOY_91";
            public const string Properties = "BOY_100";
        }
        #endregion

        /// <summary>
        /// ComponentName and ServerPath are passed unchanged into every RecurringSchedule this form
        /// saves.
        /// </summary>
        private const string ComponentName = "B1PD";
        /// <summary>
        /// Serves as the form type, the key under which DesignForm saves and loads the layout XML,
        /// and the filter for incoming events.
        /// </summary>
        public const string FormType = "BOY_85_SFPRINT";
        public const string ServerPath = "\\Components\\B1PD\\B1PrintComponent.exe";

        /// <summary>
        /// Key of the All entry in the BP group combo. OpenPreviewForm turns -1 into "no group
        /// filter". HandlePaneChange also uses the same string as the key of the default
        /// report-configuration entry and compares form types to it.
        /// </summary>
        private const string BpGroupAllValue = "-1";

        public ScheduleForm(SBO.QuariFen.AddonData addonData) : base(addonData)
        {
            // Registers FormType as this adapter's form type.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The branches are tested in order and at most one runs. This matters for button "1": the
        /// before-press in add or update mode is caught first, and the after-press in add mode
        /// second.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs for every item event, before the form type is checked, and is passed this form
            // type and the name field's item ID.
            pVal.SetNextAutoNumberOnActionSucess(FormType, "BOY_30");

            if (pVal.FormTypeEx == FormType)
            {
                // Before the Filter tab switches, set the base Filter pane; HandlePaneChange then
                // moves to the variant for the selected mass-delivery configuration.
                if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter), EventState.Before))
                {
                    eventForm.PaneLevel = PaneLevel.Filter;
                    HandlePaneChange(eventForm);
                }
                else if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Schedule), EventState.Before))
                {
                    // Pane 4 is set first, so that a recurrence type that matches no case in
                    // ChangeScheduleRecurrencePane still shows the shared schedule fields.
                    eventForm.PaneLevel = PaneLevel.Schedule;
                    ChangeScheduleRecurrencePane(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    // Vi tvunget her til at gøre dette manuelt istedet for pga det alt for specielle UI Framework på denne form.
                    ValidateAndSaveSchedule(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                {
                    // Clearing must come before SetDefault, because ClearExistingData zeroes the
                    // run time and intervals that SetDefault then refills, and sets a fresh GUID
                    // for the next record.
                    ClearExistingData(eventForm);
                    SetDefault(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Preview))
                {
                    // Runs a mass delivery right away with the current filter values, without
                    // saving anything.
                    OpenPreviewForm(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.SelectMassConfigurtion, EventState.After))
                {
                    // Clicking the Filter folder, rather than setting the pane, goes through the
                    // Filter branch above, so HandlePaneChange rebuilds the report-configuration
                    // list for the new configuration.
                    eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Filter].Click();
                }
                else if (pVal.IsComboSelect(ComboBox.RecurrenceType, EventState.After))
                {
                    // Only the sub-pane changes here; interval and day values already entered for
                    // other types stay in their datasources.
                    ChangeScheduleRecurrencePane(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BpFrom, ChooseFromList.BpFrom))
                {
                    // Fills the BP-from field from the choose-from-list pick.
                    ChooseBpFrom(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BpTo, ChooseFromList.BpTo))
                {
                    ChooseBpTo(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Properties))
                {
                    OpenProperties(eventForm);
                }
                else if (pVal.IsValidate(EditText.DayOfTheMonth))
                {
                    // Checked on field validation, so a bad day is rejected before the user leaves
                    // the field and again at save for monthly schedules.
                    ValidateDayOfMonth(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Rejects a day outside 1 to 31: for example, 0 or 32 sets BubbleEvent false and shows a
        /// status bar error, while 31 passes whatever the month.
        /// </summary>
        private void ValidateDayOfMonth(B1ItemEvent pVal, B1Form eventForm)
        {
            int day = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;

            if (day < 1 || day > 31)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Shared.LRF.Translation.DayNeedToBeBetween1And31);
            }
        }

        /// <summary>
        /// Opens the BP properties form with the stored property list, and/or relation and ignore
        /// flag. SetPropertiesData writes the same three columns back into this form.
        /// </summary>
        private static void OpenProperties(B1Form eventForm)
        {
            var schedulesDatasource = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
            BpPropertiesForm.OpenForm(eventForm, schedulesDatasource.GetValueAsString("U_BOY_BPPROP"), schedulesDatasource.GetValueAsString("U_BOY_BPPROPAO"),
                schedulesDatasource.GetValueAsString("U_BOY_PBPROPI"));
        }

        /// <summary>
        /// Copies the CardCode of the first selected row into the BP-from field's bound datasource.
        /// </summary>
        private void ChooseBpFrom(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.EditTexts[EditText.BpFrom].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("CardCode",0));
        }

        /// <summary>
        /// Same as ChooseBpFrom, for the BP-to field.
        /// </summary>
        private void ChooseBpTo(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.EditTexts[EditText.BpTo].SetDatasourceValue( pVal.SelectedObjects.GetValueAsString("CardCode", 0));
        }

        /// <summary>
        /// Reads the filter columns currently in the form's datasource, including edits not yet
        /// saved, into ExecuteMassDeliveryParams and hands them to MassDeliveryForm. The schedule
        /// tab's values play no part in a preview.
        /// </summary>
        private void OpenPreviewForm(B1ItemEvent pVal, B1Form eventForm)
        {
            var dataSource = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
            
            // The action combo stores ReportEvent values as integer strings, as set up in
            // OpenForm, so a cast recovers the event.
            var reportEvent = (ReportEvent)dataSource.GetValueAsInteger("U_BOY_ACTION");
            var selectedMassConf = dataSource.GetValueAsString("U_BOY_MASS");

            var includeHandled = dataSource.GetValueAsBoolean("U_BOY_IDAH");
            var includeAlready = dataSource.GetValueAsBoolean("U_BOY_IDAP");
            bool openDocumentsOnly = dataSource.GetValueAsBoolean("U_BOY_ODSTBP");
            bool excludeCanceled = dataSource.GetValueAsBoolean("U_BOY_EXCAN");

            var postingDateFrom = dataSource.GetValueAsDateTime("U_BOY_PDF");
            var postingDateTo = dataSource.GetValueAsDateTime("U_BOY_PDT");
            var internalNumberFrom = dataSource.GetValueAsInteger("U_BOY_INF");
            var internalNumberTo = dataSource.GetValueAsInteger("U_BOY_INT");

            var bpFrom = dataSource.GetValueAsString("U_BOY_BPFROM");
            var bpTo = dataSource.GetValueAsString("U_BOY_BPTO");
            int? bpgroup = dataSource.GetValueAsInteger("U_BOY_BPGRP");

            // -1 is the All entry from OpenForm and 0 is no chosen group; both become null, so no
            // group filter is passed.
            if (bpgroup == -1 || bpgroup == 0)
            {
                bpgroup = null;
            }

            // These three values are the ones SetPropertiesData writes after the properties form
            // closes.
            var bpProperties = dataSource.GetValueAsString("U_BOY_BPPROP");
            bool ignorePropertyRelation = dataSource.GetValueAsBoolean("U_BOY_PBPROPI");
            string bpConditionRelation = dataSource.GetValueAsString("U_BOY_BPPROPAO");
            // Whether business partners with zero balance are included, from the account-balance
            // pane's checkbox.
            bool incBps = dataSource.GetValueAsBoolean("U_BOY_BPIBWZB");

            // The null and the two true arguments are fixed for every preview; all other arguments
            // come from the datasource reads above.
            var massDeliveryParams = new ExecuteMassDeliveryParams(reportEvent, null, true, true,
               selectedMassConf, includeHandled, includeAlready, internalNumberFrom, internalNumberTo,
                openDocumentsOnly, excludeCanceled, postingDateFrom, postingDateTo, bpFrom, bpTo, bpgroup, bpProperties,
                ignorePropertyRelation, bpConditionRelation, incBps);

            MassDeliveryForm.ExecuteMassDelivery(pVal, eventForm, massDeliveryParams);
        }

        /// <summary>
        /// Checks, in order, that a mass configuration and an action are chosen, and that a report
        /// configuration is chosen when the configuration's CustomFormType is 00000036. It then
        /// checks for a name, both run-time parts, a start date, an end date when End by is
        /// selected and an error email, followed by the run-time range and the recurrence-specific
        /// value. The first failure shows its message, sets BubbleEvent false and returns. When
        /// every check passes, the schedule is written during the before-event, ahead of the form's
        /// own add or update.
        /// </summary>
        private void ValidateAndSaveSchedule(B1ItemEvent pVal, B1Form eventForm)
        {
            var serverRunTimeHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
            var serverRunTimeMin = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;
            var dayInMonth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
            var minutelyInterval = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
            var hourlyInterval = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;

            // The combo stores RecuringTypeEnum values as integer strings, set up in OpenForm.
            var recurringType = (Shared.Model.RecuringTypeEnum)eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;

            var selectedMassConf = eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString();
            var config = MassDeliveryController.GetConfiguration(selectedMassConf);

            if (string.IsNullOrEmpty(selectedMassConf) || string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.Action].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(B1Print.IXVONIX.Translation.PleaseSelectDocumentAndAction);
                pVal.BubbleEvent = false;
                return;
            }

            if (config.CustomFormType == "00000036" && string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.SelectReportConfigurtion].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(B1Print.IXVONIX.Translation.PleaseSelectAReportConfiguration);
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseInputAName);
                pVal.BubbleEvent = false;
                return;
            }

            // Empty run-time parts are caught here as strings; the numeric range is checked
            // further down.
            if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsString) ||
                string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideServerRunTime);
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideAStartDate);
                pVal.BubbleEvent = false;
                return;
            }

            // An end date is only required when End by is selected; with No end date it is
            // ignored.
            if (eventForm.OptionBtns[RadioButton.EndBy].Selected && string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideEndDate);
                pVal.BubbleEvent = false;
                return;
            }

            // The success email is optional, as its label says, but an error email is always
            // required.
            if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
            {
                Notification.StatusbarError(Shared.LRF.Translation.PleaseProvideAnErrorEmail);
                pVal.BubbleEvent = false;
                return;
            }


            // Hour must be 0 to 23 and minute 0 to 59. For example, 24:00 or 7:60 are rejected,
            // and 23:59 passes.
            if (serverRunTimeHour < 0 || serverRunTimeHour > 23 || serverRunTimeMin < 0 || serverRunTimeMin > 59)
            {
                Notification.StatusbarError(Shared.LRF.Translation.InvalidServerStartTime);
                pVal.BubbleEvent = false;
                return;
            }

            // The day of month is only checked for monthly schedules; other types save whatever is
            // in the field.
            if (recurringType == RecuringTypeEnum.Monthly)
            {
                if (dayInMonth <= 0 || dayInMonth > 31)
                {
                    Notification.StatusbarError(Shared.LRF.Translation.InvalidServerDayInTheMonth);
                    pVal.BubbleEvent = false;
                    return;
                }
            }

            // Minutely intervals must be at least 5. For example, 4 is rejected and 5 passes;
            // SetDefault starts the field at 30.
            if (recurringType == RecuringTypeEnum.Minutely && minutelyInterval < 5)
            {
                Notification.StatusbarError(Shared.LRF.Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
                pVal.BubbleEvent = false;
                return;
            }

            // Hourly intervals must be 1 or more; SetDefault starts the field at 1.
            if (recurringType == RecuringTypeEnum.Hourly && hourlyInterval <= 0)
            {
                Notification.StatusbarError(Shared.LRF.Translation.InvalidHourlyInterval);
                pVal.BubbleEvent = false;
                return;
            }

            // Reached only when every check above passed.
            SaveSchedule(eventForm);


        }

        /// <summary>
        /// Builds a RecurringSchedule from the user datasources and hands it to AddOrUpdate. The
        /// record's U_BOY_CONFID GUID is the ID that LoadScheduleInformation and the remove menu
        /// use to find the same schedule.
        /// </summary>
        private void SaveSchedule(B1Form eventForm)
        {
            var name = eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString();

            var recurringType = (Shared.Model.RecuringTypeEnum)eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;

            var startDate = eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime;
            var serverRunTimeHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
            var serverRunTimeMin = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;
            // Joins the date part of the start date with the run time. For example, run time 2:30
            // gives that day at 02:30:00, and LoadScheduleInformation splits StartDate back into
            // hour and minute.
            var serverStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, serverRunTimeHour, serverRunTimeMin, 00);

            // No end is stored as DateTime.MaxValue; the end date field is read only when End by
            // is selected.
            var endType = EndTypeEnum.NoEnd;
            var endDate = DateTime.MaxValue;

            if (eventForm.OptionBtns[RadioButton.EndBy].Selected)
            {
                endType = EndTypeEnum.EndBy;
                endDate = eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime;
            }

            var monday = eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean;
            var tuesday = eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean;
            var wednesday = eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean;
            var thursday = eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean;
            var friday = eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean;
            var saturday = eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean;
            var sunday = eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean;
            var dayInMonth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
            var successEmail = eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString;
            var errorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            var confId = eventForm.DBDatasources["@BOY_85_SCHEDULES"].GetValueAsString("U_BOY_CONFID");
            // Both values come only from a previously loaded schedule or their initial state,
            // since no field on the form edits them.
            var killIfNotFinished = eventForm.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean;
            var retryCountBeforeKill = eventForm.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger;




            // Only hourly and minutely schedules carry an interval, and daily, weekly and monthly
            // send 0. The weekday flags and day of month are sent for every type.
            var interval = 0;
            if (recurringType == RecuringTypeEnum.Hourly)
            {
                interval = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;
            }
            else if (recurringType == RecuringTypeEnum.Minutely)
            {
                interval = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
            }


            var schedule = new RecurringSchedule(confId, name, ComponentName, ServerPath, dayInMonth, interval, recurringType,
                endType, monday, tuesday, wednesday,
                thursday, friday, saturday, sunday,
                serverStartDate, endDate, successEmail, errorEmail, killIfNotFinished, retryCountBeforeKill);

            // A new controller is made per save; the form keeps no controller state between calls.
            var controller = new RecurringScheduleController();
            controller.AddOrUpdate(schedule);

        }

        /// <summary>
        /// Maps the recurrence type held in the user datasource to sub-panes 5 to 9. A value
        /// matching no case leaves the pane unchanged.
        /// </summary>
        private void ChangeScheduleRecurrencePane(B1Form eventForm)
        {
            RecuringTypeEnum recType = (RecuringTypeEnum)eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;

            switch (recType)
            {
                case RecuringTypeEnum.Minutely:
                    eventForm.PaneLevel = PaneLevel.ScheduleMinutely;
                    break;
                case RecuringTypeEnum.Hourly:
                    eventForm.PaneLevel = PaneLevel.ScheduleHourly;
                    break;
                case RecuringTypeEnum.Daily:
                    eventForm.PaneLevel = PaneLevel.ScheduleDaily;
                    break;
                case RecuringTypeEnum.Weekly:
                    eventForm.PaneLevel = PaneLevel.ScheduleWeekly;
                    break;
                case RecuringTypeEnum.Monthly:
                    eventForm.PaneLevel = PaneLevel.ScheduleMonthly;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the report-configuration combo for the selected mass-delivery configuration and
        /// picks the Filter pane variant for its form type. Four flags then show or hide items
        /// across panes. With no configuration selected, the combo stays empty, the pane stays as
        /// the caller set it and all flags stay true. Everything runs inside Freeze, so the many
        /// changes are drawn once.
        /// </summary>
        private static void HandlePaneChange(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                bool showBasePane = true;
                bool showDocumentPane = true;
                bool showExtraButtonPane = true;
                bool showRecurringOptionsPane = true;

                var selectedMassConfig = eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString();
                var actionComboBox = eventForm.ComboBoxes[ComboBox.SelectReportConfigurtion];
                // The list is cleared first, but the selected key is still read from the
                // datasource below. A choice that stays valid for the new form type therefore
                // survives the rebuild.
                actionComboBox.ValidValues.Clear();
                if (!string.IsNullOrEmpty(selectedMassConfig))
                {
                    var selectedMassConfiguration = MassDeliveryController.GetConfiguration(selectedMassConfig);
                    var formType = MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedMassConfiguration.ConfigurationType);
                    var actionDataSource = actionComboBox.GetDataSourceValueAsString();


                    // Only active report configurations of this form type are listed, keyed by
                    // their key as a string and showing the description.
                    var datasourceForFormType = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType)
                        .Where(x => x.Value.Active);
                    var keys = datasourceForFormType.ToDictionary(x => x.Key.ToString(), y => y.Value.Description);
                    // If any configuration of this form type, active or not, is marked default, an
                    // entry with key -1 for the default selection is put in front.
                    if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType).Any(x => x.Value.Default))
                    {
                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupAllValue, Translation.DefaultBPSelection), ref keys);
                    }

                    actionComboBox.SetValidValues(keys);

                    // Keeps the previous choice if it is still listed, otherwise falls back to -1
                    // when a default exists, else to empty. For example, if keys 3 and 5 were
                    // listed with 5 chosen, and the new form type lists only 3 plus a default, the
                    // result is -1.
                    if (!string.IsNullOrEmpty(actionDataSource) && keys.ContainsKey(actionDataSource))
                    {
                        actionComboBox.SetDatasourceValue(actionDataSource);
                    }
                    else if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType).Any(x => x.Value.Default))
                    {
                        actionComboBox.SetDatasourceValue(BpGroupAllValue);
                    }
                    else
                    {
                        actionComboBox.SetDatasourceValue(string.Empty);
                    }



                    // These form types use the documents pane (2). The checkbox BOY_15 is
                    // captioned Released only for 65211 and Open only for the others.
                    if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType) || formType == "85"
                        || formType == "940" || formType == "1250000940"
                        || formType == "720" || formType == "721"
                        || formType == "65211")
                    {
                        eventForm.PaneLevel = PaneLevel.FilterDocuments;

                        var orderOrProdOnlyCheckbox = eventForm.CheckBoxes["BOY_15"];
                        if (formType == "65211")
                        {
                            orderOrProdOnlyCheckbox.Caption = Translation.ReleasedOnly;
                        }
                        else
                        {
                            orderOrProdOnlyCheckbox.Caption = Translation.OpenOnly;
                        }
                    }
                    else if (formType == "170" || formType == "426")
                    {
                        eventForm.PaneLevel = PaneLevel.FilterPayments;
                    }
                    else if (formType == "672")
                    {
                        eventForm.PaneLevel = PaneLevel.Filter;
                        showBasePane = false;
                    }
                    else if (formType == "BOY_85_ACCTBAL")
                    {
                        eventForm.PaneLevel = PaneLevel.FilterAccountBalance;
                        showBasePane = false;
                        showDocumentPane = false;
                    }
                    else if (formType == BpGroupAllValue)
                    {
                        eventForm.PaneLevel = PaneLevel.FilterNone;
                        showBasePane = false;
                        showDocumentPane = false;
                        showExtraButtonPane = false;
                    }
                    else if (selectedMassConfiguration.ConfigurationType == "00000036")
                    {
                        eventForm.PaneLevel = PaneLevel.FilterNone;
                        showDocumentPane = false;
                        showRecurringOptionsPane = false;
                        showBasePane = false;
                    }
                    else
                    {
                        eventForm.PaneLevel = PaneLevel.Filter;
                    }
                }

                // Visibility is set on top of the pane ranges from DesignForm. In the 672 case the
                // pane is 1, where these items would otherwise show.
                var postDateStatic = eventForm.StaticTexts[StaticText.PostingDateFrom];
                var postDateToStatic = eventForm.StaticTexts[StaticText.PostingDateTo];
                var internalNumberStatic = eventForm.StaticTexts[StaticText.InternalNumberFrom];
                var internalNumberToStatic = eventForm.StaticTexts[StaticText.InternalNumberTo];

                var postingDateFrom = eventForm.EditTexts[EditText.PostingDateFrom];
                var postingDateTo = eventForm.EditTexts[EditText.PostingDateTo];
                var internalNumberFrom = eventForm.EditTexts[EditText.InternalNumberFrom];
                var internalNumberTo = eventForm.EditTexts[EditText.InternalNumberTo];

                postDateStatic.Visible = showBasePane;
                postDateToStatic.Visible = showBasePane;
                internalNumberStatic.Visible = showBasePane;
                internalNumberToStatic.Visible = showBasePane;
                postingDateFrom.Visible = showBasePane;
                postingDateTo.Visible = showBasePane;
                internalNumberFrom.Visible = showBasePane;
                internalNumberTo.Visible = showBasePane;
                // BOY_36 and BOY_37 are the IDs of the report-configuration label and combo,
                // BOY_91 is Preview and BOY_9 is the already-handled checkbox.
                eventForm.EditTexts["BOY_36"].Visible = showRecurringOptionsPane;
                eventForm.ComboBoxes["BOY_37"].Visible = showRecurringOptionsPane;
                eventForm.Buttons["BOY_91"].Visible = showExtraButtonPane;
                eventForm.CheckBoxes["BOY_9"].Visible = showDocumentPane;
            }
        }

        #region EventMenu
        /// <summary>
        /// The auto-number setup and the CompanyScheduleController cache reset run on every menu
        /// event before the switch, whichever form raised it.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);
            CompanyScheduleController.ResetCache();
            switch (pVal.MenuUID)
            {
                case "BOY_85_SCHEDULES":
                    // The menu entry opens a new schedule form once the click has been handled.
                    if (!pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                // Entry added by EventRightClick; it opens the configuration form for the mass
                // configuration selected on this form.
                case "BOY_85_SCHEDULES_R":
                    if (!pVal.BeforeAction)
                    {
                        MassDeliveryConfigurationForm.OpenForm(eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString());
                    }
                    break;
                // 1282 is the standard Add menu. Clear first, then fill defaults, including a new
                // GUID.
                case "1282":
                    if (eventForm.TypeEx == FormType)
                    {
                        ClearExistingData(eventForm);
                        SetDefault(eventForm);
                    }
                    break;
                // 1281 is the standard Find menu. It moves to Filter, disables Duplicate (1287)
                // and clears the user datasources without filling defaults.
                case "1281":
                    if (eventForm.TypeEx == FormType)
                    {
                        eventForm.EditTexts[EditText.Name].Focus();
                        eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Filter].Click();
                        eventForm.EnableMenu("1287", false);

                        ClearExistingData(eventForm);
                    }
                    break;
                // 1283 is the standard Remove menu. Before the action the user is asked again, but
                // only if the event is still bubbling. A refusal cancels the removal; otherwise
                // the schedule with this record's GUID is deleted before the record itself.
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        if (pVal.BubbleEvent && !Notification.Prompt(Shared.LRF.Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                            return;
                        }

                        var confId = eventForm.DBDatasources["@BOY_85_SCHEDULES"].GetValueAsString("U_BOY_CONFID");
                        new RecurringScheduleController().Remove(confId);
                        ClearExistingData(eventForm);
                    }
                    break;
                // 1287 is the standard Duplicate menu. After the copy, a new number and a fresh
                // GUID keep the copy from sharing, and on save overwriting, the source record's
                // schedule.
                case "1287":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        eventForm.EnableMenu("1287", false);
                        eventForm.SetNextAutoNumber(EditText.Name);
                        eventForm.DBDatasources["@BOY_85_SCHEDULES"].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Defaults for a new schedule: start today at 02:00, no end, Daily, and intervals of 30
        /// minutes and 1 hour ready if the type is changed. U_BOY_CONFID gets a new GUID. Weekdays,
        /// day of month and emails keep what ClearExistingData left.
        /// </summary>
        private void SetDefault(B1Form eventForm)
        {
            eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = (int)EndTypeEnum.NoEnd;
            eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = DateTime.Today;
            eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 2;
            eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 30;
            eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 1;
            eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = (int)RecuringTypeEnum.Daily;
            eventForm.DBDatasources["@BOY_85_SCHEDULES"].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
        }

        private static void ClearExistingData(B1Form eventForm)
        {
            eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = false;

            eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = (int)EndTypeEnum.NoEnd;
            eventForm.EnableMenu("1287", false);
            // Going through the Filter folder click also re-evaluates the filter pane for whatever
            // configuration is selected.
            eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Filter].Click();
        }
        #endregion

        #region EventRightClick
        /// <summary>
        /// Adds the configuration menu entry before the context menu opens and removes it
        /// afterwards. It therefore appears only on this form and only for users the super-user
        /// check accepts outside browser mode.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction)
                {
                    if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                    {
                        B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_85_SCHEDULES_R", B1Print.IXVONIX.Translation.MassDeliveryConfiguration,
                            AddonData.GetAddonResourceFolder() + "\\print_and_delivery_edit.bmp");
                    }
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_SCHEDULES_R");
                }
            }
        }
        #endregion

        #region EventFormData
        /// <summary>
        /// After a record loads successfully, the form goes to the Filter tab and enables
        /// Duplicate, which Find and ClearExistingData disable. It then fills the schedule fields
        /// from the stored schedule.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            var type = pVal.FormTypeEx;

            switch (type)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Filter].Click();
                        eventForm.EnableMenu("1287", true);

                        LoadScheduleInformation(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fetches the schedule by the record's GUID and copies it into the user datasources, the
        /// reverse of SaveSchedule. The run time is taken from the hour and minute of StartDate.
        /// </summary>
        private void LoadScheduleInformation(B1Form eventForm)
        {

            var confId = eventForm.DBDatasources["@BOY_85_SCHEDULES"].GetValueAsString("U_BOY_CONFID");
            var controller = new RecurringScheduleController();

            var schedule = controller.Get(confId);

            if (schedule != null)
            {
                eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = (int)schedule.RecuringType;
                eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = schedule.StartDate;
                eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
                eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = schedule.StartDate.Minute;

                if (schedule.EndType == EndTypeEnum.EndBy)
                {
                    // Both option-button datasources get the EndBy value. With the ValOn and
                    // ValOff values set in DesignForm, that turns No end date off and End by on.
                    eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = (int)EndTypeEnum.EndBy;
                    eventForm.UserDatasources[UserdataSource.EndBy].ValueAsInteger = (int)EndTypeEnum.EndBy;
                    eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime = schedule.EndDate;
                }
                else
                {
                    eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = (int)EndTypeEnum.NoEnd;
                }

                eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = schedule.Monday;
                eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = schedule.Tuesday;
                eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = schedule.Wednesday;
                eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = schedule.Thursday;
                eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = schedule.Friday;
                eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = schedule.Saturday;
                eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = schedule.Sunday;
                eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = schedule.DayInMonth;
                eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = schedule.SuccessEmail;
                eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = schedule.ErrorEmail;
                eventForm.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean = schedule.KillIfNotFinished;
                eventForm.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger = schedule.RetryCountBeforeKill;

                // Only the interval of the loaded type is set; the other interval field keeps its
                // previous value.
                if (schedule.RecuringType == RecuringTypeEnum.Hourly)
                {
                    eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = schedule.Interval;
                }
                else if (schedule.RecuringType == RecuringTypeEnum.Minutely)
                {
                    eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = schedule.Interval;
                }

            }
            else
            {
                // With no schedule for this GUID, the user is warned and the record gets a new
                // GUID, so the next save writes the re-entered schedule under a fresh ID.
                Notification.MessageBox(Shared.LRF.Translation.ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
                eventForm.DBDatasources["@BOY_85_SCHEDULES"].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            }
        }
        #endregion

        #region OpenForm
        /// <summary>
        /// Opens the form and fills what the saved layout does not hold: combo valid values,
        /// mode-dependent enabling, the BP group list, the next number and the defaults.
        /// </summary>
        public void OpenForm()
        {
            var eventForm = DesignForm();
            using (eventForm.Freeze())
            {
                eventForm.AddEnviromentInformationToTitle();
                var configurationList = MassDeliveryController.GetConfigurationsForScheduleAsValidValues();
                eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].SetValidValues(configurationList);

                var actionCombo = eventForm.ComboBoxes[ComboBox.Action];
                actionCombo.ExpandType = BoExpandType.et_ValueDescription;
                // Keys are the integer values of ReportEvent, which OpenPreviewForm casts back
                // from U_BOY_ACTION.
                var actions = new Dictionary<string, string>
                {
                    {Convert.ToInt32(ReportEvent.EmailButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Email},
                    {Convert.ToInt32(ReportEvent.PrintButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Print},
                    {Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile}
                };

                actionCombo.SetValidValues(actions);

                var recurringTypeCombo = eventForm.ComboBoxes[ComboBox.RecurrenceType];
                recurringTypeCombo.ExpandType = BoExpandType.et_ValueDescription;
                // Keys are the integer values of RecuringTypeEnum, which the save, load and pane
                // code cast back.
                var recurringTypes = new Dictionary<string, string>
                {
                    {Convert.ToInt32(RecuringTypeEnum.Minutely).ToString(), Shared.LRF.Translation.Minutely},
                    {Convert.ToInt32(RecuringTypeEnum.Hourly).ToString(), Shared.LRF.Translation.Hourly},
                    {Convert.ToInt32(RecuringTypeEnum.Daily).ToString(), Shared.LRF.Translation.Daily},
                    {Convert.ToInt32(RecuringTypeEnum.Weekly).ToString(), Shared.LRF.Translation.Weekly},
                    {Convert.ToInt32(RecuringTypeEnum.Monthly).ToString(), Shared.LRF.Translation.Monthly}
                };

                recurringTypeCombo.SetValidValues(recurringTypes);

                // Find mode disables the action, mass-configuration, report-configuration and
                // recurrence combos and Preview. Add mode disables the number and Preview, and OK
                // mode disables the number.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, "BOY_4", "BOY_2", "BOY_37", "BOY_57", Buttons.Preview);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, "BOY_29", Buttons.Preview);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, "BOY_29");

                // Account balance
                var bpGroupValues = ValidValuesHelper.Common.BpCustomerGroups;
                // The All entry with key -1 goes first and is selected; OpenPreviewForm treats -1
                // as no group filter.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupAllValue, SBO.QuariFen.LRF.SboTranslation.All), ref bpGroupValues);
                var accountBalanceBpGroupField = eventForm.ComboBoxes[ComboBox.BpGroup];
                accountBalanceBpGroupField.ExpandType = BoExpandType.et_ValueDescription;
                accountBalanceBpGroupField.SetValidValues(bpGroupValues);
                accountBalanceBpGroupField.SetDatasourceValue(BpGroupAllValue);




                // The number is set before SetDefault, which adds the GUID and schedule defaults
                // to the fresh form.
                eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Filter].Click();
                eventForm.SetNextAutoNumber(EditText.Name);
                SetDefault(eventForm);
            }
        }

        /// <summary>
        /// Loads the layout saved under FormType. Only if none is found is it built here and saved.
        /// While a saved layout exists, changes to the building code below do not reach the form.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.Schedules, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 430, 405, "BOY_85_SCHEDULE",
                    true);

                // Checkbox and option-button datasources are one-character text; the day, run time
                // and intervals are numbers.
                eventForm.UserDatasources.Add(UserdataSource.StartDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(UserdataSource.EndDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(UserdataSource.Monday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.RecuringType, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserdataSource.Tuesday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Wednesday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Thursday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Friday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Saturday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Sunday, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.DayInMonth, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserdataSource.RunTimeHour, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.RunTimeMin, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.NoEndDate, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.EndBy, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.Minutely, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.Hourly, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.KillIfFinished, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);

                // Two tabs, Filter and Schedule, whose IDs become BOY_35_1 and BOY_35_4 through
                // the folder prefix.
                var folderNames = new Dictionary<int, string>
                {
                    {PaneLevel.Filter, Translation.Filter},
                    {PaneLevel.Schedule, Translation.Schedule}
                };
                eventForm.Folders.AddRangeEx(Folders.FolderPrefix, folderNames, 400, 200, 5, 100);
                eventForm.Buttons.AddBottomRight(Buttons.Preview, Translation.Preview);

                //Base
                var nameStatic = eventForm.StaticTexts.Add(StaticText.Name, SBO.QuariFen.LRF.SboTranslation.Name, 130);
                var numberStatic = eventForm.StaticTexts.Add(StaticText.Number, SBO.QuariFen.LRF.SboTranslation.Number, 40);
                var selectMassConfigStatic = eventForm.StaticTexts.Add(StaticText.SelectMassConfigurtion, Translation.SelectMasDelivery, 130);
                var selectReportConfigStatic = eventForm.StaticTexts.Add(StaticText.SelectReportConfigurtion, Translation.SelectReportConfiguration, 130);
                var actionStatic = eventForm.StaticTexts.Add(StaticText.Action, Translation.SelectReportAction, 130);
                var successEmailStatic = eventForm.StaticTexts.Add(StaticText.SuccessEmail, Shared.LRF.Translation.SuccessEmail + " (" + Shared.LRF.Translation.Optional + ")", 130);
                var errorEmailStatic = eventForm.StaticTexts.Add(StaticText.ErrorEmail, Shared.LRF.Translation.ErrorEmail, 130);


                // Record fields bind to @BOY_85_SCHEDULES columns; the email fields below bind to
                // user datasources instead.
                var numberText = eventForm.EditTexts.Add(EditText.Number, SBO.QuariFen.LRF.SboTranslation.Number, "@BOY_85_SCHEDULES", "DocNum", 35);
                var nameText = eventForm.EditTexts.Add(EditText.Name, SBO.QuariFen.LRF.SboTranslation.Name, "@BOY_85_SCHEDULES", "U_BOY_NAME", 105);
                var massConfigCombo = eventForm.ComboBoxes.Add(ComboBox.SelectMassConfigurtion, true, "@BOY_85_SCHEDULES", "U_BOY_MASS", 210);
                var actionConfigCombo = eventForm.ComboBoxes.Add(ComboBox.SelectReportConfigurtion, true, "@BOY_85_SCHEDULES", "U_BOY_RCONF", 210);
                var actionCombo = eventForm.ComboBoxes.Add(ComboBox.Action, true, "@BOY_85_SCHEDULES", "U_BOY_ACTION", 210);

                var activeCheck = eventForm.CheckBoxes.Add(CheckBox.Active, SBO.QuariFen.LRF.SboTranslation.Active + " " + Shared.LRF.Translation.NbServerComponentNeedToBeInstalledAndConfigured, "@BOY_85_SCHEDULES", "U_BOY_ACTIVE", 360);
                var successEmail = eventForm.EditTexts.Add(EditText.SuccessEmail, Shared.LRF.Translation.SuccessEmail,
                    UserdataSource.SuccessEmail, 210);
                var errorEmail = eventForm.EditTexts.Add(EditText.ErrorEmail, Shared.LRF.Translation.ErrorEmail, UserdataSource.ErrorEmail, 210);

                //Documents filter
                var includeAlreadyPrintedCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterDocuments, CheckBox.IncludDocumentsAlreadyPrinted,
                    B1Print.IXVONIX.Translation.IncludeDocumentsAlreadyPrinted, "@BOY_85_SCHEDULES", "U_BOY_IDAP", 300);
                var openDocumentsOnlyCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterDocuments, CheckBox.OpenDocumentsOnly, B1Print.IXVONIX.Translation.OpenOnly,
                    "@BOY_85_SCHEDULES", "U_BOY_ODSTBP", 300);
                var excludeCanceledCheckBox = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterDocuments, CheckBox.ExcludeCanceled,
                    B1Print.IXVONIX.Translation.ExcludeCanceledAndCancelationMarketingDocuments, "@BOY_85_SCHEDULES", "U_BOY_EXCAN", 300);

                // The already-printed box spans panes 2 to 3, so it shows for payments too;
                // open-only and exclude-canceled stay on pane 2 only.
                includeAlreadyPrintedCheck.Panelevel(PaneLevel.FilterDocuments, PaneLevel.FilterPayments);

                var includeAlreadyHandledCheck = eventForm.CheckBoxes.Add(CheckBox.IncludeAlreadyHandled,
                   B1Print.IXVONIX.Translation.IncludeDocumentsAlreadyHandledByB1PrintDelivery, "@BOY_85_SCHEDULES", "U_BOY_IDAH", 300);

                //Documents filter
                var postDateStatic = eventForm.StaticTexts.Add(StaticText.PostingDateFrom, B1Print.IXVONIX.Translation.PostingDateFrom, 125);
                var postDateToStatic = eventForm.StaticTexts.Add(StaticText.PostingDateTo, SBO.QuariFen.LRF.SboTranslation.To, 20);
                var internalNumberStatic = eventForm.StaticTexts.Add(StaticText.InternalNumberFrom, B1Print.IXVONIX.Translation.InternalNumberFrom, 125);
                var internalNumberToStatic = eventForm.StaticTexts.Add(StaticText.InternalNumberTo, SBO.QuariFen.LRF.SboTranslation.To, 20);

                // These items span panes 1 to 3, so they show on the base, documents and payments
                // filters unless HandlePaneChange hides them.
                includeAlreadyHandledCheck.FromPane = PaneLevel.Filter;
                includeAlreadyHandledCheck.ToPane = PaneLevel.FilterPayments;
                postDateStatic.FromPane = PaneLevel.Filter;
                postDateStatic.ToPane = PaneLevel.FilterPayments;
                postDateToStatic.FromPane = PaneLevel.Filter;
                postDateToStatic.ToPane = PaneLevel.FilterPayments;
                internalNumberStatic.FromPane = PaneLevel.Filter;
                internalNumberStatic.ToPane = PaneLevel.FilterPayments;
                internalNumberToStatic.FromPane = PaneLevel.Filter;
                internalNumberToStatic.ToPane = PaneLevel.FilterPayments;

                var postingDateFrom = eventForm.EditTexts.Add(EditText.PostingDateFrom, B1Print.IXVONIX.Translation.PostingDateFrom, "@BOY_85_SCHEDULES", "U_BOY_PDF");
                var postingDateTo = eventForm.EditTexts.Add(EditText.PostingDateTo, SBO.QuariFen.LRF.SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_PDT");

                var internalNumberFrom = eventForm.EditTexts.Add(EditText.InternalNumberFrom, B1Print.IXVONIX.Translation.InternalNumberFrom, "@BOY_85_SCHEDULES", "U_BOY_INF");
                var internalNumberTo = eventForm.EditTexts.Add(EditText.InternalNumberTo, SBO.QuariFen.LRF.SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_INT");

                SetPaneLevelFromTo(postingDateFrom, PaneLevel.Filter, PaneLevel.FilterPayments);
                SetPaneLevelFromTo(postingDateTo, PaneLevel.Filter, PaneLevel.FilterPayments);
                SetPaneLevelFromTo(internalNumberFrom, PaneLevel.Filter, PaneLevel.FilterPayments);
                SetPaneLevelFromTo(internalNumberTo, PaneLevel.Filter, PaneLevel.FilterPayments);


                // Account balance filter
                eventForm.ChooseFromLists.Add(ChooseFromList.BpFrom, "2", false, CommonConditions.BpOnlyCustomers);
                eventForm.ChooseFromLists.Add(ChooseFromList.BpTo, "2", false, CommonConditions.BpOnlyCustomers);
                var bpCodeFilterStatic = eventForm.StaticTexts.AddToPane(PaneLevel.FilterAccountBalance, StaticText.BpCode, SBO.QuariFen.LRF.SboTranslation.BpCode, 60);
                var bpFromFilterStatic = eventForm.StaticTexts.AddToPane(PaneLevel.FilterAccountBalance, StaticText.BpFrom, SBO.QuariFen.LRF.SboTranslation.From, 40);
                var bpToFilterStatic = eventForm.StaticTexts.AddToPane(PaneLevel.FilterAccountBalance, StaticText.BpTo, SBO.QuariFen.LRF.SboTranslation.To, 40);
                var bpGroupFilterStatic = eventForm.StaticTexts.AddToPane(PaneLevel.FilterAccountBalance, StaticText.Group, SBO.QuariFen.LRF.SboTranslation.Group, 60);
                var bpFromFilter = eventForm.EditTexts.AddToPane(PaneLevel.FilterAccountBalance, EditText.BpFrom, SBO.QuariFen.LRF.SboTranslation.From, "@BOY_85_SCHEDULES", "U_BOY_BPFROM");
                bpFromFilter.SetChooseFromList(ChooseFromList.BpFrom, "CardCode");
                var bpToFilter = eventForm.EditTexts.AddToPane(PaneLevel.FilterAccountBalance, EditText.BpTo, SBO.QuariFen.LRF.SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_BPTO");
                bpToFilter.SetChooseFromList(ChooseFromList.BpTo, "CardCode");
                var bpGroupFilter = eventForm.ComboBoxes.AddToPane(PaneLevel.FilterAccountBalance, ComboBox.BpGroup, true, "@BOY_85_SCHEDULES", "U_BOY_BPGRP", 282);
                var bpPropertiesBtn = eventForm.Buttons.AddToPane(PaneLevel.FilterAccountBalance, Buttons.Properties, SBO.QuariFen.LRF.SboTranslation.Properties);
                var bpIncludeBpsWithZeroBalance = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterAccountBalance, CheckBox.BpIncludeBpsWithZeroBalance, Translation.IncludeBusinessPartnersWithZeroBalance,
                    "@BOY_85_SCHEDULES", "U_BOY_BPIBWZB", 285);



                //Recurring types
                var serverStartTimeStatic = eventForm.StaticTexts.AddToPane(PaneLevel.Schedule, StaticText.ScheduleTime, Shared.LRF.Translation.ServerStartTime, 125);
                var recurringTypeStatic = eventForm.StaticTexts.AddToPane(PaneLevel.Schedule, StaticText.RecurrencePattern, Shared.LRF.Translation.RecurrencePattern, 125);
                var recuringRangeStatic = eventForm.StaticTexts.AddToPane(PaneLevel.Schedule, StaticText.RangeOfRecurrence, Shared.LRF.Translation.RangeOfRecurrence, 125);
                var timeSeperatorStatic = eventForm.StaticTexts.AddToPane(PaneLevel.Schedule, StaticText.TimeSeperator, ":", 5);
                var runTimeHourText = eventForm.EditTexts.AddToPane(PaneLevel.Schedule, EditText.RunTimeHour, Shared.LRF.Translation.ServerRunTime, UserdataSource.RunTimeHour, 25);
                var runTimeMinText = eventForm.EditTexts.AddToPane(PaneLevel.Schedule, EditText.RunTimeMin, Shared.LRF.Translation.ServerRunTime, UserdataSource.RunTimeMin, 25);
                // The recurrence combo is bound to the user datasource that
                // ChangeScheduleRecurrencePane and SaveSchedule read.
                var recuringRangeCombo = eventForm.ComboBoxes.AddToPane(PaneLevel.Schedule, ComboBox.RecurrenceType, true, UserdataSource.RecuringType, 211);
                var recuringRangeLine = eventForm.Rectangles.AddToPane(PaneLevel.Schedule, Rectangle.RecurrencePattern, 390, 60);

                var recuringPatternLine = eventForm.Rectangles.AddToPane(PaneLevel.Schedule, Rectangle.RangeOfReccurence, 390, 60);

                // Each sub-pane's items sit on one level from 5 to 9, so only the set for the
                // current recurrence type shows.
                var minutelyStatic = eventForm.StaticTexts.AddToPane(PaneLevel.ScheduleMinutely, StaticText.Minutely, Shared.LRF.Translation.IntervalInMinutes, 120);
                var minutelyText = eventForm.EditTexts.AddToPane(PaneLevel.ScheduleMinutely, EditText.Minutely, Shared.LRF.Translation.IntervalInMinutes, UserdataSource.Minutely, 88);
                var hourlyStatic = eventForm.StaticTexts.AddToPane(PaneLevel.ScheduleHourly, StaticText.Hourly, Shared.LRF.Translation.IntervalInHours, 120);
                var hourlyText = eventForm.EditTexts.AddToPane(PaneLevel.ScheduleHourly, EditText.Hourly, Shared.LRF.Translation.IntervalInHours, UserdataSource.Hourly, 88);


                var noExtraOptions = eventForm.StaticTexts.AddToPane(PaneLevel.ScheduleDaily, StaticText.NoExtraOptions, Shared.LRF.Translation.NoExtraOptions, 125);
                var mondayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Monday, Shared.LRF.Translation.Monday, UserdataSource.Monday, 80);
                var tuesdayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Tuesday, Shared.LRF.Translation.Tuesday, UserdataSource.Tuesday, 80);
                var wednesdayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Wednesday, Shared.LRF.Translation.Wednesday, UserdataSource.Wednesday, 80);
                var thursdayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Thursday, Shared.LRF.Translation.Thursday, UserdataSource.Thursday, 80);
                var fridayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Friday, Shared.LRF.Translation.Friday, UserdataSource.Friday, 80);
                var saturdayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Saturday, Shared.LRF.Translation.Saturday, UserdataSource.Saturday, 80);
                var sundayCheck = eventForm.CheckBoxes.AddToPane(PaneLevel.ScheduleWeekly, CheckBox.Sunday, Shared.LRF.Translation.Sunday, UserdataSource.Sunday, 80);

                var dayOfMonthStatic = eventForm.StaticTexts.AddToPane(PaneLevel.ScheduleMonthly, StaticText.DayOfTheMonth, Shared.LRF.Translation.DayOfTheMonth, 120);
                var dayOfMonthText = eventForm.EditTexts.AddToPane(PaneLevel.ScheduleMonthly, EditText.DayOfTheMonth, Shared.LRF.Translation.DayOfTheMonth,
                    UserdataSource.DayInMonth, 88);


                var startRangeStatic = eventForm.StaticTexts.AddToPane(PaneLevel.Schedule, StaticText.StartRecurrence, B1Print.IXVONIX.Translation.Start, 40);
                var startRecuringText = eventForm.EditTexts.AddToPane(PaneLevel.Schedule, EditText.StartRecurrence, B1Print.IXVONIX.Translation.Start, UserdataSource.StartDate, 88);
                var endRecuringText = eventForm.EditTexts.AddToPane(PaneLevel.Schedule, EditText.EndBy, Shared.LRF.Translation.EndBy, UserdataSource.EndDate, 88);

                // NoEndDate starts the group and EndBy joins it, so selecting one clears the
                // other.
                var endTypeNoEnd = eventForm.OptionBtns.AddToPane(PaneLevel.Schedule, RadioButton.NoEndDate, Shared.LRF.Translation.NoEndDate, UserdataSource.NoEndDate, string.Empty);
                var endTypeEndBy = eventForm.OptionBtns.AddToPane(PaneLevel.Schedule, RadioButton.EndBy, Shared.LRF.Translation.EndBy, UserdataSource.EndBy, RadioButton.NoEndDate);
                endTypeNoEnd.ValOff = Guid.NewGuid().ToString();
                endTypeNoEnd.ValOn = Guid.NewGuid().ToString();
                endTypeEndBy.ValOff = Guid.NewGuid().ToString();
                endTypeEndBy.ValOn = Guid.NewGuid().ToString();

                // Each button stores an EndTypeEnum integer: on gives its own type and off gives
                // the other, which LoadScheduleInformation relies on.
                endTypeNoEnd.ValOff = Convert.ToInt32(EndTypeEnum.EndBy).ToString();
                endTypeNoEnd.ValOn = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
                endTypeEndBy.ValOff = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
                endTypeEndBy.ValOn = Convert.ToInt32(EndTypeEnum.EndBy).ToString();

                endTypeEndBy.Width = 80;
                endTypeNoEnd.Width = 80;





                // The shared schedule items span 4 to 9, so they stay visible on every recurrence
                // sub-pane.
                SetPaneLevelFromTo(serverStartTimeStatic, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(recurringTypeStatic, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(recuringRangeStatic, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(timeSeperatorStatic, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(runTimeHourText, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(runTimeMinText, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(recuringRangeCombo, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(recuringRangeLine, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(recuringPatternLine, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(startRangeStatic, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(startRecuringText, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(endRecuringText, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(endTypeNoEnd, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(endTypeEndBy, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);


                nameStatic.Move(5, 5);

                // Places the base fields as label and field pairs in two columns, starting from
                // the name label.
                eventForm.PlaceItems(2, true, nameStatic, nameText, selectMassConfigStatic, massConfigCombo, selectReportConfigStatic, actionConfigCombo,
                    actionStatic, actionCombo, successEmailStatic, successEmail, errorEmailStatic, errorEmail);

                numberStatic.PlaceRightTo(nameText);
                numberText.PlaceRightTo(numberStatic);
                activeCheck.PlaceAboveEx("1");
                //Documents filter

                postDateStatic.Move(10, 125);
                eventForm.PlaceItems(4, true, postDateStatic,  postingDateFrom, postDateToStatic,
                    postingDateTo, internalNumberStatic, internalNumberFrom, internalNumberToStatic, internalNumberTo);

                includeAlreadyHandledCheck.PlaceBelow(internalNumberStatic, 8);
                includeAlreadyPrintedCheck.PlaceBelow(includeAlreadyHandledCheck, 10);
                openDocumentsOnlyCheck.PlaceBelow(includeAlreadyPrintedCheck);
                excludeCanceledCheckBox.PlaceBelow(openDocumentsOnlyCheck);

                //Business Partner Filter
                bpCodeFilterStatic.Move(10, 125);
                bpFromFilterStatic.PlaceRightTo(bpCodeFilterStatic);
                bpFromFilter.PlaceRightTo(bpFromFilterStatic);
                bpToFilterStatic.PlaceRightTo(bpFromFilter);
                bpToFilter.PlaceRightTo(bpToFilterStatic);

                bpGroupFilterStatic.PlaceBelow(bpCodeFilterStatic, 5);
                bpGroupFilter.PlaceRightTo(bpGroupFilterStatic, 17);
                bpIncludeBpsWithZeroBalance.PlaceBelow(bpGroupFilter, 5);
                bpPropertiesBtn.PlaceBelow(bpIncludeBpsWithZeroBalance, 10);

                //recurring pattern
                serverStartTimeStatic.Move(10, 125);
                runTimeHourText.PlaceRightTo(serverStartTimeStatic);
                timeSeperatorStatic.PlaceRightTo(runTimeHourText);
                runTimeMinText.PlaceRightTo(timeSeperatorStatic);

                recurringTypeStatic.PlaceBelow(serverStartTimeStatic);
                recuringRangeCombo.PlaceRightTo(recurringTypeStatic);
                recuringRangeLine.PlaceBelow(recurringTypeStatic);
                recuringRangeStatic.PlaceBelow(recuringRangeLine, 10);
                recuringPatternLine.PlaceBelow(recuringRangeStatic);

                // The sub-pane items share one spot below the recurrence label, since only one
                // sub-pane is visible at a time.
                minutelyStatic.PlaceBelow(recurringTypeStatic, 5);
                minutelyStatic.Move(5, 0);
                minutelyText.PlaceRightTo(minutelyStatic);
                hourlyStatic.PlaceBelow(recurringTypeStatic, 5);
                hourlyStatic.Move(5, 0);
                hourlyText.PlaceRightTo(hourlyStatic);
                noExtraOptions.PlaceBelow(recurringTypeStatic, 5);
                noExtraOptions.Move(5, 0);
                mondayCheck.PlaceBelow(recurringTypeStatic, 5);
                mondayCheck.Move(5, 0);
                tuesdayCheck.PlaceRightTo(mondayCheck);
                wednesdayCheck.PlaceRightTo(tuesdayCheck);
                thursdayCheck.PlaceRightTo(wednesdayCheck);
                fridayCheck.PlaceBelow(mondayCheck);
                saturdayCheck.PlaceRightTo(fridayCheck);
                sundayCheck.PlaceRightTo(saturdayCheck);
                dayOfMonthStatic.PlaceBelow(recurringTypeStatic, 5);
                dayOfMonthStatic.Move(5, 0);
                dayOfMonthText.PlaceRightTo(dayOfMonthStatic);
                startRangeStatic.PlaceBelow(recuringRangeStatic, 5);
                startRangeStatic.Move(5, 0);
                startRecuringText.PlaceRightTo(startRangeStatic);
                endTypeNoEnd.PlaceRightTo(startRecuringText);
                endTypeEndBy.PlaceBelow(endTypeNoEnd);
                endRecuringText.PlaceRightTo(endTypeEndBy);
                
                // Record browsing goes by the number field, which OpenForm disables in add and OK
                // modes.
                eventForm.BrowseBy = EditText.Number;
                eventForm.AddSupportForHebrewLanguage();

                // Stores the built layout, so that later calls to DesignForm load it instead of
                // building it.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Sets the range of pane levels on which the item is visible, inclusive at both ends.
        /// </summary>
        private static void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo)
        {
            item.FromPane = panelevelFrom;
            item.ToPane = panelevelTo;
        }

        #endregion

        public static void SetPropertiesData(B1Form parent, string properties, int numOfCheckedProperties, string ignoreProperties, string andOr)
        {
            try
            {
                var dataSource = parent.DBDatasources["@BOY_85_SCHEDULES"];
                dataSource.SetValue("U_BOY_BPPROP", properties);
                dataSource.SetValue("U_BOY_PBPROPI", ignoreProperties);
                dataSource.SetValue("U_BOY_BPPROPAO", andOr);

                parent.Select();

                if (parent.Mode == BoFormMode.fm_OK_MODE)
                {
                    parent.SwitchToUpdate();
                }
            }
            catch (Exception ex)
            {
                Notification.MessageBox(B1Print.IXVONIX.Translation.ErrorTheFormThatOpenedTheWindowHasBeenClosed + " (" + ex.Message + ")");
            }
        }

        #region Help Events
        /// <summary>
        /// The base handler runs first, then the topic is set to this form's help entry.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1PrintScheduleConfiguration";
        }
        #endregion



    }
}
