/*
 * Runs a report query and turns its result into a read-only DataTable. CreateDataTable reads every
 * row into SqlRow and SqlColumn holders and notes each column's name and type. It parses the
 * configuration's format string through FormatParser to pair 1-based column numbers with their
 * settings, and builds SqlColumnFormat descriptions from them. It then adds one typed DataTable
 * column per description and copies the held rows in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using SBO;
using SBO.DataAccess;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public class SqlToDataLayerController
    {
        /// <summary>
        /// Converts the sql query into a <seealso cref="DataTable"/> based on column names and values.
        /// </summary>
        /// <param name="sqlData">The SQL to convert into a <seealso cref="DataTable"/></param>
        /// <param name="configuration">The Universal Function SQL Report configuration</param>
        public DataTable CreateDataTable(string sqlData, ConfigurationSqlReport configuration)
        {
            // Rows are held in memory while the reader is open and are copied into the table only
            // after the columns exist.
            List<SqlRow> sqlData1 = new List<SqlRow>();
            // Keyed by 1-based column number, so the keys line up with FormatEntry.ColumnNo.
            Dictionary<int, KeyValuePair<string, DataLayerColumnType>> columnNamesAndType 
                = new Dictionary<int, KeyValuePair<string, DataLayerColumnType>>();

            using (IDataLayerReader result = DataLayer.GetRecords(sqlData, QueryParsingOptions.NoReadOnlyModify))
            {
                int columnCount = result.ColumnCount;

                foreach (IDataLayerReaderRow reader in result.Rows)
                {
                    SqlColumn[] columns = new SqlColumn[columnCount];
                    for (int i = 0; i < columnCount; i++)
                    {
                        DataLayerColumnType type = reader.GetColumnType(i);

                        // Names and types are recorded only while reading the first row. When the
                        // query returns no rows the dictionary stays empty, and the result is a
                        // table with no columns and no rows.
                        if (columnNamesAndType.Count < columnCount)
                        {
                            string columnName = reader.GetColumnName(i);
                            KeyValuePair<string, DataLayerColumnType> currentColumn = new KeyValuePair<string, DataLayerColumnType>(columnName, type);
                            columnNamesAndType.Add(i + 1, currentColumn);
                        }

                        object value;

                        // Each cell is read with the getter that matches its reported type. Any
                        // type other than String, Int, Double or DateTime throws, which the chart
                        // path in SqlReportVarsForm catches and shows as an SQL error.
                        switch (type)
                        {
                            case DataLayerColumnType.String:
                                value = reader.GetValueAsString(i);
                                break;
                            case DataLayerColumnType.Int:
                                value = reader.GetValueAsInteger(i);
                                break;
                            case DataLayerColumnType.Double:
                                value = reader.GetValueAsDouble(i);
                                break;
                            case DataLayerColumnType.DateTime:
                                value = reader.GetValueAsDateTime(i);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        columns[i] = new SqlColumn(value);
                    }

                    SqlRow row = new SqlRow(columns);

                    sqlData1.Add(row);
                }
            }

            //Format the current data
            List<FormatEntry> formats = FormatParser.GetEntriesFromFormat(configuration.Format);

            //Create the column data
            List<SqlColumnFormat> columnFormats = new List<SqlColumnFormat>();
            
            foreach (var columnNamesAndTypePair in columnNamesAndType)
            {
                DataLayerColumnType dataLayerColumnType = columnNamesAndTypePair.Value.Value;

                // FirstOrDefault takes the first format entry for this column number, so any later
                // entry for the same column is ignored.
                FormatEntry formatEntryData =
                    formats.FirstOrDefault(x => x.ColumnNo == columnNamesAndTypePair.Key);

                string caption;
                bool sum;
                string objectType;

                if (formatEntryData != null)
                {
                    // A caption from the format wins over the query's column name, and an empty
                    // caption falls back to that name.
                    caption = !string.IsNullOrEmpty(formatEntryData.Caption)
                              ? formatEntryData.Caption
                              : columnNamesAndTypePair.Value.Key;

                    sum = formatEntryData.Sum;
                    objectType = formatEntryData.GoldenArrowType;
                }
                else
                {
                    caption = columnNamesAndTypePair.Value.Key;
                    sum = false;
                    objectType = string.Empty;
                }

                // The data layer type is cast to SqlColumnFormatType by its integer value. The two
                // enums must keep matching numbers for the switch below to reach a known case.
                columnFormats.Add(new SqlColumnFormat(columnNamesAndTypePair.Value.Key, caption, 
                    (SqlColumnFormatType)Convert.ToInt32(dataLayerColumnType),
                    sum, objectType));
            }

            //Create the data table
            DataTable t = new DataTable("Data");

            // Maps each format type to a .NET column type; Double data goes into a decimal column.
            foreach (SqlColumnFormat sqlColumnReader in columnFormats)
            {
                Type dataTableType;
                switch (sqlColumnReader.Type)
                {
                    case SqlColumnFormatType.String:
                        dataTableType = typeof(string);
                        break;
                    
                    case SqlColumnFormatType.Integer:
                        dataTableType = typeof(int);
                        break;
                       
                    case SqlColumnFormatType.Decimal:
                        dataTableType = typeof(decimal);
                        break;
                       
                    case SqlColumnFormatType.DateTime:
                        dataTableType = typeof(DateTime);
                        break;
                       
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Columns are named by the query's column names, so two result columns with the
                // same name make Columns.Add throw a DuplicateNameException.
                var col = t.Columns.Add(sqlColumnReader.ColName, dataTableType);
                // Read-only blocks edits to values once rows are in the table.
                col.ReadOnly = true;
            }
            
            //Fill in data
            foreach (SqlRow currentRow in sqlData1)
            {
                // Cell values are passed in the query's column order, which is the same order the
                // columns were added.
                List<object> stringRow = currentRow.Columns.Select(sqlColumn => sqlColumn.Value).ToList();
                t.Rows.Add(stringRow.ToArray());
            }
            return t;
        }
    }

    /// <summary>
    /// Holds the cells of one query row in column order.
    /// </summary>
    public class SqlRow
    {
        public SqlColumn[] Columns { get; set; }

        public SqlRow(SqlColumn[] columns)
        {
            Columns = columns;
        }

        public SqlRow()
        {
        }

        /// <summary>
        /// Writes each cell in brackets, e.g. "[1][Smith][12.5]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            foreach (SqlColumn currentCell in Columns)
            {
                string currentCellString = currentCell.Value.ToString();
                result.AppendFormat("[{0}]", currentCellString);
            }

            return result.ToString();
        }
    }

    public class SqlColumn
    {
        public object Value { get; set; }

        public SqlColumn(object value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public SqlColumn()
        {
        }
    }
    
    /// <summary>
    /// Describes one result column: its query name, its display caption, its value type, whether it
    /// is summed, and its golden arrow type from the format.
    /// </summary>
    public class SqlColumnFormat
    {
        public string ColName { get; set; }
        public string Caption { get; set; }
        public SqlColumnFormatType Type { get; set; }
        public bool SumColumn { get; set; }
        public string ObjectType { get; set; }

        public SqlColumnFormat(string colName, string caption, SqlColumnFormatType type, bool sumColumn, string objectType)
        {
            ColName = colName;
            Caption = caption;
            Type = type;
            SumColumn = sumColumn;
            ObjectType = objectType;
        }

        public SqlColumnFormat()
        { }

        public override string ToString()
        {
            return string.Format("Caption: {0} - Type: {1} - SumColumn: {2}, ObjectType: {3}",
                             Caption, Type, SumColumn, ObjectType);
        }
    }
}
