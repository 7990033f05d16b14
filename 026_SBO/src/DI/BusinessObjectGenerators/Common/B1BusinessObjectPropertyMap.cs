namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System.Reflection;

    /// <summary>
    ///     Maps a business object property to its B1 field information.
    /// </summary>
    internal class B1BusinessObjectPropertyMap : IB1BusinessObjectPropertyMap
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="B1BusinessObjectPropertyMap" /> class.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <param name="propertyType">Type of the property.</param>
        /// <param name="b1BusinessObjectPropertyInformation">The b1 business object property information.</param>
        /// <param name="udfUid">The UDF UID.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <param name="validate">if set to <c>true</c> [validate].</param>
        public B1BusinessObjectPropertyMap(PropertyInfo propertyInfo, int propertyType, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation, string udfUid, B1ValueType valueType, bool validate)
        {
            // All values are copied from the constructor arguments. Only PropertyInfo and
            // B1BusinessObjectPropertyInformation can be reassigned later.
            PropertyInfo = propertyInfo;
            TypeAsInteger = propertyType;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
            UdfUid = udfUid;
            ValueType = valueType;
            Validate = validate;
        }

        #region IB1BusinessObjectPropertyMap Members

        /// <summary>
        ///     Gets the property (.net information) of the mapped B1PropertyDescriptor attribute.
        /// </summary>
        /// <value>The property information.</value>
        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        ///     Gets the B1BusinessObjectPropertyInformation of the mapped B1PropertyDescriptor attribute.
        /// </summary>
        public B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        /// <summary>
        ///     Gets the UDF uid.
        /// </summary>
        /// <value>
        ///     The UDF uid.
        /// </value>
        public string UdfUid { get; private set; }

        /// <summary>
        ///     Gets the type of the value.
        /// </summary>
        /// <value>
        ///     The type of the value.
        /// </value>
        public B1ValueType ValueType { get; private set; }

        /// <summary>
        ///     Gets the type as integer.
        /// </summary>
        /// <value>
        ///     The type as integer.
        /// </value>
        public int TypeAsInteger { get; private set; }

        public bool Validate { get; private set; }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // A null B1BusinessObjectPropertyInformation appears as an empty string here, because
            // string concatenation turns null into empty.
            return TypeAsInteger + " - " + ValueType + " - " + B1BusinessObjectPropertyInformation;
        }
    }
}
