/*
 * Provides the General tab of the activity manager, where the user chooses new values for dates,
 * times, priority, meeting location, reminder, inactive and closed. Design creates one user data
 * source per value, plus one-character change flags for start date, start time, end date, end time
 * and reminder period. It then binds labels, combos, checkboxes and edit texts to those sources.
 * Fill loads the combo lists, and Reset returns every source to its blank state. GetOptions reads
 * the sources back, merges each date with its HHmm time and returns the whole set as an
 * ActivityGeneral, which the form passes to its updater.
 */
using MasterDataManager.ActivityDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbouiCOM;
using SBO;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.FormItems;

namespace MasterDataManager.ActivityDataManager.View
{
    /// <summary>
    /// Implements IOptionsTab so GetOptions hands the form an ActivityGeneral.
    /// </summary>
    public class GeneralTabUserControl : B1UserControl, IOptionsTab<ActivityGeneral>
    {
        /// <summary>
        /// Only dates, times and the reminder period have a change checkbox; the combo values carry
        /// no flag.
        /// </summary>
        private struct Checkbox
        {
            public const string StartDateChange = "BOY_U7_CK1";
            public const string StartTimeChange = "BOY_U7_CK2";
            public const string EndDateChange = "BOY_U7_CK3";
            public const string EndTimeChange = "BOY_U7_CK4";
            public const string ReminderValueChange = "BOY_U7_CK5";
        }

        /// <summary>
        /// Each combo is bound in Design to the Userdatasource entry of the same name.
        /// </summary>
        private struct Combobox
        {
            public const string Priority = "BOY_U7_CB1";
            public const string MeetingLocation = "BOY_U7_CB2";
            public const string Inactive = "BOY_U7_CB3";
            public const string Closed = "BOY_U7_CB4";
            public const string Reminder = "BOY_U7_CB5";
            public const string ReminderValueType = "BOY_U7_CB6";
        }

        /// <summary>
        /// Each edit text is placed right of the checkbox with the matching name.
        /// </summary>
        private struct EditText
        {
            public const string StartDate = "BOY_U7_E1";
            public const string StartTime = "BOY_U7_E2";
            public const string EndDate = "BOY_U7_E3";
            public const string EndTime = "BOY_U7_E4";
            public const string ReminderValue = "BOY_U7_E5";
        }

        private struct StaticText
        {
            public const string StartDate = "BOY_U7_S1";
            public const string StartTime = "BOY_U7_S2";
            public const string EndDate = "BOY_U7_S3";
            public const string EndTime = "BOY_U7_S4";
            public const string Priority = "BOY_U7_S5";
            public const string MeetingLocation = "BOY_U7_S6";
            public const string Inactive = "BOY_U7_S7";
            public const string Closed = "BOY_U7_S8";
            public const string Reminder = "BOY_U7_S9";
            public const string ReminderValue = "BOY_U7_S10";
            public const string ReminderValueType = "BOY_U7_S11";
        }

        /// <summary>
        /// Data source ids. Design adds them before any item binds to them, and the private
        /// properties below look them up by the same ids.
        /// </summary>
        private struct Userdatasource
        {
            public const string StartDate = "BOY_U7_U1";
            public const string StartDateChange = "BOY_U7_U2";
            public const string StartTime = "BOY_U7_U3";
            public const string StartTimeChange = "BOY_U7_U4";
            public const string EndDate = "BOY_U7_U5";
            public const string EndDateChange = "BOY_U7_U6";
            public const string EndTime = "BOY_U7_U7";
            public const string EndTimeChange = "BOY_U7_U8";
            public const string Priority = "BOY_U7_U9";
            public const string MeetingLocation = "BOY_U7_U10";
            public const string Inactive = "BOY_U7_U11";
            public const string Closed = "BOY_U7_U12";
            public const string Reminder = "BOY_U7_U13";
            public const string ReminderValue = "BOY_U7_U14";
            public const string ReminderValueChange = "BOY_U7_U15";
            public const string ReminderValueType = "BOY_U7_U16";
        }

