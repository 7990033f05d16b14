// Stand-in for the ERP client's DI API: user tables. UserTable reads and writes rows of "@Name"
// (Code, Name and the U_ fields) in the stand-in's SQLite company database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    public class IUserTables
    {
        /// <summary>The user table by name without '@' (or by position in OUTB).</summary>
        public UserTable Item(object Index)
        {
            ClientTables.Ensure("OUTB");
            string name;
            if (Index is string s)
            {
                name = s.TrimStart('@');
            }
            else
            {
                var r = StandInDatabase.Select("SELECT TableName FROM OUTB ORDER BY TableName LIMIT 1 OFFSET @i", Meta.P("@i", Convert.ToInt32(Index, CultureInfo.InvariantCulture)));
                if (r.Rows.Count == 0) throw new System.Runtime.InteropServices.COMException("Item - Index out of range");
                name = Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture);
            }
            if (!StandInDatabase.TableExists("@" + name))
            {
                throw new System.Runtime.InteropServices.COMException("Item - The table '" + name + "' is not found");
            }
            return new UserTable(name);
        }

        public int Count
        {
            get
            {
                ClientTables.Ensure("OUTB");
                return Convert.ToInt32(StandInDatabase.Select("SELECT COUNT(*) FROM OUTB").Rows[0][0], CultureInfo.InvariantCulture);
            }
        }
    }

    public class UserTables : IUserTables
    {
    }

    /// <summary>Values of one row, by column, over a table's columns (the U_ fields of a user table or object).</summary>
    internal class RowValues : IRowSource
    {
        private readonly Func<string> _table;
        private readonly Func<string, bool> _include;
        private readonly Func<Dictionary<string, object>> _values;
        private List<string> _columns;
        private List<BoFieldTypes> _types;
        private List<int> _sizes;
        private HashSet<string> _times;
        private readonly Dictionary<string, object> _own = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal RowValues(Func<string> table, Func<string, bool> include, Func<Dictionary<string, object>> values = null)
        {
            _table = table;
            _include = include;
            _values = values;
        }

        /// <summary>The row's values by column (the object's own, or the current line's).</summary>
        internal Dictionary<string, object> Values
        {
            get { return _values != null ? _values() : _own; }
        }

        private void Describe()
        {
            if (_columns != null) return;
            _columns = new List<string>();
            _types = new List<BoFieldTypes>();
            _sizes = new List<int>();
            _times = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var table = _table();
            if (table == null || !StandInDatabase.TableExists(table)) return;
            var info = StandInDatabase.Select("PRAGMA table_info(" + StandInDatabase.Quote(table) + ")");
            foreach (var row in info.Rows)
            {
                var name = Convert.ToString(row[1], CultureInfo.InvariantCulture);
                if (!_include(name)) continue;
                var declared = Convert.ToString(row[2], CultureInfo.InvariantCulture).ToUpperInvariant();
                var probe = new QueryResult { Names = { name }, DeclaredTypes = { declared } };
                _columns.Add(name);
                _types.Add(probe.FieldType(0));
                if (declared == StandInDatabase.TimeType) _times.Add(name);
                var size = System.Text.RegularExpressions.Regex.Match(declared, @"\((\d+)\)");
                _sizes.Add(size.Success ? int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : 0);
            }
        }

        /// <summary>Forgets the column list, so columns added since are seen.</summary>
        internal void Refresh()
        {
            _columns = null;
        }

        internal IEnumerable<string> ColumnNames
        {
            get
            {
                Describe();
                return _columns;
            }
        }

        internal void Clear()
        {
            Values.Clear();
        }

        public string TableName
        {
            get { return _table(); }
        }

        public int ColumnCount
        {
            get
            {
                Describe();
                return _columns.Count;
            }
        }

        public string ColumnName(int index)
        {
            Describe();
            return _columns[index];
        }

        public BoFieldTypes ColumnType(int index)
        {
            Describe();
            return _types[index];
        }

        public int ColumnSize(int index)
        {
            Describe();
            return _sizes[index];
        }

        public object GetValue(int index)
        {
            object v;
            Values.TryGetValue(ColumnName(index), out v);
            if (_times.Contains(ColumnName(index)))
            {
                // A time field reads as a DateTime on the empty date, from the number HHmm it holds.
                var hhmm = v == null || v is DBNull ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
                return new DateTime(1899, 12, 30, hhmm / 100, hhmm % 100, 0);
            }
            return QueryResult.Convert(v, ColumnType(index));
        }

        public bool IsNull(int index)
        {
            object v;
            return !Values.TryGetValue(ColumnName(index), out v) || v == null || v is DBNull;
        }

        public void SetValue(int index, object value)
        {
            var name = ColumnName(index);
            var type = ColumnType(index);
            if (_times.Contains(name) && value is DateTime time)
            {
                value = time.Hour * 100 + time.Minute;
            }
            Values[name] = Normalize(value, type);
        }

        /// <summary>A value as the column stores it (DI accepts strings for every type).</summary>
        internal static object Normalize(object value, BoFieldTypes type)
        {
            if (value == null) return null;
            switch (type)
            {
                case BoFieldTypes.db_Numeric:
                    if (value is string s && s.Length == 0) return null;
                    return Convert.ToInt64(value is Enum ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
                case BoFieldTypes.db_Float:
                    if (value is string f && f.Length == 0) return null;
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case BoFieldTypes.db_Date:
                    if (value is DateTime d) return StandInDatabase.ToDbValue(d);
                    var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    if (text.Length == 0) return null;
                    var parsed = QueryResult.Convert(text, BoFieldTypes.db_Date);
                    if (parsed is DateTime pd) return StandInDatabase.ToDbValue(pd);
                    DateTime any;
                    if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out any)) return StandInDatabase.ToDbValue(any);
                    throw new System.Runtime.InteropServices.COMException("Invalid date value: " + text);
                default:
                    return StandInDatabase.ToDbValue(value);
            }
        }
    }

    public class IUserFields
    {
        private readonly Fields _fields;

        internal IUserFields(IRowSource source)
        {
            _fields = new Fields(source);
        }

        public Fields Fields
        {
            get { return _fields; }
        }
    }

    public class UserFields : IUserFields
    {
        internal UserFields(IRowSource source) : base(source)
        {
        }
    }

    /// <summary>A row of user table "@TableName": GetByKey loads it, Add/Update/Remove write it.</summary>
    public class IUserTable
    {
        private readonly string _name;
        private readonly RowValues _row;
        private readonly UserFields _userFields;
        private string _loadedCode;

        internal IUserTable(string name)
        {
            _name = name;
            _row = new RowValues(() => "@" + _name, c => c.StartsWith("U_", StringComparison.OrdinalIgnoreCase));
            _userFields = new UserFields(_row);
            Code = string.Empty;
            Name = string.Empty;
        }

        public string TableName
        {
            get { return _name; }
        }

        public string Name { get; set; }

        public string Code { get; set; }

        public string TableDescription
        {
            get
            {
                ClientTables.Ensure("OUTB");
                var r = StandInDatabase.Select("SELECT Descr FROM OUTB WHERE TableName = @t", Meta.P("@t", _name));
                return r.Rows.Count > 0 ? Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture) : string.Empty;
            }
        }

        /// <summary>The loaded row as XML (Code, Name and the user fields).</summary>
        public string GetAsXML()
        {
            var row = new System.Xml.Linq.XElement("row", new System.Xml.Linq.XElement("Code", Code), new System.Xml.Linq.XElement("Name", Name));
            foreach (var column in _row.ColumnNames)
            {
                object v;
                _row.Values.TryGetValue(column, out v);
                row.Add(new System.Xml.Linq.XElement(column, Convert.ToString(v, CultureInfo.InvariantCulture)));
            }
            return new System.Xml.Linq.XElement("BOM", new System.Xml.Linq.XElement("BO", new System.Xml.Linq.XElement("AdmInfo", new System.Xml.Linq.XElement("Object", "oUserTables")),
                new System.Xml.Linq.XElement(System.Xml.XmlConvert.EncodeName("@" + _name), row))).ToString();
        }

        public void SaveXML(ref string fileName)
        {
            System.IO.File.WriteAllText(fileName, GetAsXML());
        }

        public void SaveToFile(string fileName)
        {
            System.IO.File.WriteAllText(fileName, GetAsXML());
        }

        public UserFields UserFields
        {
            get { return _userFields; }
        }

        private string Table
        {
            get { return StandInDatabase.Quote("@" + _name); }
        }

        public bool GetByKey(string Code)
        {
            _row.Refresh();
            var r = StandInDatabase.Select("SELECT * FROM " + Table + " WHERE Code = @c", Meta.P("@c", Code));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            _row.Clear();
            for (var i = 0; i < r.Names.Count; i++)
            {
                var v = r.Rows[0][i];
                if (string.Equals(r.Names[i], "Code", StringComparison.OrdinalIgnoreCase)) this.Code = Convert.ToString(v, CultureInfo.InvariantCulture);
                else if (string.Equals(r.Names[i], "Name", StringComparison.OrdinalIgnoreCase)) Name = v is DBNull ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);
                else _row.Values[r.Names[i]] = v is DBNull ? null : v;
            }
            _loadedCode = this.Code;
            StandInState.ClearError();
            return true;
        }

        public int Add()
        {
            _row.Refresh();
            if (string.IsNullOrEmpty(Code))
            {
                return StandInState.Fail(Meta.Invalid, "Code is missing");
            }
            if (StandInDatabase.Select("SELECT 1 FROM " + Table + " WHERE Code = @c", Meta.P("@c", Code)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: @" + _name);
            }
            var columns = new List<string> { "Code", "Name" };
            var parameters = Meta.P("@p0", Code, "@p1", string.IsNullOrEmpty(Name) ? Code : Name);
            foreach (var column in _row.ColumnNames)
            {
                object v;
                if (!_row.Values.TryGetValue(column, out v)) continue;
                parameters["@p" + columns.Count] = v;
                columns.Add(column);
            }
            try
            {
                StandInDatabase.Execute("INSERT INTO " + Table + " (" + string.Join(", ", columns.Select(StandInDatabase.Quote)) + ") VALUES (" +
                    string.Join(", ", Enumerable.Range(0, columns.Count).Select(i => "@p" + i)) + ")", parameters);
            }
            catch (Mono.Data.Sqlite.SqliteException ex)
            {
                return StandInState.Fail(Meta.AlreadyExists, ex.Message);
            }
            _loadedCode = Code;
            return StandInState.Succeed(Code);
        }

        public int Update()
        {
            _row.Refresh();
            var key = _loadedCode ?? Code;
            if (string.IsNullOrEmpty(key) || StandInDatabase.Select("SELECT 1 FROM " + Table + " WHERE Code = @c", Meta.P("@c", key)).Rows.Count == 0)
            {
                return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            }
            var sets = new List<string> { "Name = @name" };
            var parameters = Meta.P("@key", key, "@name", Name ?? string.Empty);
            var i = 0;
            foreach (var column in _row.ColumnNames)
            {
                object v;
                if (!_row.Values.TryGetValue(column, out v)) continue;
                sets.Add(StandInDatabase.Quote(column) + " = @p" + i);
                parameters["@p" + i++] = v;
            }
            StandInDatabase.Execute("UPDATE " + Table + " SET " + string.Join(", ", sets) + " WHERE Code = @key", parameters);
            return StandInState.Succeed();
        }

        public int Remove()
        {
            var key = _loadedCode ?? Code;
            if (string.IsNullOrEmpty(key) || StandInDatabase.Execute("DELETE FROM " + Table + " WHERE Code = @c", Meta.P("@c", key)) == 0)
            {
                return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            }
            _loadedCode = null;
            return StandInState.Succeed();
        }
    }

    public class UserTable : IUserTable
    {
        internal UserTable(string name) : base(name)
        {
        }
    }
}
