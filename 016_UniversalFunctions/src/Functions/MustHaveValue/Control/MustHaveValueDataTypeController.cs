/*
 * Supplies the choices for a line's value type as a dictionary from code to translated label,
 * covering four DynamicItemDataFormatType members.
 */
namespace UniversalFunctions.Functions.MustHaveValue.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using SBO.Businesslogic;

    /// <summary>
    /// Controls the CRUD-Operations for SBO.Businesslogic.DynamicItemDataFormatType
    /// </summary>
    public static class MustHaveValueDataTypeController
    {
        #region Import/Export related

        /// <summary>
        /// Gets DynamicItemDataFormatType as ValidValues dictionary.
        /// </summary>
        /// <returns>Dictionary with codes and values. Code = Value, Value = Translation</returns>
        public static Dictionary<string, string> GetAsValidValues()
        {
            // The keys are the enum's integer values written with the invariant culture. That is
            // the same integer form in which the import and export code stores ValueType, so a
            // stored value can be matched against a key.
            return new Dictionary<string, string>
                       {
                           { Convert.ToInt32(DynamicItemDataFormatType.String).ToString(CultureInfo.InvariantCulture), LRF.Translation.String },
                           { Convert.ToInt32(DynamicItemDataFormatType.Numeric).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Number },
                           { Convert.ToInt32(DynamicItemDataFormatType.Currency).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Currency },
                           { Convert.ToInt32(DynamicItemDataFormatType.Date).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Date }
                       };
        }

        #endregion
    }
}
