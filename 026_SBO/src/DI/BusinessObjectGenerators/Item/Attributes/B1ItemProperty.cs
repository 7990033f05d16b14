/*
 * Describes an item field to the business-object framework: each of the three classes (header
 * field, price-list row field, warehouse row field) takes a member of its own field enum and
 * stores it as an integer in TypeAsInteger. It also stores a validation switch and a
 * user-defined-field id.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;
using System;

namespace SBO.DI.BusinessObjectGenerators.Item.Attributes
{
    public class B1ItemProperty : B1BusinessObjectProperty
    {
        public B1ItemProperty(B1ItemPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            this.Validate = validate;
            // Convert.ToInt32 gives the enum member's underlying number, the same integer the item
            // validator looks up, for example (int)B1ItemPropertyType.Prices.
            base.TypeAsInteger = Convert.ToInt32(propertyType);
            this.UdfUid = udfUid;
        }
    }

    public class B1ItemPropertyPricelist : B1BusinessObjectProperty
    {
        public B1ItemPropertyPricelist(B1ItemPropertyTypePricelist propertyType, bool validate = true, string udfUid = "")
        {
            this.Validate = validate;
            base.TypeAsInteger = Convert.ToInt32(propertyType);
            this.UdfUid = udfUid;
        }
    }

    public class B1ItemPropertyWarehouse : B1BusinessObjectProperty
    {
        public B1ItemPropertyWarehouse(B1ItemPropertyTypeWarehouse propertyType, bool validate = true, string udfUid = "")
        {
            this.Validate = validate;
            base.TypeAsInteger = Convert.ToInt32(propertyType);
            this.UdfUid = udfUid;
        }
    }
}
