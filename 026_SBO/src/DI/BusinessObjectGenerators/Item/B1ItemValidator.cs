/*
 * Validates a mapped item object and returns every problem found as a list of
 * BusinessObjectValidationError. Header fields are checked first, then each row of the Warehouses
 * list, then each row of the Prices list. Errors are appended to one shared list in that order.
 * Every mapped field gets a data-length check. Fields flagged for validation that name both a
 * linked table and a linked field also get a lookup check.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using System.Collections;
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Item
{
    public class B1ItemValidator : B1BusinessObjectValidator
    {
        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // This must run first, because the private steps read HeaderPropertyMaps and
            // BusinessObject instead of taking the object as a parameter.
            SetHeaderPropertyMaps(businessObject, typeof(PropertyTypes.B1ItemPropertyType));
            // If nothing fails, the caller gets an empty list, not null.
            List<BusinessObjectValidationError> result = new List<BusinessObjectValidationError>();

            ValidateHeader(ref result);
            ValidateWarehouses(ref result);
            ValidatePrices(ref result);

            return result;
        }

        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, propertyMap, ref result);

                // The length check above runs for every field; the lookup below runs only when
                // Validate is set and both LinkedTable and LinkedField are non-empty.
                if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    // TypeAsInteger holds the enum's underlying value, so casting it back
                    // identifies which item field this map describes.
                    PropertyTypes.B1ItemPropertyType propertyType = (PropertyTypes.B1ItemPropertyType)propertyMap.TypeAsInteger;

                    // The main supplier is checked as an existing business-partner code restricted
                    // to suppliers, not through the generic linked-table lookup used for other
                    // fields.
                    if (propertyType == PropertyTypes.B1ItemPropertyType.MainSupplier)
                    {
                        CommonValidator.ValidateCardCodeExist("Header", propertyMap, BusinessObject, CardCodeFilter.Supplier, ref result);
                    }
                    else
                    {
                        CommonValidator.ValidateDynamicData("Header", propertyMap, BusinessObject, ref result);
                    }
                }
            }
        }

        private void ValidatePrices(ref List<BusinessObjectValidationError> result)
        {
            // Price rows hang off the header entry for B1ItemPropertyType.Prices. If the item has
            // no such entry, or its value is null, the section is skipped without adding an error.
            B1BusinessObjectPropertyMap propertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)PropertyTypes.B1ItemPropertyType.Prices);

            if (propertyMap == null)
            {
                return;
            }

            IList value = B1BusinessObjectController.GetValueAsList(propertyMap, BusinessObject);

            if (value == null)
            {
                return;
            }

            // The row maps come from the price-list enum, are built once and are reused for every
            // row.
            IEnumerable<IB1BusinessObjectPropertyMap> propertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(propertyMap, typeof(PropertyTypes.B1ItemPropertyTypePricelist), true);

            // Row numbering is 1-based, so errors in the third price row carry the context "Prices
            // 3".
            int index = 1;

            // Each list element is treated as its own business object, so the row checks read
            // values from that row, not from the item header.
            foreach (IB1BusinessObject businessObject in value)
            {
                string context = string.Format("Prices {0}", index);

                foreach (B1BusinessObjectPropertyMap map in propertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(context, businessObject, map, ref result);

                    if (map.Validate && !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(context, map, businessObject, ref result);
                    }
                }

                index += 1;
            }
        }

        private void ValidateWarehouses(ref List<BusinessObjectValidationError> result)
        {
            // Works like the price step, but uses the Warehouses header entry and the warehouse
            // field enum, and errors carry contexts such as "Warehouses 1".
            B1BusinessObjectPropertyMap propertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)PropertyTypes.B1ItemPropertyType.Warehouses);

            if (propertyMap == null)
            {
                return;
            }

            IList value = B1BusinessObjectController.GetValueAsList(propertyMap, BusinessObject);

            if (value == null)
            {
                return;
            }

            IEnumerable<IB1BusinessObjectPropertyMap> propertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(propertyMap, typeof(PropertyTypes.B1ItemPropertyTypeWarehouse), true);

            int index = 1;

            foreach (IB1BusinessObject businessObject in value)
            {
                string context = string.Format("Warehouses {0}", index);

                foreach (B1BusinessObjectPropertyMap map in propertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(context, businessObject, map, ref result);

                    // Row fields have no supplier special case; every qualifying lookup goes
                    // through ValidateDynamicData.
                    if (map.Validate && !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(context, map, businessObject, ref result);
                    }
                }

                index += 1;
            }
        }
    }
}
