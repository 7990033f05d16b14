namespace B1TimeTask.Control {
    using System;

    /// <summary>
    /// Controller to work with date and time.
    /// </summary>
    public class DateTimeController {
        /// <summary>
        /// Gets the first day of week.
        /// </summary>
        /// <param name="selectedDate">The selected date.</param>
        /// <returns>First day of the given week.</returns>
        public static DateTime GetFirstDayOfWeek(DateTime selectedDate) {
            // The loop always returns a Monday on or before the date, stepping back at most six
            // days, and it keeps the time of day and the Kind. For example, Sunday the 14th gives
            // Monday the 8th.
            var firstDayInWeek = selectedDate;

            while(firstDayInWeek.DayOfWeek != DayOfWeek.Monday) {
                firstDayInWeek = firstDayInWeek.AddDays(-1);
            }

            return firstDayInWeek;
        }
    }
}
