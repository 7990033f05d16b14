using System;
using System.Data.SqlTypes;

namespace Elderix.Utilities.ADO
{
    public static class Extensions
    {
        /// <summary>
        /// The SQL date as a DateTime; SQL null gives DateTime.MinValue.
        /// </summary>
        public static DateTime AsDateTime(this SqlDateTime value)
        {
            return value.IsNull ? DateTime.MinValue : value.Value;
        }
    }
}
