/*
 * Wraps an SAP Business One UI DBDataSource so form code can read and write its rows as typed
 * values, and can map whole rows to and from attributed objects. The typed setters turn each value
 * into the string the data source stores: invariant numbers, yyyyMMdd dates, four-digit HHmm times
 * and Y/N flags. The getters trim the stored string and parse it back the same way, and rethrow
 * any failure with the table, field and row in the message. Overloads without a record number act
 * on the row at Offset, so Offset is the shared cursor; FillFromObjects moves it before filling
 * each row. FillFromObject and the nested ObjectGenerator<T> use property maps from
 * ObjectGeneratorHelper to copy every mapped property, including those of sub-objects, into one
 * row or out of one row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using System.Globalization;
using SBO.Businesslogic;
using SBO.UI.FormItems;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Holds a single DBDataSource and never swaps it, so every overload and the nested generator
    /// work against the same rows and the same Offset.
    /// </summary>
    public class B1DBDatasource
    {
        /// <summary>
        /// Assigned once in the constructor; all reads, writes, inserts and queries go through this
        /// instance.
        /// </summary>
        private readonly DBDataSource _innerDbds;

        public B1DBDatasource(DBDataSource innerDbds)
        {
            _innerDbds = innerDbds;
        }

        /// <summary>
        /// Gives raw access to the wrapped data source; changing its Offset here also changes which
        /// row every offset-based overload of this class uses.
        /// </summary>
        public DBDataSource InnerDbds
        {
            get { return _innerDbds; }
        }

        #region Datasource Operations

        /// <summary>
        /// The current row of the data source. Every SetValue, GetValueAs and BlankRecord overload
        /// without a record number reads or writes this row, and FillFromObjects moves it to each
        /// row it inserts.
        /// </summary>
        public int Offset
        {
            get { return _innerDbds.Offset; }
            set { _innerDbds.Offset = value; }
        }

        /// <summary>
        /// The number of rows currently held. InsertRecord() appends at this position, and
        /// ObjectGenerator.GetRecords reads rows 0 to Size - 1.
        /// </summary>
        public int Size
        {
            get { return _innerDbds.Size; }
        }

        public void RemoveRecord(int recordNumber)
        {
            _innerDbds.RemoveRecord(recordNumber);
        }

        /// <summary>
        /// Removes the row at the current Offset rather than at a caller-given position.
        /// </summary>
        public void RemoveRecord()
        {
            _innerDbds.RemoveRecord(_innerDbds.Offset);
        }

        public void Clear()
        {
            _innerDbds.Clear();
        }

        #endregion

        #region Set Values

        /// <summary>
        /// Passes the string through unchanged, so the caller must already hold the stored form;
        /// the typed overloads below build that form for numbers, dates, times and flags.
        /// </summary>
        public void SetValue(string field, int recordNumber, string value)
        {
            _innerDbds.SetValue(field, recordNumber, value);
        }

        public void SetValue(int index, int recordNumber, string value)
        {
            _innerDbds.SetValue(index, recordNumber, value);
        }

        /// <summary>
        /// Writes the time as hour and minute, each padded to two digits. For example, hour 9 and
        /// minute 5 give "0905", and hour 14 and minute 30 give "1430". Any other part of the time
        /// is not written.
        /// </summary>
        public void SetValue(string field, int recordNumber, SBO.Businesslogic.B1Time value)
        {
            _innerDbds.SetValue(field, recordNumber, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        public void SetValue(int index, int recordNumber, SBO.Businesslogic.B1Time value)
        {
            _innerDbds.SetValue(index, recordNumber, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        /// <summary>
        /// Forwards to the record-number overload with the current Offset, so the same HHmm format
        /// applies.
        /// </summary>
        public void SetValue(string field, B1Time value)
        {
            SetValue(field, _innerDbds.Offset, value);
        }

        public void SetValue(string field, string value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value);
        }

        public void SetValue(int index, string value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value);
        }

        public void SetValue(int index, B1Time value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, string.Format("{0}{1}", value.Hour.ToString().PadLeft(2, '0'), value.Minute.ToString().PadLeft(2, '0')));
        }

        /// <summary>
        /// Uses the invariant culture, so the decimal separator is always a point. For example,
        /// 1234.5 is stored as "1234.5" even when the user's culture would format it as "1234,5".
        /// The getters parse with the same culture.
        /// </summary>
        public void SetValue(string field, int recordNumber, double value)
        {
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// The decimal is first turned into a double, so the stored text is the double's form. For
        /// example, 0.1m becomes 0.1 and is written as "0.1". GetValueAsDecimal reverses this
        /// through a double as well.
        /// </summary>
        public void SetValue(string field, int recordNumber, decimal value)
        {
            SetValue(field, recordNumber, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int recordNumber, double value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int recordNumber, decimal value)
        {
            SetValue(index, recordNumber, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, double value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, decimal value)
        {
            SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, double value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, decimal value)
        {
            SetValue(index, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Integers are written as invariant digits, e.g. -42 becomes "-42", which
        /// GetValueAsInteger parses back.
        /// </summary>
        public void SetValue(string field, int recordNumber, int value)
        {
            _innerDbds.SetValue(field, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int recordNumber, int value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string field, int value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Flags are stored as "Y" for true and "N" for false. GetValueAsBoolean treats only "Y" or
        /// "y" as true, so a written "N" reads back as false.
        /// </summary>
        public void SetValue(string field, int recordNumber, bool value)
        {
            _innerDbds.SetValue(field, recordNumber, value ? "Y" : "N");
        }

        public void SetValue(int index, int recordNumber, bool value)
        {
            _innerDbds.SetValue(index, recordNumber, value ? "Y" : "N");
        }

        public void SetValue(string field, bool value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value ? "Y" : "N");
        }

        public void SetValue(int index, bool value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value ? "Y" : "N");
        }

        /// <summary>
        /// Only the date part is kept, as year, month and day in eight zero-padded digits; the time
        /// of day is dropped. GetValueAsDateTime parses the same pattern.
        /// </summary>
        public void SetValue(string field, int recordNumber, DateTime value)
        {
            _innerDbds.SetValue(field, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public void SetValue(int index, int recordNumber, DateTime value)
        {
            _innerDbds.SetValue(index, recordNumber, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }
        public void SetValue(string field, DateTime value)
        {
            _innerDbds.SetValue(field, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }
        public void SetValue(int index, DateTime value)
        {
            _innerDbds.SetValue(index, _innerDbds.Offset, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }
        #region Enumrables

        /// <summary>
        /// Builds a new B1DBDatasourceEnumearble around this wrapper on each access; no instance is
        /// cached.
        /// </summary>
        public B1DBDatasourceEnumearble Rows
        {
            get
            {
                return new B1DBDatasourceEnumearble(this);
            }
        }

        #endregion

        #endregion

        #region GetValue

        /// <summary>
        /// Returns the stored text with surrounding whitespace trimmed. On failure, such as an
        /// unknown field or a row past Size, it throws a plain Exception that carries the table,
        /// field, row and the caught message. The caught exception is not attached as
        /// InnerException, so callers cannot catch it by its own type.
        /// </summary>
        public string GetValueAsString(string field, int recordNumber)
        {
            try
            {
                return _innerDbds.GetValue(field, recordNumber).Trim();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }

        }
        /// <summary>
        /// Same as the field-name overload but addresses the column by its position; the message
        /// labels the index as "field".
        /// </summary>
        public string GetValueAsString(int index, int recordNumber)
        {
            try
            {
                return _innerDbds.GetValue(index, recordNumber).Trim();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }

        /// <summary>
        /// Reads the row at the current Offset; the error message reports that Offset as the record
        /// number.
        /// </summary>
        public string GetValueAsString(string field)
        {
            try
            {
                return _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public string GetValueAsString(int index)
        {
            try
            {
                return _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        public double GetValueAsDouble(string field, int recordNumber)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(field, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }
        }
        /// <summary>
        /// Derived from GetValueAsDouble, so stored "12.5" becomes the double 12.5 and then 12.5m.
        /// Parse errors surface with GetValueAsDouble's message, because this method adds no
        /// wrapper of its own.
        /// </summary>
        public decimal GetValueAsDecimal(string field, int recordNumber)
        {
            return Convert.ToDecimal(GetValueAsDouble(field, recordNumber), CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(int index, int recordNumber)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(index, recordNumber).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }

        public decimal GetValueAsDecimal(int index, int recordNumber)
        {
            return Convert.ToDecimal(GetValueAsDouble(index, recordNumber), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Offset-based form of the double reader; the same parsing and the same empty-text
        /// behaviour apply.
        /// </summary>
        public double GetValueAsDouble(string field)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(field, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public decimal GetValueAsDecimal(string field)
        {
            return Convert.ToDecimal(GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(int index)
        {
            try
            {
                return Convert.ToDouble(_innerDbds.GetValue(index, _innerDbds.Offset).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        public decimal GetValueAsDecimal(int index)
        {
            return Convert.ToDecimal(GetValueAsDouble(index), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Empty text after trimming yields 0 instead of an exception. Otherwise the text must be a
        /// whole number: " 42 " gives 42, while "12.5" makes Convert.ToInt32 throw, and that is
        /// rethrown with the table, field and row.
        /// </summary>
        public int GetValueAsInteger(string field, int recordNumber)
        {
            try
            {
                var value = _innerDbds.GetValue(field, recordNumber).Trim();
                return value != string.Empty ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }
        }

        public int GetValueAsInteger(int index, int recordNumber)
        {
            try
            {
                var value = _innerDbds.GetValue(index, recordNumber).Trim();
                return value != string.Empty ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }

        /// <summary>
        /// Offset-based form; an empty field at the current row also gives 0.
        /// </summary>
        public int GetValueAsInteger(string field)
        {
            try
            {
                var value = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return value != string.Empty ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public int GetValueAsInteger(int index)
        {
            try
            {
                var value = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                return value != string.Empty ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        /// <summary>
        /// Uppercases the trimmed text before comparing, so "Y" and "y" give true. Empty text, "N"
        /// or any other text gives false, so unexpected content never throws here; only failures of
        /// the read itself do.
        /// </summary>
        public bool GetValueAsBoolean(string field, int recordNumber)
        {
            try
            {
                return _innerDbds.GetValue(field, recordNumber).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }
        }

        public bool GetValueAsBoolean(int index, int recordNumber)
        {
            try
            {
                return _innerDbds.GetValue(index, recordNumber).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }

        public bool GetValueAsBoolean(string field)
        {
            try
            {
                return _innerDbds.GetValue(field, _innerDbds.Offset).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public bool GetValueAsBoolean(int index)
        {
            try
            {
                return _innerDbds.GetValue(index, _innerDbds.Offset).Trim().ToUpperInvariant() == "Y";
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table{0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        /// <summary>
        /// Empty text yields DateTime.MinValue. Any other text must match yyyyMMdd exactly, eight
        /// digits with nothing else; text of another shape makes ParseExact throw, and that is
        /// rethrown with the table, field and row.
        /// </summary>
        public DateTime GetValueAsDateTime(string field, int recordNumber)
        {
            try
            {
                var dateTimeString = _innerDbds.GetValue(field, recordNumber).Trim();
                return dateTimeString != string.Empty
                    ? DateTime.ParseExact(dateTimeString, "yyyyMMdd", CultureInfo.InvariantCulture)
                    : DateTime.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }
        }
        public DateTime GetValueAsDateTime(int index, int recordNumber)
        {
            try
            {
                var dateTimeString = _innerDbds.GetValue(index, recordNumber).Trim();
                return dateTimeString != string.Empty
                    ? DateTime.ParseExact(dateTimeString, "yyyyMMdd", CultureInfo.InvariantCulture)
                    : DateTime.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }
        public DateTime GetValueAsDateTime(string field)
        {
            try
            {
                var dateTimeString = _innerDbds.GetValue(field, _innerDbds.Offset).Trim();
                return dateTimeString != string.Empty
                    ? DateTime.ParseExact(dateTimeString, "yyyyMMdd", CultureInfo.InvariantCulture)
                    : DateTime.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public DateTime GetValueAsDateTime(int index)
        {
            try
            {
                var dateTimeString = _innerDbds.GetValue(index, _innerDbds.Offset).Trim();
                return dateTimeString != string.Empty
                    ? DateTime.ParseExact(dateTimeString, "yyyyMMdd", CultureInfo.InvariantCulture)
                    : DateTime.MinValue;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        /// <summary>
        /// Hands the trimmed text to the B1Time constructor, which does the parsing and decides how
        /// empty text is handled. Any exception from the read or the constructor is rethrown with
        /// the table, field and row.
        /// </summary>
        public SBO.Businesslogic.B1Time GetValueAsB1Time(string field, int recordNumber)
        {
            try
            {
                return new SBO.Businesslogic.B1Time(_innerDbds.GetValue(field, recordNumber).Trim());
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, recordNumber, e.Message));
            }
        }
        public SBO.Businesslogic.B1Time GetValueAsB1Time(int index, int recordNumber)
        {
            try
            {
                return new SBO.Businesslogic.B1Time(_innerDbds.GetValue(index, recordNumber).Trim());
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, recordNumber, e.Message));
            }
        }

        public SBO.Businesslogic.B1Time GetValueAsB1Time(string field)
        {
            try
            {
                return new SBO.Businesslogic.B1Time(_innerDbds.GetValue(field, _innerDbds.Offset).Trim());
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - field: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, field, _innerDbds.Offset, e.Message));
            }
        }

        public SBO.Businesslogic.B1Time GetValueAsB1Time(int index)
        {
            try
            {
                return new SBO.Businesslogic.B1Time(_innerDbds.GetValue(index, _innerDbds.Offset).Trim());
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error getting DBDS-Value from table {0} - index: {1} recordNumber: {2} - SBO-Error: {3}", _innerDbds.TableName, index, _innerDbds.Offset, e.Message));
            }
        }

        #endregion

        #region Query Data

        /// <summary>
        /// Runs the data source's query with a new, empty condition set, so no condition narrows
        /// the records it loads.
        /// </summary>
        public void Query()
        {
            _innerDbds.Query(new ConditionsClass());
        }

        /// <summary>
        /// Passes the wrapped SAP conditions object, so the conditions argument must not be null.
        /// </summary>
        public void Query(B1Conditions conditions)
        {
            _innerDbds.Query(conditions.InnerConditions);
        }

        #endregion

        #region B1 SPECIFIC

        /// <summary>
        /// Inserts at position Size, just after the last existing row; with 3 rows the new record
        /// goes to position 3.
        /// </summary>
        public void InsertRecord()
        {
            _innerDbds.InsertRecord(_innerDbds.Size);
        }

        public void InsertRecord(int position)
        {
            _innerDbds.InsertRecord(position);
        }

        /// <summary>
        /// Writes an empty string into every field of the given row, field indexes 0 to
        /// Fields.Count - 1. The row stays in place and Size does not change.
        /// </summary>
        public void BlankRecord(int position)
        {
            var fieldsCount = _innerDbds.Fields.Count;
            for (var i = 0; i < fieldsCount; i++)
            {
                _innerDbds.SetValue(i, position, string.Empty);
            }
        }

        /// <summary>
        /// Same as BlankRecord(position) but clears the row at the current Offset.
        /// </summary>
        public void BlankRecord()
        {
            var fieldsCount = _innerDbds.Fields.Count;
            for (var i = 0; i < fieldsCount; i++)
            {
                _innerDbds.SetValue(i, _innerDbds.Offset, string.Empty);
            }
        }

        #endregion

        #region Debug

        /// <summary>
        /// Returns one entry per field, in field order, formatted as "name | size | type" from each
        /// field's metadata.
        /// </summary>
        public string[] DebugFieldInformation()
        {
            var fields = InnerDbds.Fields;

            var returnValue = new string[fields.Count];

            for (var i = 0; i < returnValue.Length; i++)
            {
                returnValue[i] = string.Format("{0} | {1} | {2}",
                                              fields.Item(i).Name,
                                              fields.Item(i).Size,
                                              fields.Item(i).Type);
            }

            return returnValue;
        }

        #endregion

        #region Properties

        public Fields Fields
        {
            get { return _innerDbds.Fields; }
        }

        /// <summary>
        /// Also appears in every getter's error message to identify which data source failed.
        /// </summary>
        public string TableName
        {
            get { return _innerDbds.TableName; }
        }

        #endregion

        /// <summary>
        /// Writes into the row at the current Offset, so callers move Offset first, as
        /// FillFromObjects does. The property maps come from the runtime type of the object. The
        /// object's own properties are written first, then each mapped sub-object's properties into
        /// the same row, so when two maps name the same field the later write wins. Every mapped
        /// sub-object property must be non-null, because GetType is called on its value.
        /// </summary>
        public void FillFromObject(IB1Object @object)
        {
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType());
            var subObjectMapList = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            SetValues(this, @object, propertyMap);

            foreach (var subObjectMap in subObjectMapList)
            {
                // Reads the sub-object by reflection from the mapped property of the parent
                // object.
                var subObject = subObjectMap.PropertyInfo.GetValue(@object, null);
                var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType());

                SetValues(this, subObject, subObjectPropertyMap);
            }
        }

        /// <summary>
        /// Copies each mapped property into the field named by its Uid, choosing the conversion by
        /// ValueType. Each case unboxes the property value to an exact type, so the property's
        /// type, and any DoNotSetIfThisValue, must match the ValueType; otherwise the cast throws
        /// InvalidCastException. When DoNotSetIfThisValue is set and equals the value, the field is
        /// not written and keeps its current content. For example, an Integer property of 0 with
        /// DoNotSetIfThisValue 0 leaves the field as it was.
        /// </summary>
        private static void SetValues(B1DBDatasource dbds, object @object, List<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            foreach (var map in propertyMap)
            {
                var propertyIdentifer = map.PropertyIdentifier;
                var valueType = map.ValueType;

                switch (valueType)
                {
                    case B1ValueType.String:
                        // A null string property becomes the empty string before the check, so it
                        // is compared as "" and written as "".
                        var stringValue = (string)map.PropertyInfo.GetValue(@object, null) ?? string.Empty;
                        if (propertyIdentifer.DoNotSetIfThisValue == null || stringValue != (string)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, stringValue);
                        }
                        break;
                    case B1ValueType.Integer:
                        var integerValue = (int)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || integerValue != (int)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, integerValue);
                        }
                        break;
                    // The integer is written as its plain digits through int.ToString, not as Y or
                    // N. The skip check compares the digit strings; for example, 1 and a
                    // DoNotSetIfThisValue of 1 both give "1", and the field is left alone.
                    // GetValues reads this field back with GetValueAsInteger.
                    case B1ValueType.IntegerConditionSetAsYorN:
                        var integerToStringValue = ((int)map.PropertyInfo.GetValue(@object, null)).ToString();
                        if (propertyIdentifer.DoNotSetIfThisValue != null)
                        {
                            if (integerToStringValue == ((int)propertyIdentifer.DoNotSetIfThisValue).ToString())
                            {
                                break;
                            }
                        }
                        dbds.SetValue(propertyIdentifer.Uid, integerToStringValue);
                        break;
                    case B1ValueType.Double:
                        var doubleValue = (double)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || doubleValue != (double)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, doubleValue);
                        }
                        break;
                    case B1ValueType.Decimal:
                        var decimalValue = (decimal)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || decimalValue != (decimal)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, decimalValue);
                        }
                        break;
                    case B1ValueType.DateTime:
                        var dateTimeValue = (DateTime)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || dateTimeValue != (DateTime)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, dateTimeValue);
                        }
                        break;
                    case B1ValueType.B1Time:
                        var b1TimeValue = (B1Time)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || b1TimeValue != (B1Time)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, b1TimeValue);
                        }
                        break;
                    case B1ValueType.Boolean:
                        var boolValue = (bool)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifer.DoNotSetIfThisValue == null || boolValue != (bool)propertyIdentifer.DoNotSetIfThisValue)
                        {
                            dbds.SetValue(propertyIdentifer.Uid, boolValue);
                        }
                        break;
                    // The value stays an object and is compared with object.Equals, so a
                    // DoNotSetIfThisValue of another type never matches. It is written through
                    // ToString, so the property must be non-null whenever it is written.
                    case B1ValueType.StringConditionSetAsYorN:
                        {
                            var stringToYorNValue = map.PropertyInfo.GetValue(@object, null);
                            if (propertyIdentifer.DoNotSetIfThisValue == null || !object.Equals(stringToYorNValue, propertyIdentifer.DoNotSetIfThisValue))
                            {
                                dbds.SetValue(propertyIdentifer.Uid, stringToYorNValue.ToString());
                            }
                            break;
                        }
                    // The enum is written as its number, as it is read back.
                    case B1ValueType.Enum:
                        // No DoNotSetIfThisValue check applies here, so every mapped enum property
                        // overwrites its field. Convert.ToInt32 takes the member's underlying
                        // value; for example, a member with value 2 is stored as "2".
                        dbds.SetValue(propertyIdentifer.Uid, Convert.ToInt32(map.PropertyInfo.GetValue(@object, null)));
                        break;
                    default:
                        // A ValueType with no case here throws; a new B1ValueType member needs a
                        // case here and in GetValues.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Fills rows from a sequence, starting at position 0 and counting up: three objects insert
        /// records at positions 0, 1 and 2, in enumeration order. An empty sequence inserts nothing
        /// and leaves Offset as it was. Otherwise Offset ends on the last inserted position.
        /// </summary>
        public void FillFromObjects(IEnumerable<IB1Object> b1Objects)
        {
            var index = 0;

            foreach (var b1Object in b1Objects)
            {
                InsertRecord(index);
                // Moving Offset to the inserted position is required because FillFromObject writes
                // only through the Offset-based setters; without it, every object would be written
                // into whichever row was already current.
                Offset = index;
                FillFromObject(b1Object);

                index++;
            }
        }

        /// <summary>
        /// Runs the reverse direction: it builds T instances from data-source rows by the same
        /// property maps. T needs a parameterless constructor, and the maps are fetched again on
        /// each call.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            /// <summary>
            /// Resolves the data source from the form by T's class attribute, then reads every row.
            /// </summary>
            public static List<T> GetRecords(B1Form eventForm)
            {
                var dbds = GetDbdsFromObject(eventForm);
                return GetRecords(dbds);
            }

            /// <summary>
            /// Rejects a null data source. Size 0 gives an empty list. Each row is read by explicit
            /// index, so Offset is neither used nor changed.
            /// </summary>
            public static List<T> GetRecords(B1DBDatasource dbds)
            {
                if (dbds == null) { throw new Exception("DbDatasource was not found"); }

                var returnList = new List<T>();
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T));
                var subObjectMapList = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                var size = dbds.Size;
                // Size is taken once before the loop; with 3 rows the loop reads indexes 0, 1 and
                // 2.
                for (int i = 0; i <= size - 1; i++)
                {
                    var item = new T();
                    GetValues(dbds, item, propertyMap, i);
                    foreach (var subObjectMap in subObjectMapList)
                    {
                        // Each sub-object is created from the property's declared type with
                        // Activator.CreateInstance and assigned before it is filled, so that type
                        // needs a public parameterless constructor. Any instance the T constructor
                        // set is replaced.
                        var subObject = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                        subObjectMap.PropertyInfo.SetValue(item, subObject, null);

                        var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType());
                        GetValues(dbds, subObject, subPropertyMap, i);
                    }
                    returnList.Add(item);
                }

                return returnList;
            }

            public static T GetCurrentRecord(B1Form eventForm)
            {
                var dbds = GetDbdsFromObject(eventForm);
                return GetCurrentRecord(dbds);
            }

            /// <summary>
            /// Reads the row at Offset. Offset is captured once, so the top-level properties and
            /// all sub-objects come from the same row.
            /// </summary>
            public static T GetCurrentRecord(B1DBDatasource dbds)
            {
                var returnItem = new T();

                if (dbds == null) { throw new Exception("DbDatasource was not found"); }

                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T));
                var subObjectMapList = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                var offset = dbds.Offset;
                GetValues(dbds, returnItem, propertyMap, offset);
                foreach (var subObjectMap in subObjectMapList)
                {
                    var subObject = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                    subObjectMap.PropertyInfo.SetValue(returnItem, subObject, null);

                    var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType());
                    GetValues(dbds, subObject, subPropertyMap, offset);
                }

                return returnItem;
            }

            public static T GetRecord(B1Form eventForm, int dbdsIndex)
            {
                var dbds = GetDbdsFromObject(eventForm);
                return GetRecord(dbds, dbdsIndex);
            }

            /// <summary>
            /// Reads the row at dbdsIndex. No bounds check happens here, so an index outside 0 to
            /// Size - 1 fails inside a getter and arrives as its wrapped Exception.
            /// </summary>
            public static T GetRecord(B1DBDatasource dbds, int dbdsIndex)
            {
                var returnItem = new T();

                if (dbds == null) { throw new Exception("DbDatasource was not found"); }

                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T));
                var subObjectMapList = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                GetValues(dbds, returnItem, propertyMap, dbdsIndex);
                foreach (var subObjectMap in subObjectMapList)
                {
                    var subObject = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                    subObjectMap.PropertyInfo.SetValue(returnItem, subObject, null);

                    var subPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType());
                    GetValues(dbds, subObject, subPropertyMap, dbdsIndex);
                }

                return returnItem;
            }

            /// <summary>
            /// Mirrors SetValues: each ValueType picks the getter that matches how the field was
            /// written, and assigns its result by reflection. The property must accept that result
            /// type, for example int for Integer and DateTime for DateTime. Every mapped property
            /// is assigned; DoNotSetIfThisValue plays no part when reading.
            /// </summary>
            private static void GetValues(B1DBDatasource dbds, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, int recordIndex)
            {
                foreach (var map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsString(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Integer:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        // Read back as an integer, matching SetValues, which stores this kind as
                        // plain digits.
                        case B1ValueType.IntegerConditionSetAsYorN:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsInteger(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Double:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsDouble(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Decimal:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsDecimal(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.DateTime:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsDateTime(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.B1Time:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsB1Time(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        case B1ValueType.Boolean:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsBoolean(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        // Read as trimmed text, matching SetValues, which writes this kind through
                        // ToString.
                        case B1ValueType.StringConditionSetAsYorN:
                            map.PropertyInfo.SetValue(@object, dbds.GetValueAsString(map.PropertyIdentifier.Uid, recordIndex), null);
                            break;
                        // The field holds the enum's number, which is turned into the property's enum type.
                        case B1ValueType.Enum:
                            map.PropertyInfo.SetValue(@object, Enum.ToObject(map.PropertyInfo.PropertyType, dbds.GetValueAsInteger(map.PropertyIdentifier.Uid, recordIndex)), null);
                            break;
                        default:
                            // Same guard as in SetValues; both switches need a case for every
                            // B1ValueType member that is used.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// Creates a throwaway T only to check that it implements IB1Object and to read its
            /// class attribute. The attribute's Uid keys the form's DBDatasources collection. The
            /// public callers check the result for null.
            /// </summary>
            private static B1DBDatasource GetDbdsFromObject(B1Form eventForm)
            {
                var item = new T();

                if (!(item is IB1Object))
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                var classIdentifer = ObjectGeneratorHelper.GetInformationFromClassAttribute(item.GetType());
                // The class attribute's Uid must match a data-source key on the form; the callers
                // throw "DbDatasource was not found" when the lookup returns null.
                var dbds = eventForm.DBDatasources[classIdentifer.Uid];

                return dbds;
            }
        }
    }
}
