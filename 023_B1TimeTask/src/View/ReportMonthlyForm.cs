/*
 * Builds a yearly, month-by-month hours report in an SAP Business One form, either for one chosen
 * employee or, when none is chosen, for every employee found in the report data. EventMenu opens
 * the form through OpenForm, which creates or loads the layout in DesignForm, sets the employee id
 * to EmployeeNotSelected and the year to the current one, then sets grid captions. EventItem sends
 * choose-from-list, validate, Refresh and link-button events to small handlers that read and write
 * the form's user data sources. RefreshData reads the employee id and year from those data sources
 * and fetches monthly and correction data from the controllers. It computes expected hours day by
 * day from the employee's weekday configuration, holidays and employment dates, then writes fixed
 * summary rows around one row per report key into the grid's data table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1TimeTask.View
{
    /// <summary>
    /// Form adapter whose state lives only in the SAP form (user data sources, data table, grid);
    /// the class keeps no per-form fields, so one instance can serve any open form of this type.
    /// </summary>
    public class ReportMonthlyForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used three ways: as the adapter's DefinedFormType, as the filter in EventItem,
        /// and as the key for loading and saving the form definition in DesignForm.
        /// </summary>
        public const string FormType = "BOY_38_RMONTHFOR";

        /// <summary>
        /// Registers FormType with the base adapter before any event is handled.
        /// </summary>
        public ReportMonthlyForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }


        /// <summary>
        /// Calls the base handler first, then acts only on events for this form type; the else-if
        /// chain means at most one handler runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events from other forms reach this adapter too, so anything not of FormType is
            // ignored after the base has seen it.
            if (pVal.FormTypeEx != FormType)
                return;

            // Choose-from-list on the employee field copies the picked employee's id and full name
            // into the user data sources.
            if (pVal.IsChooseFromList(EditText.Employee, ChooseFromList.Employee))
            {
                ChooseEmployee(pVal, eventForm);
            }
            else if (pVal.IsValidate(EditText.Employee))
            {
                // On validation of the employee field, the id is reset to EmployeeNotSelected only
                // when the name has been cleared.
                ResetMedarbejder(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Refresh))
            {
                RefreshData(eventForm);
            }
            else if (pVal.IsItemPressed(LinkedButton.Employee))
            {
                OpenEmployee(eventForm);
            }
        }

        /// <summary>
        /// Opens the standard employee form for the id stored in the EmployeeId user data source,
        /// passed as its string form; while no employee is chosen that string is "-1".
        /// </summary>
        private void OpenEmployee(B1Form eventForm)
        {
            B1UserDatasource employeeId = eventForm.UserDatasources[UserDataSource.EmployeeId];
            Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Employee, string.Empty, employeeId.ValueAsString);
        }

        /// <summary>
        /// Sentinel for "no employee chosen"; RefreshData then reports on all employees that appear
        /// in the report data instead of one.
        /// </summary>
        private const int EmployeeNotSelected = -1;
        
        /// <summary>
        /// Rebuilds the whole report for the selected year: expected hours first, then one row per
        /// report key, then the Registrated, transportation, manual correction and difference rows.
        /// Every exit path, including the early return and any exception, passes through the
        /// finally block that unfreezes the form.
        /// </summary>
        private void RefreshData(B1Form f)
        {
            try
            {
                // Freezing keeps the grid from redrawing on each of the many SetValue calls below;
                // it must be paired with UnFreeze in the finally block.
                f.Freeze();

                Notification.StatusbarWarning(Translation.LoadingReport);
                // -1 here means no employee is chosen; OpenForm and ResetMedarbejder are the
                // places that write that value.
                int employee = f.UserDatasources[UserDataSource.EmployeeId].ValueAsInteger;
                Employee e = null;
                // The employee record is only needed for a single chosen employee; in the
                // all-employees path each employee is looked up separately further down.
                if (employee != EmployeeNotSelected)
                {
                    try
                    {
                         e = EmployeeController.GetEmployeeById(employee);
                    }
                    catch (Exception ex)
                    {
                        // A failed lookup for the chosen employee shows a message box with the
                        // current user name and the exception text, then aborts the refresh. The
                        // report table is not touched, so the previous report stays visible.
                        Notification.MessageBox(string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, SBO.Enviroment.UserInformation.CurrentUser.Username, ex.Message));
                        return;

                    }
                }

                int year = f.UserDatasources[UserDataSource.Year].ValueAsInteger;
                // Keys become the labels of the middle report rows; each list holds ReportMonth
                // entries with a Month, worked hours, transportation hours and the employee ids
                // behind them.
                Dictionary<string, List<ReportMonth>> monthlyData = ReportMonthlyController.GetMonthlyReportForYear(employee, year);  
                // Manual corrections are fetched for the same employee id and year, including -1
                // when no employee is chosen.
                List<ReportMonth> corrections = ReportMonthlyController.GetManualCorrectionForYear(employee, year);

                B1Grid reportGrid = f.Grids[Grid.Report];

               

                // The twelve expected totals start at zero so that the all-employees branch can
                // add to them and the single-employee branch can overwrite them.
                double expectedHoursInJanuary = 0;
                double expectedHoursInFeburary = 0;
                double expectedHoursInMarch = 0;
                double expectedHoursInApril = 0;
                double expectedHoursInMay = 0;
                double expectedHoursInJune = 0;
                double expectedHoursInJuli = 0;
                double expectedHoursInAugust = 0;
                double expectedHoursInSeptember = 0;
                double expectedHoursInOctober = 0;
                double expectedHoursInNovember = 0;
                double expectedHoursInDecember = 0;

                // Holidays are loaded once and reused for every employee and every day; the list
                // is not filtered per employee, so each holiday zeroes that day for everyone.
                List<Holiday> allHolidays = HolidayController.GetHolidays();

              
                // One employee: take that employee's monthly expected hours as they are. No
                // employee: add up the expected hours of every distinct employee id found in the
                // monthly data.
                if (employee != EmployeeNotSelected)
                {
                    // Uses the record fetched above and the same id to read start and termination
                    // dates.
                    HoursToWorkMonthly hoursToWorkMonthly = GetHoursToWorkForEmployee(year, e, employee, allHolidays);

                    expectedHoursInJanuary = hoursToWorkMonthly.HoursToWorkJan;
                    expectedHoursInFeburary = hoursToWorkMonthly.HoursToWorkFeb;
                    expectedHoursInMarch = hoursToWorkMonthly.HoursToWorkMar;
                    expectedHoursInApril = hoursToWorkMonthly.HoursToWorkApr;
                    expectedHoursInMay = hoursToWorkMonthly.HoursToWorkMay;
                    expectedHoursInJune = hoursToWorkMonthly.HoursToWorkJun;
                    expectedHoursInJuli = hoursToWorkMonthly.HoursToWorkJul;
                    expectedHoursInAugust = hoursToWorkMonthly.HoursToWorkAug;
                    expectedHoursInSeptember = hoursToWorkMonthly.HoursToWorkSep;
                    expectedHoursInOctober = hoursToWorkMonthly.HoursToWorkOct;
                    expectedHoursInNovember = hoursToWorkMonthly.HoursToWorkNov;
                    expectedHoursInDecember = hoursToWorkMonthly.HoursToWorkDec;
                }
                else
                {
                    // Employee ids come only from ReportMonth.EmployeeIds, so an employee with no
                    // entries in monthlyData adds nothing to the expected row.
                    List<int> employeesInReport = GetEmployeesInReport(monthlyData);

                    foreach (int employeeInReport in employeesInReport)
                    {
                        Employee reportEmployee = null;
                        try
                        {
                            reportEmployee = EmployeeController.GetEmployeeById(employeeInReport);
                        }
                        catch (Exception ex)
                        {
                            // In the all-employees path a failed lookup only writes a status bar
                            // error and skips that employee, so the expected row then leaves out
                            // that person's hours rather than aborting.
                            Notification.StatusbarError(string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, SBO.Enviroment.UserInformation.CurrentUser.Username, ex.Message));
                            continue;
                        }

                        HoursToWorkMonthly hoursToWorkMonthly = GetHoursToWorkForEmployee(year, reportEmployee, employeeInReport, allHolidays);


                        // Adds this employee's month values to the running totals; for example 150
                        // and 160 expected January hours for two employees give 310.
                        expectedHoursInJanuary += hoursToWorkMonthly.HoursToWorkJan;
                        expectedHoursInFeburary += hoursToWorkMonthly.HoursToWorkFeb;
                        expectedHoursInMarch += hoursToWorkMonthly.HoursToWorkMar;
                        expectedHoursInApril += hoursToWorkMonthly.HoursToWorkApr;
                        expectedHoursInMay += hoursToWorkMonthly.HoursToWorkMay;
                        expectedHoursInJune += hoursToWorkMonthly.HoursToWorkJun;
                        expectedHoursInJuli += hoursToWorkMonthly.HoursToWorkJul;
                        expectedHoursInAugust += hoursToWorkMonthly.HoursToWorkAug;
                        expectedHoursInSeptember += hoursToWorkMonthly.HoursToWorkSep;
                        expectedHoursInOctober += hoursToWorkMonthly.HoursToWorkOct;
                        expectedHoursInNovember += hoursToWorkMonthly.HoursToWorkNov;
                        expectedHoursInDecember += hoursToWorkMonthly.HoursToWorkDec;




                    }
                }

                B1DataTable reportTable = f.DataTables[DataTable.Uid];
                // Clearing first makes the layout below start at row 0 on every refresh, so the
                // fixed row positions hold.
                reportTable.Rows.Clear();

                // Row 0 is always the expected row; its Total cell is filled at the end, once
                // allExpectedHours is known.
                reportTable.Rows.Add(1);
                reportTable.SetValue(DataTable.Columns.Overview, 0, Translation.Expected);
                reportTable.SetValue(DataTable.Columns.Jan, 0, expectedHoursInJanuary);
                reportTable.SetValue(DataTable.Columns.Feb, 0, expectedHoursInFeburary);
                reportTable.SetValue(DataTable.Columns.Mar, 0, expectedHoursInMarch);
                reportTable.SetValue(DataTable.Columns.Apr, 0, expectedHoursInApril);
                reportTable.SetValue(DataTable.Columns.May, 0, expectedHoursInMay);
                reportTable.SetValue(DataTable.Columns.Jun, 0, expectedHoursInJune);
                reportTable.SetValue(DataTable.Columns.Jul, 0, expectedHoursInJuli);
                reportTable.SetValue(DataTable.Columns.Aug, 0, expectedHoursInAugust);
                reportTable.SetValue(DataTable.Columns.Sep, 0, expectedHoursInSeptember);
                reportTable.SetValue(DataTable.Columns.Oct, 0, expectedHoursInOctober);
                reportTable.SetValue(DataTable.Columns.Nov, 0, expectedHoursInNovember);
                reportTable.SetValue(DataTable.Columns.Dec, 0, expectedHoursInDecember);

                double totalHoursWorkedInJanuary = 0;
                double totalHoursWorkedInFeburary = 0;
                double totalHoursWorkedInMarch = 0;
                double totalHoursWorkedInApril = 0;
                double totalHoursWorkedInMay = 0;
                double totalHoursWorkedInJune = 0;
                double totalHoursWorkedInJuli = 0;
                double totalHoursWorkedInAugust = 0;
                double totalHoursWorkedInSeptember = 0;
                double totalHoursWorkedInOctober = 0;
                double totalHoursWorkedInNovember = 0;
                double totalHoursWorkedInDecember = 0;

                // One table row per dictionary key, added after the expected row, in the
                // dictionary's enumeration order.
                foreach (KeyValuePair<string, List<ReportMonth>> dataKeyValuePair in monthlyData)
                {
                    reportTable.Rows.Add(1);
                    // The new row is the last one; with two keys the rows are 0 expected, 1 and 2
                    // for the keys, then the summary rows from 3 onward.
                    int Row = reportTable.Rows.Count - 1;
                    reportTable.SetValue(DataTable.Columns.Overview, Row, dataKeyValuePair.Key);

                    // The per-key total sums HoursWorked over all of its entries; transportation
                    // hours are not included in it.
                    double totalHoursReport = 0;
                    foreach (ReportMonth reportMonth in dataKeyValuePair.Value)
                    {
                        totalHoursReport += reportMonth.HoursWorked;
                        // Each entry fills its month's cell for this key row and adds to that
                        // month's column total. A month with no entry keeps the cell's default
                        // value, and two entries for the same month leave only the last value in
                        // the cell while both count toward the totals.
                        switch (reportMonth.Month)
                        {
                            case Month.January:
                                reportTable.SetValue(DataTable.Columns.Jan, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInJanuary += reportMonth.HoursWorked;
                                break;
                            case Month.February:
                                reportTable.SetValue(DataTable.Columns.Feb, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInFeburary += reportMonth.HoursWorked;
                                break;
                            case Month.March:
                                reportTable.SetValue(DataTable.Columns.Mar, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInMarch += reportMonth.HoursWorked;
                                break;
                            case Month.April:
                                reportTable.SetValue(DataTable.Columns.Apr, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInApril += reportMonth.HoursWorked;
                                break;
                            case Month.May:
                                reportTable.SetValue(DataTable.Columns.May, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInMay += reportMonth.HoursWorked;
                                break;
                            case Month.June:
                                reportTable.SetValue(DataTable.Columns.Jun, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInJune += reportMonth.HoursWorked;
                                break;
                            case Month.July:
                                reportTable.SetValue(DataTable.Columns.Jul, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInJuli += reportMonth.HoursWorked;
                                break;
                            case Month.August:
                                reportTable.SetValue(DataTable.Columns.Aug, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInAugust += reportMonth.HoursWorked;
                                break;
                            case Month.September:
                                reportTable.SetValue(DataTable.Columns.Sep, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInSeptember += reportMonth.HoursWorked;
                                break;
                            case Month.October:
                                reportTable.SetValue(DataTable.Columns.Oct, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInOctober += reportMonth.HoursWorked;
                                break;
                            case Month.November:
                                reportTable.SetValue(DataTable.Columns.Nov, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInNovember += reportMonth.HoursWorked;
                                break;
                            case Month.December:
                                reportTable.SetValue(DataTable.Columns.Dec, Row, reportMonth.HoursWorked);
                                totalHoursWorkedInDecember += reportMonth.HoursWorked;
                                break;
                            default:
                                // A Month outside the twelve cases throws. The table is then only
                                // partly rebuilt, and the exception leaves the method after the
                                // finally block has unfrozen the form.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Written after all entries so that it holds this key's full sum.
                    reportTable.SetValue(DataTable.Columns.Total, Row, totalHoursReport);
                }

                // Sum of TransportationHoursWorked over every entry of every key; it becomes the
                // Total cell of the transportation row and also feeds the difference total.
                double totalLRF = 0;

                double totalTransportationInJanuary = 0;
                double totalTransportationInFeburary = 0;
                double totalTransportationInMarch = 0;
                double totalTransportationInApril = 0;
                double totalTransportationInMay = 0;
                double totalTransportationInJune = 0;
                double totalTransportationInJuli = 0;
                double totalTransportationInAugust = 0;
                double totalTransportationInSeptember = 0;
                double totalTransportationInOctober = 0;
                double totalTransportationInNovember = 0;
                double totalTransportationInDecember = 0;
                // A second pass over the same data collects transportation hours per month; this
                // pass writes no cells, only totals.
                foreach (KeyValuePair<string, List<ReportMonth>> dataKeyValuePair in monthlyData)
                {
                    foreach (ReportMonth month in dataKeyValuePair.Value)
                    {
                        totalLRF += month.TransportationHoursWorked;
                        switch (month.Month)
                        {
                            case Month.January:
                                totalTransportationInJanuary += month.TransportationHoursWorked;
                                break;
                            case Month.February:
                                totalTransportationInFeburary += month.TransportationHoursWorked;
                                break;
                            case Month.March:
                                totalTransportationInMarch += month.TransportationHoursWorked;
                                break;
                            case Month.April:
                                totalTransportationInApril += month.TransportationHoursWorked;
                                break;
                            case Month.May:
                                totalTransportationInMay += month.TransportationHoursWorked;
                                break;
                            case Month.June:
                                totalTransportationInJune += month.TransportationHoursWorked;
                                break;
                            case Month.July:
                                totalTransportationInJuli += month.TransportationHoursWorked;
                                break;
                            case Month.August:
                                totalTransportationInAugust += month.TransportationHoursWorked;
                                break;
                            case Month.September:
                                totalTransportationInSeptember += month.TransportationHoursWorked;
                                break;
                            case Month.October:
                                totalTransportationInOctober += month.TransportationHoursWorked;
                                break;
                            case Month.November:
                                totalTransportationInNovember += month.TransportationHoursWorked;
                                break;
                            case Month.December:
                                totalTransportationInDecember += month.TransportationHoursWorked;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }


                // Corrections are summed per month and overall; they appear in their own row and
                // in the difference, but not in the Registrated row.
                double totalCorrection = 0;

                double correctionJanuary = 0;
                double correctionFeburary = 0;
                double correctionMarch = 0;
                double correctionApril = 0;
                double correctionMay = 0;
                double correctionJune = 0;
                double correctionJuli = 0;
                double correctionAugust = 0;
                double correctionSeptember = 0;
                double correctionOctober = 0;
                double correctionNovember = 0;
                double correctionDecember = 0;

                // The correction list is separate from monthlyData, so corrections have no key row
                // of their own.
                foreach (ReportMonth correction in corrections)
                {
                    totalCorrection += correction.HoursWorked;

                    switch (correction.Month)
                    {
                        case Month.January:
                            correctionJanuary += correction.HoursWorked;
                            break;
                        case Month.February:
                            correctionFeburary += correction.HoursWorked;
                            break;
                        case Month.March:
                            correctionMarch += correction.HoursWorked;
                            break;
                        case Month.April:
                            correctionApril += correction.HoursWorked;
                            break;
                        case Month.May:
                            correctionMay += correction.HoursWorked;
                            break;
                        case Month.June:
                            correctionJune += correction.HoursWorked;
                            break;
                        case Month.July:
                            correctionJuli += correction.HoursWorked;
                            break;
                        case Month.August:
                            correctionAugust += correction.HoursWorked;
                            break;
                        case Month.September:
                            correctionSeptember += correction.HoursWorked;
                            break;
                        case Month.October:
                            correctionOctober += correction.HoursWorked;
                            break;
                        case Month.November:
                            correctionNovember += correction.HoursWorked;
                            break;
                        case Month.December:
                            correctionDecember += correction.HoursWorked;
                            break;
                        default:
                            // As above, an unknown Month aborts the refresh through the exception.
                            throw new ArgumentOutOfRangeException();
                    }
                }



                // Year total of expected hours, used for the Total cell of row 0 and in the
                // difference total.
                double allExpectedHours = (expectedHoursInJanuary + expectedHoursInFeburary +
                                           expectedHoursInMarch + expectedHoursInApril + expectedHoursInMay +
                                           expectedHoursInJune + expectedHoursInJuli + expectedHoursInAugust +
                                           expectedHoursInSeptember + expectedHoursInOctober + expectedHoursInNovember +
                                           expectedHoursInDecember);


                // Year total of worked hours over all keys, which equals the sum of the per-key
                // Total cells.
                double allworkedTimeHours = (totalHoursWorkedInJanuary + totalHoursWorkedInFeburary +
                                         totalHoursWorkedInMarch + totalHoursWorkedInApril + totalHoursWorkedInMay +
                                         totalHoursWorkedInJune + totalHoursWorkedInJuli + totalHoursWorkedInAugust +
                                         totalHoursWorkedInSeptember + totalHoursWorkedInOctober +
                                         totalHoursWorkedInNovember +
                                         totalHoursWorkedInDecember);




                // Registrated row: month sums of worked hours over all key rows.
                reportTable.Rows.Add(1);
                int checkedRow = reportTable.Rows.Count - 1;
                reportTable.SetValue(DataTable.Columns.Overview, checkedRow, Translation.Registrated);
                reportTable.SetValue(DataTable.Columns.Jan, checkedRow, totalHoursWorkedInJanuary);
                reportTable.SetValue(DataTable.Columns.Feb, checkedRow, totalHoursWorkedInFeburary);
                reportTable.SetValue(DataTable.Columns.Mar, checkedRow, totalHoursWorkedInMarch);
                reportTable.SetValue(DataTable.Columns.Apr, checkedRow, totalHoursWorkedInApril);
                reportTable.SetValue(DataTable.Columns.May, checkedRow, totalHoursWorkedInMay);
                reportTable.SetValue(DataTable.Columns.Jun, checkedRow, totalHoursWorkedInJune);
                reportTable.SetValue(DataTable.Columns.Jul, checkedRow, totalHoursWorkedInJuli);
                reportTable.SetValue(DataTable.Columns.Aug, checkedRow, totalHoursWorkedInAugust);
                reportTable.SetValue(DataTable.Columns.Sep, checkedRow, totalHoursWorkedInSeptember);
                reportTable.SetValue(DataTable.Columns.Oct, checkedRow, totalHoursWorkedInOctober);
                reportTable.SetValue(DataTable.Columns.Nov, checkedRow, totalHoursWorkedInNovember);
                reportTable.SetValue(DataTable.Columns.Dec, checkedRow, totalHoursWorkedInDecember);
                reportTable.SetValue(DataTable.Columns.Total, checkedRow,
                    (allworkedTimeHours));

                // Transportation row: the month sums from the second pass, with totalLRF as its
                // Total.
                reportTable.Rows.Add(1);
                int transportationTime = reportTable.Rows.Count - 1;
                reportTable.SetValue(DataTable.Columns.Overview, transportationTime,
                    Translation.TransportationTime);
                reportTable.SetValue(DataTable.Columns.Jan, transportationTime,
                    totalTransportationInJanuary);
                reportTable.SetValue(DataTable.Columns.Feb, transportationTime,
                    totalTransportationInFeburary);
                reportTable.SetValue(DataTable.Columns.Mar, transportationTime, totalTransportationInMarch);
                reportTable.SetValue(DataTable.Columns.Apr, transportationTime, totalTransportationInApril);
                reportTable.SetValue(DataTable.Columns.May, transportationTime, totalTransportationInMay);
                reportTable.SetValue(DataTable.Columns.Jun, transportationTime, totalTransportationInJune);
                reportTable.SetValue(DataTable.Columns.Jul, transportationTime, totalTransportationInJuli);
                reportTable.SetValue(DataTable.Columns.Aug, transportationTime, totalTransportationInAugust);
                reportTable.SetValue(DataTable.Columns.Sep, transportationTime,
                    totalTransportationInSeptember);
                reportTable.SetValue(DataTable.Columns.Oct, transportationTime, totalTransportationInOctober);
                reportTable.SetValue(DataTable.Columns.Nov, transportationTime,
                    totalTransportationInNovember);
                reportTable.SetValue(DataTable.Columns.Dec, transportationTime,
                    totalTransportationInDecember);
                reportTable.SetValue(DataTable.Columns.Total, transportationTime, totalLRF);

                // Manual correction row, placed after the transportation row and before the
                // difference row.
                reportTable.Rows.Add(1);
                int manualCorrection = reportTable.Rows.Count - 1;
                reportTable.SetValue(DataTable.Columns.Overview, manualCorrection, Translation.ManualCorrection);
                reportTable.SetValue(DataTable.Columns.Jan, manualCorrection,
                    correctionJanuary);
                reportTable.SetValue(DataTable.Columns.Feb, manualCorrection,
                    correctionFeburary);
                reportTable.SetValue(DataTable.Columns.Mar, manualCorrection, correctionMarch);
                reportTable.SetValue(DataTable.Columns.Apr, manualCorrection, correctionApril);
                reportTable.SetValue(DataTable.Columns.May, manualCorrection, correctionMay);
                reportTable.SetValue(DataTable.Columns.Jun, manualCorrection, correctionJune);
                reportTable.SetValue(DataTable.Columns.Jul, manualCorrection, correctionJuli);
                reportTable.SetValue(DataTable.Columns.Aug, manualCorrection, correctionAugust);
                reportTable.SetValue(DataTable.Columns.Sep, manualCorrection,
                    correctionSeptember);
                reportTable.SetValue(DataTable.Columns.Oct, manualCorrection, correctionOctober);
                reportTable.SetValue(DataTable.Columns.Nov, manualCorrection,
                    correctionNovember);
                reportTable.SetValue(DataTable.Columns.Dec, manualCorrection,
                    correctionDecember);
                reportTable.SetValue(DataTable.Columns.Total, manualCorrection, totalCorrection);

                // Difference per month = worked - expected + correction + transportation. For
                // example, January with 150 worked, 160 expected, 2 correction and 5
                // transportation gives 150 - 160 + 2 + 5 = -3.
                reportTable.Rows.Add(1);
                int differentRow = reportTable.Rows.Count - 1;
                reportTable.SetValue(DataTable.Columns.Overview, differentRow, Translation.Difference);
                reportTable.SetValue(DataTable.Columns.Jan, differentRow,
                    totalHoursWorkedInJanuary - expectedHoursInJanuary + correctionJanuary + totalTransportationInJanuary);
                reportTable.SetValue(DataTable.Columns.Feb, differentRow,
                    totalHoursWorkedInFeburary - expectedHoursInFeburary + correctionFeburary + totalTransportationInFeburary);
                reportTable.SetValue(DataTable.Columns.Mar, differentRow,
                    totalHoursWorkedInMarch - expectedHoursInMarch + correctionMarch + totalTransportationInMarch);
                reportTable.SetValue(DataTable.Columns.Apr, differentRow,
                    totalHoursWorkedInApril - expectedHoursInApril + correctionApril + totalTransportationInApril);
                reportTable.SetValue(DataTable.Columns.May, differentRow,
                    totalHoursWorkedInMay - expectedHoursInMay + correctionMay + totalTransportationInMay);
                reportTable.SetValue(DataTable.Columns.Jun, differentRow,
                    totalHoursWorkedInJune - expectedHoursInJune + correctionJune + totalTransportationInJune);
                reportTable.SetValue(DataTable.Columns.Jul, differentRow,
                    totalHoursWorkedInJuli - expectedHoursInJuli + correctionJuli + totalTransportationInJuli);
                reportTable.SetValue(DataTable.Columns.Aug, differentRow,
                    totalHoursWorkedInAugust - expectedHoursInAugust + correctionAugust + totalTransportationInAugust);
                reportTable.SetValue(DataTable.Columns.Sep, differentRow,
                    totalHoursWorkedInSeptember - expectedHoursInSeptember + correctionSeptember + totalTransportationInSeptember);
                reportTable.SetValue(DataTable.Columns.Oct, differentRow,
                    totalHoursWorkedInOctober - expectedHoursInOctober + correctionOctober + totalTransportationInOctober);
                reportTable.SetValue(DataTable.Columns.Nov, differentRow,
                    totalHoursWorkedInNovember - expectedHoursInNovember + correctionNovember + totalTransportationInNovember);
                reportTable.SetValue(DataTable.Columns.Dec, differentRow,
                    totalHoursWorkedInDecember - expectedHoursInDecember + correctionDecember + totalTransportationInDecember);
                // The total uses the same formula over the year totals, so it equals the sum of
                // the twelve month differences.
                reportTable.SetValue(DataTable.Columns.Total, differentRow,
                    (allworkedTimeHours) + totalLRF - allExpectedHours + totalCorrection);





                // Row 0's Total is only set here, after allExpectedHours has been computed.
                reportTable.SetValue(DataTable.Columns.Total, 0, allExpectedHours);

                // Style calls use the table row plus one, so table rows 0 to Count-1 are reached
                // as indices 1 to Count. All rows are first reset to plain so that bold styling
                // from an earlier refresh with a different row count does not stay on the wrong
                // rows.
                for (int i = 1; i < reportTable.Rows.Count + 1; i++)
                {
                    SetCellStyle(reportGrid, i, BoFontStyle.fs_Plain);
                }

                // Only the difference row is bold in every column.
                SetCellStyle(reportGrid, differentRow + 1, BoFontStyle.fs_Bold);

                // For the expected, Registrated, manual correction and transportation rows, only
                // the label cell is bold; the same +1 offset applies.
                reportGrid.SetCellFontStyle(1, DataTable.Columns.Overview, BoFontStyle.fs_Bold);
                reportGrid.SetCellFontStyle(checkedRow + 1, DataTable.Columns.Overview, BoFontStyle.fs_Bold);
                reportGrid.SetCellFontStyle(manualCorrection + 1, DataTable.Columns.Overview, BoFontStyle.fs_Bold);
                reportGrid.SetCellFontStyle(transportationTime + 1, DataTable.Columns.Overview, BoFontStyle.fs_Bold);
                // Columns are resized after the values are written so that widths fit the new
                // numbers.
                reportGrid.AutoResizeColumns();
                Notification.StatusbarSuccess(Translation.Done);
            }
            finally
            {
                // Runs on success, on the early return after a failed employee lookup, and on
                // exceptions, so the form is never left frozen.
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Collects the distinct employee ids over all keys and months, keeping the order in which
        /// they are first seen.
        /// </summary>
        private static List<int> GetEmployeesInReport(Dictionary<string, List<ReportMonth>> monthlyReportForYear)
        {
            var employees = new List<int>();
            foreach (KeyValuePair<string, List<ReportMonth>> pair in monthlyReportForYear)
            {
                foreach (ReportMonth month in pair.Value)
                {
                    foreach (int employeeId in month.EmployeeIds)
                    {
                        // List.Contains is a linear search, so each id is added once however many
                        // months or keys it appears in.
                        if (!employees.Contains(employeeId))
                        {
                            employees.Add(employeeId);
                        }
                    }
                }
            }
            return employees;
        }

        /// <summary>
        /// Builds twelve monthly expected-hour values for one employee. Start and termination dates
        /// are read once and shared by all months; the weekday configuration comes from the
        /// employee record and the holiday list from the caller.
        /// </summary>
        private HoursToWorkMonthly GetHoursToWorkForEmployee(int year, Employee employeeById, int employee, List<Holiday> holidays)
        {
            var hoursToWorkMonthly = new HoursToWorkMonthly();

            DateTime startDateForEmployee;
            DateTime terminationDate;
            // These dates come from the database by id, not from the Employee object.
            StartDateForEmployee(employee, out startDateForEmployee, out terminationDate);

            // Months are passed as 1 to 12 so that GetHoursToWorkForMonth can build real calendar
            // dates.
            hoursToWorkMonthly.HoursToWorkJan = GetHoursToWorkForMonth(year, 1, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkFeb = GetHoursToWorkForMonth(year, 2, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkMar = GetHoursToWorkForMonth(year, 3, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkApr = GetHoursToWorkForMonth(year, 4, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkMay = GetHoursToWorkForMonth(year, 5, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkJun = GetHoursToWorkForMonth(year, 6, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkJul = GetHoursToWorkForMonth(year, 7, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkAug = GetHoursToWorkForMonth(year, 8, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkSep = GetHoursToWorkForMonth(year, 9, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkOct = GetHoursToWorkForMonth(year, 10, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkNov = GetHoursToWorkForMonth(year, 11, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
            hoursToWorkMonthly.HoursToWorkDec = GetHoursToWorkForMonth(year, 12, employeeById.StandardTimeConfiguration, holidays, startDateForEmployee, terminationDate);

            return hoursToWorkMonthly;
        }

        /// <summary>
        /// Applies one font style to every column of one grid row; index uses the same offset as
        /// the callers above (table row + 1).
        /// </summary>
        private static void SetCellStyle(B1Grid grid, int index, BoFontStyle style)
        {
            grid.SetCellFontStyle(index, DataTable.Columns.Overview, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Jan, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Feb, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Mar, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Apr, style);
            grid.SetCellFontStyle(index, DataTable.Columns.May, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Jun, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Jul, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Aug, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Sep, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Oct, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Nov, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Dec, style);
            grid.SetCellFontStyle(index, DataTable.Columns.Total, style);
        }


        /// <summary>
        /// Reads an employee's start and termination dates from the OHEM table with a parameterised
        /// query keyed by empID.
        /// </summary>
        private void StartDateForEmployee(int employeeId, out DateTime startDate, out DateTime terminationDate)
        {
            // The id is bound as a parameter rather than placed in the SQL text.
            var dataLayerCommand = new DataLayerCommand(@"SELECT startDate, termDate FROM OHEM WHERE empID = @employeeId");
            dataLayerCommand.AddParameter("employeeId", employeeId);

            // The record is disposed when the block ends; both values are read before that.
            using (var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(dataLayerCommand, QueryParsingOptions.Off))
            {
                startDate = record.GetValueAsDateTime("startDate");
                terminationDate = record.GetValueAsDateTime("termDate");
            }
        }

        /// <summary>
        /// Expands a month into its first and last calendar day and sums the expected time for
        /// every day in that range.
        /// </summary>
        private double GetHoursToWorkForMonth(int year, int month, StandardWorkTimeConfiguration  standardTimeConfiguration, List<Holiday> holidays, DateTime startDateForEmployee, DateTime terminationDate)
        {
            DateTime firstOfMonth = new DateTime(year, month, 1);
            // DaysInMonth handles leap years: February 2024 ends on the 29th and February 2023 on
            // the 28th. A year outside 1 to 9999 makes the DateTime constructor throw.
            DateTime lastOfMonth = new DateTime(year, month, DateTime.DaysInMonth(year, month));

            return GetExpectedTimeForPeriod(firstOfMonth, lastOfMonth, standardTimeConfiguration, holidays, startDateForEmployee, terminationDate);
        }

        /// <summary>
        /// Adds up the expected time of each day from the first date to the last, both inclusive;
        /// if the first date is after the last, the loop does not run and 0 is returned. Despite
        /// the parameter names, the callers here pass month boundaries.
        /// </summary>
        private double GetExpectedTimeForPeriod(DateTime firstDateOfWeek, DateTime lastDateOfWeek, StandardWorkTimeConfiguration standardTimeConfiguration, List<Holiday> holidays, DateTime startDateForEmployee, DateTime terminationDate)
        {
            double HoursToBeWorked = 0;
            // The first-date parameter is used as the loop cursor and moves forward one day per
            // pass.
            while (firstDateOfWeek <= lastDateOfWeek)
            {
                HoursToBeWorked += GetExpectedTimeForDateTime(firstDateOfWeek, standardTimeConfiguration, holidays, startDateForEmployee, terminationDate );
                firstDateOfWeek = firstDateOfWeek.AddDays(1);
            }
            return HoursToBeWorked;
        }

        /// <summary>
        /// Returns the hours expected on one date: 0 for a holiday, a date before the start date, a
        /// date after the termination date or a date after today; otherwise the configured hours
        /// for that weekday. Every exclusion returns 0, so their order does not change the result.
        /// </summary>
        private static double GetExpectedTimeForDateTime(DateTime date, StandardWorkTimeConfiguration standardWorkTimeConfiguration, List<Holiday> allHolidays, DateTime startDateForEmployee, DateTime terminationDate)
        {
            // Holiday ranges are inclusive at both ends, so a one-day holiday with equal begin and
            // end dates still matches that day.
            bool isHoliday = allHolidays.Any(x => x.BeginDate <= date && x.EndDate >= date);
            if (isHoliday)
            {
                return 0;
            }

            // DateTime.MinValue is treated as "no start date" and imposes no lower bound.
            if (date < startDateForEmployee && startDateForEmployee != DateTime.MinValue)
            {
                return 0;
            }
            
            // Likewise, a MinValue termination date means no upper bound.
            if (date > terminationDate && terminationDate != DateTime.MinValue)
            {
                return 0;
            }

           
            // Today still counts but later days do not, so the current year's expected hours grow
            // day by day. For example, a Monday configured with 7.5 hours adds 7.5 once it is
            // today or in the past.
            if (date > DateTime.Today)
            {
                return 0;
            }

            // Each day of the week maps to its own field of the configuration; a weekend day adds
            // time only if its field is non-zero.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return standardWorkTimeConfiguration.Sunday;
                case DayOfWeek.Monday:
                    return standardWorkTimeConfiguration.Monday;
                case DayOfWeek.Tuesday:
                    return standardWorkTimeConfiguration.Tuesday;
                case DayOfWeek.Wednesday:
                    return standardWorkTimeConfiguration.Wednesday;
                case DayOfWeek.Thursday:
                    return standardWorkTimeConfiguration.Thursday;
                case DayOfWeek.Friday:
                    return standardWorkTimeConfiguration.Friday;
                case DayOfWeek.Saturday:
                    return standardWorkTimeConfiguration.Saturday;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Takes only the first selected row (index 0) of the choose-from-list result and stores
        /// its empID and display name in the user data sources.
        /// </summary>
        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DataTable result = pVal.SelectedObjects;
            // The id is stored first; RefreshData and OpenEmployee both read it from this user
            // data source.
            eventForm.UserDatasources[UserDataSource.EmployeeId].ValueAsInteger = result.GetValueAsInteger("empID", 0);
            string firstName = result.GetValueAsString("firstName", 0);
            string midleName = result.GetValueAsString("middleName", 0);
            string lastName = result.GetValueAsString("lastName", 0);
            // The middle name and its trailing space are included only when it is not empty: first
            // "F", middle "M", last "L" give "F M L"; with an empty middle name the result is "F
            // L".
            eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString = firstName + " " + (string.IsNullOrEmpty(midleName) ? "" : (midleName + " ")) + lastName;
        }

        /// <summary>
        /// Once the name field has been emptied, the id goes back to the sentinel so the next
        /// refresh covers all employees; a non-empty name leaves the stored id unchanged.
        /// </summary>
        private void ResetMedarbejder(B1Form eventForm)
        {
            if (string.IsNullOrEmpty(eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString))
            {
                eventForm.UserDatasources[UserDataSource.EmployeeId].ValueAsInteger = EmployeeNotSelected;
            }
        }

        /// <summary>
        /// Opens the report form for one menu id, reacting only in the before-action phase.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            string menuUid = pVal.MenuUID;

            // Checking BeforeAction means the form opens once per menu click rather than once per
            // phase.
            if (menuUid == "BOY_38_REPMON" && pVal.BeforeAction)
                OpenForm();
        }

        /// <summary>
        /// Creates or loads the form, then sets initial state: no employee chosen, the year list
        /// filled and the current year selected, and grid captions set. The form is frozen while
        /// these are applied and unfrozen in finally.
        /// </summary>
        public void OpenForm()
        {
            B1Form f = DesignForm();
            try
            {
                f.Freeze();
                B1UserDatasource userDatasourceEmployeeId = f.UserDatasources[UserDataSource.EmployeeId];
                // Starting at -1 means a refresh with an empty employee field reports on all
                // employees.
                userDatasourceEmployeeId.ValueAsInteger = EmployeeNotSelected;

                B1ComboBox cbYear = f.ComboBoxes[ComboBox.Year];
                cbYear.ExpandType = BoExpandType.et_ValueDescription;
                // Valid values are loaded before the current year is selected.
                cbYear.SetValidValues(ReportRegistrationsController.GetYearsAsValidValues());
                cbYear.SetDatasourceValue(DateTime.Today.Year);
                FormatGrid(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Right-aligns every grid column, then puts back left alignment for the label column and
        /// sets captions for the label, month and total columns.
        /// </summary>
        private void FormatGrid(B1Form b1Form)
        {
            B1Grid grid = b1Form.Grids[Grid.Report];

            // The loop runs first because it would otherwise override the left alignment of the
            // overview column set just below.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].RightJustified = true;
            }


            B1GridColumnEditText overviewColumn = grid.EditTextColumns[DataTable.Columns.Overview];
            overviewColumn.TitleObject.Caption = Translation.Overview;
            overviewColumn.RightJustified = false;

            grid.EditTextColumns[DataTable.Columns.Jan].TitleObject.Caption = SboTranslation.JanuaryShort;
            grid.EditTextColumns[DataTable.Columns.Feb].TitleObject.Caption = SboTranslation.FebruaryShort;
            grid.EditTextColumns[DataTable.Columns.Mar].TitleObject.Caption = SboTranslation.MarchShort;
            grid.EditTextColumns[DataTable.Columns.Apr].TitleObject.Caption = SboTranslation.AprilShort;
            grid.EditTextColumns[DataTable.Columns.May].TitleObject.Caption = SboTranslation.MayShort;
            grid.EditTextColumns[DataTable.Columns.Jun].TitleObject.Caption = SboTranslation.JuneShort;
            grid.EditTextColumns[DataTable.Columns.Jul].TitleObject.Caption = SboTranslation.JulyShort;
            grid.EditTextColumns[DataTable.Columns.Aug].TitleObject.Caption = SboTranslation.AugustShort;
            grid.EditTextColumns[DataTable.Columns.Sep].TitleObject.Caption = SboTranslation.SeptemberShort;
            grid.EditTextColumns[DataTable.Columns.Oct].TitleObject.Caption = SboTranslation.OctoberShort;
            grid.EditTextColumns[DataTable.Columns.Nov].TitleObject.Caption = SboTranslation.NovemberShort;
            grid.EditTextColumns[DataTable.Columns.Dec].TitleObject.Caption = SboTranslation.DecemberShort;
            grid.EditTextColumns[DataTable.Columns.Total].TitleObject.Caption = Translation.Total;
            
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the form built from its stored definition when GetFromXml gives one back;
        /// otherwise it builds the whole layout in code and saves it with SaveToXML before
        /// returning it.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                // Fixed-border form of 780 by 630, with the grid below taking 770 by 530 of that
                // space.
                f = new B1Form(Translation.MonthlyReport, FormType, BoFormBorderStyle.fbs_Fixed, 780, 630, false);
                f.UserDatasources.Add(UserDataSource.EmployeeId, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserDataSource.Year, BoDataType.dt_SHORT_NUMBER);
                // The name data source is a 254-character text and is what the employee edit text
                // is bound to; the id and year data sources hold numbers.
                f.UserDatasources.Add(UserDataSource.EmployeeName, BoDataType.dt_SHORT_TEXT, 254);

                // The choose-from-list must exist before editText1 is tied to it further down.
                f.ChooseFromLists.Add(ChooseFromList.Employee, "171", false);

                B1StaticText staticText66 = f.StaticTexts.Add(StaticText.Year, SboTranslation.Year, 80);
                B1StaticText staticText63 = f.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 80);

          
                B1EditText editText1 = f.EditTexts.Add(EditText.Employee, SboTranslation.Employee, UserDataSource.EmployeeName, 140);
                B1ComboBox cbYear = f.ComboBoxes.Add(ComboBox.Year, true, UserDataSource.Year, 80);
                B1Button buttonRfresh = f.Buttons.Add(Button.Refresh, SboTranslation.Refresh);

                // The choose-from-list is bound to the edit text through the firstName field.
                editText1.SetChooseFromList(ChooseFromList.Employee, @"firstName");

   
                // The data table must exist with all its columns before the grid is created on it.
                // Month and total columns use a numeric field type, so the double values written
                // in RefreshData fit them.
                B1DataTable dataTable = f.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.Overview, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.Jan, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Feb, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Mar, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Apr, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.May, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Jun, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Jul, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Aug, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Sep, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Oct, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Nov, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Dec, BoFieldsType.ft_Percent, 254);
                dataTable.Columns.Add(DataTable.Columns.Total, BoFieldsType.ft_Percent, 254);


                B1Grid b1Grid = f.Grids.Add(Grid.Report, dataTable, 770, 530, BoMatrixSelect.ms_None);
                // The grid is disabled so the report cannot be edited.
                b1Grid.Enabled = false;


                B1LinkedButton buttonEmployee = f.LinkedButtons.Add(LinkedButton.Employee, EditText.Employee, BoLinkedObject.lf_None);

                // Layout chain: the year label is placed at (5,5), each following control sits
                // right of the one before it, and the grid sits 10 below the year label; moving
                // the first label moves all the others.
                buttonRfresh.LinkTo(editText1);
                staticText66.Move(5, 5);
                cbYear.PlaceRightTo(staticText66);
                staticText63.PlaceRightTo(cbYear);
                editText1.PlaceRightTo(staticText63);
                buttonRfresh.PlaceRightTo(editText1);
                b1Grid.PlaceBelow(staticText66, 10);
                editText1.LinkToLinkButton(buttonEmployee);

                f.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                f.Buttons.AddCancel();
                f.AddSupportForHebrewLanguage();
                // Saved after the layout is complete, so the stored definition includes every item
                // added above.
                f.SaveToXML();
            }

            return f;
        }

        /// <summary>
        /// Calls the base first and then overwrites the help topic id it may have set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = string.Empty;
        }

        /// <summary>
        /// Item and data source ids for this form, grouped by item kind; each id must be unique
        /// within the form.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Employee = "BOY_CH1";
        }

        private struct ComboBox
        {
            public const string Year = "BOY_CB1";
        }

        private struct Button
        {
            public const string Ok = "BOY_B1";
            public const string Refresh = "BOY_B2";
        }

        private struct UserDataSource
        {
            public const string EmployeeName = "BOY_U1";
            public const string EmployeeId = "BOY_U2";
            public const string Year = "BOY_U3";
        }

        private struct EditText
        {
            public const string Employee = "BOY_E1";
        }

        private struct StaticText
        {
            public const string Employee = "BOY_S1";
            public const string Year = "BOY_S2";
        }

        private struct LinkedButton
        {
            public const string Employee = "BOY_LB1";
        }

        /// <summary>
        /// Public, unlike the other id holders; Uid names the data table and Columns names its
        /// fourteen columns in the order they are added in DesignForm.
        /// </summary>
        public struct DataTable
        {
            public const string Uid = "BOY_D1";

            public struct Columns
            {
                public const string Overview = "BOY_D1a";
                public const string Jan = "BOY_D1b";
                public const string Feb = "BOY_D1c";
                public const string Mar = "BOY_D1d";
                public const string Apr = "BOY_D1e";
                public const string May = "BOY_D1f";
                public const string Jun = "BOY_D1g";
                public const string Jul = "BOY_D1h";
                public const string Aug = "BOY_D1i";
                public const string Sep = "BOY_D1j";
                public const string Oct = "BOY_D1k";
                public const string Nov = "BOY_D1l";
                public const string Dec = "BOY_D1m";
                public const string Total = "BOY_D1n";
            }
        }

        /// <summary>
        /// Id of the single report grid, used when creating the grid and when reading it back in
        /// RefreshData and FormatGrid.
        /// </summary>
        private struct Grid
        {
            public const string Report = "BOY_G1";
        }
    }
}
