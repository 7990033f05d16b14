/*
 * Holds the parts of a simple condition: the form item and column it refers to, a comparer, a
 * comparison value with its format type, and a universal function string. All of them are set
 * through the constructor and stay writable afterwards.
 */
namespace ValidationSystem.Model
{
    using SBO.Businesslogic;

    public class ValidationConfigSimpleCondition
    {
        #region Constructors and Destructors

        public ValidationConfigSimpleCondition(
            string itemUid, 
            string columnUid, 
            ValidationComparer contitionComparer, 
            string value,
            DynamicItemDataFormatType valueType,
            string universalFunction)
        {
            this.ItemUid = itemUid;
            this.ColumnUid = columnUid;
            this.ConditionComparer = contitionComparer;
            this.Value = value;
            this.ValueType = valueType;
            this.UniversalFunction = universalFunction;
        }

        #endregion

        #region Properties

        public string ItemUid { get; set; }

        public string ColumnUid { get; set; }                                        

        public ValidationComparer ConditionComparer { get; set; }

        public string Value { get; set; }

        public DynamicItemDataFormatType ValueType { get; set; }

        public string UniversalFunction { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A blank condition uses the Equal comparer and the String value type. Item, column, value
        /// and function are empty strings rather than null, so they can be read without null
        /// checks.
        /// </summary>
        public static ValidationConfigSimpleCondition GetEmptyInstance()
        {
            string itemUid = string.Empty;
            string columnName = string.Empty;
            string compareValue = string.Empty;
            string universalFunction = string.Empty;

            return new ValidationConfigSimpleCondition(itemUid, columnName, ValidationComparer.Equal, compareValue, DynamicItemDataFormatType.String, universalFunction);
        }

        #endregion
    }
}
