/*
 * Checks one mapped property of a business object against the maximum length in its property
 * information. When a string value is too long, it appends a BusinessObjectValidationError to the
 * caller's list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal static class B1BusinessObjectValidatorHelper
    {
        internal static void ValidateDataLenghts(string sourceLocationDetails, IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            //Only validate fields in B1
            if (String.IsNullOrEmpty(map.UdfUid))
            {


                // Only String maps are checked. Every other value type falls through the switch
                // without adding anything.
                switch (map.ValueType)
                {
                    case B1ValueType.String:

                        var value = B1BusinessObjectController.GetValueAsString(map, businessObject);
                        // This is a strict greater-than on char count, so a value of exactly
                        // MaxLenght passes. For example, 12 chars against a max of 10 gives an
                        // error carrying 12 and 10.
                        if (value.Length > map.B1BusinessObjectPropertyInformation.MaxLenght)
                        {
                            // The error stores the value, both lengths, the B1 property name and
                            // the mapped .NET property name as target, with no exception.
                            result.Add(new BusinessObjectValidationError(
                                ValidationErrorType.PropertyValueTooLong,
                                String.Format(sourceLocationDetails + " - Value: '{0}' is too long for property '{1}' (is '{2}' chars but can max be '{3}' chars)",
                                value, map.B1BusinessObjectPropertyInformation.PropertyName, value.Length, map.B1BusinessObjectPropertyInformation.MaxLenght),
                                null,
                                businessObject,
                                sourceLocationDetails,
                                map.B1BusinessObjectPropertyInformation.PropertyName,
                                map.B1BusinessObjectPropertyInformation.ValueType,
                                value,
                                value.Length,
                                map.B1BusinessObjectPropertyInformation.MaxLenght,
                                map.PropertyInfo.Name)
                                );
                        }

                        break;


                }
            }
        }
    }
}
