/*
 * Gives a read view of the current record of a B1Recordset. Every getter forwards the field name
 * or index to the recordset, so values come from wherever the cursor sits when the getter is
 * called, not where it was when the row object was created.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public class B1RecordsetRow
    {
        private readonly B1Recordset _recordset;
        
        internal B1RecordsetRow(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        public object GetValueAsObject(string fieldName)
        {
            return _recordset.GetValueAsObject(fieldName);
        }

        public string GetValueAsString(string fieldName)
        {
            return _recordset.GetValueAsString(fieldName);
        }

        public int GetValueAsInteger(string fieldName)
        {
            return _recordset.GetValueAsInteger(fieldName);
        }

        public double GetValueAsDouble(string fieldName)
        {
            return _recordset.GetValueAsDouble(fieldName);
        }

        public decimal GetValueAsDecimal(string fieldName)
        {
            // The decimal is derived from the double the recordset returns, and Convert.ToDecimal
            // rounds a double to at most 15 significant digits, so the result is no more precise
            // than that double.
            return Convert.ToDecimal(GetValueAsDouble(fieldName), CultureInfo.InvariantCulture);
        }

        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            return _recordset.GetValueAsDateTimeEx(fieldName);
        }

        public bool GetValueAsBoolean(string fieldName)
        {
            return _recordset.GetValueAsBoolean(fieldName);
        }

        public B1Time GetValueAsB1Time(string fieldName)
        {
            return _recordset.GetValueAsB1Time(fieldName);
        }

        /// <summary>
        /// Both indexers hand back the raw DI API Field of the current record, for callers that
        /// need more than the typed getters.
        /// </summary>
        public Field this[int index] { get { return _recordset[index]; } }
        public Field this[string fieldName] { get { return _recordset[fieldName]; } }
    }
}
