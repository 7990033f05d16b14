/*
 * Runs a weekly timesheet form in SAP Business One. The form is loaded from its saved XML layout
 * or built once. A grid shows one row per task and seven day columns for the chosen employee and
 * week, and under it sit per-day subtotals, standard times and differences. Menu, item and
 * right-click events come in through the overridden Event methods, which hand off to static
 * helpers that keep all state in the form's user data sources, data table and items. Refresh is
 * the central reload path: it refills the table, reformats the grid, recomputes summaries and
 * approvals, and most actions that change data call it afterwards. A registration panel with
 * choose-from-lists, favorites and a stopwatch collects one entry, and AddRegistration saves it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using Shared.Control;

/* 
Contains events for the Work Sheet Week form.
*/

namespace B1TimeTask.View
{
    /// <summary>
    /// Form adapter for the weekly timesheet. Apart from the constructor and the overrides, every
    /// member is a constant or a static helper that receives the B1Form it works on. The class
    /// holds no mutable fields, so each open instance of the form carries its own state in its
    /// items and data sources.
    /// </summary>
    public class WeekSheetForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Form type id. DesignForm uses it to load or create the form, and EventItem, EventMenu
        /// and EventRightClick compare incoming events against it before acting.
        /// </summary>
        public const string FormType = "BOY_38_WEEK";

        #region Controls

        //Forms
        private struct ChooseFromList
        {
            /// <summary>
            /// Choose-from-list ids used by the grid's customer and task columns in FormatGrid. The
            /// registration panel uses its own four lists, declared in the nested TimeRegistration
            /// struct.
            /// </summary>
            public const string BusinessPartner = "BOY_47";
            public const string TaskId = "BOY_47a";

            public struct TimeRegistration
            {
                /// <summary>
                /// Lists bound to the registration panel's customer code, customer name, task id
                /// and task name fields. SetValidBusinessPartners and SetValidTasks narrow them
                /// with conditions each time one of those fields gets focus.
                /// </summary>
                public const string CustomerCode = "BOY_93c1";
                public const string CustomerName = "BOY_93c2";
                public const string TaskId = "BOY_93c3";
                public const string TaskName = "BOY_93c4";
            }
        }

        private struct UserDataSource
        {
            /// <summary>
            /// CurrentEmployee is bound to the employee combobox and holds the id of the employee
            /// whose week is shown. LogAsThisEmployee is a one-character flag, read as a boolean.
            /// It decides whether new entries, choose-from-lists and favorites use that id or the
            /// logged-in user's employee.
            /// </summary>
            public const string CurrentEmployee = "BOY_50";
            public const string LogAsThisEmployee = "BOY_U1";

            /// <summary>
            /// SetWeekDates writes these seven dates from the first day of the selected week. They
            /// are read back whenever a day column, a day approve button, ApproveWeek or
            /// RevertAllApprovals needs an actual calendar date.
            /// </summary>
            public const string MondayDate = "BOY_58";
            public const string TuesdayDate = "BOY_59";
            public const string WednesdayDate = "BOY_60";
            public const string ThursdayDate = "BOY_61";
            public const string FridayDate = "BOY_62";
            public const string SaturdayDate = "BOY_63";
            public const string SundayDate = "BOY_64";

            /// <summary>
            /// TimeRegToBeDeleted carries the code string of the right-clicked cell from the
            /// right-click handler to DeleteTimeRegistration. CurrentDate holds the selected date,
            /// which can be any day of the week; every week-based step derives the week from it.
            /// CurrentWeek holds the week label text.
            /// </summary>
            public const string TimeRegToBeDeleted = "BOY_89";
            public const string CurrentDate = "BOY_89a";
            public const string CurrentWeek = "BOY_89b";
            public struct Approval
            {
                /// <summary>
                /// One-character flags per day, read as booleans. SetDayApprovalStatus fills them
                /// from the stored approval state, and HandleDayApproveButtonClick reads them to
                /// choose between approving and reverting a day.
                /// </summary>
                public const string ApproveMonday = "BOY_51";
                public const string ApproveTuesday = "BOY_52";
                public const string ApproveWednesday = "BOY_53";
                public const string ApproveThursday = "BOY_54";
                public const string ApproveFriday = "BOY_55";
                public const string ApproveSaturday = "BOY_56";
                public const string ApproveSunday = "BOY_57";
            }

            public struct Summary
            {
                /// <summary>
                /// The two comment displays show the remarks of the last clicked grid cell. The
                /// other entries are the per-day subtotal, standard time and difference values plus
                /// the three weekly totals, all created by AddSubtotalEditTexts and shown in
                /// read-only edit texts.
                /// </summary>
                public const string InternalCommentForDisplay = "BOY_48";
                public const string ExternalCommentForDisplay = "BOY_49";
                public const string SubtotalMonday = "BOY_65";
                public const string SubtotalTuesday = "BOY_66";
                public const string SubtotalWednesday = "BOY_67";
                public const string SubtotalThursday = "BOY_68";
                public const string SubtotalFriday = "BOY_69";
                public const string SubtotalSaturday = "BOY_70";
                public const string SubtotalSunday = "BOY_71";
                public const string StandardTimeMonday = "BOY_72";
                public const string StandardTimeTuesday = "BOY_73";
                public const string StandardTimeWednesday = "BOY_74";
                public const string StandardTimeThursday = "BOY_75";
                public const string StandardTimeFriday = "BOY_76";
                public const string StandardTimeSaturday = "BOY_77";
                public const string StandardTimeSunday = "BOY_78";
                public const string DifferenceMonday = "BOY_79";
                public const string DifferenceTuesday = "BOY_80";
                public const string DifferenceWednesday = "BOY_81";
                public const string DifferenceThursday = "BOY_82";
                public const string DifferenceFriday = "BOY_83";
                public const string DifferenceSaturday = "BOY_84";
                public const string DifferenceSunday = "BOY_85";
                public const string TotalWeek = "BOY_86";
                public const string TotalWeekStandard = "BOY_87";
                public const string TotalWeekDifference = "BOY_88";
            }

            public struct TimeRegistration
            {
                /// <summary>
                /// Data sources behind the registration panel. StopWatchDateTimeString stores the
                /// stopwatch start as yyyyMMddHHmm text and is empty while the stopwatch is
                /// stopped. HoursToBebilled is bound to the billable hours edit text.
                /// </summary>
                public const string CustomerCode = "BOY_93u1";
                public const string CustomerName = "BOY_93u2";
                public const string TaskDocEntry = "BOY_93u3";
                public const string TaskName = "BOY_93u4";
                public const string Date = "BOY_93u5";
                public const string Hours = "BOY_93u6";
                public const string HoursToBebilled = "BOY_93u7";
                public const string ExternalRemark = "BOY_93u8";
                public const string InternalRemark = "BOY_93u9";
                public const string StopWatchDateTimeString = "BOY_93u10";
                public const string TransportUnit = "BOY_93u11";
                public const string TransportTime = "BOY_93u12";
                public const string BillableTransportUnit = "BOY_93u13";
                public const string BillableTransportTime = "BOY_93u14";
                public const string Favorites = "BOY_93u15";
            }
        }

        /// <summary>
        /// Edit text item ids. Each Summary and TimeRegistration entry is bound to the data source
        /// of the same meaning in UserDataSource, so a value can be read through the item or
        /// through its data source.
        /// </summary>
        private struct EditText
        {
            public const string CurrentDate = "BOY_33a";
            public const string CurrentWeek = "BOY_33b";

            public struct Summary
            {
                public const string SubtotalMonday = "BOY_10";
                public const string SubtotalTuesday = "BOY_11";
                public const string SubtotalWednesday = "BOY_12";
                public const string SubtotalThursday = "BOY_13";
                public const string SubtotalFriday = "BOY_14";
                public const string SubtotalSaturday = "BOY_15";
                public const string SubtotalSunday = "BOY_16";
                public const string StandardTimeMonday = "BOY_17";
                public const string StandardTimeTuesday = "BOY_18";
                public const string StandardTimeWednesday = "BOY_19";
                public const string StandardTimeThursday = "BOY_20";
                public const string StandardTimeFriday = "BOY_21";
                public const string StandardTimeSaturday = "BOY_22";
                public const string StandardTimeSunday = "BOY_23";
                public const string DifferenceMonday = "BOY_24";
                public const string DifferenceTuesday = "BOY_25";
                public const string DifferenceWednesday = "BOY_26";
                public const string DifferenceThursday = "BOY_27";
                public const string DifferenceFriday = "BOY_28";
                public const string DifferenceSaturday = "BOY_29";
                public const string DifferenceSunday = "BOY_30";
                public const string TotalWeek = "BOY_31";
                public const string TotalWeekStandard = "BOY_32";
                public const string TotalWeekDifference = "BOY_33";
                public const string InternalCommentForDisplay = "BOY_45";
                public const string ExternalCommentForDisplay = "BOY_46";
            }
            public struct TimeRegistration
            {
                public const string CustomerCode = "BOY_93e1";
                public const string CustomerName = "BOY_93e2";
                public const string TaskDocEntry = "BOY_93e3";
                public const string TaskName = "BOY_93e4";
                public const string Date = "BOY_93e5";
                public const string Hours = "BOY_93e6";
                public const string BillableHours = "BOY_93e7";
                public const string ExternalRemark = "BOY_93e8";
                public const string InternalRemark = "BOY_93e9";
                public const string TransportUnit = "BOY_93e10";
                public const string TransportTime = "BOY_93e11";
                public const string BillableTransportUnit = "BOY_93e12";
                public const string BillableTransportTime = "BOY_93e13";
            }
        }

        private struct DataTable
        {
            public struct TimeRegistration
            {
                /// <summary>
                /// Data table behind the grid. Each weekday has four columns: the hours as a float,
                /// a code column holding that cell's registration doc entries, and hidden internal
                /// and external comments. FormatGrid hides the code and comment columns, and
                /// GetTimeRegCode and SetCommentFields read them by data table row index.
                /// </summary>
                public const string Uid = "BOY_9";

                public struct Columns
                {
                    public const string Approved = "BOY_9a";
                    public const string BusinessPartner = "BOY_9b";
                    public const string BusinessPartnerName = "BOY_9b1";
                    public const string TaskId = "BOY_9c";
                    public const string TaskName = "BOY_9c1";
                    public const string AllocatedHours = "BOY_9d";
                    public const string Monday = "BOY_9e";
                    public const string MondayCode = "BOY_9e1";
                    public const string Tuesday = "BOY_9f";
                    public const string TuesdayCode = "BOY_9f1";
                    public const string Wednesday = "BOY_9g";
                    public const string WednesdayCode = "BOY_9g1";
                    public const string Thursday = "BOY_9h";
                    public const string ThursdayCode = "BOY_9h1";
                    public const string Friday = "BOY_9i";
                    public const string FridayCode = "BOY_9i1";
                    public const string Saturday = "BOY_9j";
                    public const string SaturdayCode = "BOY_9j1";
                    public const string Sunday = "BOY_9k";
                    public const string SundayCode = "BOY_9k1";
                    public const string InternalCommentMonday = "BOY_9l";
                    public const string ExternalCommentMonday = "BOY_9m";
                    public const string InternalCommentTuesday = "BOY_9n";
                    public const string ExternalCommentTuesday = "BOY_9o";
                    public const string InternalCommentWednesday = "BOY_9p";
                    public const string ExternalCommentWednesday = "BOY_9q";
                    public const string InternalCommentThursday = "BOY_9r";
                    public const string ExternalCommentThursday = "BOY_9s";
                    public const string InternalCommentFriday = "BOY_9t";
                    public const string ExternalCommentFriday = "BOY_9u";
                    public const string InternalCommentSaturday = "BOY_9v";
                    public const string ExternalCommentSaturday = "BOY_9x";
                    public const string InternalCommentSunday = "BOY_9y";
                    public const string ExternalCommentSunday = "BOY_9z";
                }
            }
        }

        private struct Grid
        {
            /// <summary>
            /// Grid showing the time registration data table. DesignForm creates it hidden, and it
            /// only becomes visible at the end of FormatGrid.
            /// </summary>
            public const string TimeRegistrationLines = "BOY_8";
        }

        private struct StaticText
        {
            public const string SelectEmployee = "BOY_6";
            public const string ApprovalInformation = "BOY_7";

            public struct Summary
            {
                public const string Subtotal = "BOY_1";
                public const string StandardTime = "BOY_2";
                public const string Difference = "BOY_3";
                public const string InternalCommentForDisplay = "BOY_4";
                public const string ExternalCommentForDisplay = "BOY_5";
            }

            public struct TimeRegistration
            {
                public const string Customer = "BOY_93s1";
                public const string Task = "BOY_93s2";
                public const string Date = "BOY_93s3";
                public const string Hours = "BOY_93s4";
                public const string ExternalRemark = "BOY_93s6";
                public const string InternalRemark = "BOY_93s7";
                public const string Title = "BOY_93s8";
                public const string TransportUnit = "BOY_93s9";
                public const string TransportTime = "BOY_93s10";
                public const string Used = "BOY_93s13";
                public const string Billable = "BOY_93s14";
            }

            public struct ColorLegend
            {
                /// <summary>
                /// Swatch and caption items of the color legend. DesignForm paints the swatches
                /// with the matching colors from the ColorLegend color struct further down.
                /// </summary>
                public const string WeekendColor = "BOY_91a";
                public const string NormalColor = "BOY_91b";
                public const string ApprovedColor = "BOY_91c";
                public const string WeekendColorCaption = "BOY_91d";
                public const string NormalColorCaption = "BOY_91e";
                public const string ApprovedColorCaption = "BOY_91f";
                public const string Title = "BOY_91g";
            }

            public struct DatePicking
            {
                public const string Title = "BOY_92a";
            }
        }

        private struct ComboBox
        {
            public const string Employee = "BOY_90";

            public struct TimeRegistration
            {
                /// <summary>
                /// Favorites combobox. Its selected value is the favorite key that SelectFavorite
                /// passes to FavoritesController.GetFavorite.
                /// </summary>
                public const string Favorites = "BOY_93c1";
            }
        }

        private struct Button
        {
            /// <summary>
            /// Refresh reloads the shown week. The week back and week forward buttons and the date
            /// picker change CurrentDate before reloading.
            /// </summary>
            public const string Refresh = "BOY_36";

            public const string SelectDate = "BOY_44c";
            public const string WeekBack = "BOY_44a";
            public const string WeekForward = "BOY_44b";

            public struct Approval
            {
                /// <summary>
                /// ApproveWeek approves every day of the shown week, and RevertApproval reverts all
                /// approved days. Each day button toggles its own day; ControlApprovalButtons sets
                /// its caption to approve or revert and hides it on empty days.
                /// </summary>
                public const string ApproveWeek = "BOY_34";
                public const string RevertApproval = "BOY_35";
                public const string ApproveMonday = "BOY_38";
                public const string ApproveTuesday = "BOY_39";
                public const string ApproveWednesday = "BOY_40";
                public const string ApproveThursday = "BOY_41";
                public const string ApproveFriday = "BOY_42";
                public const string ApproveSaturday = "BOY_43";
                public const string ApproveSunday = "BOY_44";
            }

            public struct TimeRegistration
            {
                /// <summary>
                /// Registration panel buttons. NextDay, PreviousDay and Today move only the
                /// registration date and leave the week shown in the grid unchanged.
                /// </summary>
                public const string Add = "BOY_93b1";
                public const string Clear = "BOY_93b2";
                public const string NextDay = "BOY_94";
                public const string PreviousDay = "BOY_95";
                public const string Today = "BOY_96";
                public const string StartStopStopwatch = "BOY_97";
                public const string ManageFavorites = "BOY_93b3";
            }
        }

        private struct Rectangle
        {
            public const string ColorLegend = "BOY_91";
            public const string DatePicking = "BOY_92";
            public const string TimeRegistration = "BOY_93";
        }

        private struct LinkedButton
        {
            public struct TimeRegistration
            {
                /// <summary>
                /// Link arrows next to the customer code and task id fields. Pressing the task
                /// arrow opens TaskForm for the entered doc entry.
                /// </summary>
                public const string Customer = "BOY_93l1";
                public const string Task = "BOY_93l2";
            }
        }

        private struct Checkbox
        {
            /// <summary>
            /// Checkbox bound to LogAsThisEmployee. SetValidEmployees shows it only to users listed
            /// as managers in the configuration.
            /// </summary>
            public const string LogAsThisEmployee = "BOY_CK1";
        }

        #endregion

