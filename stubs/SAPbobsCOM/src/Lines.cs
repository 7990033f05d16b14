// Stand-in for the ERP client's DI API: the line collections of metadata and business objects
// (one current line; a new object holds one empty line; Add appends a line and moves to it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    public abstract class StandInLines
    {
        internal readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();

        /// <summary>SQL type of each column written through a typed property (for new columns).</summary>
        internal readonly Dictionary<string, string> ColumnKinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private int _current;
        private RowValues _userRow;
        private UserFields _userFields;

        /// <summary>Set for the lines of a business object: the object and the lines table.</summary>
        internal StandInBusinessObject Parent;
        internal string Table;

        /// <summary>The U_ fields of the current line (lines table columns).</summary>
        public UserFields UserFields
        {
            get
            {
                if (_userRow == null)
                {
                    _userRow = new RowValues(() => Table, c => c.StartsWith("U_", StringComparison.OrdinalIgnoreCase), () => CurrentRow);
                    _userFields = new UserFields(_userRow);
                }
                _userRow.Refresh();
                return _userFields;
            }
        }

        protected StandInLines()
        {
            Rows.Add(NewRow());
        }

        internal static Dictionary<string, object> NewRow()
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        public void Add()
        {
            Rows.Add(NewRow());
            _current = Rows.Count - 1;
        }

        public void SetCurrentLine(int LineNum)
        {
            if (LineNum < 0 || LineNum >= Rows.Count)
            {
                throw new System.Runtime.InteropServices.COMException("SetCurrentLine - Line " + LineNum + " is out of range");
            }
            _current = LineNum;
        }

        public void Delete()
        {
            if (Rows.Count == 0) return;
            Rows.RemoveAt(_current);
            if (Rows.Count == 0) Rows.Add(NewRow());
            _current = Math.Min(_current, Rows.Count - 1);
        }

        /// <summary>Replaces the lines by loaded rows (none leaves one empty line).</summary>
        internal void Load(IEnumerable<Dictionary<string, object>> rows)
        {
            Rows.Clear();
            foreach (var row in rows) Rows.Add(row);
            if (Rows.Count == 0) Rows.Add(NewRow());
            _current = 0;
        }

        internal Dictionary<string, object> CurrentRow
        {
            get { return Rows[_current]; }
        }

        /// <summary>True for a line the caller wrote a value to: only such lines are saved.</summary>
        internal static bool Written(Dictionary<string, object> row)
        {
            return row.Values.Any(v => v != null && Convert.ToString(v, CultureInfo.InvariantCulture).Length > 0);
        }

        protected string GetString(string key)
        {
            object v;
            return CurrentRow.TryGetValue(key, out v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : string.Empty;
        }

        protected int GetInt(string key)
        {
            object v;
            return CurrentRow.TryGetValue(key, out v) && v != null && !(v is DBNull) && Convert.ToString(v, CultureInfo.InvariantCulture) != string.Empty
                ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;
        }

        protected double GetDouble(string key)
        {
            object v;
            return CurrentRow.TryGetValue(key, out v) && v != null && !(v is DBNull) && Convert.ToString(v, CultureInfo.InvariantCulture) != string.Empty
                ? Convert.ToDouble(v, CultureInfo.InvariantCulture) : 0d;
        }

        protected DateTime GetDate(string key)
        {
            object v;
            if (!CurrentRow.TryGetValue(key, out v) || v == null || v is DBNull) return new DateTime(1899, 12, 30);
            return (DateTime)QueryResult.Convert(v, BoFieldTypes.db_Date);
        }

        protected T GetEnum<T>(string key, string codes = null) where T : struct
        {
            return ToEnum<T>(GetString(key), codes);
        }

        protected void SetEnum<T>(string key, T value, string codes = null) where T : struct
        {
            ColumnKinds[key] = KindOf(value, codes);
            CurrentRow[key] = ToStored(value, codes);
        }

        /// <summary>
        /// A value as the client's tables hold it: Y/N for yes/no and bool, the letter at the enum's
        /// position in codes for coded enums (e.g. "CSL" for card types), other enums as numbers.
        /// </summary>
        /// <summary>The SQL type a new column gets for a value written to it.</summary>
        internal static string KindOf(object value, string codes)
        {
            if (value is DateTime) return StandInDatabase.DateType;
            if (value is double || value is decimal || value is float) return "REAL";
            if (value is int || value is long || value is short || (value is Enum && codes == null && !(value is BoYesNoEnum))) return "INTEGER";
            return "NVARCHAR(254) COLLATE NOCASE";
        }

        internal static object ToStored(object value, string codes)
        {
            if (value is BoYesNoEnum yn) return yn == BoYesNoEnum.tYES ? "Y" : "N";
            if (value is bool b) return b ? "Y" : "N";
            if (value is Enum)
            {
                var n = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                if (codes != null && n >= 0 && n < codes.Length) return codes[n].ToString();
                return n;
            }
            if (value is DateTime d) return StandInDatabase.ToDbValue(d);
            return value;
        }

        internal static T ToEnum<T>(string stored, string codes) where T : struct
        {
            if (typeof(T) == typeof(BoYesNoEnum))
            {
                return (T)(object)(stored == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);
            }
            if (codes != null && stored.Length == 1 && codes.IndexOf(stored[0]) >= 0)
            {
                return (T)Enum.ToObject(typeof(T), codes.IndexOf(stored[0]));
            }
            int n;
            return (T)Enum.ToObject(typeof(T), int.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0);
        }

        protected BoYesNoEnum GetYesNo(string key)
        {
            return GetString(key) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
        }

        protected void Set(string key, object value)
        {
            ColumnKinds[key] = KindOf(value, null);
            CurrentRow[key] = ToStored(value, null);
        }

        protected void SetYesNo(string key, BoYesNoEnum value)
        {
            ColumnKinds[key] = KindOf(value, null);
            CurrentRow[key] = value == BoYesNoEnum.tYES ? "Y" : "N";
        }
    }
}
