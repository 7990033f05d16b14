// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): a form's data table (columns, rows,
// values), filled by the code or by a query on the company database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    public class DataColumn
    {
        internal DataColumn(DataTable table) { Table = table; }

        internal DataTable Table { get; }
        public string Name { get; internal set; }
        public string Description { get { return Name; } }
        public BoFieldsType Type { get; internal set; }
        public int MaxLength { get; internal set; }

        /// <summary>
        /// Cells always gives null in this stub, whereas the client returns the column's collection
        /// of cells.
        /// </summary>
        public object Cells { get { return null; } }
    }

    public class IDataColumns : IEnumerable
    {
        internal readonly List<DataColumn> List = new List<DataColumn>();
        internal DataTable Table;

        public int Count { get { return List.Count; } }

        public DataColumn Add(string UID, BoFieldsType ColFieldType, int MaxLength = 0)
        {
            if (Find(UID) != null) throw Error.Com("DataColumn - Already exists [" + UID + "]");
            var c = new DataColumn(Table) { Name = UID, Type = ColFieldType, MaxLength = MaxLength };
            List.Add(c);
            foreach (var row in Table.RowList) row.Add(Table.DefaultFor(ColFieldType));
            return c;
        }

        public DataColumn Item(object Index)
        {
            if (Index is int i) return List[i];
            var c = Find(Convert.ToString(Index));
            if (c == null) throw Error.Com("DataColumn - Not found [" + Index + "]");
            return c;
        }

        internal DataColumn Find(string uid) { return List.FirstOrDefault(x => string.Equals(x.Name, uid, StringComparison.OrdinalIgnoreCase)); }

        internal int IndexOf(object col)
        {
            if (col is int i) return i;
            var c = Find(Convert.ToString(col));
            if (c == null) throw Error.Com("DataColumn - Not found [" + col + "]");
            return List.IndexOf(c);
        }

        public void Remove(object Index) { int i = IndexOf(Index); List.RemoveAt(i); foreach (var r in Table.RowList) r.RemoveAt(i); }

        public IEnumerator GetEnumerator() { return List.ToList().GetEnumerator(); }
    }

    public class DataColumns : IDataColumns
    {
    }

    public class IDataRows
    {
        private readonly DataTable _table;

        internal IDataRows(DataTable table) { _table = table; }

        public int Count { get { return _table.RowList.Count; } }

        /// <summary>The current row.</summary>
        public int Offset { get; set; }

        public void Add(int Count = 1)
        {
            for (int i = 0; i < Count; i++)
            {
                _table.RowList.Add(_table.Columns.List.Select(c => _table.DefaultFor(c.Type)).ToList());
            }
        }

        public void Remove(int RowIndex) { _table.RowList.RemoveAt(RowIndex); }

        public void Clear() { _table.RowList.Clear(); _table.RowsCleared?.Invoke(); }
    }

    public class DataRows : IDataRows
    {
        internal DataRows(DataTable table) : base(table) { }
    }

    public class DataTable
    {
        internal readonly List<List<object>> RowList = new List<List<object>>();

        public DataTable()
        {
            Columns = new DataColumns { Table = this };
            Rows = new DataRows(this);
        }

        public string UniqueID { get; internal set; }
        public DataColumns Columns { get; }
        public DataRows Rows { get; }
        public bool IsEmpty { get { return RowList.Count == 0; } }

        internal object DefaultFor(BoFieldsType t)
        {
            switch (t)
            {
                case BoFieldsType.ft_Integer:
                case BoFieldsType.ft_ShortNumber: return 0;
                case BoFieldsType.ft_Date: return new DateTime(1899, 12, 30);
                case BoFieldsType.ft_AlphaNumeric:
                case BoFieldsType.ft_Text:
                case BoFieldsType.ft_NotDefined: return "";
                default: return 0.0;
            }
        }

        /// <summary>A query that found nothing leaves the client's table one blank row to read (its Rows stay empty here).</summary>
        private bool _queriedEmpty;

        public object GetValue(object Column, int rowIndex)
        {
            if (_queriedEmpty && rowIndex == 0 && RowList.Count == 0) return DefaultFor(Columns.List[Columns.IndexOf(Column)].Type);
            return RowList[rowIndex][Columns.IndexOf(Column)];
        }

        public void SetValue(object Column, int rowIndex, object Value)
        {
            int c = Columns.IndexOf(Column);
            BoFieldsType t = Columns.List[c].Type;
            RowList[rowIndex][c] = Convert(Value, t);
        }

        internal static object Convert(object v, BoFieldsType t)
        {
            if (v == null || v is DBNull) return null;
            // An enum passed through COM arrives as its number.
            if (v is Enum) v = System.Convert.ToInt32(v, CultureInfo.InvariantCulture);
            try
            {
                switch (t)
                {
                    case BoFieldsType.ft_Integer:
                    case BoFieldsType.ft_ShortNumber:
                        return v is string s && s.Length == 0 ? 0 : System.Convert.ToInt32(v, CultureInfo.InvariantCulture);
                    case BoFieldsType.ft_Date:
                        if (v is string ds)
                        {
                            if (ds.Length == 0) return new DateTime(1899, 12, 30);
                            if (DateTime.TryParseExact(ds, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)) return d;
                        }

                        return System.Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                    case BoFieldsType.ft_AlphaNumeric:
                    case BoFieldsType.ft_Text:
                    case BoFieldsType.ft_NotDefined:
                        return Database.AsText(v);
                    default:
                        return v is string fs && fs.Length == 0 ? 0.0 : System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return v;
            }
        }

        /// <summary>Called when the rows are cleared or loaded again: a grid showing the table drops its selected rows, as in the client.</summary>
        internal Action RowsCleared;

        /// <summary>Counts the clears that drop the columns: a grid showing the table then starts its columns afresh.</summary>
        internal int Generation;

        public void Clear()
        {
            Rows.Clear();
            Columns.List.Clear();
            Generation++;
        }

        /// <summary>
        /// Runs the query on the company database; its columns and rows replace the table's, and a grid showing it
        /// starts its columns afresh (kinds, captions, valid values), as in the client. A failed query leaves the
        /// table without columns and rows.
        /// </summary>
        public void ExecuteQuery(string QueryStr)
        {
            System.Data.DataTable result;
            try
            {
                result = Database.Query(QueryStr);
            }
            catch (Exception)
            {
                Clear();
                throw;
            }

            Load(result);
        }

        /// <summary>The result's columns and rows replace the table's.</summary>
        internal void Load(System.Data.DataTable result)
        {
            Rows.Clear();
            Columns.List.Clear();
            Generation++;
            _queriedEmpty = result.Rows.Count == 0;
            foreach (System.Data.DataColumn c in result.Columns)
            {
                Columns.List.Add(new DataColumn(this) { Name = c.ColumnName, Type = Database.FieldType(c.DataType), MaxLength = c.MaxLength > 0 ? c.MaxLength : 254 });
            }

            foreach (System.Data.DataRow r in result.Rows)
            {
                RowList.Add(result.Columns.Cast<System.Data.DataColumn>().Select(c =>
                {
                    BoFieldsType t = Database.FieldType(c.DataType);
                    return r[c] is DBNull ? DefaultFor(t) : Convert(r[c], t);
                }).ToList());
            }
        }

        public void CopyFrom(DataTable source)
        {
            Clear();
            foreach (var c in source.Columns.List) Columns.List.Add(new DataColumn(this) { Name = c.Name, Type = c.Type, MaxLength = c.MaxLength });
            foreach (var r in source.RowList) RowList.Add(r.ToList());
        }

        public string GetAsXML()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("<DataTable Uid=\"{0}\"><Columns>", Esc(UniqueID));
            foreach (var c in Columns.List) sb.AppendFormat("<Column Uid=\"{0}\" Type=\"{1}\" MaxLength=\"{2}\"/>", Esc(c.Name), (int)c.Type, c.MaxLength);
            sb.Append("</Columns>");
            sb.Append(RowsXml());
            return sb.Append("</DataTable>").ToString();
        }

        public string SerializeAsXML(BoDataTableXmlSelect Option)
        {
            return Option == BoDataTableXmlSelect.dxs_DataOnly ? "<DataTable Uid=\"" + Esc(UniqueID) + "\">" + RowsXml() + "</DataTable>" : GetAsXML();
        }

        private string RowsXml()
        {
            var sb = new System.Text.StringBuilder("<Rows>");
            foreach (var r in RowList)
            {
                sb.Append("<Row><Cells>");
                for (int i = 0; i < Columns.List.Count; i++)
                {
                    sb.AppendFormat("<Cell><ColumnUid>{0}</ColumnUid><Value>{1}</Value></Cell>", Esc(Columns.List[i].Name), Esc(Database.AsText(r[i])));
                }

                sb.Append("</Cells></Row>");
            }

            return sb.Append("</Rows>").ToString();
        }

        /// <summary>Reads the XML GetAsXML writes (columns, when given, replace the table's).</summary>
        public void LoadFromXML(string XmlStr)
        {
            var doc = new XmlDocument();
            doc.LoadXml(XmlStr);
            var cols = doc.GetElementsByTagName("Column");
            if (cols.Count > 0)
            {
                Clear();
                foreach (XmlElement c in cols)
                {
                    int.TryParse(c.GetAttribute("Type"), out int t);
                    int.TryParse(c.GetAttribute("MaxLength"), out int len);
                    Columns.List.Add(new DataColumn(this) { Name = c.GetAttribute("Uid"), Type = (BoFieldsType)t, MaxLength = len });
                }
            }
            else
            {
                Rows.Clear();
            }

            foreach (XmlElement row in doc.GetElementsByTagName("Row"))
            {
                Rows.Add();
                foreach (XmlElement cell in row.GetElementsByTagName("Cell"))
                {
                    string col = cell["ColumnUid"]?.InnerText;
                    if (col != null && Columns.Find(col) != null) SetValue(col, RowList.Count - 1, cell["Value"]?.InnerText ?? "");
                }
            }
        }

        /// <summary>The columns as XML (no rows).</summary>
        public string GetSchema()
        {
            var sb = new System.Text.StringBuilder("<DataTable Uid=\"" + Esc(UniqueID) + "\"><Columns>");
            foreach (var c in Columns.List) sb.AppendFormat("<Column Uid=\"{0}\" Type=\"{1}\" MaxLength=\"{2}\"/>", Esc(c.Name), (int)c.Type, c.MaxLength);
            return sb.Append("</Columns></DataTable>").ToString();
        }

        /// <summary>
        /// The option is ignored here and the call works as LoadFromXML does, so Column elements in
        /// the XML replace the table's columns whatever option is passed, whereas the client loads
        /// only the part the option selects.
        /// </summary>
        public void LoadSerializedXML(BoDataTableXmlSelect Option, string XmlStr) { LoadFromXML(XmlStr); }

        private static string Esc(string s) { return System.Security.SecurityElement.Escape(s ?? ""); }
    }
}
