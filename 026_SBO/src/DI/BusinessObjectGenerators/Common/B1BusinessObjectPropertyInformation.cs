namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System;

    /// <summary>
    /// This is internal field metadata. It is used as the B1BusinessObjectPropertyInformation of
    /// properties and maps and is shown by their ToString.
    /// </summary>
    internal class B1BusinessObjectPropertyInformation : Attribute
    {
        public string PropertyName { get; private set; }

        public string FieldName { get; private set; }

        public B1BusinessObjectPropertyValueType ValueType { get; private set; }

        /// <summary>
        /// A value of -1 is the default and marks that no maximum length was given.
        /// </summary>
        public int MaxLenght { get; private set; }
        
        public bool ReadOnly { get; set; }

        public bool IgnoreEmptyValues { get; set; }

        /// <summary>
        /// LinkedTable and LinkedField default to empty strings rather than null, so the
        /// concatenation in ToString always gets text.
        /// </summary>
        public string LinkedTable { get; set; }

        public string LinkedField { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1BusinessObjectPropertyInformation"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="valueType">Type of the value.</param>
        public B1BusinessObjectPropertyInformation(string propertyName, string fieldName, B1BusinessObjectPropertyValueType valueType, int maxLenght = -1, bool readOnly = false, bool ignoreEmptyValues = false, string linkedTable = "", string linkedField = "")
        {
            PropertyName = propertyName;
            FieldName = fieldName;
            ValueType = valueType;
            MaxLenght = maxLenght;
            ReadOnly = readOnly;
            IgnoreEmptyValues = ignoreEmptyValues;
            LinkedTable = linkedTable;
            LinkedField = linkedField;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // IgnoreEmptyValues is not part of this text.
            return "Property: " + PropertyName + " - Field: " + FieldName + " - ValueType: " + ValueType + " - MaxLenght: " + MaxLenght + " - ReadOnly: " + ReadOnly + " - LinkedTable: " + LinkedTable + " - LinkedField: " + LinkedField;
        }
    }
}
