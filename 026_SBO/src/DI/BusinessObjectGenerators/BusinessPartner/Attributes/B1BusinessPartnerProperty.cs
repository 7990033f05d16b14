/*
 * Marks a business partner header member with its property type, a validation flag and a
 * user-defined field id. The type is stored as an integer so the shared generator and validator
 * code can cast it back to the header enum.
 */
using System;
using System.Runtime.CompilerServices;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    public class B1BusinessPartnerProperty: B1BusinessObjectProperty
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1BusinessPartnerProperty(B1BusinessPartnerPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // The enum's underlying integer value is stored, so it must line up with the values
            // that the generator and validator cast back with.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
}
