/*
 * Wraps a SAPbouiCOM DataTable with typed reads and writes, query execution with optional SQL
 * rewriting, and bulk loading of objects. Typed getters map an empty or null cell to 0 or
 * DateTime.MinValue and convert numbers with the invariant culture. Setters store booleans as
 * "Y"/"N" and decimals as doubles. Objects come in through LoadData, which builds a property map
 * from the first object's type and then writes cell by cell or loads one XML document.
 * ObjectGenerator runs the other way, building one T per row from the same kind of property map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1DataTable
    {
        #region private dataTable

        /// <summary>
        /// Every read and write in this class goes to this table; it is set once in the constructor
        /// and never replaced.
        /// </summary>
        private readonly DataTable _innerDataTable;

        #endregion

        #region Cached
        /// <summary>
        /// Created on the first read of Rows and then reused, so every caller shares one B1DataRows
        /// bound to this wrapper.
        /// </summary>
        private B1DataRows _cachedRows;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new instance of B1DataTable
        /// </summary>
        /// <param name="dataTable"></param>
        public B1DataTable(DataTable dataTable)
        {
            _innerDataTable = dataTable;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Property returning the inner table
        /// </summary>
        public DataTable InnerDataTable
        {
            get { return _innerDataTable; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the data table 
        /// </summary>
        public void Clear()
        {
            _innerDataTable.Clear();
        }

        /// <summary>
        /// Property returning a value B1DataRows
        /// Uses caching of variables
        /// </summary>
        public B1DataRows Rows
        {
            // The first call creates the B1DataRows with this wrapper as its owner; later calls
            // return that same instance.
            get { return _cachedRows ?? (_cachedRows = new B1DataRows(this)); }
        }

        public bool IsEmpty
        {
            get { return InnerDataTable.IsEmpty; }
        }

        public void ExecuteQuery(string sql, QueryParsingOptions options = QueryParsingOptions.ApplyQueryParsing)
        {
            // Set before the try so the catch can report the SQL. If the rewrite call throws, the
            // message still shows the original text.
            string parsedSql = sql;
            try
            {

                // The SQL is rewritten only when the add-on reports a HANA connection and the
                // caller kept the default ApplyQueryParsing. Passing any other option sends the
                // text unchanged.
                if (SBO.QuariFen.Addon.IsHanaConnection && options == QueryParsingOptions.ApplyQueryParsing)
                {
                    parsedSql = SBO.QuariFen.Control.QueryCacheDatabaseController.GetHanaFromTsql(sql);
                }

                _innerDataTable.ExecuteQuery(parsedSql);
            }
            catch (Exception ex)
            {
                // Any failure, from the rewrite or from the query itself, is thrown again as a
                // plain Exception whose message ends with the SQL that was run. For example,
                // "Invalid column: SQL: SELECT ...".
                throw new Exception(String.Format("{0}: SQL: {1}", ex.Message, parsedSql));
            }
        }

        private string _cachedUniqueId;

        public string UniqueId
        {
            // The UID is read from the COM table once and then kept, so LoadData and other
            // repeated calls do not query it again.
            get { return _cachedUniqueId ?? (_cachedUniqueId = _innerDataTable.UniqueID); }
        }

        public string GetValueAsString(string columnUid, int rowIndex = 0)
        {
            // Goes through GetInnerDataTableValue, so a COM failure names the column and row that
            // were asked for.
            return GetInnerDataTableValue(columnUid, rowIndex).ToString();
        }

        /// <summary>
        /// Abstracted from logic - to handle exception serialization with detailed information about the calling action.
        /// </summary>
        /// <param name="columnUid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private object GetInnerDataTableValue(string columnUid, int rowIndex)
        {
            try
            {
                // Only COMException is caught and wrapped; other exception types pass through
                // unchanged.
                return _innerDataTable.GetValue(columnUid, rowIndex);
            }
            catch (COMException ex)
            {
                // The original exception is kept as the inner exception, and the message gains the
                // column UID and row index. For example, "... - columnUid=Qty, rowIndex=4".
                throw new COMException(String.Format("{0} - columnUid={1}, rowIndex={2}", ex.Message, columnUid, rowIndex), ex);
            }
        }

        public bool GetValueAsBoolean(string columnUid, int rowIndex)
        {
            // The cell's text is upper-cased before the compare, so "Y" and "y" both give true.
            // "N", an empty cell and any other text give false.
            return GetInnerDataTableValue(columnUid, rowIndex).ToString().ToUpperInvariant() == "Y";
        }

        public DateTime GetValueAsDateTime(string columnUid, int rowIndex)
        {
            // Read directly rather than through GetInnerDataTableValue, so a COM failure here
            // carries no column or row in its message.
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);
            try
            {
                // A null cell or one whose text is empty returns DateTime.MinValue rather than
                // throwing. Any other value goes through Convert.ToDateTime with the current
                // culture.
                return valueAsObject==null || string.IsNullOrEmpty(valueAsObject.ToString()) ? DateTime.MinValue : Convert.ToDateTime(valueAsObject);
            }
            catch (FormatException ex)
            {
                // Wraps the parse failure and keeps it as the inner exception. The message adds
                // the raw value that could not be read as a date.
                throw new FormatException(String.Format("{0} - valueAsObject={1}", ex.Message, valueAsObject), ex);
            }

        }

        public int GetValueAsInteger(string columnUid, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);
            // An empty cell gives 0. A cell holding a double such as 2.5 is rounded to even by
            // Convert.ToInt32, giving 2, while 3.5 gives 4. A string such as "12.5" throws
            // FormatException.
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToInt32(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(string columnUid, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);
            // An empty or null cell gives 0. The invariant culture means a string value must use
            // "." as its decimal point.
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToDouble(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public decimal GetValueAsDecimal(string columnUid, int rowIndex)
        {
            // The value passes through double first, so the decimal carries only a double's
            // precision. An empty cell gives 0m.
            return Convert.ToDecimal(GetValueAsDouble(columnUid, rowIndex), CultureInfo.InvariantCulture);
        }

        public string GetValueAsString(int columnIndex, int rowIndex)
        {
            // These column-index overloads read the COM table directly, so a COM failure is not
            // wrapped with the index.
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString();
        }

        public bool GetValueAsBoolean(int columnIndex, int rowIndex)
        {
            // As with the UID overload, only "Y" in any case gives true.
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString().ToUpperInvariant() == "Y";
        }

        public DateTime GetValueAsDateTime(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);
            // Unlike the UID overload, a FormatException from Convert.ToDateTime here is not
            // wrapped with the raw value.
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToDateTime(valueAsObject) : DateTime.MinValue;
        }

        public int GetValueAsInteger(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);
            // An empty or null cell gives 0; otherwise Convert.ToInt32 runs with the invariant
            // culture.
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToInt32(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToDouble(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public decimal GetValueAsDecimal(int columnIndex, int rowIndex)
        {
            // Reads as double first, then converts, so an empty cell gives 0m.
            return Convert.ToDecimal(GetValueAsDouble(columnIndex, rowIndex), CultureInfo.InvariantCulture);
        }

        public void SetValue(string columnUid, int rowIndex, decimal value)
        {
            // A decimal is turned into a double here and then stored through the double overload.
            // For example, 12.50m is written as 12.5.
            SetValue(columnUid, rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(string columnUid, int rowIndex, int value)
        {
            // The cast to object routes the value to the general overload, so it gets the same
            // null handling and error wrapping.
            SetValue(columnUid, rowIndex, (object)value);
        }

        public void SetValue(string columnUid, int rowIndex, double value)
        {
            SetValue(columnUid, rowIndex, (object)value);
        }

        public void SetValue(string columnUid, int rowIndex, object value)
        {
            try
            {
                // A null value is written as an empty string, so the cell is blanked instead of
                // the COM call receiving null.
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    // value can never be a decimal as all UI columns are doubles
                    if (value is decimal)
                    {
                        value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    }
                }
                _innerDataTable.SetValue(columnUid, rowIndex, value);
            }
            catch (Exception ex)
            {
                // Wraps any failure in a plain Exception whose message names the column and the
                // value being written. The original exception appears only as its message text.
                throw new Exception(String.Format("Error setting datatable value for column: '{0}' with value: '{1}' ({2})", columnUid, value, ex.Message));
            }
        }

        public void SetValue(string columnUid, int rowIndex, bool value)
        {
            try
            {
                // Booleans are stored as "Y" or "N", the same text that GetValueAsBoolean tests
                // for.
                _innerDataTable.SetValue(columnUid, rowIndex, (value ? "Y" : "N"));
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error setting datatable value for column: '{0}' with value: '{1}' ({2})", columnUid, (value ? "Y" : "N"), ex.Message));
            }
        }

        public void SetValue(int columnIndex, int rowIndex, object value)
        {
            try
            {
                // Same null and decimal handling as the UID-based overload, with the column picked
                // by position instead.
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    // value can never be a decimal as all UI columns are doubles
                    if (value is decimal)
                    {
                        value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    }
                }
                _innerDataTable.SetValue(columnIndex, rowIndex, value);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error setting datatable value for index: '{0}' with value: '{1}' ({2})", columnIndex, value, ex.Message));
            }
        }

        public void SetValue(int columnIndex, int rowIndex, bool value)
        {
            try
            {
                // Stores "Y" or "N" by column position, matching the read in
                // GetValueAsBoolean(int, int).
                _innerDataTable.SetValue(columnIndex, rowIndex, (value ? "Y" : "N"));
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Error setting datatable value for index: '{0}' with value: '{1}' ({2})", columnIndex, (value ? "Y" : "N"), ex.Message));
            }
        }

        /// <summary>
        /// Copies the content of the given data table into the inner data table.
        /// </summary>
        /// <param name="source"></param>
        public void CopyFrom(DataTable source)
        {
            // Passes straight to the COM table's CopyFrom; the cached row wrapper and UID are not
            // reset.
            _innerDataTable.CopyFrom(source);
        }

        public string SerializeAsXml(BoDataTableXmlSelect dataTableXmlSelect)
        {
            return InnerDataTable.SerializeAsXML(dataTableXmlSelect);
        }

        public void LoadSerializedXml(BoDataTableXmlSelect dataTableXmlSelect, string xml)
        {
            InnerDataTable.LoadSerializedXML(dataTableXmlSelect, xml);
        }

        public string GetSchema()
        {
            return InnerDataTable.GetSchema();
        }

        public string GetAsXml()
        {
            return _innerDataTable.GetAsXML();
        }

        public DataColumns Columns
        {
            get { return _innerDataTable.Columns; }
        }

        public void LoadFromXml(string xml)
        {
            _innerDataTable.LoadFromXML(xml);
        }

        public object GetValue(string columnUid, int rowIndex)
        {
            return _innerDataTable.GetValue(columnUid, rowIndex);
        }

        public object GetValue(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex);
        }

        public void LoadData(List<B1DataTableRow> data)
        {
            // Serializes the rows under this table's UID and loads them as data only, so the
            // existing column definitions are kept.
            LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, ConvertResultToXml(data, UniqueId));
        }

        /// <summary>
        /// Builds the XML text that LoadSerializedXml reads in dxs_DataOnly mode. Each row holds
        /// one Cell per column entry, containing its ColumnUid and the value as text. A row whose
        /// column list is empty still produces an empty Cells element.
        /// </summary>
        private static string ConvertResultToXml(IEnumerable<B1DataTableRow> result, string dataTableUid)
        {
            var sb = new StringBuilder();
            // The declaration says utf-16, which matches the encoding of a .NET string.
            sb.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\" ?>");
            sb.AppendFormat(@"<DataTable Uid=""{0}"">", dataTableUid);

            sb.AppendFormat("<Rows>");

            foreach (B1DataTableRow row in result)
            {
                sb.AppendFormat("<Row>");
                sb.AppendFormat("<Cells>");

                foreach (B1DataTableColumn col in row.Columns)
                {
                    sb.AppendFormat("<Cell>");
                    sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", col.Uid);

                    string valueToWrite;

                    // Each value type gets its own text form. Numbers use the invariant culture,
                    // so 1234.5 becomes "1234.5" and not "1234,5". Booleans become "Y" or "N". An
                    // unknown type throws ArgumentOutOfRangeException.
                    switch (col.Type)
                    {
                        case B1DataTableColumn.B1ColumnValueType.String:
                            valueToWrite = col.ValueAsString;
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Integer:
                            valueToWrite = col.ValueAsInteger.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Double:
                            valueToWrite = col.ValueAsDouble.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Decimal:
                            valueToWrite = col.ValueAsDecimal.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Bool:
                            valueToWrite = col.ValueAsBoolean ? "Y" : "N";
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Date:
                            // Dates are written as eight digits, year then month then day, with no
                            // separators or time part.
                            valueToWrite = col.ValueAsDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Only the value is escaped. The column UID is written as it stands.
                    sb.AppendFormat("<Value>{0}</Value>", TransformIllegalXmlChars(valueToWrite));

                    sb.AppendFormat("</Cell>");
                }
                sb.AppendFormat("</Cells>");
                sb.AppendFormat("</Row>");
            }
            sb.AppendFormat("</Rows>");
            sb.AppendFormat("</DataTable>");

            return sb.ToString();
        }

        private static string TransformIllegalXmlChars(string data)
        {
            // Entities are built with a "$AND$" marker and the ampersand pass runs before the
            // marker becomes "&", so only ampersands from the input get escaped. Replacing "<"
            // straight to "&lt;" first would have its "&" escaped again to "&amp;lt;". For example
            // "a<b&c" becomes "a&lt;b&amp;c". Input that already holds the literal text "$AND$" is
            // turned into "&" as well.
            return data.Replace("<", "$AND$lt;")
                       .Replace(">", "$AND$gt;")
                       .Replace("'", "$AND$apos;")
                       .Replace("\"", "$AND$quot;")
                       .Replace("&", "$AND$amp;")
                       .Replace("$AND$", "&");
        }
        #endregion

        #region ObjectGenerator

        /// <summary>
        /// Fills new T instances from table rows using the DataTableBinding property map. T needs a
        /// public parameterless constructor, because each row creates one with new T().
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            #region public funcs

            public static List<T> GetRecords(B1Form eventForm)
            {
                // Finds the table on the form from the DataTableBinding attribute on T, then reads
                // every row.
                return GetRecords(GetDataTableFromObject(eventForm, typeof(T)));
            }

            public static List<T> GetRecords(B1DataTable dt)
            {
                // A null table, for example when the form lookup gave nothing, is reported with a
                // plain Exception.
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }

                var result = new List<T>();
                // The third argument is false here, while GetRecord and LoadData pass true.
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T),
                                                                                                           B1PropertyIdentifierType
                                                                                                               .DataTableBinding, false);

                // The row count is read once, before the loop. A table with zero rows returns an
                // empty list.
                int rowCount = dt.Rows.Count;
                for (int i = 0; i < rowCount; i++)
                {
                    var object_To_Insert = new T();

                    GetValues(dt, i, object_To_Insert, propertyMap);

                    result.Add(object_To_Insert);
                }

                return result;
            }

            public static T GetRecord(B1Form eventForm, int index)
            {
                return GetRecord(GetDataTableFromObject(eventForm, typeof(T)), index);
            }

            public static T GetRecord(B1DataTable dt, int index)
            {
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }

                var object_To_Insert = new T();

                // The map is built again on each call, so reading many rows one by one repeats
                // this work.
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T),
                                                                                                           B1PropertyIdentifierType
                                                                                                               .DataTableBinding, true);

                // The index is used as given; a row outside the table's range fails inside the
                // typed getters.
                GetValues(dt, index, object_To_Insert, propertyMap);

                return object_To_Insert;
            }

            #endregion

            #region private functions

            /// <summary>
            /// Copies one row into the given object by walking the property map. The map's value
            /// type chooses the getter, and the result is set through reflection, so the property's
            /// type must match what that getter returns.
            /// </summary>
            static void GetValues(B1DataTable dt, int index, T @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsString(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Integer:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        // Hour values are stored as plain integers, so they are read the same way
                        // as Integer.
                        case B1ValueType.Hour:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Double:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsDouble(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Decimal:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsDecimal(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.DateTime:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsDateTime(map.PropertyIdentifier.Uid, index), null);
                            break;
                        // B1Time has no read path; any mapped property of this type makes the
                        // whole read throw.
                        case B1ValueType.B1Time:
                            throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                        case B1ValueType.Boolean:
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsBoolean(map.PropertyIdentifier.Uid, index), null);
                            break;
                        // The cell holds the enum's number (e.g. "1"), which is turned into the
                        // property's enum type.
                        case B1ValueType.Enum:
                            map.PropertyInfo.SetValue(@object, Enum.ToObject(map.PropertyInfo.PropertyType, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index)), null);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Used by both LoadData and ObjectGenerator to find a form's table from a type's
        /// DataTableBinding class attribute.
        /// </summary>
        private static B1DataTable GetDataTableFromObject(B1Form eventForm, Type type)
        {
            // The type must implement IB1Object; otherwise a plain Exception is thrown before any
            // attribute is read.
            if (!typeof(IB1Object).IsAssignableFrom(type))
            {
                throw new Exception("T does not have the correct interface implementation");
            }

            var information =
                ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.DataTableBinding);

            // Looks the table up on the form by the UID taken from the attribute.
            return eventForm.DataTables[information.Uid];
        }

        /// <summary>
        /// Uses the runtime type of the first object to find the target table on the form, then
        /// loads all objects into it.
        /// </summary>
        public static void LoadData(B1Form eventForm, IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords = true, B1DataTableLoadMethod loadMethod = B1DataTableLoadMethod.Code)
        {
            IB1Object instance = objects.FirstOrDefault();

            // An empty sequence returns here without touching any table, so
            // clearBeforeAddingRecords has no effect. This differs from the instance overload,
            // which still clears.
            if (instance != null)
            {
                GetDataTableFromObject(eventForm, instance.GetType()).LoadData(objects, clearBeforeAddingRecords, loadMethod);
            }
        }

        /// <summary>
        /// Loads the given objects into the data table, either via code or via XML.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="clearBeforeAddingRecords">Should the table be cleared before adding records</param>
        /// <param name="loadMethod"></param>
        public void LoadData(IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords = true, B1DataTableLoadMethod loadMethod = B1DataTableLoadMethod.Code)
        {
            // Runs before the empty check, so an empty sequence with the default argument leaves
            // the table without rows.
            if (clearBeforeAddingRecords)
            {
                Rows.Clear();
            }

            // The sequence is enumerated here, again in the load helpers, and by Count in the code
            // path. It must yield the same objects each time.
            IB1Object instance = objects.FirstOrDefault();

            if (instance != null)
            {
                // The map comes from the first object's type only. Every object must be of that
                // type for PropertyInfo.GetValue to succeed.
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(),
                                                                                                      B1PropertyIdentifierType
                                                                                                          .DataTableBinding, true);

                switch (loadMethod)
                {
                    case B1DataTableLoadMethod.Code:
                        LoadDataViaCode(objects, propertyMap);
                        break;
                    case B1DataTableLoadMethod.Xml:
                        LoadDataViaXml(objects, propertyMap);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("loadMethod");
                }
            }
        }

        /// <summary>
        /// Turns each object into a B1DataTableRow, then hands the whole list to LoadData, which
        /// writes it as one XML load.
        /// </summary>
        private void LoadDataViaXml(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            var result = new List<B1DataTableRow>();

            foreach (IB1Object obj in objects)
            {
                var row = new List<B1DataTableColumn>();

                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    B1DataTableColumn col;

                    object valueFromProperty = map.PropertyInfo.GetValue(obj, null);

                    // A null property is left out of that row's cells.
                    if (valueFromProperty != null)
                    {
                        switch (map.ValueType)
                        {
                            case B1ValueType.String:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (string)valueFromProperty);
                                break;
                            case B1ValueType.Integer:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (int)valueFromProperty);
                                break;
                            case B1ValueType.Hour:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (int)valueFromProperty);
                                break;
                            case B1ValueType.Double:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (double)valueFromProperty);
                                break;
                            case B1ValueType.Decimal:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (decimal)valueFromProperty);
                                break;
                            case B1ValueType.DateTime:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (DateTime)valueFromProperty);
                                break;
                            case B1ValueType.B1Time:
                                // B1Time cannot be written, so one such mapped property stops the
                                // whole load.
                                throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                            case B1ValueType.Boolean:
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     (bool)valueFromProperty);
                                break;
                            case B1ValueType.Enum:
                                // An enum is written as its number, as the read above expects.
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid,
                                                                     Convert.ToInt32(valueFromProperty, CultureInfo.InvariantCulture));
                                break;
                            // This switch has no NullableDateTime case, so a property mapped with
                            // that type throws here. LoadDataViaCode does handle it.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        row.Add(col);
                    }
                }

                // One row is added per object, even when every property was null and the cell list
                // is empty.
                result.Add(new B1DataTableRow(row));
            }

            // Calls the list overload, which loads the XML under this table's UID in data-only
            // mode.
            LoadData(result);
        }

        /// <summary>
        /// Adds one row per object in a single call, then writes each mapped property into its cell
        /// through the SetValue overloads.
        /// </summary>
        private void LoadDataViaCode(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            // New rows go after any existing ones. If the table was not cleared and already holds
            // 3 rows, the first object fills row 3 and the next fills row 4.
            int offset = Rows.Count;

            // All rows are added before any cell is written, so offset always points at an
            // existing row.
            Rows.Add(objects.Count());

            foreach (IB1Object obj in objects)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    object valueFromProperty = map.PropertyInfo.GetValue(obj, null);

                    // A null property is skipped, so that cell keeps whatever value the newly
                    // added row starts with.
                    if (valueFromProperty != null)
                    {
                        switch (map.ValueType)
                        {
                            case B1ValueType.String:
                                SetValue(map.PropertyIdentifier.Uid, offset, (string)valueFromProperty);
                                break;
                            case B1ValueType.Integer:
                                SetValue(map.PropertyIdentifier.Uid, offset, (int)valueFromProperty);
                                break;
                            case B1ValueType.Hour:
                                SetValue(map.PropertyIdentifier.Uid, offset, (int)valueFromProperty);
                                break;
                            case B1ValueType.Double:
                                SetValue(map.PropertyIdentifier.Uid, offset, (double)valueFromProperty);
                                break;
                            case B1ValueType.Decimal:
                                SetValue(map.PropertyIdentifier.Uid, offset, (decimal)valueFromProperty);
                                break;
                            case B1ValueType.DateTime:
                                // DateTime is boxed and lands in the object overload of SetValue.
                                SetValue(map.PropertyIdentifier.Uid, offset, (DateTime)valueFromProperty);
                                break;
                            case B1ValueType.NullableDateTime:
                                // A DateTime? reaches here only when it has a value, because null
                                // was filtered out above. It is boxed as a plain DateTime.
                                SetValue(map.PropertyIdentifier.Uid, offset, (DateTime?)valueFromProperty);
                                break;
                            case B1ValueType.B1Time:
                                throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                            case B1ValueType.Boolean:
                                SetValue(map.PropertyIdentifier.Uid, offset, (bool)valueFromProperty);
                                break;
                            case B1ValueType.Enum:
                                // The boxed enum goes to the object overload as it is, unlike the
                                // XML path, which writes the enum's number.
                                SetValue(map.PropertyIdentifier.Uid, offset, valueFromProperty);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }


                }

                // Advances once per object, so object n is written to row offset + n.
                offset++;
            }
        }
    }
}