        #region Colors

        /*
         * Structs containing the colors for the color legend indicators 
         */
        private struct ColorLegend
        {
            /// <summary>
            /// Colors for the grid headers and the legend. Holidays share the weekend color, which
            /// is why the legend has a single weekend-or-holiday caption.
            /// </summary>
            public static readonly Color WeekendColor = Color.Khaki;
            public static readonly Color ApprovedColor = Color.GreenYellow;
            public static readonly Color NormalColor = Color.LightGray;
            public static readonly Color HolidayColor = Color.Khaki;
        }

        #endregion
        #endregion

        /// <summary>
        /// Passes the add-on data to the base adapter and records FormType as the form type this
        /// adapter serves. EventItem still checks the event's form type itself before dispatching.
        /// </summary>
        public WeekSheetForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /*
         * Open the form.
         */
        private static void OpenForm()
        {
            // Reading CurrentEmployee serves as a check. If it throws, the user has no employee
            // set up, so a message naming the user and the error text is shown and no form is
            // created.
            try
            {
                var employee = EmployeeController.CurrentEmployee;
            }
            catch (Exception e)
            {
                Notification.MessageBox(String.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, e.Message));
                return;
            }

            // Loads the form from its saved XML when one exists and otherwise builds it. Either
            // way, all data below is filled fresh for today.
            var form = DesignForm();

            try
            {
                // Freezing suppresses redraws while many items change. The finally block unfreezes
                // the form even if one of the fill steps throws.
                form.Freeze();
                //Set the week, monday = first day
                DateTime selectedDate = DateTime.Today;

                // The CurrentDate edit text is bound to the CurrentDate data source, so this sets
                // the date every later step derives the week from. The registration date also
                // starts on today.
                form.EditTexts[EditText.CurrentDate].SetDatasourceValue(selectedDate);
                form.EditTexts[EditText.TimeRegistration.Date].SetDatasourceValue(selectedDate);

                //Set all valid values
                var cbFavorites = form.ComboBoxes[ComboBox.TimeRegistration.Favorites];
                cbFavorites.ExpandType = BoExpandType.et_ValueDescription;
                // Favorites are loaded for the logged-in user's employee, because the employee
                // selection has not been set at this point.
                cbFavorites.SetValidValues(FavoritesController.GetFavoritesForCurrentUser(EmployeeController.CurrentEmployee.Id));

                // Must run before FillDataTable. It sets the employee combobox and, through its
                // binding, the CurrentEmployee data source that FillDataTable and SetStandardTimes
                // read.
                SetValidEmployees(form);

                //Fill the datatable approvals + time regs
                FillDataTable(form, selectedDate);

                //Set the edittext details. comment etc..
                SetEditTextValues(form, selectedDate);

                //Format the grid
                FormatGrid(form);

                // Runs after the table and summaries exist. It reads CurrentDate and
                // CurrentEmployee, fetches the week's approval states, and sets the day buttons,
                // the header colors and the revert button.
                SetDayApprovalStatus(form);

                form.EditTexts[EditText.TimeRegistration.CustomerName].Focus();

                //Enable copy and paste
                form.EnableMenu("1288", true);
                // The two menu entries enabled here are the ones EventMenu handles, after the menu
                // action, to move to the next and the previous week.
                form.EnableMenu("1289", true);
                
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /**
         * Set valid Business partners for the current employee.
         * 
         * eventForm - The form containing the inputfields for the task search.
         */
        private static void SetValidBusinessPartners(B1Form eventForm)
        {
            //Get the task ui components
            B1ChooseFormList chooseFormListBP = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.CustomerCode];
            B1ChooseFormList chooseFormListName = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.CustomerName];
            //Get the employee
            int employee = eventForm.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean
                               ? eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger
                               : EmployeeController.CurrentEmployee.Id;

            // Customers come from tasks of the relevant employee: the combobox employee when
            // LogAsThisEmployee is set, otherwise the logged-in user's employee. An empty
            // registration date reads as DateTime.MinValue and is reset to today here, because
            // this method runs whenever a customer or task field gets focus.
            if (eventForm.EditTexts[EditText.TimeRegistration.Date].ValueAsDateTime == DateTime.MinValue)
            {
                eventForm.EditTexts[EditText.TimeRegistration.Date].SetDatasourceValue(DateTime.Today);
            }

