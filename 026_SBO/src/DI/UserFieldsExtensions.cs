/*
 * Extension methods that match the Fields helpers for a SAPbobsCOM UserFields object, reaching the
 * fields through its Fields collection and converting values with the IField extensions.
 * SetUdfValues and GetUdfValues move a whole set of values between the fields and a dictionary of
 * FieldValue. On write they choose the conversion from the FieldValue type, and on read from the
 * database type and subtype. The single-field SetValue and GetValueAs methods pass the name
 * through AddPrefixIfMissing first. SetUdfValues does not, so its keys must already be the names
 * the collection expects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public static class UserFieldsExtensions
    {
        /// <summary>
        /// Each key is used exactly as given, so 'Color' is looked up as 'Color' and not as
        /// 'U_Color'. Entries are written one at a time, so an exception part way through leaves
        /// the earlier entries already set.
        /// </summary>
        public static void SetUdfValues(this UserFields userFields, Dictionary<string, FieldValue> udfValues)
        {
            foreach (var udfValue in udfValues)
            {
                switch (udfValue.Value.Type)
                {
                    case FieldValueType.Integer:
                        ((IField)userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsInteger());
                        break;
                    case FieldValueType.Double:
                        ((IField)userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDouble());
                        break;
                    case FieldValueType.Decimal:
                        ((IField)userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDecimal());
                        break;
                    case FieldValueType.DateTime:
                        ((IField)userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDateTime());
                        break;
                    case FieldValueType.B1Time:
                        ((IField)userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsB1Time());
                        break;
                    case FieldValueType.Boolean:
                        ((IField) userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsBoolean());
                        break;
                    // An entry whose Type matches none of the cases above is written as its string
                    // form.
                    default: // default to string
                        ((IField) userFields.Fields.Item(udfValue.Key)).SetValue(udfValue.Value.GetValueAsString());
                        break;
                }
            }
        }

        private static string AddPrefixIfMissing(string field)
        {
            // The test is case-insensitive: 'u_Qty' is kept as is and 'Qty' becomes 'U_Qty'. A
            // null name throws a NullReferenceException here.
            if (!field.ToUpperInvariant().StartsWith("U_"))
            {
                field = "U_" + field;
            }
            return field;
        }

        /// <summary>
        /// Keys are each field's reported Name. If two fields report the same name, Dictionary.Add
        /// throws and no dictionary is returned.
        /// </summary>
        public static Dictionary<string, FieldValue> GetUdfValues(this UserFields userFields)
        {
            var udfValues = new Dictionary<string, FieldValue>();

            for (var i = 0; i < userFields.Fields.Count; i++)
            {
                var udf = userFields.Fields.Item(i);
                var name = udf.Name;
                var type = udf.Type;

                switch (type)
                {
                    case BoFieldTypes.db_Numeric:
                        // Numeric subtypes other than none and time produce no entry, so the
                        // result can hold fewer items than Fields.Count.
                        switch (udf.SubType)
                        {
                            case BoFldSubTypes.st_None:
                                udfValues.Add(name, new FieldValue(udf.GetValueAsInteger()));
                                break;
                            // Time-flagged numeric fields are read through GetValueAsDateTime and
                            // wrapped in a B1Time, so the sentinel-date mapping applies to them.
                            case BoFldSubTypes.st_Time:
                                udfValues.Add(name, new FieldValue(udf.GetValueAsB1Time()));
                                break;
                        }
                        break;
                    case BoFieldTypes.db_Date:
                        switch (udf.SubType)
                        {
                            case BoFldSubTypes.st_None:
                                udfValues.Add(name, new FieldValue(udf.GetValueAsDateTime()));
                                break;
                            case BoFldSubTypes.st_Time:
                                udfValues.Add(name, new FieldValue(udf.GetValueAsB1Time()));
                                break;
                        }
                        break;
                    // Float fields are read as double. No branch yields a Decimal or Boolean
                    // FieldValue, so values written with those types come back as another kind, or
                    // not at all when the subtype is unmatched.
                    case BoFieldTypes.db_Float:
                        udfValues.Add(name, new FieldValue(udf.GetValueAsDouble()));
                        break;
                    default: // default to string
                        udfValues.Add(name, new FieldValue(udf.GetValueAsString()));
                        break;
                }
            }

            return udfValues;
        }

        /// <summary>
        /// Single-field setters add the prefix to the name when it is missing and format the value
        /// with the IField overload of the same type.
        /// </summary>
        public static void SetValue(this UserFields userFields, string field, string value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this UserFields userFields, string field, int value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this UserFields userFields, string field, double value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        /// <summary>
        /// The decimal is converted to double first, so one with more significant digits than a
        /// double keeps is rounded before it is written.
        /// </summary>
        public static void SetValue(this UserFields userFields, string field, decimal value)
        {
            SetValue(userFields, field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public static void SetValue(this UserFields userFields, string field, DateTime value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this UserFields userFields, string field, B1Time value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this UserFields userFields, string field, bool value)
        {
            ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        /// <summary>
        /// Getters add the prefix to the name when it is missing, look the field up through Fields
        /// and hand the conversion to the IField extension of the same type.
        /// </summary>
        public static string GetValueAsString(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsString();
        }

        public static int GetValueAsInteger(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsInteger();
        }

        public static double GetValueAsDouble(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsDouble();
        }

        /// <summary>
        /// The value is read as a double and then converted, so precision is limited to a double's.
        /// </summary>
        public static decimal GetValueAsDecimal(this UserFields userFields, string field)
        {
            return Convert.ToDecimal(GetValueAsDouble(userFields, field), CultureInfo.InvariantCulture);
        }

        public static DateTime GetValueAsDateTime(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsDateTime();
        }

        public static B1Time GetValueAsB1Time(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsB1Time();
        }

        public static bool GetValueAsBoolean(this UserFields userFields, string field)
        {
            return ((IField)userFields.Fields.Item(AddPrefixIfMissing(field))).GetValueAsBoolean();
        }
    }
}
