/*
 * Extension methods that read and write user-defined fields on a SAPbobsCOM Fields collection,
 * looking each field up by name and handing the value conversion to the IField extensions.
 * SetUdfValues and GetUdfValues move a whole set of values between the collection and a dictionary
 * of FieldValue. On write they choose the conversion from the FieldValue type, and on read from
 * the field's database type and subtype. The single-field SetValue and GetValueAs methods first
 * pass the name through AddPrefixIfMissing, so callers may give a field name with or without its
 * U_ prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public static class FieldsExtensions
    {
        /// <summary>
        /// Writes each dictionary entry to the field named by its key, adding the prefix when it is
        /// missing. Entries are written one at a time in dictionary order, so an exception part way
        /// through leaves the earlier entries already set.
        /// </summary>
        public static void SetUdfValues(this Fields userFields, Dictionary<string, FieldValue> udfValues)
        {
            foreach (var udfValue in udfValues)
            {
                var fieldName = AddPrefixIfMissing(udfValue.Key);

                switch (udfValue.Value.Type)
                {
                    case FieldValueType.Integer:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsInteger());
                        break;
                    case FieldValueType.Double:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsDouble());
                        break;
                    case FieldValueType.Decimal:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsDecimal());
                        break;
                    case FieldValueType.DateTime:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsDateTime());
                        break;
                    case FieldValueType.B1Time:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsB1Time());
                        break;
                    case FieldValueType.Boolean:
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsBoolean());
                        break;
                    // An entry whose Type matches none of the cases above is written as its string
                    // form.
                    default: // default to string
                        ((IField) userFields.Item(fieldName)).SetValue(udfValue.Value.GetValueAsString());
                        break;
                }
            }
        }

        private static string AddPrefixIfMissing(string field)
        {
            // The test runs on the upper-cased name, so 'u_Color' is kept as is while 'Color'
            // becomes 'U_Color'; a null name throws a NullReferenceException here.
            if (!field.ToUpperInvariant().StartsWith("U_"))
            {
                field = "U_" + field;
            }
            return field;
        }

        /// <summary>
        /// Builds a dictionary keyed by each field's Name as the collection reports it, and picks
        /// the FieldValue kind from the database type and subtype. If two fields report the same
        /// name, Dictionary.Add throws and no dictionary is returned.
        /// </summary>
        public static Dictionary<string, FieldValue> GetUdfValues(this Fields userFields)
        {
            var udfValues = new Dictionary<string, FieldValue>();

            for (var i = 0; i < userFields.Count; i++)
            {
                var udf = userFields.Item((object)i);
                
                var name = udf.Name;
                var type = udf.Type;

                switch (type)
                {
                    case BoFieldTypes.db_Numeric:
                        // Numeric fields whose subtype is neither none nor time match no inner
                        // case and are left out of the result, so it can hold fewer entries than
                        // Count.
                        switch (udf.SubType)
                        {
                            case BoFldSubTypes.st_None:
                                udfValues.Add(name, new FieldValue(udf.GetValueAsInteger()));
                                break;
                            // A numeric field flagged as time is read through GetValueAsDateTime
                            // and wrapped in a B1Time, so the sentinel-date mapping there applies.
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
                    // Float fields come back as double. No branch creates a Decimal or Boolean
                    // FieldValue, so a value written with one of those types comes back as another
                    // kind.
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
        public static void SetValue(this Fields userFields, string field, string value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this Fields userFields, string field, int value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this Fields userFields, string field, double value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        /// <summary>
        /// The decimal is converted to double before it is written, so any digits beyond double
        /// precision are rounded away.
        /// </summary>
        public static void SetValue(this Fields userFields, string field, decimal value)
        {
            SetValue(userFields, field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public static void SetValue(this Fields userFields, string field, DateTime value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this Fields userFields, string field, B1Time value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        public static void SetValue(this Fields userFields, string field, bool value)
        {
            ((IField)userFields.Item(AddPrefixIfMissing(field))).SetValue(value);
        }

        /// <summary>
        /// Each getter adds the prefix to the name when it is missing, looks the field up and hands
        /// the conversion to the matching IField extension.
        /// </summary>
        public static string GetValueAsString(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsString();
        }

        public static int GetValueAsInteger(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsInteger();
        }

        public static double GetValueAsDouble(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsDouble();
        }

        /// <summary>
        /// The value is read as a double and then converted, so the result carries at most a
        /// double's precision.
        /// </summary>
        public static decimal GetValueAsDecimal(this Fields userFields, string field)
        {
            return Convert.ToDecimal(GetValueAsDouble(userFields, field), CultureInfo.InvariantCulture);
        }

        public static DateTime GetValueAsDateTime(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsDateTime();
        }

        public static B1Time GetValueAsB1Time(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsB1Time();
        }

        public static bool GetValueAsBoolean(this Fields userFields, string field)
        {
            return ((IField)userFields.Item(AddPrefixIfMissing(field))).GetValueAsBoolean();
        }
    }
}
