// Stand-in for the ERP client's DI API: the common part of business objects. Each object is a row
// of its client table (and rows of its lines tables) in the stand-in's SQLite company database;
// properties are columns of that row, created when first written. Add stamps CreateDate and
// UpdateDate with the day (where not set), Update UpdateDate, as the client does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    /// <summary>
    /// Property writes only change the in-memory row. Unlike the client, whose tables have a fixed
    /// schema, any column written is added to the table on the next Add or Update. GetByKey
    /// replaces the whole row and reloads each registered line set. Update writes back every column
    /// held. Lines are saved by deleting the object's line rows and inserting the written ones
    /// again.
    /// </summary>
    public abstract class StandInBusinessObject
    {
        internal readonly BoObjectTypes ObjectType;
        internal readonly string Table;
        internal readonly string[] Keys;
        internal readonly bool AutoKey;
        internal readonly Dictionary<string, object> Values = StandInLines.NewRow();
        private readonly Dictionary<string, string> _kinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<string, StandInLines>> _lineSets = new List<KeyValuePair<string, StandInLines>>();
        private readonly RowValues _userRow;
        private readonly UserFields _userFields;
        private object[] _loadedKey;
        private Browser _browser;

        /// <summary>An object stored in table under the key columns; a single DocEntry-like key is numbered on Add when autoKey.</summary>
        internal StandInBusinessObject(BoObjectTypes objectType, string table, bool autoKey, params string[] keys)
        {
            ObjectType = objectType;
            Table = table;
            Keys = keys;
            AutoKey = autoKey;
            _userRow = new RowValues(() => Table, c => c.StartsWith("U_", StringComparison.OrdinalIgnoreCase), () => Values);
            _userFields = new UserFields(_userRow);
        }

        public UserFields UserFields
        {
            get
            {
                _userRow.Refresh();
                return _userFields;
            }
        }

        public Browser Browser
        {
            get { return _browser ?? (_browser = new Browser(this)); }
        }

        /// <summary>Registers a lines collection stored in table, keyed by this object's key and LineNum.</summary>
        internal T LineSet<T>(string table, T lines) where T : StandInLines
        {
            _lineSets.Add(new KeyValuePair<string, StandInLines>(table, lines));
            lines.Parent = this;
            lines.Table = table;
            if (_loadedKey != null)
            {
                LoadLines(table, lines);
            }
            return lines;
        }

        // ---- property helpers -------------------------------------------------------------------

        internal string S(string column)
        {
            object v;
            return Values.TryGetValue(column, out v) && v != null && !(v is DBNull) ? Convert.ToString(v, CultureInfo.InvariantCulture) : string.Empty;
        }

        internal int I(string column)
        {
            var s = S(column);
            double d;
            return s.Length == 0 ? 0 : double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        internal double Dbl(string column)
        {
            var s = S(column);
            double d;
            return s.Length == 0 ? 0 : double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        internal DateTime Dt(string column)
        {
            object v;
            Values.TryGetValue(column, out v);
            var d = QueryResult.Convert(v, BoFieldTypes.db_Date);
            return d is DateTime dt ? dt : new DateTime(1899, 12, 30);
        }

        internal BoYesNoEnum YN(string column)
        {
            return S(column) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
        }

        internal T E<T>(string column, string codes = null) where T : struct
        {
            return StandInLines.ToEnum<T>(S(column), codes);
        }

        internal void Set(string column, object value)
        {
            _kinds[column] = StandInLines.KindOf(value, null);
            Values[column] = StandInLines.ToStored(value, null);
        }

        internal void Set<T>(string column, T value, string codes) where T : struct
        {
            _kinds[column] = StandInLines.KindOf(value, codes);
            Values[column] = StandInLines.ToStored(value, codes);
        }

        // ---- persistence --------------------------------------------------------------------------

        private string Where(string prefix)
        {
            return string.Join(" AND ", Keys.Select((k, i) => StandInDatabase.Quote(k) + " = @" + prefix + i));
        }

        private Dictionary<string, object> KeyParameters(string prefix, object[] key)
        {
            var d = new Dictionary<string, object>();
            for (var i = 0; i < Keys.Length; i++) d["@" + prefix + i] = StandInDatabase.ToDbValue(key[i]);
            return d;
        }

        private bool TableHasKeys(string table)
        {
            return StandInDatabase.TableExists(table) && Keys.All(k => StandInDatabase.ColumnExists(table, k));
        }

        /// <summary>Loads the row with the given key values (and its lines).</summary>
        public bool GetByKey(params object[] keys)
        {
            if (keys == null || keys.Length != Keys.Length)
            {
                StandInState.Fail(Meta.Invalid, "GetByKey - wrong number of key values");
                return false;
            }
            if (!TableHasKeys(Table))
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            var r = StandInDatabase.Select("SELECT * FROM " + StandInDatabase.Quote(Table) + " WHERE " + Where("k"), KeyParameters("k", keys));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            Values.Clear();
            for (var i = 0; i < r.Names.Count; i++)
            {
                Values[r.Names[i]] = r.Rows[0][i] is DBNull ? null : r.Rows[0][i];
            }
            _loadedKey = Keys.Select(k => Values[k]).ToArray();
            foreach (var set in _lineSets)
            {
                LoadLines(set.Key, set.Value);
            }
            StandInState.ClearError();
            return true;
        }

        /// <summary>Loads the lines of the loaded object from a lines table.</summary>
        private void LoadLines(string table, StandInLines target)
        {
            var rows = new List<Dictionary<string, object>>();
            if (TableHasKeys(table))
            {
                var lines = StandInDatabase.Select("SELECT * FROM " + StandInDatabase.Quote(table) + " WHERE " + Where("k") +
                    (StandInDatabase.ColumnExists(table, "LineNum") ? " ORDER BY LineNum" : string.Empty), KeyParameters("k", _loadedKey));
                foreach (var line in lines.Rows)
                {
                    var row = StandInLines.NewRow();
                    for (var i = 0; i < lines.Names.Count; i++) row[lines.Names[i]] = line[i] is DBNull ? null : line[i];
                    rows.Add(row);
                }
            }
            target.Load(rows);
        }

        /// <summary>Why the client would refuse to add the object as it stands (null: it adds it).</summary>
        internal virtual string Refusal()
        {
            return null;
        }

        /// <summary>Fills in what the client fills in on an add where the caller gave no value.</summary>
        internal virtual void FillOnAdd()
        {
        }

        /// <summary>Writes the object as a new row (numbering its key when the client would).</summary>
        public int Add()
        {
            var refusal = Refusal();
            if (refusal != null)
            {
                return StandInState.Fail(Meta.Invalid, refusal);
            }
            FillOnAdd();
            // The client stamps a new object with the day of the add.
            if (S("CreateDate").Length == 0) Set("CreateDate", DateTime.Today);
            if (S("UpdateDate").Length == 0) Set("UpdateDate", DateTime.Today);
            ClientTables.Ensure(Table);
            EnsureColumns(Table, Keys.Concat(Values.Keys), _kinds);
            if (AutoKey)
            {
                var next = StandInDatabase.Select("SELECT IFNULL(MAX(" + StandInDatabase.Quote(Keys[0]) + "), 0) + 1 FROM " + StandInDatabase.Quote(Table));
                Values[Keys[0]] = Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture);
                // DocNum is copied from the new DocEntry when the caller gave none; the client
                // takes DocNum from the document's numbering series instead, so the two numbers
                // can differ there.
                if (Keys[0] == "DocEntry" && I("DocNum") == 0)
                {
                    Values["DocNum"] = Values["DocEntry"];
                    EnsureColumns(Table, new[] { "DocNum" }, _kinds);
                }
            }
            var series = AutoKey ? null : NumberFromSeries();
            var key = Keys.Select(k => Values.ContainsKey(k) ? Values[k] : null).ToArray();
            if (key.Any(k => k == null || Convert.ToString(k, CultureInfo.InvariantCulture).Length == 0))
            {
                return StandInState.Fail(Meta.Invalid, "Key field is missing: " + string.Join(", ", Keys));
            }
            if (StandInDatabase.Select("SELECT 1 FROM " + StandInDatabase.Quote(Table) + " WHERE " + Where("k"), KeyParameters("k", key)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: " + Table);
            }
            Insert(Table, Values);
            if (series != null)
            {
                StandInDatabase.Query("UPDATE NNM1 SET NextNumber = NextNumber + 1 WHERE Series = @s", series);
            }
            SaveLines(key);
            _loadedKey = key;
            return StandInState.Succeed(string.Join("\t", key.Select(k => Convert.ToString(k, CultureInfo.InvariantCulture))), ObjectType);
        }

        /// <summary>
        /// An object coded by the user (a business partner, an item) added with an automatic numbering
        /// series of its object (a row of NNM1 that is not manual) gets the series' next code as the
        /// client gives it: prefix, next number padded with zeros to the series' size, suffix. Returns
        /// the series' parameters for moving it on once the object is added, else null.
        /// </summary>
        private Dictionary<string, object> NumberFromSeries()
        {
            if (I("Series") == 0 || Keys.Length != 1) return null;
            var series = Meta.P("@s", I("Series"), "@o", ((int)ObjectType).ToString(CultureInfo.InvariantCulture));
            var r = StandInDatabase.Query("SELECT BeginStr, NextNumber, EndStr, NumSize FROM NNM1 WHERE Series = @s AND ObjectCode = @o AND IsManual = 'N'", series);
            if (r.Rows.Count == 0) return null;
            var row = r.Rows[0];
            Values[Keys[0]] = Convert.ToString(row[0], CultureInfo.InvariantCulture)
                + Convert.ToString(row[1], CultureInfo.InvariantCulture).PadLeft(row[3] is DBNull ? 0 : Convert.ToInt32(row[3], CultureInfo.InvariantCulture), '0')
                + Convert.ToString(row[2], CultureInfo.InvariantCulture);
            return series;
        }

        public int Update()
        {
            if (_loadedKey == null)
            {
                return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            }
            Set("UpdateDate", DateTime.Today);
            EnsureColumns(Table, Values.Keys, _kinds);
            var sets = new List<string>();
            var parameters = KeyParameters("k", _loadedKey);
            var i = 0;
            foreach (var v in Values)
            {
                sets.Add(StandInDatabase.Quote(v.Key) + " = @v" + i);
                parameters["@v" + i++] = StandInDatabase.ToDbValue(v.Value);
            }
            if (sets.Count > 0)
            {
                StandInDatabase.Execute("UPDATE " + StandInDatabase.Quote(Table) + " SET " + string.Join(", ", sets) + " WHERE " + Where("k"), parameters);
            }
            SaveLines(_loadedKey);
            return StandInState.Succeed();
        }

        public int Remove()
        {
            if (_loadedKey == null || !TableHasKeys(Table))
            {
                return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            }
            StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote(Table) + " WHERE " + Where("k"), KeyParameters("k", _loadedKey));
            foreach (var set in _lineSets.Where(s => TableHasKeys(s.Key)))
            {
                StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote(set.Key) + " WHERE " + Where("k"), KeyParameters("k", _loadedKey));
            }
            _loadedKey = null;
            return StandInState.Succeed();
        }

        /// <summary>Marks a loaded document cancelled (CANCELED = 'Y', closed).</summary>
        public int Cancel()
        {
            if (_loadedKey == null) return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            // As with Close, the lines keep the LineStatus they were loaded with.
            Values["CANCELED"] = "Y";
            Values["DocStatus"] = "C";
            return Update();
        }

        /// <summary>Closes a loaded document (DocStatus = 'C').</summary>
        public int Close()
        {
            if (_loadedKey == null) return StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
            // Only the header's DocStatus changes; the loaded lines are written back unchanged,
            // while closing a document in the client also closes its open lines.
            Values["DocStatus"] = "C";
            return Update();
        }

        private void SaveLines(object[] key)
        {
            foreach (var set in _lineSets)
            {
                var rows = set.Value.Rows.Where(StandInLines.Written).ToList();
                if (rows.Count == 0 && !StandInDatabase.TableExists(set.Key)) continue;
                // A document's new line is open, as the client adds it.
                if (set.Value is IDocument_Lines) foreach (var r in rows.Where(r => !r.ContainsKey("LineStatus") || r["LineStatus"] == null)) r["LineStatus"] = "O";
                ClientTables.Ensure(set.Key);
                // A new contact gets the next code of the one series over OCPR and is active, as the client adds it.
                if (set.Value is IContactEmployees)
                {
                    var code = Convert.ToInt32(StandInDatabase.Query("SELECT IFNULL(MAX(CntctCode), 0) FROM OCPR", Meta.P()).Rows[0][0], CultureInfo.InvariantCulture);
                    foreach (var r in rows)
                    {
                        if (!r.ContainsKey("CntctCode") || r["CntctCode"] == null) r["CntctCode"] = ++code;
                        if (!r.ContainsKey("Active") || r["Active"] == null) r["Active"] = "Y";
                    }
                }
                EnsureColumns(set.Key, Keys.Concat(new[] { "LineNum" }).Concat(rows.SelectMany(r => r.Keys)), set.Value.ColumnKinds);
                StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote(set.Key) + " WHERE " + Where("k"), KeyParameters("k", key));
                for (var n = 0; n < rows.Count; n++)
                {
                    var row = new Dictionary<string, object>(rows[n], StringComparer.OrdinalIgnoreCase);
                    for (var i = 0; i < Keys.Length; i++) row[Keys[i]] = key[i];
                    if (!row.ContainsKey("LineNum") || row["LineNum"] == null) row["LineNum"] = n;
                    Insert(set.Key, row);
                }
            }
        }

        private static void Insert(string table, Dictionary<string, object> values)
        {
            var columns = values.Keys.ToList();
            var parameters = new Dictionary<string, object>();
            for (var i = 0; i < columns.Count; i++) parameters["@p" + i] = StandInDatabase.ToDbValue(values[columns[i]]);
            StandInDatabase.Execute("INSERT INTO " + StandInDatabase.Quote(table) + " (" + string.Join(", ", columns.Select(StandInDatabase.Quote)) + ") VALUES (" +
                string.Join(", ", Enumerable.Range(0, columns.Count).Select(i => "@p" + i)) + ")", parameters);
        }

        /// <summary>Adds the columns an object writes that its client table does not have yet.</summary>
        private void EnsureColumns(string table, IEnumerable<string> columns, Dictionary<string, string> kinds)
        {
            var existing = new HashSet<string>(StandInDatabase.Columns(table), StringComparer.OrdinalIgnoreCase);
            foreach (var column in columns.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (!existing.Contains(column))
                {
                    string kind;
                    if (!kinds.TryGetValue(column, out kind))
                    {
                        kind = Keys.Contains(column) && AutoKey || column == "LineNum" || column == "DocNum" ? "INTEGER" : "COLLATE NOCASE";
                    }
                    StandInDatabase.AddColumn(table, column, kind);
                    existing.Add(column);
                }
            }
        }

        /// <summary>Current key (for the browser).</summary>
        internal object[] CurrentKeyFrom(Recordset recordset)
        {
            return Keys.Select(k => recordset.Fields.Item(k).Value).ToArray();
        }
    }

    /// <summary>Walks the rows of a recordset holding the object's key columns, loading each in turn.</summary>
    public class Browser
    {
        private readonly StandInBusinessObject _owner;
        private Recordset _recordset;

        internal Browser(StandInBusinessObject owner)
        {
            _owner = owner;
        }

        public Recordset Recordset
        {
            get { return _recordset; }
            set
            {
                _recordset = value;
                _recordset.MoveFirst();
                Load();
            }
        }

        public bool EoF
        {
            get { return _recordset == null || _recordset.EoF; }
        }

        public bool BoF
        {
            get { return _recordset == null || _recordset.BoF; }
        }

        public int RecordCount
        {
            get { return _recordset == null ? 0 : _recordset.RecordCount; }
        }

        public void MoveNext()
        {
            _recordset.MoveNext();
            Load();
        }

        public void MoveFirst()
        {
            _recordset.MoveFirst();
            Load();
        }

        private void Load()
        {
            if (_recordset != null && !_recordset.EoF)
            {
                _owner.GetByKey(_owner.CurrentKeyFrom(_recordset));
            }
        }
    }
}
