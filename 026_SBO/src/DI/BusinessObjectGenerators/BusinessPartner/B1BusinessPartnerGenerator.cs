/*
 * Builds a business partner DI object from an annotated business object and adds it to the company
 * database. GetBusinessObject takes a fresh template object and resets the cached sub-object
 * handles. It builds the header property maps on its first call only, then fills header fields,
 * address lines and contact lines in that order. The address, contact and user-field handles are
 * fetched lazily and kept in fields, so each line reuses the same collection object. Add runs that
 * build, submits the result and, whether it succeeds or fails, drops every cached handle.
 */
using System;
using System.Runtime.CompilerServices;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    public class B1BusinessPartnerGenerator : B1BusinessObjectGenerator<SAPbobsCOM.IBusinessPartners>
    {
        /// <summary>
        /// Together with the next four fields, this caches handles into the current SapObject. Each
        /// is filled on first use by its Get...Object helper, and each is cleared both when a build
        /// starts and after Add, so no handle outlives its parent object.
        /// </summary>
        private SAPbobsCOM.Fields _headerUdfFieldsObject;
        private SAPbobsCOM.BPAddresses _addressObject;
        private SAPbobsCOM.Fields _addressUdfFieldsObject;
        private SAPbobsCOM.ContactEmployees _contactPersonObject;
        private SAPbobsCOM.Fields _contactPersonUdfFieldsObject;

        public B1BusinessPartnerGenerator() : base(typeof(B1BusinessPartnerPropertyType))
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                // GetBusinessObject both fills SapObject and returns it. A nonzero result from the
                // DI Add is an error code, and the message is taken from GetLastError.
                SapObject = GetBusinessObject(businessObject);

                var result = SapObject.Add();
                if (result != 0)
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
            }
            catch (Exception exception)
            {
                // Every failure, including the DI error thrown just above, is rewrapped with this
                // prefix, and the original is kept as the inner exception.
                throw new Exception($"Error generating document with BusinessObjectGenerator ({exception.Message})", exception);
            }
            finally
            {
                // Clearing the references and forcing a collection lets the dropped DI wrappers be
                // reclaimed before the next Add builds new ones.
                SapObject = null;
                _addressObject = null;
                _addressUdfFieldsObject = null;
                _contactPersonObject = null;
                _contactPersonUdfFieldsObject = null;
                _headerUdfFieldsObject = null;

                GC.Collect();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override SAPbobsCOM.IBusinessPartners GetBusinessObject(IB1BusinessObject businessObject)
        {
            // The cached handles belong to the previous SapObject. If they were not reset, the
            // lazy getters would hand back collections of the old object instead of the new
            // template.
            BusinessObject = businessObject;
            SapObject = B1BusinessObjects.BusinessPartners.TemplateObject;
            _addressObject = null;
            _addressUdfFieldsObject = null;
            _contactPersonObject = null;
            _contactPersonUdfFieldsObject = null;
            _headerUdfFieldsObject = null;

            // The maps are built from the type of the first object passed and reused for every
            // later call on this generator instance.
            if (HeaderPropertyMaps == null)
            {
                var type = businessObject.GetType();
                
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(type,
                    B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof (B1BusinessPartnerProperty)),
                    typeof (B1BusinessPartnerProperty), true);
            }

            // Header fields go first. SetHeaderData skips the Addresses and ContactPersons
            // members, because the two calls that follow write them line by line.
            SetHeaderData();
            SetAddressData();
            SetContactPersonData();

            return SapObject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetContactPersonData()
        {
            // Returns quietly when the business object has no ContactPersons member or its value
            // is null, so the partner is added without contacts.
            var contactPersonPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int) B1BusinessPartnerPropertyType.ContactPersons);
            if (contactPersonPropertyMap == null)
                return;

            var contactPersons = B1BusinessObjectController.GetValueAsList(contactPersonPropertyMap, BusinessObject);
            if (contactPersons == null)
                return;

            var contactPersonProperties =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(contactPersonPropertyMap, typeof(B1BusinessPartnerPropertyContactPerson),
                    true);

            // The contact collection starts positioned on a line that the first item fills. Add is
            // called before every later item to append a new line and move onto it. With three
            // contacts, for example, Add runs twice.
            var firstContactPerson = true;
            foreach (IB1BusinessObject contactPerson in contactPersons)
            {
                if (firstContactPerson)
                    firstContactPerson = false;
                else
                    GetContactPersonObject().Add();

                foreach (B1BusinessObjectPropertyMap propertyMap in contactPersonProperties)
                {
                    // User-defined fields are written to the UserFields of the current contact
                    // line; every other property is set by reflection on the ContactEmployees
                    // object itself.
                    var type = (B1BusinessPartnerPropertyTypeContactPerson) propertyMap.TypeAsInteger;
                    if (type == B1BusinessPartnerPropertyTypeContactPerson.UserDefinedField)
                        B1BusinessObjectController.SetUdfViaReflection(contactPerson, propertyMap, GetContactPersonUdfFieldsObject());
                    else
                        B1BusinessObjectController.SetPropertyViaReflection(contactPerson, propertyMap, GetContactPersonObject());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SAPbobsCOM.Fields GetContactPersonUdfFieldsObject()
        {
            // The cast to the IContactEmployees interface is what exposes UserFields; the Fields
            // handle is cached and follows the current line.
            return _contactPersonUdfFieldsObject ?? (_contactPersonUdfFieldsObject = ((SAPbobsCOM.IContactEmployees) GetContactPersonObject()).UserFields.Fields);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SAPbobsCOM.ContactEmployees GetContactPersonObject()
        {
            return _contactPersonObject ?? (_contactPersonObject = (SapObject.ContactEmployees));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAddressData()
        {
            // As with contacts, a missing Addresses member or a null list means no address lines
            // are written.
            var addressPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int) B1BusinessPartnerPropertyType.Addresses);
            if (addressPropertyMap == null)
                return;

            var addresses = B1BusinessObjectController.GetValueAsList(addressPropertyMap, BusinessObject);
            if (addresses == null)
                return;

            var addressProperties =B1BusinessObjectController.GetPropertyMapFromMapEntry(addressPropertyMap, typeof(B1BusinessPartnerPropertyAddress), true);

            // The first address fills the line the collection already has; each later address
            // calls Add first. For example, two addresses lead to one Add call.
            var firstAddress = true;
            foreach (IB1BusinessObject address in addresses)
            {
                if (firstAddress)
                    firstAddress = false;
                else
                    GetAddressObject().Add();

                foreach (B1BusinessObjectPropertyMap propertyMap in addressProperties)
                {
                    var type = (B1BusinessPartnerPropertyTypeAddress) propertyMap.TypeAsInteger;
                    // User-defined fields go to the address line's UserFields and all other
                    // properties go to the BPAddresses object.
                    if (type == B1BusinessPartnerPropertyTypeAddress.UserDefinedField)
                        B1BusinessObjectController.SetUdfViaReflection(address, propertyMap, GetAddressUdfFieldsObject());
                    else
                        B1BusinessObjectController.SetPropertyViaReflection(address, propertyMap, GetAddressObject());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SAPbobsCOM.Fields GetAddressUdfFieldsObject()
        {
            return _addressUdfFieldsObject ?? (_addressUdfFieldsObject = ((SAPbobsCOM.IBPAddresses) GetAddressObject()).UserFields.Fields);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SAPbobsCOM.BPAddresses GetAddressObject()
        {
            return _addressObject ?? (_addressObject = (SapObject.Addresses));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetHeaderData()
        {
            foreach (var propertyMap in HeaderPropertyMaps)
            {
                // The integer type stored by the header property marker is cast back here to pick
                // the target for each value.
                switch ((B1BusinessPartnerPropertyType) propertyMap.TypeAsInteger)
                {
                    case B1BusinessPartnerPropertyType.UserDefinedField:
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, propertyMap, GetHeaderUdfFieldsObject());
                        break;
                    // Collection members are handled by SetAddressData and SetContactPersonData,
                    // so they are skipped here and not set as scalars.
                    case B1BusinessPartnerPropertyType.ContactPersons:
                    case B1BusinessPartnerPropertyType.Addresses:
                        break;
                    default:
                        // Ordinary header properties are copied by reflection straight onto the
                        // business partner object.
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, propertyMap, SapObject);
                        break;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SAPbobsCOM.Fields GetHeaderUdfFieldsObject()
        {
            // Header user-defined fields are reached through the business partner's UserFields,
            // and the handle is cached for later fields.
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = ((SAPbobsCOM.IUserFields) SapObject.UserFields).Fields);
        }
    }
}
