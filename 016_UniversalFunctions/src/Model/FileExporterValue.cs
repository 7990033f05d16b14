/*
 * Tagged value for file export that holds a string, an int, a decimal or a date, with ValueType
 * naming the constructor that built it.
 */
using System;

namespace UniversalFunctions.Model
{
    public class FileExporterValue
    {
        public enum FileExportValueType
        {
            String = 1,
            Integer = 2,
            Decimal = 3,
            Date = 4
        }

        /// <summary>
        /// Fields the constructor did not choose keep their defaults (0, 0m, an empty string or
        /// DateTime.MinValue), so reading the wrong one returns those values rather than failing.
        /// </summary>
        public readonly FileExportValueType ValueType;
        public readonly int IntValue;
        public readonly decimal DecimalValue;
        public readonly string StringValue = string.Empty;
        public readonly DateTime DateValue = DateTime.MinValue;

        public FileExporterValue(int value)
        {
            IntValue = value;
            ValueType = FileExportValueType.Integer;
        }

        public FileExporterValue(string value)
        {
            StringValue = value;
            ValueType = FileExportValueType.String;
        }

        public FileExporterValue(DateTime value)
        {
            DateValue = value;
            ValueType = FileExportValueType.Date;
        }

        public FileExporterValue(decimal value)
        {
            DecimalValue = value;
            ValueType = FileExportValueType.Decimal;
        }

        /// <summary>
        /// No type check is made, so a value built from "12" gives 0 here.
        /// </summary>
        public int GetInteger()
        {
            return IntValue;
        }

        public decimal GetDecimal()
        {
            return DecimalValue;
        }

        public DateTime GetDate()
        {
            return DateValue;
        }

        /// <summary>
        /// Always throws, so string concatenation or formatting of this object fails at run time;
        /// the message points to a separate formatter.
        /// </summary>
        public override string ToString()
        {
            throw new NotImplementedException("You should not call ToString, use the ValueFormatController instead");
        }
    }
}
