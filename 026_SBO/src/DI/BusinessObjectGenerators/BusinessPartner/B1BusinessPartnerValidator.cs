/*
 * Collects validation errors for a business partner without writing anything to the database.
 * Validate builds the header property maps, then checks the header, each address and each contact
 * person, adding errors to one shared list. For every mapped property the data lengths are
 * checked. A lookup check is added only when the property's Validate flag is set and both its
 * linked table and linked field are given. Each error carries a segment label such as "Header" or
 * "Address 2".
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    public class B1BusinessPartnerValidator : B1BusinessObjectValidator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // This must run first, because all three checks read HeaderPropertyMaps.
            SetHeaderPropertyMaps(businessObject, typeof (B1BusinessPartnerProperty));

            var result = new List<BusinessObjectValidationError>();

            // The order of these calls sets the order of the errors: header errors first, then
            // addresses, then contacts.
            ValidateHeader(ref result);
            ValidateAddresses(ref result);
            ValidateContactPersons(ref result);

            return result;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (var propertyMap in HeaderPropertyMaps)
            {
                // The length check runs for every header property, whatever its Validate flag.
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, propertyMap, ref result);

                // ChannelBp and FatherCard refer to other business partners, so they are checked
                // as existing card codes with no card filter. Every other linked property is
                // checked against its linked table and field.
                if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                    switch ((B1BusinessPartnerPropertyType) propertyMap.TypeAsInteger)
                    {
                        case B1BusinessPartnerPropertyType.ChannelBp:
                        case B1BusinessPartnerPropertyType.FatherCard:
                            CommonValidator.ValidateCardCodeExist("Header", propertyMap, BusinessObject, CardCodeFilter.None, ref result);
                            break;
                        default:
                            CommonValidator.ValidateDynamicData("Header", propertyMap, BusinessObject, ref result);
                            break;
                    }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateAddresses(ref List<BusinessObjectValidationError> result)
        {
            // A missing Addresses member or a null list produces no address errors.
            var addressPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                (int)B1BusinessPartnerPropertyType.Addresses);
            if (addressPropertyMap == null)
                return;

            var addresses = B1BusinessObjectController.GetValueAsList(addressPropertyMap, BusinessObject);
            if (addresses == null)
                return;

            var addressProperties = B1BusinessObjectController.GetPropertyMapFromMapEntry(addressPropertyMap, typeof (B1BusinessPartnerPropertyAddress), true);

            // Numbering starts at 1, so the labels read "Address 1", "Address 2" and so on. It
            // counts every item, even one with no errors.
            var count = 1;
            foreach (IB1BusinessObject address in addresses)
            {
                var segmentHeader = string.Format("Address {0}", count);
                foreach (B1BusinessObjectPropertyMap propertyMap in addressProperties)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(segmentHeader, address, propertyMap, ref result);

                    // Address items use only the generic linked-table check, and only when the
                    // flag and both link names are present.
                    if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                        CommonValidator.ValidateDynamicData(segmentHeader, propertyMap, address, ref result);
                }

                count++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateContactPersons(ref List<BusinessObjectValidationError> result)
        {
            // A missing ContactPersons member or a null list adds no contact errors.
            var contactPersonPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                (int)B1BusinessPartnerPropertyType.ContactPersons);
            if (contactPersonPropertyMap == null)
                return;

            var contactPersons = B1BusinessObjectController.GetValueAsList(contactPersonPropertyMap, BusinessObject);
            if (contactPersons == null)
                return;

            var contactPersonProperties = B1BusinessObjectController.GetPropertyMapFromMapEntry(contactPersonPropertyMap, typeof (B1BusinessPartnerPropertyContactPerson), true);

            var count = 1;
            foreach (IB1BusinessObject contactPerson in contactPersons)
            {
                // The label is numbered from 1 in list order, for example "ContactPerson 3" for
                // the third contact, so that errors can be traced to an item.
                var segmentHeader = string.Format("ContactPerson {0}", count);
                foreach (B1BusinessObjectPropertyMap propertyMap in contactPersonProperties)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(segmentHeader, contactPerson, propertyMap, ref result);

                    if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                        CommonValidator.ValidateDynamicData(segmentHeader, propertyMap, contactPerson, ref result);
                }

                count++;
            }
        }
    }
}
