/*
 * Finds the date lying a given number of working days before a date, skipping weekend days and
 * holidays read from the company database. The constructor fills two lists once: the weekend's
 * weekday numbers from the company's holiday set and every single date inside its holiday ranges.
 * GetStartDate then walks backwards one day at a time and checks each date against both lists.
 * Later changes in the database are not seen by an existing instance.
 */
using System;
using System.Collections.Generic;

// This is the code for the CALRALOR_Holiday class.
//   This class takes holidays and weekends into
//   account and returns the date that lies the
//   specific number of working days before a date.

namespace CalsaZo
{
    public class CALRALOR_Holiday
    {
        private CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;
        /// <summary>
        /// Weekday numbers on the DayOfWeek scale, where Sunday is 0 and Saturday is 6.
        /// </summary>
        private List<Int32> _weekend = new List<Int32>();
        private List<DateTime> _holidays = new List<DateTime>();

        public CALRALOR_Holiday(ref CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            // GetStartDate relies on both lists. A failed load leaves its list empty or only
            // partly filled, so the missing days count as working days.
            GetWeekEndDays();
            GetHolidays();
        }

        /// <summary>
        /// Counts working days backwards, starting the day before origDate. With weekend {6,0},
        /// origDate a Monday and days 1, the loop steps to Sunday and Saturday, which are both off,
        /// then to Friday, which counts, so Friday is returned. If days is zero or less, or an
        /// exception occurs, origDate is returned unchanged.
        /// </summary>
        public DateTime GetStartDate(DateTime origDate, Int32 days)
        {
            DateTime _calcDate;

            try
            {
                Int32 _days = days;
                _calcDate = origDate;

                while (_days > 0)
                {
                    _calcDate = Microsoft.VisualBasic.DateAndTime.DateAdd(Microsoft.VisualBasic.DateInterval.Day, -1, _calcDate);
                    Boolean _isDayOff = false;
                    for (Int32 _UBoundWeekEnd = 0; _UBoundWeekEnd <= _weekend.Count - 1; _UBoundWeekEnd++)
                    {
                        // Convert.ToInt32 on DayOfWeek gives Sunday 0 through Saturday 6, the
                        // scale the weekend list uses.
                        if (Convert.ToInt32(_calcDate.DayOfWeek) == _weekend[_UBoundWeekEnd])
                        {
                            _isDayOff = true;
                            break;
                        }
                    }
                    if (!_isDayOff)
                    {
                        // The time of day on origDate is kept at every step, and DateTime.Compare
                        // needs exact equality, so a holiday matches only if its stored value,
                        // time included, is the same.
                        for (Int32 _UBoundHolidays = 0; _UBoundHolidays <= _holidays.Count - 1; _UBoundHolidays++)
                        {
                            if (DateTime.Compare(_calcDate, _holidays[_UBoundHolidays]) == 0)
                            {
                                _isDayOff = true;
                                break;
                            }
                        }
                    }
                    if (!_isDayOff)
                        _days -= 1;
                }

                return _calcDate;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return origDate;
            }

        }

        /// <summary>
        /// Reads only the first weekend row of the company's holiday set, found by joining OADM to
        /// OHLD on HldCode. It shifts WndFrm and WndTo down by one, so that 1 means Sunday. Returns
        /// false, with the list empty, when no row exists.
        /// </summary>
        private bool GetWeekEndDays()
        {
            Int32 _DayStart;
            Int32 _DayEnd;
            Int32 _DayWork;

            SAPbobsCOM.Recordset _oRecordset = null;
            string _SQL;
            try
            {
                _oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                _SQL = "SELECT OHLD.WndFrm, OHLD.WndTo, OHLD.HldCode FROM OHLD (nolock) INNER JOIN OADM (nolock) ON OADM.HldCode = OHLD.HldCode ";
                _oRecordset.DoQuery(_SQL);
                if (_oRecordset.EoF)
                    return false;

                Int32.TryParse(_oRecordset.Fields.Item("WndFrm").Value.ToString(), out _DayStart);
                Int32.TryParse(_oRecordset.Fields.Item("WndTo").Value.ToString(), out _DayEnd);
                _DayStart -= 1;
                _DayEnd -= 1;

                _DayWork = _DayStart;
                // A range that wraps past Saturday is split in two. From WndFrm 7 and WndTo 1 the
                // start is 6 and the end is 0, so the first loop adds 6, DayWork resets to 0, and
                // the second loop adds 0, which gives Saturday and Sunday.
                if (_DayStart > _DayEnd)
                {
                    while (_DayWork < 7)
                    {
                        _weekend.Add(_DayWork);
                        _DayWork += 1;
                    }
                    _DayWork = 0;
                }
                while (_DayWork <= _DayEnd)
                {
                    _weekend.Add(_DayWork);
                    _DayWork += 1;
                }
                // If all seven days were off, GetStartDate's loop could never count a day, so
                // clearing the list makes every day a working day instead.
                if (_weekend.Count >= 7)
                    _weekend.Clear();

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object _oRelease = _oRecordset;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }
        }

        /// <summary>
        /// Expands each holiday row into single dates, from EndDate back to StrDate inclusive. A
        /// row whose EndDate is before its StrDate adds nothing. Overlapping rows add duplicate
        /// dates, which do not change the lookup.
        /// </summary>
        private bool GetHolidays()
        {
            DateTime _startday;
            DateTime _endday;
            DateTime _calcDay;

            SAPbobsCOM.Recordset _oRecordset = null;
            string _SQL;

            try
            {
                _oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                _SQL = "SELECT HLD1.StrDate, HLD1.EndDate FROM HLD1 (nolock) INNER JOIN OADM (nolock) ON OADM.HldCode = HLD1.HldCode ORDER BY HLD1.EndDate DESC ";
                _oRecordset.DoQuery(_SQL);
                while (!_oRecordset.EoF)
                {
                    _startday = DateTime.Parse(_oRecordset.Fields.Item("StrDate").Value.ToString());
                    _endday = DateTime.Parse(_oRecordset.Fields.Item("EndDate").Value.ToString());
                    _calcDay = _endday;
                    while (DateTime.Compare(_calcDay, _startday) >= 0)
                    {
                        _holidays.Add(_calcDay);
                        _calcDay = Microsoft.VisualBasic.DateAndTime.DateAdd(Microsoft.VisualBasic.DateInterval.Day, -1, _calcDay);
                    }
                    _oRecordset.MoveNext();
                }

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object _oRelease = _oRecordset;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }
        }
    }
}
