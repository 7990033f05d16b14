/*
 * Copies values from the reflected properties of an IB1BusinessObject onto Business One targets,
 * either a UDF Fields collection or a property set by name at run time, and builds the property
 * maps that drive that copying. GetAllB1BusinessObjectPropertyInformation reads per-name metadata
 * from the attributes on an enum's fields. GetPropertyMaps pairs each attributed property of a
 * type with the metadata for the enum name its attribute points to, and GetPropertyMapFromMapEntry
 * repeats that for the element type of a generic collection property. The two setters read each
 * mapped property through typed getters that cast the value returned by the map's PropertyInfo,
 * turn letter codes into enum integers where needed, and wrap any failure in an exception naming
 * the UDF or property and the last prepared value. The class keeps no state of its own, so its
 * methods can be called in any order once the maps exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SBO.Businesslogic;


namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Helper class for managing instances derived from IB1BusinessObject
    /// </summary>
    internal static class B1BusinessObjectController
    {
        /// <summary>
        /// Sets the UDF on a Business One specific objects Fields property
        /// </summary>
        /// <param name="businessObject">The standard object that should be serialized</param>
        /// <param name="map">The map information for the source property of the object being serialized</param>
        /// <param name="udfFields">The Fields collection of the Business One UDF object being set</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUdfViaReflection(IB1BusinessObject businessObject,
                                                         IB1BusinessObjectPropertyMap map,
                                                         Fields udfFields)
        {
            // loggedValue stays empty until a value has been read, so if a getter throws (for
            // example an unboxing cast that does not match) the wrapped message shows an empty
            // value. The UDF id is read before the try so the catch block can always name it.
            string loggedValue = string.Empty;
            string udfUid = map.UdfUid;
            //Object might be dynamically typed, thus we're dealing with strings castable to e.g. a primitive type
            try
            {
                //Based on the value-type of this UDF
                switch (map.ValueType)
                {
                    // Text UDFs get their value from GetValueAsString, which turns null into an
                    // empty string, so a null source property and an empty one are handled the
                    // same way here.
                    case B1ValueType.Alpha:
                    case B1ValueType.CharacterASCII7BitToTransferToCOMRestrictedEnvironments:
                        string value = GetValueAsString(map, businessObject);
                        loggedValue = value;
                        // An empty value is written only when the property information does not
                        // ask for empty values to be ignored; with IgnoreEmptyValues set, an empty
                        // or null source leaves the UDF as it was.
                        if (string.IsNullOrEmpty(value) == false
                         || map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues == false)
                        {
                            udfFields.SetValue(udfUid, value);
                        }
                        break;
                    // SurrogateColumn is read like a plain integer. Only NullableInteger goes
                    // through the nullable getter. For the other two the non-nullable result is
                    // lifted to int?, so HasValue is always true and a null source throws inside
                    // the getter instead of skipping the write.
                    case B1ValueType.Integer:
                    case B1ValueType.SurrogateColumn:
                    case B1ValueType.NullableInteger:
                        int? integer = map.ValueType == B1ValueType.NullableInteger ? GetValueAsNullableInteger(map, businessObject) : GetValueAsInteger(map, businessObject);
                        // A null from a NullableInteger source writes nothing, leaving the UDF
                        // untouched and loggedValue empty.
                        if (integer.HasValue)
                        {
                            loggedValue = integer.Value.ToString(CultureInfo.InvariantCulture);
                            udfFields.SetValue(udfUid, integer.Value);
                        }
                        break;
                    // Same pattern as the integer case: only NullableFloat can yield null. The
                    // plain getter unboxes an exact double, so a source property typed float or
                    // decimal fails with InvalidCastException and is reported with an empty value.
                    case B1ValueType.Float:
                    case B1ValueType.NullableFloat:
                        double? fl = map.ValueType == B1ValueType.NullableFloat ? GetValueAsNullableDouble(map, businessObject) : GetValueAsDouble(map, businessObject);
                        if (fl.HasValue)
                        {
                            // Invariant formatting means 1234.5 is logged as "1234.5" even where
                            // the current culture would write "1234,5".
                            loggedValue = fl.Value.ToString(CultureInfo.InvariantCulture);
                            udfFields.SetValue(udfUid, fl.Value);
                        }
                        break;
                    // Plain Currency goes through Convert.ToDecimal, so a double or decimal source
                    // works and a null source becomes 0, which is then written. NullableCurrency
                    // unboxes a decimal directly and skips the write on null.
                    case B1ValueType.Currency:
                    case B1ValueType.NullableCurrency:
                        decimal? currency = map.ValueType == B1ValueType.NullableCurrency ? GetValueAsNullableDecimal(map, businessObject) : GetValueAsDecimal(map, businessObject);
                        if (currency.HasValue)
                        {
                            loggedValue = currency.Value.ToString(CultureInfo.InvariantCulture);
                            udfFields.SetValue(udfUid, currency.Value);
                        }
                        break;
                    case B1ValueType.Date:
                    case B1ValueType.NullableDate:
                        DateTime? date = map.ValueType == B1ValueType.NullableDate ? GetValueAsNullableDateTime(map, businessObject) : GetValueAsDateTime(map, businessObject);
                        if (date.HasValue)
                        {
                            // The log text is an eight-digit year-month-day string, while the full
                            // DateTime, including any time of day, is what is written to the UDF.
                            loggedValue = date.Value.ToString("yyyyMMdd");
                            udfFields.SetValue(udfUid, date.Value);
                        }
                        break;
                    // Time has no nullable variant and no HasValue test: the B1Time read from the
                    // property is logged through its own ToString and passed on as it is.
                    case B1ValueType.Time:
                        B1Time b1Time = GetValueAsB1Time(map, businessObject);
                        loggedValue = b1Time.ToString();
                        udfFields.SetValue(udfUid, b1Time);
                        break;
                    // The boolean becomes the letter Y or N before it is written, so the UDF
                    // receives text rather than a bool. A null NullableYesNoLetter writes nothing.
                    case B1ValueType.YesNoLetter:
                    case B1ValueType.NullableYesNoLetter:
                        bool? yesNoLetter = map.ValueType == B1ValueType.NullableYesNoLetter ? GetValueAsNullableBoolean(map, businessObject) : GetValueAsBoolean(map, businessObject);
                        if (yesNoLetter.HasValue)
                        {
                            string val = yesNoLetter.Value ? "Y" : "N";
                            loggedValue = val;
                            udfFields.SetValue(udfUid, val);
                        }
                        break;
                    default:
                        // Value types without a case here end in this exception and are
                        // reported with the UDF id and an empty value.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the ArgumentOutOfRangeException above or one raised by
                // SetValue, is rewrapped as a plain Exception with the UDF id, the last logged
                // value and the inner message. The original stays as InnerException, so callers
                // must look there to find the specific exception type.
                throw new Exception(string.Format("Error setting UDF: '{0}' with value '{1}' ({2})", udfUid, loggedValue, ex.Message), ex);
            }
        }

        /// <summary>
        /// Sets the property on a Business One BusinessObject using Reflection
        /// </summary>
        /// <param name="businessObject">The standard object that should be serialized</param>
        /// <param name="map">The map information for the source property of the object being serialized</param>
        /// <param name="targetBusinessObject">The Business One specific BusinessObject instance, e.g. a CompanyService instance or an item of a SAPbobsCOM.GeneralService.Rows collection</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPropertyViaReflection(IB1BusinessObject businessObject,
                                                              IB1BusinessObjectPropertyMap map,
                                                              object targetBusinessObject)
        {
            //If the property is marked as read-only, then just skip this
            if (map.B1BusinessObjectPropertyInformation.ReadOnly)
            {
                // Read-only properties are skipped before anything is read from the source, so
                // their getters are never called and cannot raise an exception here.
                return;
            }
            // loggedValue stays null until a value has been produced; string.Format prints null as
            // empty text, so a failure inside a getter shows an empty value in the message.
            object loggedValue = null;
            try
            {
                // The outer switch picks the kind of the target property from the property
                // information, while the inner choices use the map's own B1ValueType to decide how
                // to read the source. The two must agree, or a getter cast or one of the inner
                // default branches throws.
                switch (map.B1BusinessObjectPropertyInformation.ValueType)
                {
                    // Unknown is handled as text. GetAttributeInformation produces Unknown when an
                    // attribute's integer has no name in the enum, so such properties end up here.
                    case B1BusinessObjectPropertyValueType.String:
                    case B1BusinessObjectPropertyValueType.Unknown:
                        string value = GetValueAsString(map, businessObject);
                        if (string.IsNullOrEmpty(value) == false
                         || map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues == false)
                        {
                            loggedValue = value;
                            // InvokeMember with SetProperty looks the property up by name at run
                            // time on the target's actual type, so one code path serves every kind
                            // of target. A missing or mistyped name throws, and the catch below
                            // adds that name to the message.
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                        BindingFlags.SetProperty,
                                                                        null,
                                                                        targetBusinessObject,
                                                                        new object[] { value });
                        }

                        break;
                    // The target is an integer property, but how the source is read still depends
                    // on map.ValueType: NullableInteger may yield null and then nothing is set,
                    // while any other value type is unboxed as a plain int and always set.
                    case B1BusinessObjectPropertyValueType.Integer:
                        int? integer = map.ValueType == B1ValueType.NullableInteger ? GetValueAsNullableInteger(map, businessObject) : GetValueAsInteger(map, businessObject);
                        if (integer.HasValue)
                        {
                            loggedValue = integer.Value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                        BindingFlags.SetProperty,
                                                                        null,
                                                                        targetBusinessObject,
                                                                        new object[] { integer.Value });
                        }
                        break;
                    // NullableFloat may skip the write; every other value type is unboxed as an
                    // exact double, so an int source property throws InvalidCastException here.
                    case B1BusinessObjectPropertyValueType.Double:
                        double? fl = map.ValueType == B1ValueType.NullableFloat ? GetValueAsNullableDouble(map, businessObject) : GetValueAsDouble(map, businessObject);
                        if (fl.HasValue)
                        {
                            loggedValue = fl.Value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                        BindingFlags.SetProperty,
                                                                        null,
                                                                        targetBusinessObject,
                                                                        new object[] { fl.Value });
                        }
                        break;
                    // Decimal targets are read through Convert.ToDecimal unless the map is
                    // NullableCurrency. On that path a null source leaves the property unset,
                    // while the plain path turns null into 0 and sets it.
                    case B1BusinessObjectPropertyValueType.Decimal:
                        decimal? decimalNumber = map.ValueType == B1ValueType.NullableCurrency ? GetValueAsNullableDecimal(map, businessObject) : GetValueAsDecimal(map, businessObject);
                        if (decimalNumber.HasValue)
                        {
                            loggedValue = decimalNumber.Value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                        BindingFlags.SetProperty,
                                                                        null,
                                                                        targetBusinessObject,
                                                                        new object[] { decimalNumber.Value });
                        }
                        break;
                    // DateTime targets accept only Date or Time sources. NullableDate is not among
                    // the inner cases and reaches the default, which throws with the value type in
                    // its message.
                    case B1BusinessObjectPropertyValueType.DateTime:
                        switch (map.ValueType)
                        {
                            case B1ValueType.Date:
                                // Only B1ValueType.Date reaches this case, so the test always
                                // picks GetValueAsDateTime, HasValue is always true, and a null
                                // source fails while unboxing.
                                DateTime? date = map.ValueType == B1ValueType.NullableDate ? GetValueAsNullableDateTime(map, businessObject) : GetValueAsDateTime(map, businessObject);
                                if (date.HasValue)
                                {
                                    loggedValue = date.Value;
                                    targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                                BindingFlags.SetProperty,
                                                                                null,
                                                                                targetBusinessObject,
                                                                                new object[] { date.Value });
                                }
                                break;
                            case B1ValueType.Time:
                                // A Time source is turned into a DateTime through
                                // B1Time.GetAsDateTime before it is set, because this branch
                                // serves targets whose kind is DateTime.
                                DateTime time = GetValueAsB1Time(map, businessObject).GetAsDateTime();
                                loggedValue = time;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                            BindingFlags.SetProperty,
                                                                            null,
                                                                            targetBusinessObject,
                                                                            new object[] { time });
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(string.Format("A DateTime Property can't be set via a {0} value-type", map.ValueType));
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.YesNoEnum:
                        int yesNoEnumResult;
                        // For Alpha sources, ToUpperInvariant lets "y" count as Y; anything else,
                        // the empty string included, gives 0. Integer and SurrogateColumn sources
                        // are passed as read, so a value such as 5 reaches the target unchecked.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                //N => 0, Y => 1
                                yesNoEnumResult = GetValueAsString(map, businessObject).ToUpperInvariant() == "Y" ? 1 : 0;
                                break;
                            // A YesNoLetter source is read here as a plain bool and mapped to 1 or
                            // 0, not to the Y or N text that the UDF path writes.
                            case B1ValueType.YesNoLetter:
                                yesNoEnumResult = GetValueAsBoolean(map, businessObject) ? 1 : 0;
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                yesNoEnumResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = yesNoEnumResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { yesNoEnumResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoDocumentTypes:
                        //I (Item) => 0, S (Service) => 1
                        int boDocumentTypesResult;
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                boDocumentTypesResult = GetValueAsString(map, businessObject).ToUpperInvariant() == "I" ? 0 : 1;
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boDocumentTypesResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boDocumentTypesResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boDocumentTypesResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoStatus:
                        //Open => 0, Closed => 1, Pattern => 2, Deactivated => 3
                        int boStatusResult;
                        // After uppercasing, P, C and D give 2, 1 and 3; any other text, the empty
                        // string included, falls to 0.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "P":
                                        boStatusResult = 2;
                                        break;
                                    case "C":
                                        boStatusResult = 1;
                                        break;
                                    case "D":
                                        boStatusResult = 3;
                                        break;
                                    default:
                                        boStatusResult = 0;
                                        break;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boStatusResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boStatusResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boStatusResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoItemTreeTypes:
                        int boItemTreeTypes;
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "A":
                                        boItemTreeTypes = 1;
                                        break;
                                    case "S":
                                        boItemTreeTypes = 2;
                                        break;
                                    case "I":
                                        boItemTreeTypes = 5;
                                        break;
                                    case "P":
                                        boItemTreeTypes = 3;
                                        break;
                                    case "T":
                                        boItemTreeTypes = 4;
                                        break;
                                    default:
                                        boItemTreeTypes = 0;
                                        break;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boItemTreeTypes = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boItemTreeTypes;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boItemTreeTypes });
                        break;
                    case B1BusinessObjectPropertyValueType.BoDocSpecialLineType:
                        int boDocSpecialLineTypes;
                        // Only S gives 1; N, the empty string and any other text give 0. Integer
                        // and SurrogateColumn sources are passed as read.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                string lineTypeCode = GetValueAsString(map, businessObject).ToUpperInvariant();
                                if ((lineTypeCode) == ("S"))
                                {
                                    boDocSpecialLineTypes = 1;
                                }
                                else
                                {
                                    //Should be 'N' or something else
                                    boDocSpecialLineTypes = 0;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boDocSpecialLineTypes = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boDocSpecialLineTypes;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boDocSpecialLineTypes });
                        break;
                    case B1BusinessObjectPropertyValueType.BoCardTypes:
                        //cCustomer => 0, cSupplier => 1, cLid => 2
                        int boCardTypesResult;
                        // L gives 2 and S gives 1; C and every other text, the empty string
                        // included, give 0.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "L":
                                        boCardTypesResult = 2;
                                        break;
                                    case "S":
                                        boCardTypesResult = 1;
                                        break;
                                    default:
                                        boCardTypesResult = 0;
                                        break;//Should be 'C'
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boCardTypesResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boCardTypesResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boCardTypesResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoFatherCardTypes:
                        //cCustomer => 0, cSupplier => 1
                        int boFatherCardTypesResult;
                        // Here the letter D, not S, is the one that gives 1; C and every other
                        // text give 0. The comparison runs on the uppercased value, so "d" also
                        // gives 1.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                string cardTypeCode = GetValueAsString(map, businessObject).ToUpperInvariant();
                                if ((cardTypeCode) == ("D"))
                                {
                                    boFatherCardTypesResult = 1;
                                }
                                else
                                {
                                    //Should be 'C'
                                    boFatherCardTypesResult = 0;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boFatherCardTypesResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boFatherCardTypesResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boFatherCardTypesResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoVatStatus:
                        //Liable => 0, NotLiable => 1, Exempted => 2
                        int boVatStatusResult;
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                // E gives 2 and Y gives 0; every other value, including an empty
                                // one, gives 1.
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "E":
                                        boVatStatusResult = 2;
                                        break;
                                    case "Y":
                                        boVatStatusResult = 0;
                                        break;
                                    default:
                                        boVatStatusResult = 1;
                                        break;//Should be 'N'
                                }
                                break;
                            // Integer and SurrogateColumn sources skip the letter table and are
                            // passed as read, as in every other enum case of this method.
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boVatStatusResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boVatStatusResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boVatStatusResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoAddressType:
                        int boBoAddressTypeResult;
                        // S gives 0, and every other text, including B and the empty string, gives
                        // 1.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                string addressTypeCode = GetValueAsString(map, businessObject).ToUpperInvariant();
                                if ((addressTypeCode) == ("S"))
                                {
                                    boBoAddressTypeResult = 0;
                                }
                                else
                                {
                                    //Should be 'B'
                                    boBoAddressTypeResult = 1;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boBoAddressTypeResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boBoAddressTypeResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boBoAddressTypeResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoGenderTypes:
                        //Female => 0, Male => 1, Neutral => 2
                        int boGenderTypesResult;
                        // The empty string is matched explicitly together with E and gives 2; F
                        // gives 0 and any other text gives 1. GetValueAsString turns a null source
                        // into an empty string, so a null source also gives 2.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "":
                                    case "E":
                                        boGenderTypesResult = 2;
                                        break;
                                    case "F":
                                        boGenderTypesResult = 0;
                                        break;
                                    default:
                                        boGenderTypesResult = 1;
                                        break;//Should be 'M'
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boGenderTypesResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boGenderTypesResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boGenderTypesResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoInventorySystem:
                        //SPeriodic => 0, SPerpertuals => 1, FIFO => 2
                        int boInventorySystemResult;
                        // F gives 2 and S gives 1; P and any other text, the empty string
                        // included, give 0.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "F":
                                        boInventorySystemResult = 2;
                                        break;
                                    case "S":
                                        boInventorySystemResult = 1;
                                        break;
                                    default:
                                        boInventorySystemResult = 0;
                                        break;//Should be 'P'
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boInventorySystemResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boInventorySystemResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boInventorySystemResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoGlMethods:
                        int boGlMethodsResult;
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                // L gives 2 and C gives 1; every other value gives 0.
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "L":
                                        boGlMethodsResult = 2;
                                        break;
                                    case "C":
                                        boGlMethodsResult = 1;
                                        break;
                                    default:
                                        boGlMethodsResult = 0;
                                        break;
                                }
                                break;
                            // As elsewhere, a numeric source is written without checking that it
                            // is one of the values the letter table can produce.
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boGlMethodsResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boGlMethodsResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boGlMethodsResult });
                        break;
                    case B1BusinessObjectPropertyValueType.BoIssueMethod:
                        int boIssueMethodResult;
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                string issueMethodCode = GetValueAsString(map, businessObject).ToUpperInvariant();
                                if ((issueMethodCode) == ("M"))
                                {
                                    boIssueMethodResult = 1;
                                }
                                else
                                {
                                    //Should be 'I'
                                    boIssueMethodResult = 0;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                boIssueMethodResult = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = boIssueMethodResult;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { boIssueMethodResult });
                        break;
                    case B1BusinessObjectPropertyValueType.ItemTypeEnum:
                        int itemTypeEnum;
                        // L gives 1 and T gives 2; every other text, the empty string included,
                        // gives 0.
                        switch (map.ValueType)
                        {
                            case B1ValueType.Alpha:
                                switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                {
                                    case "L":
                                        itemTypeEnum = 1;
                                        break;
                                    case "T":
                                        itemTypeEnum = 2;
                                        break;
                                    default:
                                        itemTypeEnum = 0;
                                        break;
                                }
                                break;
                            case B1ValueType.Integer:
                            case B1ValueType.SurrogateColumn:
                                itemTypeEnum = GetValueAsInteger(map, businessObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        loggedValue = itemTypeEnum;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                    BindingFlags.SetProperty,
                                                                    null,
                                                                    targetBusinessObject,
                                                                    new object[] { itemTypeEnum });
                        break;
                    // A property kind with no case here throws, and the catch reports it with an
                    // empty value because nothing has been read yet.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // As on the UDF path, every failure becomes a plain Exception carrying the
                // property name, the last prepared value and the inner message, with the original
                // kept as InnerException.
                throw new Exception(
                    string.Format("Exception setting property '{0}' with value '{1}' ({2})", map.B1BusinessObjectPropertyInformation.PropertyName,
                                  loggedValue, ex.Message), ex);
            }
        }

        #region Value Get Helpers

        /// <summary>
        /// Each getter reads the mapped property through PropertyInfo.GetValue without index
        /// arguments and casts the boxed result. A cast to a non-nullable value type needs the
        /// boxed type to match exactly and throws on null. NoInlining keeps each getter as its own
        /// frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetValueAsDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (DateTime)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Casting to DateTime? accepts a boxed DateTime or null; a null result makes the callers
        /// skip the write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime? GetValueAsNullableDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (DateTime?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// The cast requires the property to hold a B1Time; a property typed DateTime throws
        /// InvalidCastException here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static B1Time GetValueAsB1Time(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (B1Time)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Null becomes the empty string, which lets callers use ToUpperInvariant without a null
        /// check and treat null and empty alike under IgnoreEmptyValues. A non-string value such as
        /// an int throws InvalidCastException rather than being formatted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetValueAsString(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (string)map.PropertyInfo.GetValue(businessObject, null) ?? string.Empty;
        }

        /// <summary>
        /// Unboxes an exact bool; a null source throws, so nullable sources must use
        /// GetValueAsNullableBoolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetValueAsBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (bool)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Accepts a boxed bool or null; null makes the UDF path skip the write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool? GetValueAsNullableBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (bool?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Used for Integer, SurrogateColumn and every enum path that takes a number. The boxed
        /// value must be an int, so a short or long property throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetValueAsInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (int)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Accepts a boxed int or null; a null result makes both setters skip the write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int? GetValueAsNullableInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (int?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Unboxes an exact double; a float, decimal or int property throws InvalidCastException,
        /// and null throws as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetValueAsDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (double)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Because this converts, a null source yields 0 instead of throwing, and a double too
        /// large for decimal raises OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetValueAsDecimal(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Converted rather than unboxed, so the source property may be decimal or double; the
            // invariant culture has no effect on a numeric conversion.
            return Convert.ToDecimal(map.PropertyInfo.GetValue(businessObject, null), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts a boxed double or null; null leaves the target unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double? GetValueAsNullableDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (double?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Unlike GetValueAsDecimal this unboxes, so only a decimal or null is accepted; a double
        /// property throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal? GetValueAsNullableDecimal(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (decimal?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Returns the collection held by the property itself, not a copy; a value that is not an
        /// IList throws InvalidCastException, and null is returned as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IList GetValueAsList(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (IList)map.PropertyInfo.GetValue(businessObject, null);
        }

        #endregion


        /// <summary>
        /// Builds one B1BusinessObjectPropertyInformation per name of the enum type, keyed by that
        /// name. The attribute is looked up on the enum field of that name without inheritance and
        /// its values are copied into a new instance. A name without the attribute still gets an
        /// entry with null names, Unknown value type, length -1, both flags false and null linked
        /// table and field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Dictionary<string, B1BusinessObjectPropertyInformation> GetAllB1BusinessObjectPropertyInformation(Type enumType)
        {
            var temporaryResultDictionary = new Dictionary<string, B1BusinessObjectPropertyInformation>();

            // Enum member names are unique, so Add below cannot meet a duplicate key, and every
            // name, attributed or not, ends up in the dictionary.
            foreach (var name in Enum.GetNames(enumType))
            {
                string propertyName = null;
                string fieldName = null;
                int maxLenght = -1;
                bool readOnly = false;
                bool ignoreEmptyValues = false;
                string linkedTable = null;
                string linkedField = null;
                var valueType = B1BusinessObjectPropertyValueType.Unknown;

                // FirstOrDefault takes the first matching attribute if several are present; the as
                // cast leaves null when there is none, which selects the defaults above.
                var attribute = enumType.GetField(name)
                                        .GetCustomAttributes(typeof(B1BusinessObjectPropertyInformation), false).FirstOrDefault() as
                                B1BusinessObjectPropertyInformation;
                if (attribute != null)
                {
                    fieldName = attribute.FieldName;
                    maxLenght = attribute.MaxLenght;
                    propertyName = attribute.PropertyName;
                    valueType = attribute.ValueType;
                    readOnly = attribute.ReadOnly;
                    ignoreEmptyValues = attribute.IgnoreEmptyValues;
                    linkedTable = attribute.LinkedTable;
                    linkedField = attribute.LinkedField;
                }
                temporaryResultDictionary.Add(name, new B1BusinessObjectPropertyInformation(propertyName, fieldName, valueType, maxLenght, readOnly, ignoreEmptyValues, linkedTable, linkedField));
            }

            return temporaryResultDictionary;
        }

        /// <summary>
        /// Walks the public properties of the type and makes one map per B1BusinessObjectProperty
        /// attribute on each, so a property carrying two attributes yields two maps and an
        /// unattributed property yields none. Read-only entries are filtered out afterwards when
        /// asked, so every attribute is still resolved first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMaps(Type type, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType, bool ignoreReadOnlyProperties)
        {
            var businessObjectPropertyMaps = new List<IB1BusinessObjectPropertyMap>();
            //Go through all the properties decorated with the B1BusinessObjectPropertyAttribute
            foreach (PropertyInfo propertyInfo in type.GetProperties())
            {
                // Matching by typeof also returns attributes of types derived from
                // B1BusinessObjectProperty; each is resolved to its enum integer, UDF id,
                // validation flag and property information through GetAttributeInformation.
                foreach (var x in propertyInfo.GetCustomAttributes(typeof(B1BusinessObjectProperty), true).Select(x => GetAttributeInformation(x, allB1BusinessObjectPropertyInformation, enumType)))
                {
                    businessObjectPropertyMaps.Add(new B1BusinessObjectPropertyMap(propertyInfo, x.TypeAsInteger, x.B1BusinessObjectPropertyInformation, x.UdfUid, ObjectGeneratorHelper.GetTypeOfProperty(propertyInfo), x.Validate));
                }
            }

            if (ignoreReadOnlyProperties)
            {
                return businessObjectPropertyMaps.Where(x => !x.B1BusinessObjectPropertyInformation.ReadOnly).ToList();
            }
            return businessObjectPropertyMaps;
        }

        /// <summary>
        /// Returns the first map whose enum integer equals the given value, or null when none does;
        /// later matches are ignored. The sequence is cast to the concrete
        /// B1BusinessObjectPropertyMap class, so an element of another IB1BusinessObjectPropertyMap
        /// implementation throws InvalidCastException once it is reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static B1BusinessObjectPropertyMap GetPropertyMapEntry(IEnumerable<IB1BusinessObjectPropertyMap> b1BusinessObjectPropertyMaps, int propertyTypeIntegerValue)
        {
            return b1BusinessObjectPropertyMaps.Cast<B1BusinessObjectPropertyMap>().FirstOrDefault(x => x.TypeAsInteger == propertyTypeIntegerValue);
        }
        /// <summary>
        /// Reads TypeAsInteger, a non-public instance property, plus UdfUid and Validate from the
        /// attribute through reflection on its run-time type, then resolves the integer to an enum
        /// name. If the integer has no name in the enum, or the name is not in the dictionary, a
        /// default with Unknown value type, length -1, both flags false and empty linked table and
        /// field is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static B1BusinessObjectProperty GetAttributeInformation(object propertyAttibute, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType)
        {
            // GetProperty returns null when the attribute type has no property of that name, and
            // GetValue then fails; the casts also require the values to be int, string and bool.
            int typeAsInt = (int)propertyAttibute.GetType().GetProperty("TypeAsInteger", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(propertyAttibute, null);
            string udfUid = (string)propertyAttibute.GetType().GetProperty("UdfUid").GetValue(propertyAttibute, null);
            bool validate = (bool)propertyAttibute.GetType().GetProperty("Validate").GetValue(propertyAttibute, null);

            // Example: with an integer of 3 and an enum that defines no member for 3, GetName
            // returns null, the default information is kept, and SetPropertyViaReflection later
            // treats the property as text.
            var name = Enum.GetName(enumType, typeAsInt);
            B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation = new B1BusinessObjectPropertyInformation(null, null, B1BusinessObjectPropertyValueType.Unknown, -1, false, false, "", "");

            if (name != null
             && allB1BusinessObjectPropertyInformation.ContainsKey(name))
            {
                b1BusinessObjectPropertyInformation = allB1BusinessObjectPropertyInformation[name];
            }

            return new B1BusinessObjectProperty(typeAsInt, udfUid, validate, b1BusinessObjectPropertyInformation);

        }

        /// <summary>
        /// Builds maps for the items of a collection property: the header map's property type must
        /// be a constructed generic type, and its first type argument, such as T in List&lt;T&gt;,
        /// is scanned with GetPropertyMaps. The enum's information dictionary is rebuilt on each
        /// call, and a non-generic property type gives an empty argument array and
        /// IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMapFromMapEntry(B1BusinessObjectPropertyMap headerLineMap, Type enumType, bool ignoreReadOnlyProperties)
        {
            IEnumerable<IB1BusinessObjectPropertyMap> propertyMaps = GetPropertyMaps(headerLineMap.PropertyInfo.PropertyType.GetGenericArguments()[0], GetAllB1BusinessObjectPropertyInformation(enumType), enumType, ignoreReadOnlyProperties);
            return propertyMaps;
        }
    }
}
