/*
 * Describes one extra result column by name, position and SAP B1 UI field type, with typed value
 * slots that are filled separately.
 */
using System;
using SAPbouiCOM;

namespace B1Print.Model
{
    public class AdditionalColumn
    {
        /// <summary>
        /// The four value properties are writable after construction, while name, number and type
        /// are fixed by the constructor.
        /// </summary>
        public string StringValue { get; set; }
        public int IntegerValue { get; set; }
        public double DoubleValue { get; set; }
        public DateTime DateValue { get; set; }
        public string ColumnName { get; private set; }
        public int ColumnNumber { get; private set; }
        public BoFieldsType Type { get; private set; }
        
        public AdditionalColumn(string columnName, BoFieldsType type, int columnNumber)
        {
            ColumnName = columnName;
            Type = type;
            ColumnNumber = columnNumber;
        }
    }
}
