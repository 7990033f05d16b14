// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): a form's data sources (user data
// sources, DB data sources, data tables) and the conditions that filter them. DB data sources
// and data tables read the company database through the DI stand-in (see Database.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    /// <summary>A form's data sources (Form.DataSources).</summary>
    public class DataSource
    {
        internal DataSource(Form form)
        {
            UserDataSources = new UserDataSources();
            DBDataSources = new DBDataSources();
            DataTables = new DataTables();
        }

        public UserDataSources UserDataSources { get; }
        public DBDataSources DBDataSources { get; }
        public DataTables DataTables { get; }
    }

    public class UserDataSources : IEnumerable
    {
        private readonly List<UserDataSource> _list = new List<UserDataSource>();

        public int Count { get { return _list.Count; } }

        public UserDataSource Add(string UID, BoDataType DataType, int Length = 0)
        {
            if (Find(UID) != null) throw Error.Com("UserDataSource - Already exists [" + UID + "]");
            var uds = new UserDataSource { UID = UID, DataType = DataType, Length = Length };
            _list.Add(uds);
            return uds;
        }

        public UserDataSource Item(object Index)
        {
            if (Index is int i) return _list[i];
            var uds = Find(Convert.ToString(Index));
            if (uds == null) throw Error.Com("UserDataSource - Not found [" + Index + "]");
            return uds;
        }

        internal UserDataSource Find(string uid) { return _list.FirstOrDefault(x => x.UID == uid); }

        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
    }

    public class UserDataSource
    {
        private string _value = "";

        public string UID { get; internal set; }
        public BoDataType DataType { get; internal set; }
        public int Length { get; internal set; }

        public string Value { get { return _value; } set { _value = value ?? ""; } }
        public string ValueEx { get { return _value; } set { _value = value ?? ""; } }
    }

    public class DBDataSources : IEnumerable
    {
        private readonly List<DBDataSource> _list = new List<DBDataSource>();

        public int Count { get { return _list.Count; } }

        public DBDataSource Add(string TableName)
        {
            var existing = Find(TableName);
            if (existing != null) return existing;
            var dbds = new DBDataSource(TableName);
            _list.Add(dbds);
            return dbds;
        }

        public DBDataSource Item(object Index)
        {
            if (Index is int i) return _list[i];
            var dbds = Find(Convert.ToString(Index));
            if (dbds == null) throw Error.Com("DBDataSource - Not found [" + Index + "]");
            return dbds;
        }

        internal DBDataSource Find(string table) { return _list.FirstOrDefault(x => string.Equals(x.TableName, table, StringComparison.OrdinalIgnoreCase)); }

        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
    }

    public class Field
    {
        public string Name { get; internal set; }
        public BoFieldsType Type { get; internal set; } = BoFieldsType.ft_AlphaNumeric;
        public int Size { get; internal set; } = 254;
    }

    public class Fields : IEnumerable
    {
        internal readonly List<Field> List = new List<Field>();

        public int Count { get { return List.Count; } }

        public Field Item(object Index)
        {
            if (Index is int i) return List[i];
            var f = List.FirstOrDefault(x => string.Equals(x.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));
            if (f == null) throw Error.Com("Field - Not found [" + Index + "]");
            return f;
        }

        public IEnumerator GetEnumerator() { return List.ToList().GetEnumerator(); }
    }

    /// <summary>Rows of one table of the company database, as strings.</summary>
    public class DBDataSource
    {
        private readonly List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();

        internal DBDataSource(string table)
        {
            TableName = table;
        }

        public string TableName { get; }
        public int Size { get { return _rows.Count; } }
        public int Offset { get; set; }
        public Fields Fields { get; } = new Fields();

        internal void EnsureFields()
        {
            if (Fields.Count > 0) return;
            var table = Database.TryQuery("SELECT * FROM [" + TableName.Replace("]", "]]") + "] WHERE 1 = 0");
            if (table == null) return;
            foreach (System.Data.DataColumn c in table.Columns)
            {
                Fields.List.Add(new Field { Name = c.ColumnName, Type = Database.FieldType(c.DataType) });
            }
        }

        public string GetValue(object Index, int RecordNumber)
        {
            if (RecordNumber < 0 || RecordNumber >= _rows.Count) throw Error.Com("DBDataSource - Row out of range [" + RecordNumber + "]");
            string name = Index is int i ? Fields.Item(i).Name : Convert.ToString(Index);
            return _rows[RecordNumber].TryGetValue(name, out string v) ? v : "";
        }

        public void SetValue(object Index, int RecordNumber, string NewVal)
        {
            if (RecordNumber < 0 || RecordNumber >= _rows.Count) throw Error.Com("DBDataSource - Row out of range [" + RecordNumber + "]");
            string name = Index is int i ? Fields.Item(i).Name : Convert.ToString(Index);
            _rows[RecordNumber][name] = NewVal ?? "";
        }

        public void InsertRecord(int RecordNumber)
        {
            EnsureFields();
            var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Field f in Fields.List) row[f.Name] = "";
            // A new record shows its user fields' default values, and its number user fields without one as 0,
            // as the client does, until the user sets them.
            var fields = Database.TryQuery("SELECT AliasID, CASE WHEN IFNULL(Dflt, '') = '' THEN '0' ELSE Dflt END FROM CUFD WHERE TableID = @t AND (TypeID IN ('N', 'B') OR IFNULL(Dflt, '') <> '')", "@t", TableName);
            foreach (System.Data.DataRow n in fields?.Rows.Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>()) row["U_" + Convert.ToString(n[0])] = Convert.ToString(n[1]);
            int pos = RecordNumber < 0 || RecordNumber > _rows.Count ? _rows.Count : RecordNumber;
            _rows.Insert(pos, row);
        }

        public void RemoveRecord(int RecordNumber) { _rows.RemoveAt(RecordNumber); }

        public void Clear()
        {
            _rows.Clear();
            Offset = 0;
        }

        /// <summary>Loads the table's rows that meet the conditions (filtered here, not in SQL).</summary>
        public void Query(Conditions Conditions = null)
        {
            _rows.Clear();
            Offset = 0;
            var table = Database.Query("SELECT * FROM [" + TableName.Replace("]", "]]") + "]");
            Fields.List.Clear();
            foreach (System.Data.DataColumn c in table.Columns)
            {
                Fields.List.Add(new Field { Name = c.ColumnName, Type = Database.FieldType(c.DataType) });
            }

            // A number user field never set shows as 0, as the client does.
            var numbers = Database.UserFields(TableName, "TypeID IN ('N', 'B')");
            foreach (System.Data.DataRow r in table.Rows)
            {
                var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (System.Data.DataColumn c in table.Columns) row[c.ColumnName] = r[c] is DBNull && numbers.Contains(c.ColumnName) ? "0" : Database.AsText(r[c]);
                if (Conditions == null || Conditions.Matches(row)) _rows.Add(row);
            }
        }
    }

    public class DataTables : IEnumerable
    {
        private readonly List<DataTable> _list = new List<DataTable>();

        public int Count { get { return _list.Count; } }

        public DataTable Add(string UID)
        {
            if (Find(UID) != null) throw Error.Com("DataTable - Already exists [" + UID + "]");
            var dt = new DataTable { UniqueID = UID };
            _list.Add(dt);
            return dt;
        }

        public DataTable Item(object Index)
        {
            if (Index is int i) return _list[i];
            var dt = Find(Convert.ToString(Index));
            if (dt == null) throw Error.Com("DataTable - Not found [" + Index + "]");
            return dt;
        }

        internal DataTable Find(string uid) { return _list.FirstOrDefault(x => x.UniqueID == uid); }

        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
    }

    public class Condition
    {
        public string Alias { get; set; } = "";
        public BoConditionOperation Operation { get; set; } = BoConditionOperation.co_EQUAL;
        public string CondVal { get; set; } = "";
        public string CondEndVal { get; set; } = "";
        public BoConditionRelationship Relationship { get; set; }
        public int BracketOpenNum { get; set; }
        public int BracketCloseNum { get; set; }
        public string ComparedAlias { get; set; } = "";
        public bool CompareFields { get; set; }
        public bool UseResult { get; set; }

        internal bool Matches(IDictionary<string, string> row)
        {
            row.TryGetValue(Alias, out string v);
            v = v ?? "";
            string c = CompareFields && row.TryGetValue(ComparedAlias, out string other) ? other : CondVal ?? "";
            int cmp = Database.Compare(v, c);
            switch (Operation)
            {
                case BoConditionOperation.co_EQUAL: return cmp == 0;
                case BoConditionOperation.co_NOT_EQUAL: return cmp != 0;
                case BoConditionOperation.co_GRATER_THAN: return cmp > 0;
                case BoConditionOperation.co_LESS_THAN: return cmp < 0;
                case BoConditionOperation.co_GRATER_EQUAL: return cmp >= 0;
                case BoConditionOperation.co_LESS_EQUAL: return cmp <= 0;
                case BoConditionOperation.co_START: return v.StartsWith(c, StringComparison.OrdinalIgnoreCase);
                case BoConditionOperation.co_END: return v.EndsWith(c, StringComparison.OrdinalIgnoreCase);
                case BoConditionOperation.co_CONTAIN: return v.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0;
                case BoConditionOperation.co_BETWEEN: return cmp >= 0 && Database.Compare(v, CondEndVal ?? "") <= 0;
                case BoConditionOperation.co_IS_NULL: return v.Length == 0;
                case BoConditionOperation.co_NOT_NULL: return v.Length != 0;
                default: return true;
            }
        }
    }

    public class Conditions : IEnumerable
    {
        private readonly List<Condition> _list = new List<Condition>();

        public int Count { get { return _list.Count; } }

        public Condition Add()
        {
            var c = new Condition();
            _list.Add(c);
            return c;
        }

        public Condition Item(int Index) { return _list[Index]; }

        public void LoadFromXML(string XmlStr)
        {
            _list.Clear();
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(XmlStr);
            foreach (System.Xml.XmlElement e in doc.GetElementsByTagName("condition"))
            {
                var c = Add();
                c.Alias = e.GetAttribute("alias");
                c.CondVal = e.GetAttribute("cond_value");
                c.CondEndVal = e.GetAttribute("cond_end_val");
                c.ComparedAlias = e.GetAttribute("compared_field_alias");
                c.CompareFields = e.GetAttribute("compare_fields") == "1";
                if (int.TryParse(e.GetAttribute("operation"), out int op)) c.Operation = (BoConditionOperation)op;
                if (int.TryParse(e.GetAttribute("relationship"), out int rel)) c.Relationship = (BoConditionRelationship)rel;
                if (int.TryParse(e.GetAttribute("bopen"), out int bo)) c.BracketOpenNum = bo;
                if (int.TryParse(e.GetAttribute("bclose"), out int bc)) c.BracketCloseNum = bc;
            }
        }

        public string GetAsXML()
        {
            var sb = new System.Text.StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-16\"?><conditions>");
            foreach (var c in _list)
            {
                sb.AppendFormat("<condition bopen=\"{0}\" alias=\"{1}\" operation=\"{2}\" cond_value=\"{3}\" cond_end_val=\"{4}\" compare_fields=\"{5}\" compared_field_alias=\"{6}\" bclose=\"{7}\" relationship=\"{8}\"/>",
                    c.BracketOpenNum, Esc(c.Alias), (int)c.Operation, Esc(c.CondVal), Esc(c.CondEndVal), c.CompareFields ? 1 : 0, Esc(c.ComparedAlias), c.BracketCloseNum, (int)c.Relationship);
            }

            return sb.Append("</conditions>").ToString();
        }

        private static string Esc(string s) { return System.Security.SecurityElement.Escape(s ?? ""); }

        /// <summary>Evaluates the conditions left to right with AND/OR (brackets are not nested here).</summary>
        internal bool Matches(IDictionary<string, string> row)
        {
            if (_list.Count == 0) return true;
            bool result = _list[0].Matches(row);
            for (int i = 1; i < _list.Count; i++)
            {
                bool m = _list[i].Matches(row);
                result = _list[i - 1].Relationship == BoConditionRelationship.cr_OR ? result || m : result && m;
            }

            return result;
        }

        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
    }

    /// <summary>Newable form of Conditions, as the code creates it.</summary>
    public class ConditionsClass : Conditions
    {
    }
}
