/*
 * Describes one value check: the item and column to read, a description, and whether to skip the
 * last row. It also holds the valid values and the empty value as strings, and a
 * DynamicItemDataFormatType for the value.
 */
using SBO.Businesslogic;

namespace UniversalFunctions.Model
{
    public class ConfigurationMustHaveSpecificValueLine
    {
        /// <summary>
        /// The ignoreLastLine parameter sets IgnoreLastRow.
        /// </summary>
        public ConfigurationMustHaveSpecificValueLine(string itemUid, string columnUid, string description,
            bool ignoreLastLine, string validValues, string emptyValue, DynamicItemDataFormatType valueType)
        {
            this.ItemUid = itemUid;
            this.ColumnUid = columnUid;
            this.Description = description;
            this.IgnoreLastRow = ignoreLastLine;
            this.ValidValues = validValues;
            this.EmptyValue = emptyValue;
            this.ValueType = valueType;
        }

        public string ItemUid { get; set; }

        public string ColumnUid { get; set; }

        public string Description { get; set; }

        public bool IgnoreLastRow { get; set; }

        public string ValidValues { get; set; }

        public string EmptyValue { get; set; }

        public DynamicItemDataFormatType ValueType { get; set; }

        public static ConfigurationMustHaveSpecificValueLine CreateEmptyInstance()
        {
            var itemUid = string.Empty;
            var columnUid = string.Empty;
            var description = string.Empty;
            var validValues = string.Empty;
            var emptyValue = string.Empty;
            // Defaults: all strings empty, the last row ignored, and the Regular value type.
            return new ConfigurationMustHaveSpecificValueLine(itemUid, columnUid, description, true, validValues, emptyValue, DynamicItemDataFormatType.Regular);
        }

        public ConfigurationMustHaveSpecificValueLine Clone()
        {
            // Copies all seven properties into a new line.
            return new ConfigurationMustHaveSpecificValueLine(ItemUid, ColumnUid, Description, IgnoreLastRow, ValidValues, EmptyValue, ValueType);
        }
    }
}
