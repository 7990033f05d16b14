using System.Collections.Generic;
using System.Globalization;

namespace SBO.UI.Collections
{
    /// <summary>
    /// Value and description pairs for a combo box, in the order they were added.
    /// </summary>
    public class ValidValues : Dictionary<string, string>
    {
        /// <summary>
        /// Ready-made lists.
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// The years 2000 to 2020, value and description alike.
            /// </summary>
            public static ValidValues Years2000To2020
            {
                get
                {
                    var values = new ValidValues();
                    for (int year = 2000; year <= 2020; year++)
                    {
                        string text = year.ToString(CultureInfo.InvariantCulture);
                        values.Add(text, text);
                    }
                    return values;
                }
            }

            /// <summary>
            /// The months 1 to 12 with their English names.
            /// </summary>
            public static ValidValues MonthsUk
            {
                get
                {
                    var values = new ValidValues();
                    DateTimeFormatInfo english = CultureInfo.GetCultureInfo("en-GB").DateTimeFormat;
                    for (int month = 1; month <= 12; month++)
                    {
                        values.Add(month.ToString(CultureInfo.InvariantCulture), english.GetMonthName(month));
                    }
                    return values;
                }
            }
        }
    }
}
