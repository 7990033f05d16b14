/*
 * Marks a member of a business partner contact-person item with its contact property type, a
 * validation flag and a user-defined field id. The type is stored as an integer so contact-level
 * code can cast it back to the contact enum.
 */
using System;
using System.Runtime.CompilerServices;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    public class B1BusinessPartnerPropertyContactPerson: B1BusinessObjectProperty
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1BusinessPartnerPropertyContactPerson(B1BusinessPartnerPropertyTypeContactPerson propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // The contact-person enum's integer value is stored; the generator casts it back to
            // route user-defined fields separately.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
}
