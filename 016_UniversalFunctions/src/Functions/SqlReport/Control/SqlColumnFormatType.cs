using System;
using DevExpress.Utils;
using Shared;
using Elderix.Utilities;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    /// <summary>
    /// Zero is left unused, so a default or unset value matches no format.
    /// </summary>
    public enum SqlColumnFormatType
    {
        /// <summary>
        /// Must be greater than zero
        /// </summary>
        String = 1,

        /// <summary>
        /// Must be greater than zero
        /// </summary>
        Integer = 2,

        /// <summary>
        /// Must be greater than zero
        /// </summary>
        Decimal = 3,

        /// <summary>
        /// Must be greater than zero
        /// </summary>
        DateTime = 4
    }
}
