/*
 * Converts between ISO 8601 week numbers and calendar dates, and gives Danish day numbers and
 * names. GetIso8601WeekFromDateTime is the core: the week-to-date methods start at a Monday near 1
 * January and step forward one day at a time until it reports the wanted week. The last-day and
 * first-full-week methods build on those results. Overloads without a year read DateTime.Now, so
 * their result depends on the current date. The only state is one shared read-only calendar.
 */
using System;
using SBO.Businesslogic;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Being abstract keeps it from being instantiated, and every member is static.
    /// </summary>
    public abstract class DateFunctions
    {
        #region Members

        /// <summary>
        /// The invariant culture's calendar is used so that week numbers do not change with the
        /// current thread's culture.
        /// </summary>
        private static readonly System.Globalization.Calendar Cal = System.Globalization.CultureInfo.InvariantCulture.Calendar;

        #endregion Members

        #region Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static DateTime GetFirstDayOfWeek(int week)
		{
		    // If the current week is already past the requested one, the search runs in next year.
		    // The scan starts on the Monday on or before 1 January, which can still belong to the
		    // previous year's last week.
		    DateTime FirstDayOfWeek = GetIso8601WeekFromDateTime(DateTime.Now) > week ? new DateTime(DateTime.Now.Year + 1, 1, 1) : new DateTime(DateTime.Now.Year, 1, 1);
		    while (FirstDayOfWeek.DayOfWeek != DayOfWeek.Monday) {
		        FirstDayOfWeek = FirstDayOfWeek.AddDays(-1);
		    }

		    bool BreakLoop = false;
		    while (BreakLoop==false) {
                // Stepping a day at a time from a Monday, the first match is that week's Monday,
                // since ISO weeks begin on Monday. The scan only ends if the requested week comes
                // up ahead of the start, so week must be a real ISO week number.
                if (GetIso8601WeekFromDateTime(FirstDayOfWeek) == week) {
                    BreakLoop = true;
                }
                else {
                    FirstDayOfWeek = FirstDayOfWeek.AddDays(1);
                }
		    }
		    return FirstDayOfWeek;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime GetFirstDayOfWeek(int week, int year)
        {
            var FirstDayOfWeek = new DateTime(year, 1, 1);
            // A 1 January on Friday to Sunday lies in the previous year's last ISO week, so week 1
            // begins on the following Monday. A 1 January on Monday to Thursday already lies in
            // week 1, so its Monday is found by going back. Example: 1 Jan 2021 is a Friday, which
            // gives Monday 4 Jan 2021.
            if (FirstDayOfWeek.DayOfWeek == DayOfWeek.Friday || FirstDayOfWeek.DayOfWeek == DayOfWeek.Saturday || FirstDayOfWeek.DayOfWeek == DayOfWeek.Sunday) {
                while (FirstDayOfWeek.DayOfWeek != DayOfWeek.Monday) {
                    FirstDayOfWeek = FirstDayOfWeek.AddDays(1);
                }
            }
            else {
                while (FirstDayOfWeek.DayOfWeek != DayOfWeek.Monday) {
                    FirstDayOfWeek = FirstDayOfWeek.AddDays(-1);
                }                
            }

            bool BreakLoop = false;
            while (BreakLoop == false) {
                // The Monday test keeps the result on the first day of the week. From 4 Jan 2021,
                // week 10 is reached after 63 days, on Monday 8 March 2021.
                if (GetIso8601WeekFromDateTime(FirstDayOfWeek) == week && FirstDayOfWeek.DayOfWeek == System.DayOfWeek.Monday)
                {
                    BreakLoop = true;
                }
                else {
                    FirstDayOfWeek = FirstDayOfWeek.AddDays(1);
                }
            }
            return FirstDayOfWeek;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetIso8601WeekFromDateTime(System.DateTime date) {
			var day = Cal.GetDayOfWeek(date);
			// Monday to Wednesday are moved to the Thursday to Saturday of the same week, so the
			// framework's first-four-day rule counts the week that holds that week's Thursday, as
			// ISO 8601 does. Example: Monday 31 Dec 2018 becomes Thursday 3 Jan 2019, week 1;
			// unshifted, it would get 53.
			if ((day >= System.DayOfWeek.Monday) && (day <= System.DayOfWeek.Wednesday)) {
				date = date.AddDays(3);
			}

			return Cal.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, System.DayOfWeek.Monday);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime GetLastDayOfWeek(int week)
        {
            // Adding six days to the Monday gives that week's Sunday.
            return GetFirstDayOfWeek(week).AddDays(6);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime GetLastDayOfWeek(int week, int year) {
            return GetFirstDayOfWeek(week, year).AddDays(6);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetFirstFullWeekOfMonth(int month) { //returns week number
            // This is the ISO week of the month's first weekday in the current year; a 1st on a
            // weekend, or in the previous year's last week, moves on to the following Monday.
            return GetFirstFullWeekOfMonth(month, DateTime.Now.Year);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetFirstFullWeekOfMonth(int month, int year) { //returns week number
            var FirstDay = new DateTime(year, month, 1);
            var Week = GetIso8601WeekFromDateTime(FirstDay);
            // In January, a 1st still lying in the previous year's week 52 or 53 is also skipped.
            // Example: Friday 1 Jan 2021 is week 53, so the loop passes Saturday and Sunday and
            // stops at Monday 4 Jan, week 1.
            while (FirstDay.DayOfWeek == DayOfWeek.Saturday || FirstDay.DayOfWeek == DayOfWeek.Sunday || (month == 1 && Week != 1)) {
                FirstDay = FirstDay.AddDays(1);
                Week = GetIso8601WeekFromDateTime(FirstDay);
            }
            return Week;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetDayNumberDK(DateTime date)
        { //-1 for errors, 1 for monday, 7 for sunday. DK instead of american 0=su to 6=sa
            int dayNum = -1;
            // Remaps the framework's Sunday-first enum to Monday = 1 through Sunday = 7; the -1
            // default is returned only for a value outside the seven named days.
            switch (date.DayOfWeek) {
                case DayOfWeek.Monday:
                    dayNum = 1;
                    break;
                case DayOfWeek.Tuesday:
                    dayNum = 2;
                    break;
                case DayOfWeek.Wednesday:
                    dayNum = 3;
                    break;
                case DayOfWeek.Thursday:
                    dayNum = 4;
                    break;
                case DayOfWeek.Friday:
                    dayNum = 5;
                    break;
                case DayOfWeek.Saturday:
                    dayNum = 6;
                    break;
                case DayOfWeek.Sunday:
                    dayNum = 7;
                    break;
                default:
                    break;
            }
            return dayNum;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDayNameDK(DateTime date) {
            string dayNameDK = new System.Globalization.CultureInfo("da-DK").DateTimeFormat.GetDayName(date.DayOfWeek);
            // The length check keeps Substring from throwing on an empty name; only the first
            // letter is uppercased, using invariant rules.
            if (dayNameDK.Length > 0) dayNameDK = dayNameDK.Substring(0, 1).ToUpperInvariant() + dayNameDK.Substring(1);
            return dayNameDK;
        }

        #endregion Methods
    }
}
