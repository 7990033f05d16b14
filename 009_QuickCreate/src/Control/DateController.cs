/*
 * Formats a DateTime as year-month-day text with a 24-hour time to the second.
 */
using System;

namespace QuickCreate.Control
{
    public class DateController
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public static string ConvertToQuickCreateDateTimeStandard(DateTime date)
        {
            return date.ToString(DateFormat);
        }
    }
}
