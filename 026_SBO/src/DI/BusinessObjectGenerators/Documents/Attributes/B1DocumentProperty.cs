/*
 * Defines four property descriptors, one for each part of a document: header, additional expenses,
 * lines and special lines. Each takes a value of that part's own property-type enum. Each
 * constructor stores the validate flag and the enum's integer value in TypeAsInteger, the base
 * member that B1DocumentValidator compares against its numeric constants.
 */
namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{
    #region USING STATEMENTS

    using System;
    using SBO.DI.BusinessObjectGenerators.Common;
    using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

    #endregion USING STATEMENTS

    public class B1DocumentProperty : B1BusinessObjectProperty
    {
        public B1DocumentProperty(B1DocumentPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Convert.ToInt32 yields the enum member's underlying number, so each part's typed
            // enum is turned into a plain int that the common base can hold.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
    public class B1DocumentPropertyAdditionalExpenses : B1BusinessObjectProperty
    {
        public B1DocumentPropertyAdditionalExpenses(B1DocumentPropertyTypeAdditionalExpenses propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
    public class B1DocumentPropertyLines : B1BusinessObjectProperty
    {
        public B1DocumentPropertyLines(B1DocumentPropertyTypeLines propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1DocumentPropertySpecialLines : B1BusinessObjectProperty
    {
        /// <summary>
        /// Unlike the other three constructors, this one takes no udfUid, so it never sets UdfUid
        /// and leaves that to the base class.
        /// </summary>
        public B1DocumentPropertySpecialLines(B1DocumentPropertyTypeSpecialLines propertyType, bool validate = true)
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
        }
    }
}