            //Get all tasks for the employee
            List<string> cardCodesUsedInTasks = TaskController.GetCardCodesUsedInTasks(employee);
            // When at least one card code is found, the same condition set goes to both the code
            // list and the name list, so both fields offer the same customers. When none is found,
            // both lists still get a CardCode condition and the status bar reports that no tasks
            // exist.
            if (cardCodesUsedInTasks.Count > 0)
            {
                B1Conditions conditions = new B1Conditions("CardCode", cardCodesUsedInTasks);
                //Set valid values.
                chooseFormListBP.SetConditions(conditions);
                chooseFormListName.SetConditions(conditions);
            }
            else
            {
                B1Conditions conditions = new B1Conditions("CardCode", "");
                //Set valid values.
                chooseFormListBP.SetConditions(conditions);
                chooseFormListName.SetConditions(conditions);

                Notification.StatusbarError(Translation.NoTasksHaveBeenCreated);
            }
        }

        /**
         * Set valid tasks that are connected to the business partner.
         * 
         * eventForm - The form which contains all ui components.
         */
        private static void SetValidTasks(B1Form eventForm)
        {
            //Get the task ui components
            B1ChooseFormList chooseFormListId = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.TaskId];
            B1ChooseFormList chooseFormListName = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.TaskName];
            //Get the business partner
            string businessPartner = eventForm.UserDatasources[UserDataSource.TimeRegistration.CustomerCode].ValueAsString;
            //get employee
            int employeeId = eventForm.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean
                                 ? eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger
                                 : EmployeeController.CurrentEmployee.Id;
            //Get all tasks connected to the business partner
            List<int> taskIds = TaskController.GetTaskIds(employeeId, businessPartner);
            // Task ids come from the chosen customer's tasks for the relevant employee, picked by
            // the same LogAsThisEmployee rule as the customers. The ids become DocEntry conditions
            // as strings on both task lists, so the id and name lookups offer the same tasks.
            if (taskIds.Count > 0)
            {
                B1Conditions conditions = new B1Conditions("DocEntry", taskIds.Select(x => x.ToString()).ToList());
                //Set valid values.
                chooseFormListId.SetConditions(conditions);
                chooseFormListName.SetConditions(conditions);
            }
            else
            {
                // With no matching tasks both lists get a DocEntry condition of 0. The task id and
                // name in the panel are emptied before the status bar error is shown.
                B1Conditions conditions = new B1Conditions("DocEntry", "0");
                //Set valid values.
                chooseFormListId.SetConditions(conditions);
                chooseFormListName.SetConditions(conditions);

                //Clear the inputfields
                B1EditText editTextTaskDocEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry];
                B1EditText editTextTaskName = eventForm.EditTexts[EditText.TimeRegistration.TaskName];
                editTextTaskDocEntry.SetDatasourceValue(string.Empty);
                editTextTaskName.SetDatasourceValue(string.Empty);

                Notification.StatusbarError(Translation.NoTasksFoundForCustomer);
            }
        }

        /**
         * Set the edittext fields with data after the datatable has been loaded.
         * @param f the form
         */
        private static void SetEditTextValues(B1Form f, DateTime selectedDate)
        {
            // Order matters here. SetDifferences subtracts the standard times from the subtotals,
            // so both must be written first. SetTotals sums the difference data sources, so it
            // runs last. The data table must already be filled, because SetSubTotals reads it.
            SetSubTotals(f);
            SetStandardTimes(f, selectedDate);
            SetDifferences(f);
            SetTotals(f);
        }

        private static void SetSubTotals(B1Form form)
        {
            // Sums each weekday hours column of the data table into that day's subtotal data
            // source. With an empty table, every subtotal becomes 0.
            var dtWeek = form.DataTables[DataTable.TimeRegistration.Uid];
            var userDataSources = form.UserDatasources;

            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalMonday], DataTable.TimeRegistration.Columns.Monday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalTuesday], DataTable.TimeRegistration.Columns.Tuesday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalWednesday], DataTable.TimeRegistration.Columns.Wednesday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalThursday], DataTable.TimeRegistration.Columns.Thursday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalFriday], DataTable.TimeRegistration.Columns.Friday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalSaturday], DataTable.TimeRegistration.Columns.Saturday, dtWeek);
            SetSubTotal(userDataSources[UserDataSource.Summary.SubtotalSunday], DataTable.TimeRegistration.Columns.Sunday, dtWeek);
        }

        private static void SetTotals(B1Form form)
        {
            var userDataSources = form.UserDatasources;

            // Each total adds the seven matching per-day data sources. For example, subtotals of
            // 8, 7.5, 8, 8, 6, 0 and 0 give a week total of 37.5.
            userDataSources[UserDataSource.Summary.TotalWeek].ValueAsDouble = GetTotalHours(form);
            userDataSources[UserDataSource.Summary.TotalWeekStandard].ValueAsDouble = GetTotalStandard(form);
            userDataSources[UserDataSource.Summary.TotalWeekDifference].ValueAsDouble = GetTotalDifference(form);
        }

        private static void SetDifferences(B1Form form)
        {
            var userDataSources = form.UserDatasources;
            // A difference is the hours logged minus the standard hours for that day. For example,
            // a subtotal of 6.5 against a standard of 7.5 gives -1.
            double differenceMonday = userDataSources[UserDataSource.Summary.SubtotalMonday].ValueAsDouble -
                                      userDataSources[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble;

            double differenceTuesday = userDataSources[UserDataSource.Summary.SubtotalTuesday].ValueAsDouble -
                                       userDataSources[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble;

            double differenceWednesday = userDataSources[UserDataSource.Summary.SubtotalWednesday].ValueAsDouble -
                                         userDataSources[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble;

            double differenceThursday = userDataSources[UserDataSource.Summary.SubtotalThursday].ValueAsDouble -
                                        userDataSources[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble;

            double differenceFriday = userDataSources[UserDataSource.Summary.SubtotalFriday].ValueAsDouble -
                                      userDataSources[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble;

            double differenceSaturday = userDataSources[UserDataSource.Summary.SubtotalSaturday].ValueAsDouble -
                                        userDataSources[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble;

            double differenceSunday = userDataSources[UserDataSource.Summary.SubtotalSunday].ValueAsDouble -
                                      userDataSources[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble;

            // The differences are stored in data sources because GetTotalDifference, GetDaysInWeek
            // and HandleDayApproveButtonClick read them from there, not from these locals.
            userDataSources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble = differenceMonday;
            userDataSources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble = differenceTuesday;
            userDataSources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble = differenceWednesday;
            userDataSources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble = differenceThursday;
            userDataSources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble = differenceFriday;
            userDataSources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble = differenceSaturday;
            userDataSources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble = differenceSunday;

            Color red = Color.Red;
            Color black = Color.Black;

            var editTexts = form.EditTexts;

            // Negative differences, meaning fewer hours than the standard, are shown in red. Zero
            // and positive differences are shown in black.
            editTexts[EditText.Summary.DifferenceMonday].ForeColorEx = differenceMonday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceTuesday].ForeColorEx = differenceTuesday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceWednesday].ForeColorEx = differenceWednesday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceThursday].ForeColorEx = differenceThursday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceFriday].ForeColorEx = differenceFriday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceSaturday].ForeColorEx = differenceSaturday < 0 ? red : black;
            editTexts[EditText.Summary.DifferenceSunday].ForeColorEx = differenceSunday < 0 ? red : black;
        }


        private static void SetStandardTimes(B1Form form, DateTime selectedDate)
        {
            // Standard times come from the combobox employee, who need not be the logged-in user.
            // Day n is the first day of the week plus n days. A holiday replaces that weekday's
            // configured hours with the configuration's holiday value.
            DateTime firstDayOfWeek = DateTimeController.GetFirstDayOfWeek(selectedDate);

            var userDataSources = form.UserDatasources;
            Employee employee = EmployeeController.GetEmployeeById(userDataSources[UserDataSource.CurrentEmployee].ValueAsInteger);

            userDataSources[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek)
                                                                                           ? employee.StandardTimeConfiguration.Holiday
                                                                                           : employee.StandardTimeConfiguration.Monday;

            userDataSources[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(1))
                                                                                            ? employee.StandardTimeConfiguration.Holiday
                                                                                            : employee.StandardTimeConfiguration.Tuesday;

            userDataSources[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(2))
                                                                                              ? employee.StandardTimeConfiguration.Holiday
                                                                                              : employee.StandardTimeConfiguration.Wednesday;

            userDataSources[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(3))
                                                                                             ? employee.StandardTimeConfiguration.Holiday
                                                                                             : employee.StandardTimeConfiguration.Thursday;

            userDataSources[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(4))
                                                                                           ? employee.StandardTimeConfiguration.Holiday
                                                                                           : employee.StandardTimeConfiguration.Friday;

            userDataSources[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(5))
                                                                                             ? employee.StandardTimeConfiguration.Holiday
                                                                                             : employee.StandardTimeConfiguration.Saturday;

            userDataSources[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble = Holidays.IsHoliday(firstDayOfWeek.AddDays(6))
                                                                                           ? employee.StandardTimeConfiguration.Holiday
                                                                                           : employee.StandardTimeConfiguration.Sunday;
        }

        private static double GetTotalDifference(B1Form form)
        {
            var userDataSources = form.UserDatasources;

            // Adds the seven stored differences. As long as SetDifferences ran after both rows
            // were set, this equals total hours minus total standard: 37.5 logged against 37.5
            // standard gives 0.
            return userDataSources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble;
        }

        private static double GetTotalHours(B1Form form)
        {
            var userDataSources = form.UserDatasources;

            // Adds the seven daily subtotals written by SetSubTotals.
            return userDataSources[UserDataSource.Summary.SubtotalMonday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalTuesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalWednesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalThursday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalFriday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalSaturday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.SubtotalSunday].ValueAsDouble;
        }

        private static double GetTotalStandard(B1Form form)
        {
            var userDataSources = form.UserDatasources;

            // Adds the seven daily standard times written by SetStandardTimes, including any
            // holiday substitutions.
            return userDataSources[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble +
                   userDataSources[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble;
        }

        private static void SetSubTotal(B1UserDatasource ds, string columnUid, B1DataTable dt)
        {
            // The row collection is used only to produce row indexes. The Select maps index i to
            // the float stored in columnUid at row i, and Sum adds the results. Rows holding 2.5,
            // 1 and 4 give 7.5, and no rows give 0.
            ds.ValueAsDouble = Enumerable.Select(dt.Rows, (t, i) => dt.GetValueAsDouble(columnUid, i)).Sum();
        }


        /**
         * Event handling of the menu
         * @param pVal mouse event
         * @param eventForm The WorkSheetForm
         */
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. Opening the form and deleting a registration act before
            // the menu action. Week navigation acts after it, and only when the event form is this
            // week sheet.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_38_WK_SH":
                    //Open this form
                    if (pVal.BeforeAction)
                    {
                        // Opens a new instance of the week sheet; eventForm plays no part in this
                        // entry.
                        OpenForm();
                    }
                    break;
                case "BOY_38_DEL_TR":
                {
                    if (pVal.BeforeAction)
                    {
                        // Deletes the registration whose code the right-click handler stored in
                        // TimeRegToBeDeleted.
                        DeleteTimeRegistration(eventForm);
                    }
                    break;
                    }

                case "1288":
                {
                    //Navigate to next week
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        GoToNextWeek(eventForm);
                    }
                    break;
                    }

                case "1289":
                {
                    //Navigate to previous week
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        GoToPreviousWeek(eventForm);
                    }
                    break;
                    }
            }
        }

        private static void DeleteTimeRegistration(B1Form eventForm)
        {
            // The stored code is a list of registration doc entries for one grid cell, separated
            // by ';', with empty parts dropped. Only a single entry can be deleted from here. A
            // cell with several registrations shows a message instead, and so does an empty code,
            // which yields zero parts.
            string[] timeRegsToDelete = eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString.Split(new[] { ";" },
                                                                                       StringSplitOptions.
                                                                                           RemoveEmptyEntries);

            if (timeRegsToDelete.Length == 1)
            {
                string docEntryTimeReg = timeRegsToDelete[0];

                Registration reg = RegistrationController.GetEntry(Convert.ToInt32(docEntryTimeReg));

                // Billed registrations are refused. An unbilled one is deleted only after the user
                // confirms, and the week is then refreshed so totals and approvals reflect the
                // removal.
                if (!reg.Billed)
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisEntry))
                    {
                        if (!string.IsNullOrEmpty(docEntryTimeReg))
                        {
                            RegistrationController.DeleteEntry(Convert.ToInt32(docEntryTimeReg));
                            Refresh(eventForm);
                        }
                    }
                }
                else
                {
                    Notification.StatusbarError(Translation.YouCannotRemoveATimeRegistrationThatHaveBeenClosed);
                }
            }
            else
            {
                Notification.MessageBox(Translation.MoreThanOneRegistrationExistsOnThisDate);
            }
        }

        /**
         * Event handling of ui elements
         * @param pVal mouse event
         * @param eventForm The WorkSheetForm
         */
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. The checks below form one else-if chain, so at most one
            // branch handles an event; an event matching an earlier test never reaches the later
            // ones.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                //A business partner was chosen.
                if (pVal.IsChooseFromList(EditText.TimeRegistration.CustomerCode, ChooseFromList.TimeRegistration.CustomerCode)
                    ||
                    pVal.IsChooseFromList(EditText.TimeRegistration.CustomerName,
                                          ChooseFromList.TimeRegistration.CustomerName))
                {
                    // A customer chosen from either the code list or the name list goes to the
                    // same handler, which also clears the task.
                    ChooseBusinessPartner(pVal, eventForm);
                }

                    //A task was chosen
                else if (pVal.IsChooseFromList(EditText.TimeRegistration.TaskDocEntry, ChooseFromList.TimeRegistration.TaskId)
                         ||
                         pVal.IsChooseFromList(EditText.TimeRegistration.TaskName,
                                               ChooseFromList.TimeRegistration.TaskName))
                {
                    //Get the task doc entry that we selected on the chooseform
                    int selectedTaskDocEntry = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);
                    // Only the first selected row of the task list is used.
                    HandleTaskSelected(eventForm, selectedTaskDocEntry);
                }
                else if (pVal.IsValidate(EditText.TimeRegistration.TaskDocEntry) && pVal.ItemChanged)
                {
                    // Typed task ids and task names are checked only when the field's value
                    // actually changed.
                    ValidateTaskDocEntry(eventForm);
                }
                else if (pVal.IsValidate(EditText.TimeRegistration.TaskName) && pVal.ItemChanged)
                {
                    ValidateTaskName(eventForm);
                }
                    //A time reg has been clicked on the matrix
                else if (pVal.ItemUID == Grid.TimeRegistrationLines && pVal.EventType == BoEventTypes.et_CLICK &&
                         pVal.ActionSuccess)
                {
                    if (pVal.Row > -1)
                    {
                        // The clicked grid row is translated to its data table row before the
                        // comment columns are read, because the two indexes need not match.
                        int rowNumberInDataTable = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);
                        SetCommentFields(eventForm, pVal.ColUID, rowNumberInDataTable);
                    }
                    else
                    {
                        // A row of -1 is the column title row. Clicking a day column's title sets
                        // the registration date to that day.
                        MarkDateForRegistration(pVal, eventForm);
                    }
                }
                    //User double click the matrix with a time registration
                else if (pVal.ItemUID == Grid.TimeRegistrationLines && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK &&
                         pVal.ActionSuccess)
                {
                    if (pVal.Row > -1)
                    {
                        // Only the seven day columns open a registration. Double clicks on the
                        // customer, task or hours columns do nothing.
                        if (IsWeekdayDoubleClicked(pVal.ColUID))
                        {
                            OpenTimeRegistrationForm(pVal, eventForm);
                        }
                    }
                }
                    //The refresh button has been pressed
                else if (pVal.IsItemPressed(Button.Refresh))
                {
                    Refresh(eventForm);
                }

                    //The approve week button is pressed
                else if (pVal.IsItemPressed(Button.Approval.ApproveWeek))
                {
                    ApproveWeek(eventForm);
                    // The approval state is re-read afterwards so the captions, header colors and
                    // revert button match what was saved, without a full refresh.
                    SetDayApprovalStatus(eventForm);
                }
                    //The revert all button is pressed
                else if (pVal.IsItemPressed(Button.Approval.RevertApproval))
                {
                    RevertAllApprovals(eventForm);
                    SetDayApprovalStatus(eventForm);
                }
                    //The open task button is pressed
                else if (pVal.IsColumnLinkedButtonPressed("BOY_8", "BOY_9c1"))
                {
                    // The task column's link arrow opens the task whose doc entry is stored in
                    // that grid row's task id column. Setting BubbleEvent to false stops the event
                    // from being processed further.
                    TaskForm.OpenForm(
                        eventForm.Grids["BOY_8"].Rows[pVal.Row].GetValueAsInteger("BOY_9c"));

                    pVal.BubbleEvent = false;
                }

                    //The value of the choosen employee has been changed
                else if (pVal.IsComboSelect(ComboBox.Employee) && pVal.ItemChanged)
                {
                    // Choosing another employee reloads the whole week, because every summary and
                    // approval reads CurrentEmployee.
                    Refresh(eventForm);
                }
                    //One of the approve buttons has been pressed
                else if (IsApproveDayButtonPressed(pVal))
                {
                    HandleDayApproveButtonClick(pVal, eventForm);
                }


                    //Date picker was pressed
                else if (pVal.IsItemPressed("BOY_44c"))
                {
                    // The date edit text is normally disabled. It is enabled so that its date
                    // picker can open.
                    B1EditText ToDatepicker = eventForm.EditTexts[EditText.CurrentDate];

                    //In order to display the data selector the textbox need to be enabled.
                    ToDatepicker.Enabled = true;
                    ToDatepicker.ClickPicker();
                }
                    //The selecteddate changed by typing in the search field or pressing apply in datepicker
                else if (pVal.IsItemPressed(EditText.CurrentDate))
                {
                    B1EditText ToDatepicker = eventForm.EditTexts[EditText.CurrentDate];
                    // The applied date is copied into CurrentDate, focus moves to the customer
                    // code field, the date field is disabled again and the week reloads. The
                    // registration date follows the new date only after the refresh.
                    eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime = ToDatepicker.ValueAsDateTime;

                    eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].Focus();

                    ToDatepicker.Enabled = false;
                    Refresh(eventForm);

                    eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime =
                        ToDatepicker.ValueAsDateTime;
                }
                    //The week back button was pressed
                else if (pVal.IsItemPressed("BOY_44a"))
                {
                    // The week buttons do the same as the next-week and previous-week menu
                    // entries.
                    GoToPreviousWeek(eventForm);
                }
                    //The week forward button was pressed
                else if (pVal.IsItemPressed("BOY_44b"))
                {
                    GoToNextWeek(eventForm);
                }
                   
                    //User changed hours
                else if (pVal.IsValidate(EditText.TimeRegistration.Hours) && pVal.ItemChanged)
                {
                    // Changes to hours, transport unit or transport time can prefill their
                    // billable counterparts; the three HandleXChanged methods apply the rule.
                    HandleHoursChanged(eventForm);
                }
                //User changed transportation unit
                else if (pVal.IsValidate(EditText.TimeRegistration.TransportUnit) && pVal.ItemChanged)
                {
                    HandleTransportUnitChanged(eventForm);
                }
                //User changed transportation time
                else if (pVal.IsValidate(EditText.TimeRegistration.TransportTime) && pVal.ItemChanged)
                {
                    HandleTransportTimeChanged(eventForm);
                }
                    //The clear button has been pressed
                else if (pVal.IsItemPressed(Button.TimeRegistration.Clear))
                {
                    ClearFields(eventForm);
                }
                    //The add button has been pressed
                else if (pVal.IsItemPressed(Button.TimeRegistration.Add))
                {
                    AddRegistration(eventForm);
                }
                    //The task button has been pressed
                else if (pVal.IsItemPressed(LinkedButton.TimeRegistration.Task))
                {
                    TaskForm.OpenForm(eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger);
                }
                    //The next day button has been pressed
                else if (pVal.IsItemPressed(Button.TimeRegistration.NextDay))
                {
                    B1UserDatasource startDateUserDatasource = eventForm.UserDatasources[UserDataSource.TimeRegistration.Date];
                    // These buttons move the registration date by one day at a time. Stepping past
                    // the shown week's last day does not reload the grid.
                    startDateUserDatasource.ValueAsDateTime = startDateUserDatasource.ValueAsDateTime.AddDays(1);
                }
                    //The previous day button has been pressed
                else if (pVal.IsItemPressed(Button.TimeRegistration.PreviousDay))
                {
                    B1UserDatasource startDateUserDatasource = eventForm.UserDatasources[UserDataSource.TimeRegistration.Date];
                    startDateUserDatasource.ValueAsDateTime = startDateUserDatasource.ValueAsDateTime.AddDays(-1);
                }
                    //The today button has been pressed
                else if (pVal.IsItemPressed(Button.TimeRegistration.Today))
                {
                    eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = DateTime.Today;
                }
                    //The start input field has received focus
                else if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && pVal.ActionSuccess)
                {
                    // Whenever a customer or task field gets focus, both sets of choose-from-list
                    // conditions are rebuilt. This keeps them in step with the current employee,
                    // the checkbox and the chosen customer.
                    if (pVal.ItemUID == EditText.TimeRegistration.CustomerCode
                        || pVal.ItemUID == EditText.TimeRegistration.CustomerName
                        || pVal.ItemUID == EditText.TimeRegistration.TaskDocEntry
                        || pVal.ItemUID == EditText.TimeRegistration.TaskName)
                    {
                        SetValidBusinessPartners(eventForm);
                        SetValidTasks(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Button.TimeRegistration.StartStopStopwatch))
                {
                    StartStopStopWatch(eventForm);
                }

                    //A favorite has been selected
                else if (pVal.IsComboSelect(ComboBox.TimeRegistration.Favorites))
                {
                    SelectFavorite(eventForm);
                }
                    //Manage favorites
                else if (pVal.IsItemPressed(Button.TimeRegistration.ManageFavorites))
                {
                    OpenManageFavorites(eventForm);
                }
                    //Change favorites to current employee
                else if (pVal.IsItemPressed(Checkbox.LogAsThisEmployee))
                {
                    // Toggling the checkbox switches the favorites, customers and tasks between
                    // the combobox employee and the logged-in user's employee.
                    ChangeFavoritesToCurrentEmployee(eventForm);
                    SetValidBusinessPartners(eventForm);
                    SetValidTasks(eventForm);
                }
            }
        }

        private static void OpenManageFavorites(B1Form eventForm)
        {
            int employeeId;
            // Favorites are managed for the combobox employee when LogAsThisEmployee is set,
            // otherwise for the logged-in user's employee. The form's unique id is passed along
            // with the employee id.
            if (eventForm.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean)
            {
                employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
            }
            else
            {
                employeeId = EmployeeController.CurrentEmployee.Id;
            }

            MyFavoritesForm.OpenForm(eventForm.UniqueID, employeeId);
        }

        private static void SelectFavorite(B1Form eventForm)
        {
            // The favorite is looked up by the combobox value. The employee used for the
            // allocation check and for removal always comes from the combobox, whatever the
            // checkbox says.
            Favorite favorite = FavoritesController.GetFavorite(eventForm.UserDatasources[UserDataSource.TimeRegistration.Favorites].ValueAsString);
            int employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
            int taskDocEntry = Convert.ToInt32(favorite.TaskId);
            // A favorite is not applied if its task no longer exists, the task's status blocks
            // hours, or the task is not allocated to the employee. In those cases the user is
            // asked whether to remove it, and the favorites list is reloaded after a removal.
            if (TaskController.ExistTask(taskDocEntry))
            {
                Task task = TaskController.GetTaskByDocEntry(taskDocEntry);

                if (task.Status.CanRegisterHours && AllocatedEmployeeController.IsValidForEmployee(task, employeeId))
                {
                    try
                    {
                        eventForm.Freeze();
                        eventForm.UserDatasources[UserDataSource.TimeRegistration.TaskDocEntry].ValueAsInteger = (taskDocEntry);
                        // Validating the doc entry runs HandleTaskSelected. That fills the task
                        // name and customer and sets which billable and transport fields are
                        // visible. It must come before the Visible checks below, which decide
                        // which fields receive the favorite's values.
                        ValidateTaskDocEntry(eventForm);
                        eventForm.UserDatasources[UserDataSource.TimeRegistration.InternalRemark].ValueAsString = (favorite.InternalRemark);
                        eventForm.UserDatasources[UserDataSource.TimeRegistration.ExternalRemark].ValueAsString = (favorite.ExternalRemark);
                        // Hours go into the hours field. Billable hours get the same amount only
                        // when the billable field is shown. Transport unit and time are copied
                        // into their used and billable fields the same way.
                        eventForm.EditTexts[EditText.TimeRegistration.Hours].ValueAsDouble = (favorite.Hours);
                        B1EditText billableHours = eventForm.EditTexts[EditText.TimeRegistration.BillableHours];
                        if (billableHours.Visible)
                        {
                            billableHours.ValueAsDouble = (favorite.Hours);
                        }
                        B1EditText unit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit];
                        if (unit.Visible)
                        {
                            unit.ValueAsDouble = (favorite.TransportUnit);
                        }
                        B1EditText billableUnit = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit];
                        if (billableUnit.Visible)
                        {
                            billableUnit.ValueAsDouble = (favorite.TransportUnit);
                        }
                        B1EditText time = eventForm.EditTexts[EditText.TimeRegistration.TransportTime];
                        if (time.Visible)
                        {
                            time.ValueAsDouble = (favorite.TransportTime);
                        }
                        B1EditText billableTime = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime];
                        if (billableTime.Visible)
                        {
                            billableTime.ValueAsDouble = (favorite.TransportTime);
                        }
                        eventForm.EditTexts[EditText.TimeRegistration.Date].Focus();
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (Notification.Prompt(Translation.ThisFavoriteIsNotOpenForRegistrationDoYouWishToRemoveIt))
                {
                    // The favorite is removed by task id and employee, and the combobox is
                    // reloaded so the removed entry disappears.
                    FavoritesController.RemoveFavorite(taskDocEntry, employeeId);
                    ReloadFavorites(employeeId, eventForm);
                }
            }
            else if (Notification.Prompt(Translation.ThisTaskDoesNotExistDoYouWishToRemoveYourFavorite))
            {
                FavoritesController.RemoveFavorite(taskDocEntry, employeeId);
                ReloadFavorites(employeeId, eventForm);
            }
        }

        internal static void ReloadFavorites(int employeeId, B1Form eventForm)
        {
            // The selection is cleared first, so the combobox does not keep pointing at a favorite
            // that was just removed. The valid values are then replaced with the employee's
            // favorites.
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Favorites].ValueAsString = string.Empty;
            B1ComboBox favorites = eventForm.ComboBoxes[ComboBox.TimeRegistration.Favorites];
            favorites.Clear();
            favorites.SetValidValues(FavoritesController.GetFavoritesForCurrentUser(employeeId));
        }

        private static void GoToPreviousWeek(B1Form eventForm)
        {
            B1UserDatasource currentDateUserData = eventForm.UserDatasources[UserDataSource.CurrentDate];
            // Moving CurrentDate by 7 days keeps the same weekday: a Wednesday becomes the
            // previous Wednesday, and the grid then shows the week containing it. The registration
            // date is set after Refresh, to the new CurrentDate.
            currentDateUserData.ValueAsDateTime = currentDateUserData.ValueAsDateTime.AddDays(-7);
            Refresh(eventForm);
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime =
                currentDateUserData.ValueAsDateTime;
        }

        private static void GoToNextWeek(B1Form eventForm)
        {
            B1UserDatasource currentDateUserData = eventForm.UserDatasources[UserDataSource.CurrentDate];
            // Same as GoToPreviousWeek, but 7 days forward.
            currentDateUserData.ValueAsDateTime = currentDateUserData.ValueAsDateTime.AddDays(7);
            Refresh(eventForm);
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime =
                currentDateUserData.ValueAsDateTime;
        }

        private static void ValidateTaskName(B1Form eventForm)
        {
            string strTaskName = eventForm.EditTexts[EditText.TimeRegistration.TaskName].ValueAsString;

            // Clearing the task name also clears the task id, so no old id is left for
            // AddRegistration to save against.
            if (string.IsNullOrEmpty(strTaskName))
            {
                //Set the doc entry as none too
                eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(string.Empty);
            }
        }

        private static void ValidateTaskDocEntry(B1Form eventForm)
        {
            int taskDocEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger;

            // A non-zero id loads the task and its customer into the panel, while 0 clears the
            // task name.
            if (taskDocEntry != 0)
            {
                HandleTaskSelected(eventForm, taskDocEntry);
            }
            else
            {
                eventForm.EditTexts[EditText.TimeRegistration.TaskName].SetDatasourceValue(string.Empty);
            }
        }
        
        private static void StartStopStopWatch(B1Form eventForm)
        {
            var startTimeString = eventForm.UserDatasources[UserDataSource.TimeRegistration.StopWatchDateTimeString];
            string value = startTimeString.ValueAsString;
            var button = eventForm.Buttons[Button.TimeRegistration.StartStopStopwatch];
            // A non-empty stored start means the stopwatch is running, so this press stops it. An
            // empty value starts it.
            if (!string.IsNullOrEmpty(value))
            {
                startTimeString.ValueAsString = string.Empty;
                button.Caption = "Start";

                // The start is stored only to the minute, so time is measured from the start of
                // that minute up to now.
                DateTime dtStart = DateTime.ParseExact(value, "yyyyMMddHHmm", CultureInfo.InvariantCulture);
                TimeSpan duration = DateTime.Now - dtStart;
                // Elapsed time is rounded up to the next quarter hour. For 37 minutes: 37/15 =
                // 2.47, ceiling 3, 3/4 = 0.75 hours, times 60 = 45 minutes. Exactly 30 minutes
                // stays 30, and 1 minute becomes 15.
                double ceilMinuteFifteens = Math.Ceiling(duration.TotalMinutes / 15.0) / 4.0 * 60;
                TimeSpan roundedDuration = new TimeSpan(0, (int)ceilMinuteFifteens, 0);
                // The rounded time is added to the hours and billable hours rather than replacing
                // them, so several stopwatch runs add up on one entry.
                eventForm.UserDatasources[UserDataSource.TimeRegistration.Hours].ValueAsDouble += roundedDuration.TotalHours;
                eventForm.UserDatasources[UserDataSource.TimeRegistration.HoursToBebilled].ValueAsDouble += roundedDuration.TotalHours;

                // The message shows the raw elapsed minutes rounded to a whole number, followed by
                // the rounded hours that were actually logged.
                Notification.StatusbarWarning("Stopwatch stopped: {0} minutes logged ({1} hours)", Math.Round(duration.TotalMinutes, 0), roundedDuration.TotalHours);
            }
            else
            {
                Notification.StatusbarWarning("Started stopwatch: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                // The start is saved in the same yyyyMMddHHmm format that the stop branch parses.
                startTimeString.ValueAsString = DateTime.Now.ToString("yyyyMMddHHmm");
                button.Caption = "Stop";
            }
        }

        private static void MarkDateForRegistration(B1ItemEvent pVal, B1Form eventForm)
        {
            //Get the date corresponding to the column
            DateTime? selectedDate = null;

            // The Monday column gets the first day of CurrentDate's week, and each later column
            // one day more. Any other column leaves selectedDate null, so nothing changes.
            DateTime firstDayOfWeek = DateTimeController.GetFirstDayOfWeek(
                eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime);

            switch (pVal.ColUID)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    selectedDate = firstDayOfWeek;
                    break;
                case DataTable.TimeRegistration.Columns.Tuesday:
                    selectedDate = firstDayOfWeek.AddDays(1);
                    break;
                case DataTable.TimeRegistration.Columns.Wednesday:
                    selectedDate = firstDayOfWeek.AddDays(2);
                    break;
                case DataTable.TimeRegistration.Columns.Thursday:
                    selectedDate = firstDayOfWeek.AddDays(3);
                    break;
                case DataTable.TimeRegistration.Columns.Friday:
                    selectedDate = firstDayOfWeek.AddDays(4);
                    break;
                case DataTable.TimeRegistration.Columns.Saturday:
                    selectedDate = firstDayOfWeek.AddDays(5);
                    break;
                case DataTable.TimeRegistration.Columns.Sunday:
                    selectedDate = firstDayOfWeek.AddDays(6);
                    break;
            }

            if (selectedDate.HasValue)
            {
                //Update the userdata source, which in turn update the text field
                eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = selectedDate.Value;
            }
        }

        private static void AddRegistration(B1Form eventForm)
        {
            //Do nothing if no task has been selected
            int taskDocEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].GetDataSourceValueAsInteger();

            // Nothing is saved until a task is chosen; a task id of 0 produces a status bar error
            // instead.
            if (taskDocEntry != 0)
            {
                Task task = TaskController.GetTaskByDocEntry(taskDocEntry);

                Employee employee;
                //If log as this employee checkbox is checked get the selected employeeid
                if (eventForm.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean)
                {
                    // The entry belongs to the combobox employee when the checkbox is set,
                    // otherwise to the logged-in user's employee.
                    employee =
                        EmployeeController.GetEmployeeById(
                            eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger);
                }
                else
                {
                    employee = EmployeeController.CurrentEmployee;
                }


                // Values are read from the bound data sources. Hidden billable and transport
                // fields still contribute whatever their data sources hold, which ClearFields
                // resets to 0.
                double hours = eventForm.EditTexts[EditText.TimeRegistration.Hours].GetDataSourceValueAsDouble();
                double hoursToBeBilled = eventForm.EditTexts[EditText.TimeRegistration.BillableHours].GetDataSourceValueAsDouble();
                double transportTime = eventForm.EditTexts[EditText.TimeRegistration.TransportTime].GetDataSourceValueAsDouble();
                double transportUnit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].GetDataSourceValueAsDouble();
                double billableTransportUnit = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].GetDataSourceValueAsDouble();
                double billableTransportTime = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].GetDataSourceValueAsDouble();
                string tExternalRemark = eventForm.EditTexts[EditText.TimeRegistration.ExternalRemark].GetDataSourceValueAsString();
                string tInternalRemark = eventForm.EditTexts[EditText.TimeRegistration.InternalRemark].GetDataSourceValueAsString();
                DateTime startDate = eventForm.EditTexts[EditText.TimeRegistration.Date].GetDataSourceValueAsDateTime();

                bool approved = false;
                
                // The configuration can approve every new entry automatically. Otherwise, if the
                // day is already approved, the user chooses: Yes approves the entry, No saves it
                // unapproved with a reminder, and Cancel returns without saving.
                if (ConfigurationController.GetConfiguration().AutomaticalApproval)
                {
                    approved = true;
                }
                else if (ApprovalController.IsDayApproved(employee.Id, startDate).Approved)
                {
                    MessageBoxButton result = Notification.Prompt(Translation.TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved, SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel, MessageBoxButton.BUTTON1);

                    switch (result)
                    {
                        case MessageBoxButton.BUTTON1:
                            approved = true;
                            Notification.StatusbarWarning(Translation.EntryAutomaticallyApproved);
                            break;
                        case MessageBoxButton.BUTTON2:
                            Notification.StatusbarWarning(Translation.EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater);
                            break;
                        case MessageBoxButton.BUTTON3:
                            return;
                    }
                }

                // The registration is created with id 0 and marked not billed. When validation
                // fails, the error is shown and the panel stays filled so the user can correct it.
                ValidationResult v =
                    RegistrationController.AddTimeRegistration(
                        new Registration(0, task, employee, hours, hoursToBeBilled, transportUnit, billableTransportUnit,
                            transportTime, billableTransportTime, tInternalRemark, tExternalRemark, startDate, false, approved));
                if (!v.Success)
                {
                    Notification.MessageBox(v.ErrorString);
                    return;
                }

                // After a successful save the week is reloaded first, and only then is the panel
                // cleared.
                Refresh(eventForm);

                //Reset the parts of the form
                ClearFields(eventForm);
            }
            else
            {
                // Shown when Add is pressed with no task id in the panel.
                Notification.StatusbarError(Translation.NoTaskHasBeenSelected);
            }
        }

        private static void ClearFields(B1Form eventForm)
        {
            try
            {
                // Resets every registration input, moves focus to the customer name and stops the
                // stopwatch without logging its time.
                eventForm.Freeze();

                //Reset both fields
                eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.CustomerName].SetDatasourceValue(string.Empty);

                //Empty the datasource
                eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.TaskName].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.ExternalRemark].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.InternalRemark].SetDatasourceValue(string.Empty);

                ClearHoursUnitsAndTimes(eventForm);
                
                eventForm.EditTexts[EditText.TimeRegistration.CustomerName].Focus();

                eventForm.UserDatasources[UserDataSource.TimeRegistration.StopWatchDateTimeString].ValueAsString = string.Empty;
                eventForm.Buttons[Button.TimeRegistration.StartStopStopwatch].Caption = "Start";
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
        
        private static void ClearHoursUnitsAndTimes(B1Form eventForm)
        {
            //Empty transport edit fields.
            eventForm.EditTexts[EditText.TimeRegistration.Hours].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableHours].SetDatasourceValue(0);
            
            eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].SetDatasourceValue(0);

            eventForm.EditTexts[EditText.TimeRegistration.TransportTime].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].SetDatasourceValue(0);
        }

        private static void HandleHoursChanged(B1Form eventForm)
        {
            B1EditText editBillableHours = eventForm.EditTexts[EditText.TimeRegistration.BillableHours];

            // Billable hours follow hours only while the billable field is shown and still 0.
            // Hours of 3 with billable 0 set billable to 3, but a billable value of 2 is kept when
            // hours change later.
            if (editBillableHours.Visible && editBillableHours.GetDataSourceValueAsDouble() == 0)
            {
                double hours = eventForm.EditTexts[EditText.TimeRegistration.Hours].GetDataSourceValueAsDouble();
                editBillableHours.SetDatasourceValue(hours);
            }
        }

        private static void HandleTransportUnitChanged(B1Form eventForm)
        {
            B1EditText editBillableTransportationUnit = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit];

            // Same rule for transport units: the unit is copied to the billable unit only when
            // that field is visible and still 0.
            if (editBillableTransportationUnit.Visible && editBillableTransportationUnit.GetDataSourceValueAsDouble() == 0)
            {
                double transportationUnit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].GetDataSourceValueAsDouble();
                editBillableTransportationUnit.SetDatasourceValue(transportationUnit);
            }
        }

        private static void HandleTransportTimeChanged(B1Form eventForm)
        {
            B1EditText editBillableTransportationTime = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime];

            // Same rule for transport time: the time is copied to the billable time only when that
            // field is visible and still 0.
            if (editBillableTransportationTime.Visible && editBillableTransportationTime.GetDataSourceValueAsDouble() == 0)
            {
                double transportationTime = eventForm.EditTexts[EditText.TimeRegistration.TransportTime].GetDataSourceValueAsDouble();
                editBillableTransportationTime.SetDatasourceValue(transportationTime);
            }
        }

        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            //Get the relevant data
            string businessPartnerId = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            string businessPartnerName = pVal.SelectedObjects.GetValueAsString("CardName", 0);

            //Update the userdata sources

            var userDataSources = eventForm.UserDatasources;
            userDataSources[UserDataSource.TimeRegistration.CustomerCode].ValueAsString = businessPartnerId;
            userDataSources[UserDataSource.TimeRegistration.CustomerName].ValueAsString = businessPartnerName;

            // Any chosen task is cleared, so a task must be picked again from the new customer's
            // tasks.
            userDataSources[UserDataSource.TimeRegistration.TaskDocEntry].ValueAsString = string.Empty;
            userDataSources[UserDataSource.TimeRegistration.TaskName].ValueAsString = string.Empty;
        }
        
        private static void HandleTaskSelected(B1Form eventForm, int taskDocEntry)
        {
            // Loads the task and shows only the fields it allows. Billable hours appear unless the
            // task is not billable. Transport unit and time appear unless their registration
            // setting is No, and their billable fields only when it is YesAndIncludeInBilling.
            Task task = TaskController.GetTaskByDocEntry(taskDocEntry);

            // The task id is written first because SetBusinessPartner, called last, reads the task
            // again from this field.
            eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(taskDocEntry);
            eventForm.UserDatasources[UserDataSource.TimeRegistration.TaskName].ValueAsString = task.Name;

            bool billTime = true;
            if (task.BillingType == BillingType.NotBillable)
            {
                billTime = false;
            }
            eventForm.EditTexts[EditText.TimeRegistration.BillableHours].Visible  = billTime;

            bool transport = true;
            if (task.TransportRegistration == TransportRegistration.No)
            {
                transport = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].Visible = transport;
            eventForm.StaticTexts[StaticText.TimeRegistration.TransportUnit].Visible = transport;
            
            bool transportPayment = true;
            if (task.TransportRegistration != TransportRegistration.YesAndIncludeInBilling)
            {
                transportPayment = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].Visible = transportPayment;
            
            bool time = true;
            if (task.TransportTimeRegistration == TransportTimeRegistration.No)
            {
                time = false;
            }


            eventForm.EditTexts[EditText.TimeRegistration.TransportTime].Visible = time;
            eventForm.StaticTexts[StaticText.TimeRegistration.TransportTime].Visible = time;
            
            bool transportPaymentTime = true;
            if (task.TransportTimeRegistration != TransportTimeRegistration.YesAndIncludeInBilling)
            {
                transportPaymentTime = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].Visible = transportPaymentTime;

            // The billable column label is shown when at least one billable field is visible; the
            // non-short-circuit | gives the same result as || for these booleans.
            // SetBusinessPartner then fills the customer.
            eventForm.StaticTexts[StaticText.TimeRegistration.Billable].Visible = transportPayment | transportPaymentTime | billTime;

            //Set the business partner
            SetBusinessPartner(eventForm);
        }

        private static void SetBusinessPartner(B1Form eventForm)
        {
            // Reloads the task from the id in the task field and fills the customer name and code
            // from the task's connected object, so the customer matches the chosen task.
            Task task =
                TaskController.GetTaskByDocEntry(eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger);
            eventForm.EditTexts[EditText.TimeRegistration.CustomerName].SetDatasourceValue(task.ConnectedObject.CardName);
            eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].SetDatasourceValue(task.ConnectedObject.CardCode);
        }



        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Only right-clicks on a data row of a day column in this form's grid change the menu.
            // Clicks on the title row, row -1, are skipped.
            if (eventForm.TypeEx == FormType &&
                pVal.ItemUid == Grid.TimeRegistrationLines &&
                IsWeekdayDoubleClicked(pVal.ColUid) &&
                pVal.Row != -1)
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Before the menu opens, the cell's code is stored and a delete entry is added to the
            // Edit menu section. A code of 0 adds nothing. After the menu action, the entry is
            // removed and the stored code cleared, so the entry does not carry over to other
            // cells.
            if (pVal.BeforeAction)
            {
                int dataTableRowIndex = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);
                string timeRegEntryCode = GetTimeRegCode(pVal.ColUid, dataTableRowIndex, eventForm);

                if (timeRegEntryCode != "0")
                {
                    eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString = timeRegEntryCode;

                    B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_38_DEL_TR", Translation.DeleteTimeRegistration);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_38_DEL_TR");
                eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString = string.Empty;
            }
        }

        private static void HandleDayApproveButtonClick(B1ItemEvent pVal, B1Form eventForm)
        {
            //Get the relevant data regarding the day
            string buttonUid = pVal.ItemUID;
            // The clicked button selects that day's approval flag, date and difference. Any other
            // button id returns without doing anything.
            int employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            bool approved;
            DateTime currentDate;
            double hours;
            switch (buttonUid)
            {
                case Button.Approval.ApproveMonday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveMonday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveTuesday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveTuesday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveWednesday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveWednesday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveThursday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveThursday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveFriday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveFriday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveSaturday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveSaturday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble;
                    break;
                case Button.Approval.ApproveSunday:
                    approved = eventForm.UserDatasources[UserDataSource.Approval.ApproveSunday].ValueAsBoolean;
                    currentDate = eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime;
                    hours = eventForm.UserDatasources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble;
                    break;
                default:
                    return;
            }

            // An approved day is reverted. An unapproved day is approved with its difference
            // passed as the hours value. ApprovalException failures are logged and reported, and
            // the week is refreshed in either case.
            try
            {
                //Unapprove the day
                if (approved)
                {
                    ApprovalController.RevertApproval(employeeId, currentDate);
                }
                    //Approve the day
                else
                {
                    ApprovalController.ApproveDay(employeeId, currentDate, hours);
                }
            }
            catch (ApprovalException ae)
            {
                HandleApprovalException(ae);
            }

            Refresh(eventForm);
        }

        private static void OpenTimeRegistrationForm(B1ItemEvent pVal, B1Form eventForm)
        {
            int employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
            bool isManager = false;
            Configuration configuration = ConfigurationController.GetConfiguration();
            // The user counts as a manager when the configuration lists managers and the current
            // user name is among them.
            string managers = configuration.Managers;

            if (!string.IsNullOrEmpty(managers) && UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers))
            {
                isManager = true;
            }

            // Grid row, data table row and the cell's code are resolved before the access check.
            // The task id from the hidden column also drives the owner rule.
            int dataTableRowIndex = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);

            string timeRegEntryCode = GetTimeRegEntryFromCode(pVal, eventForm);

            int taskDocEntry =
                eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsInteger(DataTable.TimeRegistration.Columns.TaskId,
                                                                   dataTableRowIndex);

            int currentUserEmployeeId = EmployeeController.CurrentEmployee.Id;
            bool isOwner = false;
            // A task owner may open other employees' registrations only when the configuration
            // allows owners to see all registrations for their tasks.
            if (TaskController.GetTaskByDocEntry(taskDocEntry).Owner.Id == currentUserEmployeeId &&
                configuration.OwnerCanSeeAllRegistrationsForTask)
            {
                isOwner = true;
            }

            // Access is granted when the shown employee is the user's own employee, when the user
            // is a manager, or when the owner rule applies. Otherwise a message says the
            // registration was not made by the user.
            if (employeeId == currentUserEmployeeId || isManager || isOwner)
            {
                //Retrieve the day for the form
                DateTime day = GetDayForColumn(pVal.ColUID, eventForm);

                // The cell's code is a ';'-separated list of doc entries. One entry opens that
                // registration, or a new registration for the task and day when the entry is 0.
                // Several entries, or an empty code, open the chooser with the list.
                string[] timeRegistrations = timeRegEntryCode.Split(new[] { ';' },
                                                                    StringSplitOptions.RemoveEmptyEntries);
                //Single time registration -> open it
                if (timeRegistrations.Length == 1)
                {
                    int timeRegEntry = Convert.ToInt32(timeRegistrations[0]);
                    //Existing registration
                    if (timeRegEntry != 0)
                    {
                        RegistrationForm.OpenForm(timeRegEntry, eventForm.UniqueID);
                    }
                        //No entry exists
                    else
                    {
                        RegistrationForm.OpenForm(taskDocEntry, day, eventForm.UniqueID);
                    }
                }
                    //Multiple time registrations -> open time registration chooser
                else
                {
                    RegistrationChooserForm.OpenForm(timeRegistrations, taskDocEntry, day, eventForm.UniqueID, eventForm.TypeEx);
                }
            }
            else
            {
                Notification.MessageBox(Translation.ThisRegistrationWasNotMadeByYou);
            }
        }

        private static DateTime GetDayForColumn(string colUid, B1Form eventForm)
        {
            // Returns the stored date of a day column. For any other column it falls back to the
            // current date and time.
            DateTime day = DateTime.Now;

            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    day = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Tuesday:
                    day = eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Wednesday:
                    day = eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Thursday:
                    day = eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Friday:
                    day = eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Saturday:
                    day = eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime;
                    break;
                case DataTable.TimeRegistration.Columns.Sunday:
                    day = eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime;
                    break;
            }

            return day;
        }

        private static bool IsWeekdayDoubleClicked(string colUid)
        {
            // True for the seven hours-per-day columns. Both the double-click and the right-click
            // handling use it.
            return colUid == DataTable.TimeRegistration.Columns.Monday ||
                   colUid == DataTable.TimeRegistration.Columns.Tuesday ||
                   colUid == DataTable.TimeRegistration.Columns.Wednesday ||
                   colUid == DataTable.TimeRegistration.Columns.Thursday ||
                   colUid == DataTable.TimeRegistration.Columns.Friday ||
                   colUid == DataTable.TimeRegistration.Columns.Saturday ||
                   colUid == DataTable.TimeRegistration.Columns.Sunday;
        }

        private static void SetDayApprovalStatus(B1Form form)
        {
            // The week comes from CurrentDate and the employee from the combobox.
            DateTime dtStart = form.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime;
            int employeeId = form.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            DateTime firstDayOfWeek = DateTimeController.GetFirstDayOfWeek(dtStart);
            DateTime lastDayOfWeek = firstDayOfWeek.AddDays(6);
            var statuses = ApprovalController.AreDaysApproved(employeeId, firstDayOfWeek, lastDayOfWeek);

            //Sets the approvalstatus based on the datasource's value
            form.UserDatasources[UserDataSource.Approval.ApproveMonday].ValueAsBoolean = statuses[0].Approved;
            // The statuses are indexed 0 to 6 from the first day of the week, so the call must
            // return seven entries in day order.
            form.UserDatasources[UserDataSource.Approval.ApproveTuesday].ValueAsBoolean = statuses[1].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveWednesday].ValueAsBoolean = statuses[2].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveThursday].ValueAsBoolean = statuses[3].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveFriday].ValueAsBoolean = statuses[4].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveSaturday].ValueAsBoolean = statuses[5].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveSunday].ValueAsBoolean = statuses[6].Approved;

            //Control the approve buttons according to their status
            ControlApprovalButtons(form, statuses[0], Button.Approval.ApproveMonday);
            // Each day button shows the approve or revert caption and is hidden for days whose
            // status is empty.
            ControlApprovalButtons(form, statuses[1], Button.Approval.ApproveTuesday);
            ControlApprovalButtons(form, statuses[2], Button.Approval.ApproveWednesday);
            ControlApprovalButtons(form, statuses[3], Button.Approval.ApproveThursday);
            ControlApprovalButtons(form, statuses[4], Button.Approval.ApproveFriday);
            ControlApprovalButtons(form, statuses[5], Button.Approval.ApproveSaturday);
            ControlApprovalButtons(form, statuses[6], Button.Approval.ApproveSunday);

            //Color the header colors
            B1Grid grid = form.Grids[Grid.TimeRegistrationLines];

            // Unapproved Monday to Friday headers use the holiday color on holidays and the normal
            // color otherwise. Saturday and Sunday headers use the weekend color unless they are
            // approved.
            grid.Columns[DataTable.TimeRegistration.Columns.Monday].BackColorEx = statuses[0].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : GetColorForDay(firstDayOfWeek);
            grid.Columns[DataTable.TimeRegistration.Columns.Tuesday].BackColorEx = statuses[1].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : GetColorForDay(firstDayOfWeek.AddDays(1));
            grid.Columns[DataTable.TimeRegistration.Columns.Wednesday].BackColorEx = statuses[2].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : GetColorForDay(firstDayOfWeek.AddDays(2));
            grid.Columns[DataTable.TimeRegistration.Columns.Thursday].BackColorEx = statuses[3].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : GetColorForDay(firstDayOfWeek.AddDays(3));
            grid.Columns[DataTable.TimeRegistration.Columns.Friday].BackColorEx = statuses[4].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : GetColorForDay(firstDayOfWeek.AddDays(4));
            grid.Columns[DataTable.TimeRegistration.Columns.Saturday].BackColorEx = statuses[5].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : ColorLegend.WeekendColor;
            grid.Columns[DataTable.TimeRegistration.Columns.Sunday].BackColorEx = statuses[6].Approved
                                                                                ? ColorLegend.ApprovedColor
                                                                                : ColorLegend.WeekendColor;
            // The revert-all button is shown only when at least one day of the week is approved.
            form.Buttons[Button.Approval.RevertApproval].Visible = WeekHasApprovals(statuses);
        }

        private static void ControlApprovalButtons(B1Form form, DayStatus dayStatus, string buttonuid)
        {
            B1Button button = form.Buttons[buttonuid];
            // Approved days show the revert caption and all other days the approve caption. Days
            // whose status is Empty hide the button.
            button.Caption = dayStatus.Approved ? Translation.Revert : Translation.Approve;
            button.Visible = !dayStatus.Empty;
        }

        private static void SetWeekDates(B1Form form, DateTime selectedDate)
        {
            // Stores the seven calendar dates of the selected week, the first day plus 0 to 6
            // days. GetDayForColumn, the approval handlers and RevertAllApprovals read them back.
            DateTime firstDayOfWeek = DateTimeController.GetFirstDayOfWeek(selectedDate);
            form.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime = firstDayOfWeek;
            form.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime = firstDayOfWeek.AddDays(1);
            form.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime = firstDayOfWeek.AddDays(2);
            form.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime = firstDayOfWeek.AddDays(3);
            form.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime = firstDayOfWeek.AddDays(4);
            form.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime = firstDayOfWeek.AddDays(5);
            form.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime = firstDayOfWeek.AddDays(6);
        }

        private static Color GetColorForDay(DateTime date)
        {
            // Used for unapproved Monday to Friday headers only.
            return Holidays.IsHoliday(date) ? ColorLegend.HolidayColor : ColorLegend.NormalColor;
        }

        private static bool WeekHasApprovals(IEnumerable<DayStatus> statuses)
        {
            // True when any day status is approved; an empty sequence gives false.
            return statuses.Any(x => x.Approved);
        }

        private static void SetValidEmployees(B1Form form)
        {
            string configurationManagers = ConfigurationController.GetConfiguration().Managers;

            List<Employee> employees = new List<Employee>();

            // Users not listed as managers see themselves and the employees they manage, and
            // cannot log for others: the checkbox is hidden and cleared. Managers see every
            // employee, with the checkbox shown and set.
            if (string.IsNullOrEmpty(configurationManagers) || !UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, configurationManagers))
            {
                employees.Add(EmployeeController.CurrentEmployee);
                employees.AddRange(EmployeeController.GetManagedEmployeesForCurrentUser());
                form.Items[Checkbox.LogAsThisEmployee].Visible = false;
                form.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean = false;
            }
            else
            {
                employees = EmployeeController.GetEmployees().ToList();
                form.Items[Checkbox.LogAsThisEmployee].Visible = true;
                form.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean = true;
            }

            B1ComboBox combobox = form.ComboBoxes[ComboBox.Employee];
            B1StaticText lblSelectEmployee = form.StaticTexts[StaticText.SelectEmployee];
            B1Button btnApproveAll = form.Buttons[Button.Approval.RevertApproval];

            // When the list is empty, the combobox, its label and the revert-all button are
            // hidden.
            if (employees.Count > 0)
            {
                Dictionary<string, string> validEmployees = new Dictionary<string, string>();
                foreach (Employee e in employees)
                {
                    // Employee ids are the dictionary keys, so Add throws if the list holds the
                    // same employee twice.
                    validEmployees.Add(e.Id.ToString(), e.FullName);
                }

                combobox.SetValidValues(validEmployees);
                combobox.Visible = true;
                lblSelectEmployee.Visible = true;
                btnApproveAll.Visible = true;
            }
            else
            {
                combobox.Visible = false;
                lblSelectEmployee.Visible = false;
                btnApproveAll.Visible = false;
            }

            // The combobox, and through it CurrentEmployee, starts on the logged-in user's
            // employee whichever list is shown.
            combobox.SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
        }

        private static void FillDataTable(B1Form f, DateTime selectedDate)
        {
            // The week number and day dates are written first from the selected date. The employee
            // comes from CurrentEmployee, so the combobox must already be set.
            SetWeekNumber(f, selectedDate);
            SetWeekDates(f, selectedDate);

            // A loading message shows while tasks are fetched; it is cleared at the end.
            Notification.StatusbarWarning(Translation.RetrievingDataPleaseWait);

            Employee employee = EmployeeController.GetEmployeeById(f.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger);

            // One TaskView per task, put into the order defined by TaskView's own comparison.
            List<TaskView> tasksForWeek = TaskViewController.GetTasksForWeek(selectedDate, employee);

            tasksForWeek.Sort();

            B1DataTable dt = f.DataTables[DataTable.TimeRegistration.Uid];
            // The table is cleared and then given exactly one row per task, so no rows from a
            // previous week remain.
            dt.Rows.Clear();

            dt.Rows.Add(tasksForWeek.Count);

            for (int row = 0; row < tasksForWeek.Count; row++)
            {
                // The Approved column is set to Y on every row; FormatGrid keeps that column
                // hidden.
                dt.SetValue(DataTable.TimeRegistration.Columns.Approved, row, "Y");
                TaskView view = tasksForWeek[row];
                dt.SetValue(DataTable.TimeRegistration.Columns.BusinessPartner, row, view.Task.ConnectedObject.CardCode);
                dt.SetValue(DataTable.TimeRegistration.Columns.BusinessPartnerName, row, view.Task.ConnectedObject.CardName);
                dt.SetValue(DataTable.TimeRegistration.Columns.AllocatedHours, row, view.Task.BudgetHours);
                // The task column shows the doc entry and the name, for example 42 and Setup give
                // "42 - Setup". The numeric id is also kept in the hidden TaskId column.
                dt.SetValue(DataTable.TimeRegistration.Columns.TaskName, row,
                            view.Task.DocEntry + " - " + view.Task.Name);
                dt.SetValue(DataTable.TimeRegistration.Columns.TaskId, row, view.Task.DocEntry);

                //Monday
                dt.SetValue(DataTable.TimeRegistration.Columns.Monday, row, view.Registrations[0].Hours);
                // Registrations holds seven day entries, index 0 for the first day through 6 for
                // the last. Each gives the day's hours, the doc entry code string used to open,
                // choose or delete registrations, and both comments.
                dt.SetValue(DataTable.TimeRegistration.Columns.MondayCode, row, view.Registrations[0].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentMonday, row,
                            view.Registrations[0].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentMonday, row,
                            view.Registrations[0].ExternalComment);

                //Tuesday
                dt.SetValue(DataTable.TimeRegistration.Columns.Tuesday, row, view.Registrations[1].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.TuesdayCode, row, view.Registrations[1].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentTuesday, row,
                            view.Registrations[1].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, row,
                            view.Registrations[1].ExternalComment);

                //Wednesday
                dt.SetValue(DataTable.TimeRegistration.Columns.Wednesday, row, view.Registrations[2].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.WednesdayCode, row, view.Registrations[2].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentWednesday, row,
                            view.Registrations[2].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, row,
                            view.Registrations[2].ExternalComment);

                //Thursday
                dt.SetValue(DataTable.TimeRegistration.Columns.Thursday, row, view.Registrations[3].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.ThursdayCode, row, view.Registrations[3].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentThursday, row,
                            view.Registrations[3].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentThursday, row,
                            view.Registrations[3].ExternalComment);

                //Friday
                dt.SetValue(DataTable.TimeRegistration.Columns.Friday, row, view.Registrations[4].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.FridayCode, row, view.Registrations[4].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentFriday, row,
                            view.Registrations[4].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentFriday, row,
                            view.Registrations[4].ExternalComment);

                //Saturday
                dt.SetValue(DataTable.TimeRegistration.Columns.Saturday, row, view.Registrations[5].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.SaturdayCode, row, view.Registrations[5].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentSaturday, row,
                            view.Registrations[5].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, row,
                            view.Registrations[5].ExternalComment);

                //Sunday
                dt.SetValue(DataTable.TimeRegistration.Columns.Sunday, row, view.Registrations[6].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.SundayCode, row, view.Registrations[6].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentSunday, row,
                            view.Registrations[6].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentSunday, row,
                            view.Registrations[6].ExternalComment);
            }

            //Reset the comments
            SetCommentFields(f, string.Empty, 0);

            // The comment displays are emptied by passing an empty column id, since no cell of the
            // new data is selected yet. The loading message is then cleared.
            Notification.StatusbarClear();
        }

        private static void SetWeekNumber(B1Form b1Form, DateTime selectedDate)
        {
            // The label uses the ISO 8601 week of the selected date, formatted as the translated
            // week text, a space and the number.
            int week = DateFunctions.GetIso8601WeekFromDateTime(selectedDate);
            b1Form.UserDatasources[UserDataSource.CurrentWeek].ValueAsString = String.Format("{0} {1}", Translation.Week,
                                                                            week);
        }

        private static void FormatGrid(B1Form form)
        {
            B1Grid grid = form.Grids[Grid.TimeRegistrationLines];
            // Runs after every fill, because the column captions carry the dates of the shown
            // week; the first day is derived from CurrentDate.
            DateTime monday = DateTimeController.GetFirstDayOfWeek(form.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime);

            //Format rowheader
            grid.Columns[("RowsHeader")].Width = 20;

            //Format columns
            GridEditTextColumnCollection etColumns = grid.EditTextColumns;

            B1GridColumnCheckBox approved = grid.CheckBoxColumns[DataTable.TimeRegistration.Columns.Approved];
            // The Approved column gets a caption and width but stays hidden.
            approved.TitleObject.Caption = Translation.Approved;
            approved.Width = 60;
            approved.Visible = false;
            //Customer
            B1GridColumnEditText cardCode = etColumns[DataTable.TimeRegistration.Columns.BusinessPartner];
            cardCode.TitleObject.Caption = SboTranslation.BpCode;
            cardCode.Width = 60;
            cardCode.SetChooseFromList(ChooseFromList.BusinessPartner, "CardCode");
            cardCode.LinkedObjectType = Convert.ToString((int)BoLinkedObject.lf_BusinessPartner);
            // Customer, hours and day columns are read-only; data is entered through the
            // registration panel, and day cells are opened by double click.
            cardCode.Editable = false;

            B1GridColumnEditText cardName = etColumns[DataTable.TimeRegistration.Columns.BusinessPartnerName];
            cardName.TitleObject.Caption = SboTranslation.Customer;
            cardName.Width = 130;
            cardName.Editable = false;
            //Allocated hours
            B1GridColumnEditText allocatedHours = etColumns[DataTable.TimeRegistration.Columns.AllocatedHours];
            allocatedHours.TitleObject.Caption = Translation.Hours;
            allocatedHours.RightJustified = true;
            allocatedHours.Width = 60;
            allocatedHours.Editable = false;
            //Task name
            B1GridColumnEditText taskname = etColumns[DataTable.TimeRegistration.Columns.TaskName];
            taskname.TitleObject.Caption = Translation.Task;
            taskname.Width = 130;
            taskname.SetChooseFromList(ChooseFromList.TaskId, "DocEntry");
            taskname.LinkedObjectType = "1";
            taskname.Editable = false;

            //Monday
            B1GridColumnEditText monday_column = etColumns[DataTable.TimeRegistration.Columns.Monday];
            // Day captions use the pattern ddd. dd. MMM: abbreviated weekday, two-digit day and
            // abbreviated month, formatted in the current culture.
            monday_column.TitleObject.Caption = monday.ToString("ddd. dd. MMM");
            monday_column.RightJustified = true;
            monday_column.Width = 60;
            monday_column.Editable = false;

            //Tuesday
            B1GridColumnEditText tuesday_column = etColumns[DataTable.TimeRegistration.Columns.Tuesday];
            tuesday_column.TitleObject.Caption = monday.AddDays(1).ToString("ddd. dd. MMM");
            tuesday_column.Width = 60;
            tuesday_column.RightJustified = true;
            tuesday_column.Editable = false;

            //Wed
            B1GridColumnEditText wed_column = etColumns[DataTable.TimeRegistration.Columns.Wednesday];
            wed_column.TitleObject.Caption = monday.AddDays(2).ToString("ddd. dd. MMM");
            wed_column.RightJustified = true;
            wed_column.Width = 60;
            wed_column.Editable = false;

            //Thursday
            B1GridColumnEditText thurs_column = etColumns[DataTable.TimeRegistration.Columns.Thursday];
            thurs_column.TitleObject.Caption = monday.AddDays(3).ToString("ddd. dd. MMM");
            thurs_column.RightJustified = true;
            thurs_column.Width = 60;
            thurs_column.Editable = false;

            //Friday columns
            B1GridColumnEditText friday_column = etColumns[DataTable.TimeRegistration.Columns.Friday];
            friday_column.TitleObject.Caption = monday.AddDays(4).ToString("ddd. dd. MMM");
            friday_column.RightJustified = true;
            friday_column.Width = 60;
            friday_column.Editable = false;
            friday_column.TitleObject.Sortable = true;

            //Saturday
            B1GridColumnEditText saturday_column = etColumns[DataTable.TimeRegistration.Columns.Saturday];
            saturday_column.TitleObject.Caption = monday.AddDays(5).ToString("ddd. dd. MMM");
            saturday_column.RightJustified = true;
            saturday_column.Width = 60;
            saturday_column.Editable = false;

            //Sunday
            B1GridColumnEditText sunday_column = etColumns[DataTable.TimeRegistration.Columns.Sunday];
            sunday_column.TitleObject.Caption = monday.AddDays(6).ToString("ddd. dd. MMM");
            sunday_column.RightJustified = true;
            sunday_column.Width = 60;
            sunday_column.Editable = false;

            //Hide the internal columns used for data storage
            etColumns[DataTable.TimeRegistration.Columns.TaskId].Visible = false;
            //Internal comments
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentMonday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentTuesday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentWednesday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentThursday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentFriday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentSaturday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.InternalCommentSunday].Visible = false;
            //Comments
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentMonday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentTuesday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentWednesday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentThursday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentFriday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentSaturday].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ExternalCommentSunday].Visible = false;

            //Time registration codes
            etColumns[DataTable.TimeRegistration.Columns.MondayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.TuesdayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.WednesdayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.ThursdayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.FridayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.SaturdayCode].Visible = false;
            etColumns[DataTable.TimeRegistration.Columns.SundayCode].Visible = false;

            // Column sorting is switched on only where the running SBO version supports it.
            if (SboVersion.IsGridAndMatrixSortSupported())
            {
                //Set the fields sortable
                cardCode.TitleObject.Sortable = true;
                cardName.TitleObject.Sortable = true;
                allocatedHours.TitleObject.Sortable = true;
                taskname.TitleObject.Sortable = true;
                monday_column.TitleObject.Sortable = true;
                tuesday_column.TitleObject.Sortable = true;
                wed_column.TitleObject.Sortable = true;
                thurs_column.TitleObject.Sortable = true;
                saturday_column.TitleObject.Sortable = true;
                sunday_column.TitleObject.Sortable = true;
            }

            // The grid was created hidden in DesignForm and is shown only now, after formatting.
            grid.Visible = true;
        }

        private static void ApproveWeek(B1Form eventForm)
        {
            // After confirmation, each day of the shown week is approved with its difference as
            // the hours value. The try surrounds the whole loop, so an exception stops approval of
            // the remaining days.
            if (Notification.Prompt(Translation.AreYouSureYouWantToApproveDaysFor))
            {
                int employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
                Dictionary<DateTime, double> daysInWeek = GetDaysInWeek(eventForm);
                try
                {
                    foreach (var pair in daysInWeek)
                    {
                        ApprovalController.ApproveDay(employeeId, pair.Key, pair.Value);
                    }
                }
                catch (ApprovalException e)
                {
                    HandleApprovalException(e);
                }
            }
        }

        private static void HandleApprovalException(ApprovalException e)
        {
            StringBuilder sb = new StringBuilder();
            // Logs the approval status, employee id, date and full exception text, then shows a
            // general message to the user.
            sb.AppendFormat("Unable to save approval status {0} for employeeId {1} on date {2}", e.ApprovalStatus, e.EmployeeId, e.Date);
            sb.AppendLine();
            sb.Append(e);
            Log.WriteDefaultLogEntry(sb.ToString());
            // The user sees only the translated message; the details go to the log.
            Notification.MessageBox(Translation.UnableToSaveApproval);
        }

        private static void RevertAllApprovals(B1Form eventForm)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWantToRevertAllApprovals))
            {
                int employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
                DateTime monday = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;

                // Approval states are re-read for the week starting at MondayDate, and index i is
                // reverted on MondayDate plus i days. Unapproved days are left alone. No refresh
                // happens here; EventItem updates the approval display afterwards.
                var statuses = ApprovalController.AreDaysApproved(employeeId, monday, monday.AddDays(6));

                for (int i = 0; i < statuses.Length; i++)
                {
                    if (statuses[i].Approved)
                    {
                        ApprovalController.RevertApproval(employeeId, monday.AddDays(i));
                    }
                }
            }
        }

        private static Dictionary<DateTime, double> GetDaysInWeek(B1Form eventForm)
        {
            // Maps each of the seven stored dates to that day's difference. The dates are
            // consecutive, so all seven keys are distinct.
            return new Dictionary<DateTime, double>
            {
                {
                    eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble
                },
                {
                    eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble
                }
            };
        }

        private static bool IsApproveDayButtonPressed(B1ItemEvent pVal)
        {
            // True when any of the seven day approve buttons was pressed.
            return pVal.IsItemPressed(Button.Approval.ApproveMonday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveTuesday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveWednesday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveThursday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveFriday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveSaturday) ||
                   pVal.IsItemPressed(Button.Approval.ApproveSunday);
        }

        /**
         * Refresh.
         * 
         * @param eventForm
         *            The form
         */
        public static void Refresh(B1Form eventForm)
        {
            try
            {
                // Reload order: the cache is refreshed so new data is read, the table is filled
                // before the grid and summaries that read it, and then approvals,
                // choose-from-lists and favorites follow. Freeze, with UnFreeze in finally, keeps
                // the form from redrawing partway through.
                eventForm.Freeze();
                CacheController.RefreshAllCache();

                DateTime selectedDate = eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime;
                FillDataTable(eventForm, selectedDate);
                FormatGrid(eventForm);
                SetEditTextValues(eventForm, selectedDate);
                SetDayApprovalStatus(eventForm);
                SetValidBusinessPartners(eventForm);
                SetValidTasks(eventForm);
                ChangeFavoritesToCurrentEmployee(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void ChangeFavoritesToCurrentEmployee(B1Form eventForm)
        {
            int employeeId;
            // Same employee rule as the other panel lists: the combobox employee when the checkbox
            // is set, otherwise the logged-in user's employee.
            if (eventForm.UserDatasources[UserDataSource.LogAsThisEmployee].ValueAsBoolean)
            {
                employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
            }
            else
            {
                employeeId = EmployeeController.CurrentEmployee.Id;
            }

            eventForm.ComboBoxes[ComboBox.TimeRegistration.Favorites].SetValidValues(FavoritesController.GetFavoritesForCurrentUser(employeeId), true);
        }

        private static string GetTimeRegEntryFromCode(B1ItemEvent pVal, B1Form eventForm)
        {
            // Translates the clicked grid row to its data table row before reading the code.
            int dataTableRowIndex = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);

            return GetTimeRegCode(pVal.ColUID, dataTableRowIndex, eventForm);
        }

        private static string GetTimeRegCode(string colUid, int dataTableRowIndex, B1Form eventForm)
        {
            string timeRegEntryCode;
            // Maps a day column to its hidden code column. Any other column yields "0", which
            // AddRightClickMenuEntries treats as no registration.
            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.MondayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Tuesday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.TuesdayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Wednesday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.WednesdayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Thursday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.ThursdayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Friday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.FridayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Saturday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.SaturdayCode,
                                                                                dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Sunday:
                    timeRegEntryCode = eventForm.DataTables[DataTable.TimeRegistration.Uid].GetValueAsString(DataTable.TimeRegistration.Columns.SundayCode,
                                                                                dataTableRowIndex);
                    break;
                default:
                    timeRegEntryCode = "0";
                    break;
            }

            return timeRegEntryCode;
        }

        /*
         * Set the comment fields according to the value of data table.
         * 
         * @param colUid
         * @param dataTableRowIndex
         * @param eventForm
         */
        private static void SetCommentFields(B1Form eventForm, string colUid, int dataTableRowIndex)
        {
            B1UserDatasource ds1 = eventForm.UserDatasources[UserDataSource.Summary.InternalCommentForDisplay];
            B1UserDatasource ds2 = eventForm.UserDatasources[UserDataSource.Summary.ExternalCommentForDisplay];

            B1DataTable dt = eventForm.DataTables[DataTable.TimeRegistration.Uid];

            // Copies the internal and external comments of the clicked day cell into the display
            // data sources. Any other column, including the empty id that FillDataTable passes,
            // clears both.
            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentMonday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentMonday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Tuesday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentTuesday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Wednesday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentWednesday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Thursday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentThursday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentThursday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Friday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentFriday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentFriday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Saturday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentSaturday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, dataTableRowIndex);
                    break;
                case DataTable.TimeRegistration.Columns.Sunday:
                    ds1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentSunday, dataTableRowIndex);
                    ds2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentSunday, dataTableRowIndex);
                    break;
                default:
                    ds1.ValueAsString = ds2.ValueAsString = string.Empty;
                    break;
            }
        }

        #region Help


        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Sets the help topic after the base handler runs, so this topic id is the one used.
            e.TopicId = "WooksheetWeek";
        }


        #endregion

        #region Construction


        /**
         * Design the form.
         */
        private static B1Form DesignForm()
        {
            // The saved XML layout is used when one exists. Otherwise the whole form is built and
            // saved below, so this build only runs when no saved layout is found.
            B1Form f = B1Form.GetFromXml(FormType);


            if (f == null)
            {
                #region Create Xml

                #region Step 1 design form

                // Creates a sizable form 910 wide and 600 high.
                f = new B1Form(Translation.WorkSheetWeek, FormType,
                               BoFormBorderStyle.fbs_Sizable, 910, 600, false);


                f.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                f.ChooseFromLists.Add(ChooseFromList.TaskId, "BOY_38_TASK");

                //BP comment ud source
                f.UserDatasources.Add(UserDataSource.Summary.InternalCommentForDisplay, BoDataType.dt_LONG_TEXT);
                f.UserDatasources.Add(UserDataSource.Summary.ExternalCommentForDisplay, BoDataType.dt_LONG_TEXT);
                // CurrentEmployee is numeric; it is bound to the employee combobox further down.
                f.UserDatasources.Add(UserDataSource.CurrentEmployee, BoDataType.dt_LONG_NUMBER);
                //Approve day userdatasources
                f.UserDatasources.Add(UserDataSource.Approval.ApproveMonday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveTuesday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveWednesday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveThursday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveFriday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveSaturday, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserDataSource.Approval.ApproveSunday, BoDataType.dt_SHORT_TEXT, 1);

                // Date data sources for the seven days of the shown week, filled by SetWeekDates.
                f.UserDatasources.Add(UserDataSource.MondayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.TuesdayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.WednesdayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.ThursdayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.FridayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.SaturdayDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.SundayDate, BoDataType.dt_DATE);

                //add userdatasource to set which timeregistration to be deleted..

                f.UserDatasources.Add(UserDataSource.TimeRegToBeDeleted, BoDataType.dt_SHORT_TEXT, 50);

                //The date of the first day of the week
                f.UserDatasources.Add(UserDataSource.CurrentDate, BoDataType.dt_DATE);
                //Show the week number.
                f.UserDatasources.Add(UserDataSource.CurrentWeek, BoDataType.dt_SHORT_TEXT, 100);

                // One-character flag read as a boolean by every employee choice in the panel.
                f.UserDatasources.Add(UserDataSource.LogAsThisEmployee, BoDataType.dt_SHORT_TEXT, 1);


                // The data table must exist before the grid that is bound to it is added.
                AddTimeRegDataTable(f);

                #region Design Grid

                // The grid is bound to the time registration table and starts hidden until
                // FormatGrid has set its captions and widths.
                B1Grid grid1 = f.Grids.Add("BOY_8", f.DataTables[DataTable.TimeRegistration.Uid],
                                           840, 240,
                                           BoMatrixSelect.ms_None);
                grid1.Visible = false;

                #endregion

                #region Design Summary

                //Static text labels
                B1StaticText subtotal = f.StaticTexts.Add(StaticText.Summary.Subtotal, Translation.Total, 400);
                f.StaticTexts.Add(StaticText.Summary.StandardTime, Translation.StandardTime, 400);
                f.StaticTexts.Add(StaticText.Summary.Difference, Translation.Difference, 400);
                //Select employee label
                B1StaticText lblSelectEmployee = f.StaticTexts.Add(StaticText.SelectEmployee, Translation.SelectEmployee, 100);
                lblSelectEmployee.Visible = false;


                string value = string.Empty;
                // The approval information label starts with an empty caption.
                B1StaticText lblLoading = f.StaticTexts.Add(StaticText.ApprovalInformation, value, 100);


                // Comments
                B1StaticText internalCommentsLabel = f.StaticTexts.Add(StaticText.Summary.InternalCommentForDisplay, Translation.InternalRemark, 202);
                f.StaticTexts.Add(StaticText.Summary.ExternalCommentForDisplay, Translation.ExternalRemark, 202);

                var internalCommentsField = f.EditTexts.AddTextArea(EditText.Summary.InternalCommentForDisplay, Translation.InternalRemark,
                                 UserDataSource.Summary.InternalCommentForDisplay, 202, 50, true);
                // The comment display areas are read-only; SetCommentFields fills them from the
                // clicked cell.
                internalCommentsField.Enabled = false;

                var extComments = f.EditTexts.AddTextArea(EditText.Summary.ExternalCommentForDisplay, Translation.ExternalRemark,
                                 UserDataSource.Summary.ExternalCommentForDisplay, 202, 50, true);
                extComments.Enabled = false;

                //Employee combobox
                B1ComboBox combobox = f.ComboBoxes.Add(ComboBox.Employee, true, UserDataSource.CurrentEmployee, 130);
                // Changing the employee selection does not switch the form into update mode.
                combobox.AffectsFormMode = false;
                combobox.Visible = false;

                //Checkbox
                B1CheckBox logAsThisEmployee = f.CheckBoxes.Add(Checkbox.LogAsThisEmployee, Translation.LogAsThisEmployee, UserDataSource.LogAsThisEmployee,
                                 130);
                logAsThisEmployee.Visible = false;


                #region Design Summary - EditTexts

                // Adds the 24 summary data sources and their read-only edit texts.
                AddSubtotalEditTexts(f);
                #endregion

                #endregion

                #region Design ColorLegend

                B1StaticText colorGuideCaption = f.StaticTexts.Add(StaticText.ColorLegend.Title, Translation.ColorLegend, 110);

                B1Rectangle colorFrame = f.Rectangles.Add(Rectangle.ColorLegend, 150, 60);

                B1StaticText normalLabel = f.StaticTexts.Add(StaticText.ColorLegend.NormalColor, string.Empty, 20);
                B1StaticText approvedLabel = f.StaticTexts.Add(StaticText.ColorLegend.ApprovedColor, string.Empty, 20);
                B1StaticText weekendLabel = f.StaticTexts.Add(StaticText.ColorLegend.WeekendColor, string.Empty, 20);

                // The swatches are filled with the same colors SetDayApprovalStatus uses for the
                // grid headers.
                approvedLabel.BackColorEx = ColorLegend.ApprovedColor;
                weekendLabel.BackColorEx = ColorLegend.WeekendColor;
                normalLabel.BackColorEx = ColorLegend.NormalColor;

                B1StaticText normalColorCaption = f.StaticTexts.Add(StaticText.ColorLegend.NormalColorCaption, Translation.Normal, 110);
                B1StaticText approvedColorCaption = f.StaticTexts.Add(StaticText.ColorLegend.ApprovedColorCaption, Translation.Approved,
                                                        110);
                B1StaticText weekendColorCaption = f.StaticTexts.Add(StaticText.ColorLegend.WeekendColorCaption, Translation.WeekendOrHoliday,
                                                        110);

                #endregion

                #region Date picking

                string date7DaysBackArrow = "<";
                string date7DaysForwardArrow = ">";

                // For Hebrew the two arrow characters are swapped, so the back button still points
                // backward in a right-to-left layout.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    date7DaysBackArrow = ">";
                    date7DaysForwardArrow = "<";
                }


                B1StaticText datepickline = f.StaticTexts.Add(StaticText.DatePicking.Title, Translation.DateSelection, 100);

                B1Rectangle datePickingFrame = f.Rectangles.Add(Rectangle.DatePicking, 150, 25);


                B1EditText currentDateUserSource = f.EditTexts.Add(EditText.CurrentDate,
                                                                   Translation.CurrentDate,UserDataSource.CurrentDate, 1);

                // The date field stays disabled. The date picker handler enables it only while the
                // picker is open.
                currentDateUserSource.Enabled = false;

                B1EditText selectedWeek = f.EditTexts.Add(EditText.CurrentWeek, Translation.CurrentWeek, UserDataSource.CurrentWeek, 55);
                // The week label is bold and read-only; SetWeekNumber writes it.
                selectedWeek.TextStyle = BoTextStyle.ts_BOLD;
                selectedWeek.Enabled = false;

                B1Button db7daysback = f.Buttons.Add(Button.WeekBack, date7DaysBackArrow, 20, 15);
                f.Buttons.Add(Button.WeekForward, date7DaysForwardArrow, 20, 15);
                f.Buttons.Add(Button.SelectDate, "...", 20, 15);

                #endregion

                DesignFormTimeRegistration(f);

                #region buttons

                f.Buttons.AddBottomRight(Button.Approval.ApproveWeek, Translation.ApproveWeek, 90);


                // The revert-all button starts hidden; SetValidEmployees and SetDayApprovalStatus
                // decide when it is shown.
                B1Button btnApproveAll = f.Buttons.Add(Button.Approval.RevertApproval, Translation.RevertAllApprovals, 135);
                btnApproveAll.Visible = false;

                B1Button btnReload = f.Buttons.Add(Button.Refresh, SboTranslation.Refresh, 55);

                // The seven day approve buttons start with empty captions, which
                // ControlApprovalButtons fills.
                B1Button btnMonday = f.Buttons.Add(Button.Approval.ApproveMonday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveTuesday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveWednesday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveThursday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveFriday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveSaturday, string.Empty, 59);
                f.Buttons.Add(Button.Approval.ApproveSunday, string.Empty, 59);

                f.Buttons.AddOk("2", SboTranslation.Cancel);

                #endregion

                #endregion

                #region Place Items

                //Place datepicking
                datepickline.Move(5, 5);
                // Date picking sits at the top left: title, frame and then the row of week
                // buttons, week label, date field and picker button.
                datePickingFrame.PlaceBelow(datepickline);
                db7daysback.PlaceBelow(datepickline, 5);
                db7daysback.Left += 5;
                f.PlaceItems(5, true, 2, 0, Button.WeekBack, EditText.CurrentWeek, EditText.CurrentDate, Button.SelectDate, Button.WeekForward);

                // The employee selection, approval label and checkbox stack below the date frame,
                // with the color legend below them.
                lblSelectEmployee.PlaceBelow(datePickingFrame);
                combobox.PlaceBelow(lblSelectEmployee);
                lblLoading.PlaceBelow(combobox, 30);
                logAsThisEmployee.PlaceBelow(combobox);

                colorGuideCaption.PlaceBelow(logAsThisEmployee);
                colorFrame.PlaceBelow(colorGuideCaption);

                normalLabel.PlaceBelow(colorGuideCaption, 5);
                normalLabel.Left += 5;
                f.PlaceItems(2, false, 5, 3, normalLabel, normalColorCaption, approvedLabel, approvedColorCaption, weekendLabel,
                             weekendColorCaption);

                // The extra gap below the color frame depends on the approve button height,
                // leaving room for the day approve buttons that are placed above the grid later.
                grid1.PlaceBelow(colorFrame, btnMonday.Height + 5 - 14);

                #region Place Summary

                //Place calculation
                subtotal.PlaceBelow(grid1);
                // 27 items are passed in groups of nine: a label, the seven days and the week
                // total, for subtotal, standard time and difference.
                f.PlaceItems(9, false, 1, 1,
                             StaticText.Summary.Subtotal, EditText.Summary.SubtotalMonday, EditText.Summary.SubtotalTuesday,
                             EditText.Summary.SubtotalWednesday, EditText.Summary.SubtotalThursday, EditText.Summary.SubtotalFriday,
                             EditText.Summary.SubtotalSaturday, EditText.Summary.SubtotalSunday, EditText.Summary.TotalWeek,
                             StaticText.Summary.StandardTime, EditText.Summary.StandardTimeMonday, EditText.Summary.StandardTimeTuesday,
                             EditText.Summary.StandardTimeWednesday, EditText.Summary.StandardTimeThursday, EditText.Summary.StandardTimeFriday,
                             EditText.Summary.StandardTimeSaturday, EditText.Summary.StandardTimeSunday, EditText.Summary.TotalWeekStandard,
                             StaticText.Summary.Difference, EditText.Summary.DifferenceMonday, EditText.Summary.DifferenceTuesday,
                             EditText.Summary.DifferenceWednesday, EditText.Summary.DifferenceThursday, EditText.Summary.DifferenceFriday,
                             EditText.Summary.DifferenceSaturday, EditText.Summary.DifferenceSunday, EditText.Summary.TotalWeekDifference);

                // The comment labels and display areas go below the difference row.
                internalCommentsLabel.PlaceBelow(EditText.Summary.DifferenceMonday, 5);
                f.PlaceItems(2, false, StaticText.Summary.InternalCommentForDisplay, StaticText.Summary.ExternalCommentForDisplay,
                             EditText.Summary.InternalCommentForDisplay, EditText.Summary.ExternalCommentForDisplay);

                // The refresh and revert-all buttons line up to the left of the approve-week
                // button.
                btnReload.PlaceLeftTo(Button.Approval.ApproveWeek);
                btnApproveAll.PlaceLeftTo(Button.Refresh);

                btnMonday.PlaceAboveEx(grid1);
                // Shifts the first approve button right by the grid width minus 440. For the
                // initial 840-wide grid that is 840 - 420 - 20 = 400, so the row of seven 59-wide
                // buttons sits over the right part of the grid.
                btnMonday.Left += grid1.Width - 420 - 20;

                f.PlaceItems(7, false, 1, 0, Button.Approval.ApproveMonday, Button.Approval.ApproveTuesday,
                             Button.Approval.ApproveWednesday, Button.Approval.ApproveThursday, Button.Approval.ApproveFriday,
                             Button.Approval.ApproveSaturday, Button.Approval.ApproveSunday);

                #endregion

                #endregion

                // Tab order runs through the registration panel, from favorites through customer,
                // task, date, hours and transport to both remarks.
                f.SetTabOrder(
                    ComboBox.TimeRegistration.Favorites,
                    EditText.TimeRegistration.CustomerCode,
                    EditText.TimeRegistration.CustomerName,
                    EditText.TimeRegistration.TaskDocEntry,
                    EditText.TimeRegistration.TaskName,
                    EditText.TimeRegistration.Date,
                    EditText.TimeRegistration.Hours,
                    EditText.TimeRegistration.BillableHours,
                    EditText.TimeRegistration.TransportUnit,
                    EditText.TimeRegistration.BillableTransportUnit,
                    EditText.TimeRegistration.TransportTime,
                    EditText.TimeRegistration.BillableTransportTime,
                    EditText.TimeRegistration.ExternalRemark,
                    EditText.TimeRegistration.InternalRemark);
                
                // Links the legend and approval captions to the date picking title.
                approvedColorCaption.LinkTo(datepickline);
                colorGuideCaption.LinkTo(datepickline);

                //Set the default button
                f.DefButton = Button.TimeRegistration.Add;
                f.AddSupportForHebrewLanguage();
                // The Add button was set as the default button just above. The form is given
                // Hebrew support and then saved, so later opens load it from XML.
                f.SaveToXML();

                #endregion
            }

            return f;
        }

        private static void DesignFormTimeRegistration(B1Form f)
        {
            // The registration panel sits in its own 560 by 130 frame to the right of the date
            // picking area.
            B1StaticText lblTitle = f.StaticTexts.Add(StaticText.TimeRegistration.Title, Translation.TimeRegistration, 105);
            B1Rectangle timeRegisrationFrame = f.Rectangles.Add(Rectangle.TimeRegistration, 560, 130);

            // Panel data sources: codes and ids are 20-character text, names 100, and hours and
            // transport values use quantity types.
            f.UserDatasources.Add(UserDataSource.TimeRegistration.CustomerCode, BoDataType.dt_SHORT_TEXT, 20);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.CustomerName, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Date, BoDataType.dt_DATE);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.ExternalRemark, BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Hours, BoDataType.dt_QUANTITY);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.HoursToBebilled, BoDataType.dt_QUANTITY);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.InternalRemark, BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TaskDocEntry, BoDataType.dt_SHORT_TEXT, 20);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TaskName, BoDataType.dt_SHORT_TEXT, 100);
            // The stopwatch start text is stored here between the start and stop presses.
            f.UserDatasources.Add(UserDataSource.TimeRegistration.StopWatchDateTimeString, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TransportUnit, BoDataType.dt_QUANTITY);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TransportTime, BoDataType.dt_QUANTITY);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.BillableTransportUnit, BoDataType.dt_QUANTITY);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.BillableTransportTime, BoDataType.dt_QUANTITY);
            // The favorites value holds the favorite key, up to 50 characters.
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Favorites, BoDataType.dt_SHORT_TEXT, 50);

            // Separate lists for the code and name fields of customer and task, so
            // SetValidBusinessPartners and SetValidTasks can give each pair the same conditions.
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.CustomerCode, Convert.ToString((int)BoLinkedObject.lf_BusinessPartner), false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.CustomerName, Convert.ToString((int)BoLinkedObject.lf_BusinessPartner), false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.TaskId, "BOY_38_TASK", false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.TaskName, "BOY_38_TASK", false);

            #region Labels

            B1StaticText lblCustomer = f.StaticTexts.Add(StaticText.TimeRegistration.Customer, SboTranslation.Customer, 100);
            B1StaticText lblDate = f.StaticTexts.Add(StaticText.TimeRegistration.Date, SboTranslation.Date, 100);
            B1StaticText lblExternalRemark = f.StaticTexts.Add(StaticText.TimeRegistration.ExternalRemark, Translation.ExternalRemark,
                                                               100);
            B1StaticText lblHours = f.StaticTexts.Add(StaticText.TimeRegistration.Hours, Translation.Hours, 100);
            f.StaticTexts.Add(StaticText.TimeRegistration.InternalRemark, Translation.InternalRemark, 100);
            f.StaticTexts.Add(StaticText.TimeRegistration.Task, Translation.Task, 100);

            B1StaticText lblTransportUnit = f.StaticTexts.Add(StaticText.TimeRegistration.TransportUnit, Translation.TransportationUnit, 100);
            // Transport labels start hidden and are shown by HandleTaskSelected when the task
            // allows transport registration.
            lblTransportUnit.Visible = false;
            B1StaticText lblTransportTime = f.StaticTexts.Add(StaticText.TimeRegistration.TransportTime, Translation.TransportationTime, 100);
            lblTransportTime.Visible = false;

            B1StaticText lblUsed = f.StaticTexts.Add(StaticText.TimeRegistration.Used, Translation.Used, 50);
            B1StaticText lblBillable = f.StaticTexts.Add(StaticText.TimeRegistration.Billable, Translation.Billable, 50);
            // The billable label starts hidden until a billable field becomes visible.
            lblBillable.Visible = false;

            B1Button btnManageFavorites = f.Buttons.Add(Button.TimeRegistration.ManageFavorites, Translation.ManageFavorites, 100, 14);

            #endregion

            #region EditTexts

            //The editTexts to display.
            B1EditText edtCustomer = f.EditTexts.Add(EditText.TimeRegistration.CustomerCode, SboTranslation.Customer, UserDataSource.TimeRegistration.CustomerCode, 49);
            //Link the choose key to the chooseFromList
            edtCustomer.SetChooseFromList(ChooseFromList.TimeRegistration.CustomerCode, "CardCode");

            // The customer name field looks up by CardName and the code field by CardCode;
            // ChooseBusinessPartner fills both either way.
            B1EditText edtCustomerName = f.EditTexts.Add(EditText.TimeRegistration.CustomerName, SboTranslation.Customer,
                                                         UserDataSource.TimeRegistration.CustomerName, 100);
            edtCustomerName.SetChooseFromList(ChooseFromList.TimeRegistration.CustomerName, "CardName");

            // Registration date field; the previous, today and next buttons are placed to its
            // right.
            B1EditText edtDate = f.EditTexts.Add(EditText.TimeRegistration.Date, SboTranslation.Date, UserDataSource.TimeRegistration.Date, 105);

            f.EditTexts.AddTextArea(EditText.TimeRegistration.ExternalRemark, Translation.ExternalRemark, UserDataSource.TimeRegistration.ExternalRemark,
                                    150, 30, true);

            B1EditText edtHours = f.EditTexts.Add(EditText.TimeRegistration.Hours, Translation.Hours, UserDataSource.TimeRegistration.Hours, 50);
            edtHours.RightJustified = true;

            B1EditText edtBillableHours = f.EditTexts.Add(EditText.TimeRegistration.BillableHours, Translation.HoursToBeBilled,
                                                    UserDataSource.TimeRegistration.HoursToBebilled, 50);
            edtBillableHours.RightJustified = true;
            // Every billable and transport field starts hidden; HandleTaskSelected decides
            // visibility per task.
            edtBillableHours.Visible = false;

            B1EditText edtTransportUnit = f.EditTexts.Add(EditText.TimeRegistration.TransportUnit, Translation.TransportationUnit, UserDataSource.TimeRegistration.TransportUnit,
                                           50);
            edtTransportUnit.RightJustified = true;
            edtTransportUnit.Visible = false;

            B1EditText edtTransportTime = f.EditTexts.Add(EditText.TimeRegistration.TransportTime, Translation.TransportationTime, UserDataSource.TimeRegistration.TransportTime,
                                           50);
            edtTransportTime.RightJustified = true;
            edtTransportTime.Visible = false;

            B1EditText edtBillableTransportUnit = f.EditTexts.Add(EditText.TimeRegistration.BillableTransportUnit, Translation.BillableTransportationUnit, UserDataSource.TimeRegistration.BillableTransportUnit,
                                           50);
            edtBillableTransportUnit.RightJustified = true;
            edtBillableTransportUnit.Visible = false;

            B1EditText edtBillableTransportTime = f.EditTexts.Add(EditText.TimeRegistration.BillableTransportTime, Translation.BillableTransportationTime,
                                           UserDataSource.TimeRegistration.BillableTransportTime, 50);
            edtBillableTransportTime.RightJustified = true;
            edtBillableTransportTime.Visible = false;

            f.EditTexts.AddTextArea(EditText.TimeRegistration.InternalRemark, Translation.InternalRemark, UserDataSource.TimeRegistration.InternalRemark, 150,
                                    30, true);

            B1EditText edtTask = f.EditTexts.Add(EditText.TimeRegistration.TaskDocEntry, Translation.TaskId, UserDataSource.TimeRegistration.TaskDocEntry, 49);
            edtTask.SetChooseFromList(ChooseFromList.TimeRegistration.TaskId, "DocEntry");

            B1EditText edtTaskName = f.EditTexts.Add(EditText.TimeRegistration.TaskName, SboTranslation.Name, UserDataSource.TimeRegistration.TaskName, 100);
            // Task name lookups match on U_BOY_NAME, and task id lookups on DocEntry.
            edtTaskName.SetChooseFromList(ChooseFromList.TimeRegistration.TaskName, "U_BOY_NAME");

            // Favorites combobox bound to its data source; SelectFavorite runs on each selection.
            B1ComboBox favorites = f.ComboBoxes.Add(ComboBox.TimeRegistration.Favorites, true, UserDataSource.TimeRegistration.Favorites, 150);


            // The task link button is registered with no linked object type; EventItem opens
            // TaskForm itself when it is pressed.
            f.LinkedButtons.Add(LinkedButton.TimeRegistration.Task, EditText.TimeRegistration.TaskDocEntry, BoLinkedObject.lf_None);

            f.LinkedButtons.Add(LinkedButton.TimeRegistration.Customer, EditText.TimeRegistration.CustomerCode,
                                BoLinkedObject.lf_BusinessPartner);

            #endregion

            #region Buttons

            // Add and Clear buttons sit below the internal remark after placement.
            B1Button btnAdHoc = f.Buttons.Add(Button.TimeRegistration.Add, SboTranslation.Add);

            B1Button btnClear = f.Buttons.Add(Button.TimeRegistration.Clear, Translation.Clear);

            string date7DaysBackArrow = "<";
            string date7DaysForwardArrow = ">";

            // Hebrew swaps the day arrows too, matching the week arrows.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                date7DaysBackArrow = ">";
                date7DaysForwardArrow = "<";
            }

            // The day buttons are 14 by 14 and are later placed in the order previous, today,
            // next, right of the date field.
            B1Button btnTomorrow = f.Buttons.Add(Button.TimeRegistration.NextDay, date7DaysForwardArrow, 14, 14);
            B1Button btnYesterday = f.Buttons.Add(Button.TimeRegistration.PreviousDay, date7DaysBackArrow, 14, 14);
            B1Button btnToday = f.Buttons.Add(Button.TimeRegistration.Today, Translation.Today, 14, 14);

            // The stopwatch button starts with the translated Start caption, 44 wide.
            B1Button stopwatch = f.Buttons.Add(Button.TimeRegistration.StartStopStopwatch, SboTranslation.Start, 44, 14);

            #endregion

            #region place items

            //Place components on form.
            lblTitle.PlaceRightTo(StaticText.DatePicking.Title, 60);
            // The panel title is placed right of the date picking title and nudged down 5.
            lblTitle.Move(0, 5);
            timeRegisrationFrame.PlaceBelow(lblTitle);
            lblCustomer.PlaceBelow(lblTitle, 10);
            lblCustomer.Left = lblCustomer.Left + 5;
            // Customer, task and date labels with their fields form two columns down the left side
            // of the panel.
            f.PlaceItems(
                2, true,
                StaticText.TimeRegistration.Customer, EditText.TimeRegistration.CustomerCode,
                StaticText.TimeRegistration.Task, EditText.TimeRegistration.TaskDocEntry,
                StaticText.TimeRegistration.Date, EditText.TimeRegistration.Date
                );

            // The favorites combobox and its manage button go right of the panel title.
            favorites.PlaceRightTo(lblTitle);
            btnManageFavorites.PlaceRightTo(favorites, 1);
            btnYesterday.PlaceRightTo(EditText.TimeRegistration.Date, 1);
            btnToday.PlaceRightTo(btnYesterday, 1);
            btnTomorrow.PlaceRightTo(btnToday, 1);

            //Place the used label
            lblUsed.PlaceBelow(edtDate);
            lblBillable.PlaceRightTo(lblUsed, 5);

            // Hours and transport rows stack below the date: used value first, then the billable
            // value 5 to the right.
            lblHours.PlaceBelow(lblDate, 15);
            edtHours.PlaceRightTo(lblHours);
            edtBillableHours.PlaceRightTo(edtHours, 5);
            lblTransportUnit.PlaceBelow(lblHours);
            edtTransportUnit.PlaceRightTo(lblTransportUnit);
            edtBillableTransportUnit.PlaceRightTo(edtTransportUnit, 5);
            lblTransportTime.PlaceBelow(lblTransportUnit);
            edtTransportTime.PlaceRightTo(lblTransportTime);
            edtBillableTransportTime.PlaceRightTo(edtTransportTime, 5);
            edtTaskName.PlaceRightTo(EditText.TimeRegistration.TaskDocEntry, 1);
            edtCustomerName.PlaceRightTo(EditText.TimeRegistration.CustomerCode, 1);
            lblExternalRemark.PlaceRightTo(EditText.TimeRegistration.CustomerName, 10);


            // External and internal remarks stack to the right of the customer name.
            f.PlaceItems(2, false, 15, 25, StaticText.TimeRegistration.ExternalRemark, EditText.TimeRegistration.ExternalRemark,
                         StaticText.TimeRegistration.InternalRemark, EditText.TimeRegistration.InternalRemark);

            btnAdHoc.PlaceBelow(EditText.TimeRegistration.InternalRemark, 5);
            btnClear.PlaceRightTo(btnAdHoc, 5);

            stopwatch.PlaceLeftTo(edtHours, 1);
            // The hours label is shortened by the stopwatch width, because the stopwatch button is
            // placed directly left of the hours field.
            lblHours.Width = lblHours.Width - stopwatch.Width;

            #endregion

            #region link buttons

            // Ties the customer code and task id fields to their link arrows.
            edtCustomer.LinkToLinkButton(LinkedButton.TimeRegistration.Customer);
            edtTask.LinkToLinkButton(LinkedButton.TimeRegistration.Task);

            // Links the used and billable labels to the date label, and the hours field to its
            // label.
            lblBillable.LinkTo(lblDate);
            lblUsed.LinkTo(lblDate);
            edtHours.LinkTo(lblHours);

            #endregion
        }

        #region Constructing a data table

        private static B1DataTable AddTimeRegDataTable(B1Form form)
        {
            // Column ids and types must match what FillDataTable writes and FormatGrid formats.
            // Codes are 254-character text because one cell can hold several doc entries.
            var dt = form.DataTables.Add(DataTable.TimeRegistration.Uid);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Approved, BoFieldsType.ft_AlphaNumeric, 1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.BusinessPartner, BoFieldsType.ft_AlphaNumeric, 100);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.BusinessPartnerName, BoFieldsType.ft_AlphaNumeric, 100);
            // Task id is an integer column, read by OpenTimeRegistrationForm and the grid's task
            // link.
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TaskId, BoFieldsType.ft_Integer);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TaskName, BoFieldsType.ft_AlphaNumeric, 110);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.AllocatedHours, BoFieldsType.ft_Float);

            // Day hours are floats so SetSubTotal can sum them with GetValueAsDouble.
            dt.Columns.Add(DataTable.TimeRegistration.Columns.Monday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.MondayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentMonday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentMonday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Tuesday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TuesdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentTuesday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Wednesday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.WednesdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentWednesday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Thursday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ThursdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentThursday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentThursday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Friday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.FridayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentFriday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentFriday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Saturday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.SaturdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentSaturday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, BoFieldsType.ft_Text);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Sunday, BoFieldsType.ft_Float);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.SundayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentSunday, BoFieldsType.ft_Text);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentSunday, BoFieldsType.ft_Text);
            // The new table is returned, though DesignForm reaches it again by its uid.
            return dt;
        }

        #endregion


        private static void AddSubtotalEditTexts(B1Form form)
        {
                // All 24 summary values use the price type: seven standard times, seven subtotals,
                // seven differences and three weekly totals.
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeMonday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeTuesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeWednesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeThursday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeFriday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeSaturday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.StandardTimeSunday, BoDataType.dt_PRICE);

                form.UserDatasources.Add(UserDataSource.Summary.SubtotalMonday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalTuesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalWednesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalThursday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalFriday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalSaturday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.SubtotalSunday, BoDataType.dt_PRICE);
                
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceMonday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceTuesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceWednesday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceThursday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceFriday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceSaturday, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.DifferenceSunday, BoDataType.dt_PRICE);

                form.UserDatasources.Add(UserDataSource.Summary.TotalWeek, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.TotalWeekDifference, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDataSource.Summary.TotalWeekStandard, BoDataType.dt_PRICE);

                // Each summary edit text is 59 wide, disabled and right-aligned. Only code writes
                // these values.
                B1EditText subtotalMon = form.EditTexts.Add(EditText.Summary.SubtotalMonday, string.Empty,UserDataSource.Summary.SubtotalMonday, 59);
                subtotalMon.Enabled = false;
                subtotalMon.RightJustified = true;

                B1EditText subtotalTue = form.EditTexts.Add(EditText.Summary.SubtotalTuesday, string.Empty,UserDataSource.Summary.SubtotalTuesday, 59);
                subtotalTue.Enabled = false;
                subtotalTue.RightJustified = true;

                B1EditText subtotalWed = form.EditTexts.Add(EditText.Summary.SubtotalWednesday, string.Empty,UserDataSource.Summary.SubtotalWednesday, 59);
                subtotalWed.Enabled = false;
                subtotalWed.RightJustified = true;

                B1EditText subtotalThu = form.EditTexts.Add(EditText.Summary.SubtotalThursday, string.Empty,UserDataSource.Summary.SubtotalThursday, 59);
                subtotalThu.Enabled = false;
                subtotalThu.RightJustified = true;

                B1EditText subtotalFri = form.EditTexts.Add(EditText.Summary.SubtotalFriday, string.Empty,UserDataSource.Summary.SubtotalFriday, 59);
                subtotalFri.Enabled = false;
                subtotalFri.RightJustified = true;

                B1EditText subtotalSat = form.EditTexts.Add(EditText.Summary.SubtotalSaturday, string.Empty,UserDataSource.Summary.SubtotalSaturday, 59);
                subtotalSat.Enabled = false;
                subtotalSat.RightJustified = true;

                B1EditText subtotalSun = form.EditTexts.Add(EditText.Summary.SubtotalSunday, string.Empty,UserDataSource.Summary.SubtotalSunday, 59);
                subtotalSun.Enabled = false;
                subtotalSun.RightJustified = true;

                //Standard time
                B1EditText stMon = form.EditTexts.Add(EditText.Summary.StandardTimeMonday, string.Empty, UserDataSource.Summary.StandardTimeMonday, 59);
                // Standard time row, filled by SetStandardTimes.
                stMon.Enabled = false;
                stMon.RightJustified = true;

                B1EditText stTue = form.EditTexts.Add(EditText.Summary.StandardTimeTuesday, string.Empty, UserDataSource.Summary.StandardTimeTuesday, 59);
                stTue.Enabled = false;
                stTue.RightJustified = true;

                B1EditText stWed = form.EditTexts.Add(EditText.Summary.StandardTimeWednesday, string.Empty, UserDataSource.Summary.StandardTimeWednesday, 59);
                stWed.Enabled = false;
                stWed.RightJustified = true;

                B1EditText stThu = form.EditTexts.Add(EditText.Summary.StandardTimeThursday, string.Empty, UserDataSource.Summary.StandardTimeThursday, 59);
                stThu.Enabled = false;
                stThu.RightJustified = true;

                B1EditText stFri = form.EditTexts.Add(EditText.Summary.StandardTimeFriday, string.Empty, UserDataSource.Summary.StandardTimeFriday, 59);
                stFri.Enabled = false;
                stFri.RightJustified = true;

                B1EditText stSat = form.EditTexts.Add(EditText.Summary.StandardTimeSaturday, string.Empty, UserDataSource.Summary.StandardTimeSaturday, 59);
                stSat.Enabled = false;
                stSat.RightJustified = true;

                B1EditText stSun = form.EditTexts.Add(EditText.Summary.StandardTimeSunday, string.Empty, UserDataSource.Summary.StandardTimeSunday, 59);
                stSun.Enabled = false;
                stSun.RightJustified = true;

                //Difference
                B1EditText diffMon = form.EditTexts.Add(EditText.Summary.DifferenceMonday, string.Empty, UserDataSource.Summary.DifferenceMonday, 59);
                // Difference row, filled by SetDifferences, which also colors negative values red.
                diffMon.Enabled = false;
                diffMon.RightJustified = true;

                B1EditText diffTue = form.EditTexts.Add(EditText.Summary.DifferenceTuesday, string.Empty, UserDataSource.Summary.DifferenceTuesday, 59);
                diffTue.Enabled = false;
                diffTue.RightJustified = true;

                B1EditText diffWed = form.EditTexts.Add(EditText.Summary.DifferenceWednesday, string.Empty, UserDataSource.Summary.DifferenceWednesday, 59);
                diffWed.Enabled = false;
                diffWed.RightJustified = true;

                B1EditText diffThu = form.EditTexts.Add(EditText.Summary.DifferenceThursday, string.Empty, UserDataSource.Summary.DifferenceThursday, 59);
                diffThu.Enabled = false;
                diffThu.RightJustified = true;

                B1EditText diffFri = form.EditTexts.Add(EditText.Summary.DifferenceFriday, string.Empty, UserDataSource.Summary.DifferenceFriday, 59);
                diffFri.Enabled = false;
                diffFri.RightJustified = true;

                B1EditText diffSat = form.EditTexts.Add(EditText.Summary.DifferenceSaturday, string.Empty, UserDataSource.Summary.DifferenceSaturday, 59);
                diffSat.Enabled = false;
                diffSat.RightJustified = true;

                B1EditText diffSun = form.EditTexts.Add(EditText.Summary.DifferenceSunday, string.Empty, UserDataSource.Summary.DifferenceSunday, 59);
                diffSun.Enabled = false;
                diffSun.RightJustified = true;

                //Totals
                B1EditText totalWeek = form.EditTexts.Add(EditText.Summary.TotalWeek, string.Empty, UserDataSource.Summary.TotalWeek, 59);
                // The three weekly totals are bold to set them apart from the daily values.
                totalWeek.Enabled = false;
                totalWeek.RightJustified = true;
                totalWeek.TextStyle = BoTextStyle.ts_BOLD;

                B1EditText totalWeekStandard = form.EditTexts.Add(EditText.Summary.TotalWeekStandard, string.Empty, UserDataSource.Summary.TotalWeekStandard, 59);
                totalWeekStandard.Enabled = false;
                totalWeekStandard.RightJustified = true;
                totalWeekStandard.TextStyle = BoTextStyle.ts_BOLD;

                B1EditText totalWeekDifference = form.EditTexts.Add(EditText.Summary.TotalWeekDifference, string.Empty, UserDataSource.Summary.TotalWeekDifference, 59);
                totalWeekDifference.Enabled = false;
                totalWeekDifference.RightJustified = true;
                totalWeekDifference.TextStyle = BoTextStyle.ts_BOLD;
        }

        #endregion
    }
}
