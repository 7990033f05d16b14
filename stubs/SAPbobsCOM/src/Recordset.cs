// Stand-in for the ERP client's DI API: the recordset that runs the add-on's SQL on the stand-in's
// SQLite company database, and the Fields/Field collection shared with business objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SAPbobsCOM
{
    /// <summary>What a Fields collection reads and writes: the current row of a recordset or an object.</summary>
    internal interface IRowSource
    {
        /// <summary>The table whose user fields these are (null for a recordset).</summary>
        string TableName { get; }
        int ColumnCount { get; }
        string ColumnName(int index);
        BoFieldTypes ColumnType(int index);
        int ColumnSize(int index);
        object GetValue(int index);
        bool IsNull(int index);
        void SetValue(int index, object value);
    }

    public class IRecordset : IRowSource
    {
        private QueryResult _result = new QueryResult();
        private int _position;
        private Fields _fields;

        /// <summary>Runs one statement (T-SQL, rewritten for SQLite) and stands on its first row.</summary>
        public void DoQuery(string queryStr)
        {
            Load(StandInDatabase.Run(queryStr));
        }

        internal void Load(QueryResult result)
        {
            _result = result;
            _position = 0;
            _fields = null;
        }

        public Fields Fields
        {
            get { return _fields ?? (_fields = new Fields(this)); }
        }

        public int RecordCount
        {
            get { return _result.Rows.Count; }
        }

        public bool EoF
        {
            get { return _position >= _result.Rows.Count; }
        }

        public bool BoF
        {
            get { return _position <= 0; }
        }

        public Command Command
        {
            get { return new Command(this); }
        }

        public void MoveNext()
        {
            if (_position < _result.Rows.Count) _position++;
        }

        public void MovePrevious()
        {
            if (_position > 0) _position--;
        }

        public void MoveFirst()
        {
            _position = 0;
        }

        public void MoveLast()
        {
            _position = Math.Max(0, _result.Rows.Count - 1);
        }

        /// <summary>Rows as XML in the DI namespace: BOM/BO/…/Row/Field with Alias and Value.</summary>
        public string GetFixedXML(RecordsetXMLModeEnum mode)
        {
            // The mode argument is ignored in this stub, so every mode yields the same row data;
            // in the DI API, rxmAll also includes column information and only rxmData limits the
            // XML to data.
            XNamespace ns = "http://www.sap.com/SBO/SDK/DI";
            var rows = new XElement(ns + "Rows");
            for (var r = 0; r < _result.Rows.Count; r++)
            {
                var fields = new XElement(ns + "Fields");
                for (var c = 0; c < _result.Names.Count; c++)
                {
                    fields.Add(new XElement(ns + "Field",
                        new XElement(ns + "Alias", _result.Names[c]),
                        new XElement(ns + "Value", FormatValue(_result.Value(r, c)))));
                }
                rows.Add(new XElement(ns + "Row", fields));
            }
            var doc = new XDocument(new XElement(ns + "BOM", new XElement(ns + "BO", new XElement(ns + "AdmInfo", new XElement(ns + "Object", "oRecordSet")), rows)));
            return doc.ToString();
        }

        public string GetAsXML()
        {
            return GetFixedXML(RecordsetXMLModeEnum.rxmData);
        }

        public void SaveXML(ref string fileName)
        {
            System.IO.File.WriteAllText(fileName, GetAsXML(), Encoding.UTF8);
        }

        public void SaveToFile(string fileName)
        {
            System.IO.File.WriteAllText(fileName, GetAsXML(), Encoding.UTF8);
        }

        private static string FormatValue(object value)
        {
            if (value is DateTime d) return d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        int IRowSource.ColumnCount
        {
            get { return _result.Names.Count; }
        }

        string IRowSource.TableName
        {
            get { return null; }
        }

        string IRowSource.ColumnName(int index)
        {
            return _result.Names[index];
        }

        BoFieldTypes IRowSource.ColumnType(int index)
        {
            return _result.FieldType(index);
        }

        int IRowSource.ColumnSize(int index)
        {
            // A recordset column always reports size 0 in this stub, whereas the DI API's
            // Field.Size gives the column's actual size.
            return 0;
        }

        object IRowSource.GetValue(int index)
        {
            if (_position < 0 || _position >= _result.Rows.Count)
            {
                return QueryResult.Convert(null, _result.FieldType(index));
            }
            return _result.Value(_position, index);
        }

        bool IRowSource.IsNull(int index)
        {
            if (_position < 0 || _position >= _result.Rows.Count) return true;
            var v = _result.Rows[_position][index];
            return v == null || v is DBNull;
        }

        void IRowSource.SetValue(int index, object value)
        {
            throw new System.Runtime.InteropServices.COMException("Recordset fields are read-only");
        }
    }

    public class Recordset : IRecordset
    {
    }

    /// <summary>The recordset's command (the code only passes it on).</summary>
    public class Command
    {
        private readonly IRecordset _recordset;

        internal Command(IRecordset recordset)
        {
            _recordset = recordset;
        }
    }

    public class IFields : IEnumerable
    {
        internal readonly IRowSource Source;
        private readonly Dictionary<int, Field> _items = new Dictionary<int, Field>();

        internal IFields(IRowSource source)
        {
            Source = source;
        }

        public int Count
        {
            get { return Source.ColumnCount; }
        }

        /// <summary>A field by position or by name (case-insensitive); the same Field follows the current row.</summary>
        public Field Item(object Index)
        {
            int index;
            if (Index is string name)
            {
                index = -1;
                for (var i = 0; i < Source.ColumnCount; i++)
                {
                    if (string.Equals(Source.ColumnName(i), name, StringComparison.OrdinalIgnoreCase))
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                {
                    throw new System.Runtime.InteropServices.COMException("Item - The field '" + name + "' is not found");
                }
            }
            else
            {
                index = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                if (index < 0 || index >= Source.ColumnCount)
                {
                    throw new System.Runtime.InteropServices.COMException("Item - Index " + index + " is out of range");
                }
            }
            Field field;
            if (!_items.TryGetValue(index, out field))
            {
                field = new Field(this, index);
                _items[index] = field;
            }
            return field;
        }

        public IEnumerator GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
            {
                yield return Item(i);
            }
        }
    }

    public class Fields : IFields
    {
        internal Fields(IRowSource source) : base(source)
        {
        }
    }

    public class IField
    {
        private readonly IFields _owner;
        private readonly int _index;

        internal IField(IFields owner, int index)
        {
            _owner = owner;
            _index = index;
        }

        public string Name
        {
            get { return _owner.Source.ColumnName(_index); }
        }

        /// <summary>A user field's CUFD row (table, alias) or null.</summary>
        private object[] Metadata()
        {
            var table = _owner.Source.TableName;
            if (table == null || !Name.StartsWith("U_", StringComparison.OrdinalIgnoreCase)) return null;
            ClientTables.Ensure("CUFD");
            var r = StandInDatabase.Select("SELECT Descr, Dflt, RTable, \"NotNull\", FieldID FROM CUFD WHERE TableID = @t AND AliasID = @a",
                Meta.P("@t", table, "@a", Name.Substring(2)));
            return r.Rows.Count > 0 ? r.Rows[0] : null;
        }

        private string MetadataText(int index)
        {
            var row = Metadata();
            return row == null || row[index] is DBNull ? string.Empty : Convert.ToString(row[index], CultureInfo.InvariantCulture);
        }

        public string Description
        {
            get
            {
                var text = MetadataText(0);
                return text.Length > 0 ? text : Name;
            }
        }

        public string DefaultValue
        {
            get { return MetadataText(1); }
        }

        public string LinkedTable
        {
            get { return MetadataText(2); }
        }

        public BoYesNoEnum Mandatory
        {
            get { return MetadataText(3) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; }
        }

        /// <summary>The user field's valid values (UFD1).</summary>
        public ValidValues ValidValues
        {
            get
            {
                var values = new ValidValues();
                var row = Metadata();
                if (row != null)
                {
                    ClientTables.Ensure("UFD1");
                    foreach (var v in StandInDatabase.Select("SELECT FldValue, Descr FROM UFD1 WHERE TableID = @t AND FieldID = @f ORDER BY IndexID",
                        Meta.P("@t", _owner.Source.TableName, "@f", row[4])).Rows)
                    {
                        values.Items.Add(new ValidValue { Value = Convert.ToString(v[0], CultureInfo.InvariantCulture), Description = Convert.ToString(v[1], CultureInfo.InvariantCulture) });
                    }
                }
                return values;
            }
        }

        public BoFieldTypes Type
        {
            get { return _owner.Source.ColumnType(_index); }
        }

        public BoFldSubTypes SubType
        {
            // Always st_None in this stub, whereas the DI API reports the field's actual subtype,
            // such as st_Price for a price field.
            get { return BoFldSubTypes.st_None; }
        }

        public int Size
        {
            get { return _owner.Source.ColumnSize(_index); }
        }

        public BoYesNoEnum IsNull()
        {
            return _owner.Source.IsNull(_index) ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
        }

        public object Value
        {
            get { return _owner.Source.GetValue(_index); }
            set { _owner.Source.SetValue(_index, value); }
        }
    }

    public class ValidValue
    {
        public string Value { get; set; }
        public string Description { get; set; }
    }

    public class ValidValues : IEnumerable
    {
        internal readonly List<ValidValue> Items = new List<ValidValue>();

        public int Count
        {
            get { return Items.Count; }
        }

        public ValidValue Item(object index)
        {
            return Items[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class Field : IField
    {
        internal Field(IFields owner, int index) : base(owner, index)
        {
        }
    }
}
