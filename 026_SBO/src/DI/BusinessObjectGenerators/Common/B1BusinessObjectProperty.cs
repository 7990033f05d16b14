namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System;

    /// <summary>
    /// This attribute ties a property to a B1 field. Outside this assembly it can only be read,
    /// because both constructors are internal.
    /// </summary>
    public class B1BusinessObjectProperty : Attribute
    {
        protected internal int TypeAsInteger { get; protected set; }

        public string UdfUid { get; protected set; }

        public bool Validate { get; set; }
        
        internal B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1BusinessObjectProperty"/> class.
        /// </summary>
        internal B1BusinessObjectProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1BusinessObjectProperty"/> class.
        /// </summary>
        /// <param name="typeAsInteger">The type as integer.</param>
        /// <param name="udfUid">The UDF UID.</param>
        /// <param name="validate">if set to <c>true</c> [validate].</param>
        internal B1BusinessObjectProperty(int typeAsInteger, string udfUid, bool validate, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation = null)
        {
            // TypeAsInteger and UdfUid are set only here or by subclasses, while Validate can be
            // changed after construction.
            TypeAsInteger = typeAsInteger;
            UdfUid = udfUid;
            Validate = validate;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
        }
    }
}