        public GeneralTabUserControl(B1Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Adds every data source first, then the items bound to them, then positions and tab
        /// order.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            // Combo values are stored as numbers and read back with ValueAsInteger in GetOptions.
            Form.UserDatasources.Add(Userdatasource.Priority, BoDataType.dt_SHORT_NUMBER);
            Form.UserDatasources.Add(Userdatasource.Reminder, BoDataType.dt_SHORT_NUMBER);
            Form.UserDatasources.Add(Userdatasource.ReminderValue, BoDataType.dt_QUANTITY);
            // Change flags are one-character text sources that Reset and GetOptions handle as
            // booleans.
            Form.UserDatasources.Add(Userdatasource.ReminderValueChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.ReminderValueType, BoDataType.dt_SHORT_NUMBER);
            // Dates are date sources; their times sit in separate four-character text sources that
            // match the HHmm hint on the time labels.
            Form.UserDatasources.Add(Userdatasource.StartDate, BoDataType.dt_DATE);
            Form.UserDatasources.Add(Userdatasource.StartDateChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.StartTime, BoDataType.dt_SHORT_TEXT, 4);
            Form.UserDatasources.Add(Userdatasource.StartTimeChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.EndDate, BoDataType.dt_DATE);
            Form.UserDatasources.Add(Userdatasource.EndDateChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.EndTime, BoDataType.dt_SHORT_TEXT, 4);
            Form.UserDatasources.Add(Userdatasource.EndTimeChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.Closed, BoDataType.dt_SHORT_NUMBER);
            Form.UserDatasources.Add(Userdatasource.Inactive, BoDataType.dt_SHORT_NUMBER);
            // Meeting location uses a long number, unlike the short numbers of the other combos.
            Form.UserDatasources.Add(Userdatasource.MeetingLocation, BoDataType.dt_LONG_NUMBER);
            // Labels on rows with a checkbox are 179 wide. 179 plus the 20-wide checkbox plus the
            // 1-unit gap before the edit text gives 200, the width of labels on combo rows.
            var stStartDate = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.StartDate, Translation.StartDate, 179);
            var stStartTime = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.StartTime, Translation.StartTime + " (HHmm)", 179);
            var stEndDate = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.EndDate, Translation.EndDate, 179);
            var stEndTime = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.EndTime, Translation.EndTime + " (HHmm)", 179);
            var stPriority = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Priority, Translation.Priority, 200);
            var stMeetingLocation = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.MeetingLocation, Translation.MeetingLocation, 200);
            var stInactive = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Inactive, Translation.Inactive, 200);
            // The Closed label carries a warning beside its caption.
            var stClosed = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Closed, Translation.Closed + " " + Translation.WarningCantBeReopened, 200);
            var stReminder = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Reminder, Translation.Reminder, 200);
            var stReminderValue = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.ReminderValue, Translation.ReminderPeriod, 179);
            var stReminderValueType = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.ReminderValueType, Translation.ReminderType, 200);
            // Combos are 300 wide, the same width as the edit texts added below.
            var cbPriority = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Priority, true, Userdatasource.Priority, 300);
            var cbMeetingLocation = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.MeetingLocation, true, Userdatasource.MeetingLocation, 300);
            var cbInactive = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Inactive, true, Userdatasource.Inactive, 300);
            var cbClosed = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Closed, true, Userdatasource.Closed, 300);
            var cbReminder = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Reminder, true, Userdatasource.Reminder, 300);
            var cbReminderValueType = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.ReminderValueType, true, Userdatasource.ReminderValueType, 300);
            // Checkboxes have no caption; each sits between its label and the edit text it
            // controls.
            var cstartDateChange = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.StartDateChange, string.Empty, Userdatasource.StartDateChange, 20);
            var cstartTimeChange = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.StartTimeChange, string.Empty, Userdatasource.StartTimeChange, 20);
            var cendDateChange = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.EndDateChange, string.Empty, Userdatasource.EndDateChange, 20);
            var cendTimeChange = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.EndTimeChange, string.Empty, Userdatasource.EndTimeChange, 20);
            var creminderValueChange = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.ReminderValueChange, string.Empty, Userdatasource.ReminderValueChange, 20);
            var startDate = Form.EditTexts.AddToPane(placement.Panelevel, EditText.StartDate, Translation.StartDate, Userdatasource.StartDate, 300);
            var startTime = Form.EditTexts.AddToPane(placement.Panelevel, EditText.StartTime, Translation.StartTime, Userdatasource.StartTime, 300);
            var endDate = Form.EditTexts.AddToPane(placement.Panelevel, EditText.EndDate, Translation.EndDate, Userdatasource.EndDate, 300);
            var endTime = Form.EditTexts.AddToPane(placement.Panelevel, EditText.EndTime, Translation.EndTime, Userdatasource.EndTime, 300);
            var reminderValue = Form.EditTexts.AddToPane(placement.Panelevel, EditText.ReminderValue, Translation.ReminderPeriod, Userdatasource.ReminderValue, 300);
            // Anchors the first label at the placement point; PlaceItems lays out the others from
            // it.
            PlaceFirstItem(stStartDate, placement);
            // Items are given in label/control pairs. The edit texts are not in this list; they
            // are placed afterwards right of their checkbox, so they follow wherever the checkbox
            // lands.
            Form.PlaceItems(2, true, 15, 5, stStartDate, cstartDateChange, stStartTime, cstartTimeChange, stEndDate, cendDateChange, stEndTime, cendTimeChange, stPriority, cbPriority, stMeetingLocation, cbMeetingLocation, stReminder, cbReminder, stReminderValue, creminderValueChange, stReminderValueType, cbReminderValueType, stInactive, cbInactive, stClosed, cbClosed);
            // A gap of 1 after each 20-wide checkbox; this is the gap used in the 179 + 20 + 1 sum
            // above.
            reminderValue.PlaceRightTo(creminderValueChange, 1);
            endDate.PlaceRightTo(cendDateChange, 1);
            endTime.PlaceRightTo(cendTimeChange, 1);
            startDate.PlaceRightTo(cstartDateChange, 1);
            startTime.PlaceRightTo(cstartTimeChange, 1);
            // Tab order skips the checkboxes and runs through the inputs in the same top-to-bottom
            // order as the layout.
            Form.SetTabOrder(200, startDate, startTime, endDate, endTime, cbPriority, cbMeetingLocation, cbReminder, reminderValue, cbReminderValueType, cbInactive, cbClosed);
        }

        public void Fill()
        {
            // Inactive, Closed and Reminder get the special yes/no list.
            Module.PopulateComboBoxSpecialIgnoreYesNo(Form, Combobox.Inactive);
            Module.PopulateComboBoxSpecialIgnoreYesNo(Form, Combobox.Closed);
            Module.PopulateComboBoxSpecialIgnoreYesNo(Form, Combobox.Reminder);
            // Meeting location, priority and reminder type are filled from the Common lists as
            // integer values.
            Module.PopulateComboBoxAsInteger(Form, Combobox.MeetingLocation, Common.ActivityMeetingLocation, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.Priority, Common.ActivityPriority, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.ReminderValueType, Common.ActivityReminderValueType, true);
        }

        /// <summary>
        /// Brings every source back to its blank state: combos to -999, dates and times to empty
        /// text, the reminder period to zero and every change flag off.
        /// </summary>
        public void Reset()
        {
            // GetOptions passes combo integers through unchanged, so the ActivityGeneral receives
            // -999 for any combo left at its reset value.
            UserDatasourceInactive.ValueAsInteger = -999;
            UserDatasourceClosed.ValueAsInteger = -999;
            UserDatasourceEndDate.ValueAsString = string.Empty;
            UserDatasourceEndDateChange.ValueAsBoolean = false;
            UserDatasourceEndTime.ValueAsString = string.Empty;
            UserDatasourceEndTimeChange.ValueAsBoolean = false;
            UserDatasourceMeetingLocation.ValueAsInteger = -999;
            UserDatasourcePriority.ValueAsInteger = -999;
            UserDatasourceReminder.ValueAsInteger = -999;
            UserDatasourceReminderValueType.ValueAsInteger = -999;
            // The reminder period is a quantity source, so it is reset with a decimal zero rather
            // than empty text.
            UserDatasourceReminderValue.ValueAsDecimal = decimal.Zero;
            UserDatasourceReminderValueChange.ValueAsBoolean = false;
            UserDatasourceStartDate.ValueAsString = string.Empty;
            UserDatasourceStartDateChange.ValueAsBoolean = false;
            UserDatasourceStartTime.ValueAsString = string.Empty;
            UserDatasourceStartTimeChange.ValueAsBoolean = false;
        }

        #region UserDatasource
        /// <summary>
        /// Each property looks the source up by id on every access and relies on Design having
        /// added it.
        /// </summary>
        private B1UserDatasource UserDatasourceStartTimeChange
        {
            get { return Form.UserDatasources[Userdatasource.StartTimeChange]; }
        }

        private B1UserDatasource UserDatasourceStartTime
        {
            get { return Form.UserDatasources[Userdatasource.StartTime]; }
        }

        private B1UserDatasource UserDatasourceStartDateChange
        {
            get { return Form.UserDatasources[Userdatasource.StartDateChange]; }
        }

        private B1UserDatasource UserDatasourceStartDate
        {
            get { return Form.UserDatasources[Userdatasource.StartDate]; }
        }

        private B1UserDatasource UserDatasourceReminderValueChange
        {
            get { return Form.UserDatasources[Userdatasource.ReminderValueChange]; }
        }

        private B1UserDatasource UserDatasourceReminderValue
        {
            get { return Form.UserDatasources[Userdatasource.ReminderValue]; }
        }

        private B1UserDatasource UserDatasourceReminderValueType
        {
            get { return Form.UserDatasources[Userdatasource.ReminderValueType]; }
        }

        private B1UserDatasource UserDatasourceReminder
        {
            get { return Form.UserDatasources[Userdatasource.Reminder]; }
        }

        private B1UserDatasource UserDatasourcePriority
        {
            get { return Form.UserDatasources[Userdatasource.Priority]; }
        }

        private B1UserDatasource UserDatasourceMeetingLocation
        {
            get { return Form.UserDatasources[Userdatasource.MeetingLocation]; }
        }

        private B1UserDatasource UserDatasourceEndTimeChange
        {
            get { return Form.UserDatasources[Userdatasource.EndTimeChange]; }
        }

        private B1UserDatasource UserDatasourceEndTime
        {
            get { return Form.UserDatasources[Userdatasource.EndTime]; }
        }

        private B1UserDatasource UserDatasourceEndDateChange
        {
            get { return Form.UserDatasources[Userdatasource.EndDateChange]; }
        }

        private B1UserDatasource UserDatasourceEndDate
        {
            get { return Form.UserDatasources[Userdatasource.EndDate]; }
        }

        private B1UserDatasource UserDatasourceClosed
        {
            get { return Form.UserDatasources[Userdatasource.Closed]; }
        }

        private B1UserDatasource UserDatasourceInactive
        {
            get { return Form.UserDatasources[Userdatasource.Inactive]; }
        }
        #endregion

        /// <summary>
        /// Builds a new ActivityGeneral from the current source values. Only the date and time
        /// pairs are combined; everything else is passed as stored.
        /// </summary>
        public ActivityGeneral GetOptions()
        {
            var endDateTime = UserDatasourceEndDate.ValueAsDateTime;
            // B1Time splits the four-character text into Hour and Minute. If those come out as 16
            // and 45, the end date gets 16 hours and 45 minutes added.
            var endTime = new B1Time(UserDatasourceEndTime.ValueAsString);
            endDateTime = endDateTime.AddHours(endTime.Hour).AddMinutes(endTime.Minute);
            var startDateTime = UserDatasourceStartDate.ValueAsDateTime;
            var startTime = new B1Time(UserDatasourceStartTime.ValueAsString);
            // Start date and start time are merged the same way as the end pair.
            startDateTime = startDateTime.AddHours(startTime.Hour).AddMinutes(startTime.Minute);
            // The date-times are built whether or not their flags are set, and the flags are
            // passed separately. The argument order must match the ActivityGeneral constructor:
            // closed, end date-time and its two flags, inactive, meeting location, priority,
            // reminder, reminder value and flag, reminder type, then start date-time and its two
            // flags.
            return new ActivityGeneral(UserDatasourceClosed.ValueAsInteger, endDateTime, UserDatasourceEndDateChange.ValueAsBoolean, UserDatasourceEndTimeChange.ValueAsBoolean, UserDatasourceInactive.ValueAsInteger, UserDatasourceMeetingLocation.ValueAsInteger, UserDatasourcePriority.ValueAsInteger, UserDatasourceReminder.ValueAsInteger, UserDatasourceReminderValue.ValueAsDecimal, UserDatasourceReminderValueChange.ValueAsBoolean, UserDatasourceReminderValueType.ValueAsInteger, startDateTime, UserDatasourceStartDateChange.ValueAsBoolean, UserDatasourceStartTimeChange.ValueAsBoolean);
        }
    }
}
