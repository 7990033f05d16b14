// Stand-in for the ERP client's DI API: user tables, fields, keys and objects metadata. Each Add
// creates real SQLite tables, columns and indexes and keeps the client's metadata tables (OUTB, CUFD,
// UFD1, OUKD, UKD1, OUDO, UDO1) in step, which is where the add-on looks for existing metadata.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    internal static class Meta
    {
        internal const int AlreadyExists = -2035;
        internal const int NotFound = -2028;
        internal const int Invalid = -5002;

        internal static Dictionary<string, object> P(params object[] pairs)
        {
            var d = new Dictionary<string, object>();
            for (var i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>The table a metadata object names: "@X" for a user table known in OUTB, else the client table.</summary>
        internal static string ResolveTable(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            var bare = name.TrimStart('@');
            ClientTables.Ensure("OUTB");
            var r = StandInDatabase.Select("SELECT TableName FROM OUTB WHERE TableName = @t", P("@t", bare));
            if (r.Rows.Count > 0) return "@" + bare;
            return name.StartsWith("@") ? name : name;
        }

        internal static string TypeId(BoFieldTypes type)
        {
            switch (type)
            {
                case BoFieldTypes.db_Memo: return "M";
                case BoFieldTypes.db_Numeric: return "N";
                case BoFieldTypes.db_Date: return "D";
                case BoFieldTypes.db_Float: return "B";
                default: return "A";
            }
        }

        internal static BoFieldTypes FieldType(string typeId)
        {
            switch (typeId)
            {
                case "M": return BoFieldTypes.db_Memo;
                case "N": return BoFieldTypes.db_Numeric;
                case "D": return BoFieldTypes.db_Date;
                case "B": return BoFieldTypes.db_Float;
                default: return BoFieldTypes.db_Alpha;
            }
        }

        /// <summary>System columns of a user table of the given kind.</summary>
        internal static string[] SystemColumns(BoUTBTableType type)
        {
            const string T = " NVARCHAR(254) COLLATE NOCASE";
            switch (type)
            {
                case BoUTBTableType.bott_MasterData:
                    return new[] { "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY", "Name NVARCHAR(100) COLLATE NOCASE", "DocEntry INTEGER", "Canceled" + T, "Object" + T, "LogInst INTEGER", "UserSign INTEGER", "Transfered" + T, "CreateDate " + StandInDatabase.DateType, "CreateTime INTEGER", "UpdateDate " + StandInDatabase.DateType, "UpdateTime INTEGER", "DataSource" + T };
                case BoUTBTableType.bott_MasterDataLines:
                    return new[] { "Code NVARCHAR(50) COLLATE NOCASE", "LineId INTEGER", "Object" + T, "LogInst INTEGER" };
                case BoUTBTableType.bott_Document:
                    return new[] { "DocEntry INTEGER PRIMARY KEY", "DocNum INTEGER", "Period INTEGER", "Instance INTEGER", "Series INTEGER", "Handwrtten" + T, "Canceled" + T, "Object" + T, "LogInst INTEGER", "UserSign INTEGER", "Transfered" + T, "Status" + T, "CreateDate " + StandInDatabase.DateType, "CreateTime INTEGER", "UpdateDate " + StandInDatabase.DateType, "UpdateTime INTEGER", "DataSource" + T, "RequestStatus" + T, "Creator" + T, "Remark NTEXT" };
                case BoUTBTableType.bott_DocumentLines:
                    return new[] { "DocEntry INTEGER", "LineId INTEGER", "VisOrder INTEGER", "Object" + T, "LogInst INTEGER" };
                default:
                    return new[] { "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY", "Name NVARCHAR(100) COLLATE NOCASE" };
            }
        }
    }

    /// <summary>User-defined table metadata: Add creates "@TableName" and its OUTB row.</summary>
    public class IUserTablesMD
    {
        private string _loaded;

        public string TableName { get; set; }
        public string TableDescription { get; set; }
        public BoUTBTableType TableType { get; set; }
        public BoYesNoEnum Archivable { get; set; }

        public bool GetByKey(string tableName)
        {
            ClientTables.Ensure("OUTB");
            var r = StandInDatabase.Select("SELECT TableName, Descr, ObjectType FROM OUTB WHERE TableName = @t", Meta.P("@t", tableName.TrimStart('@')));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            // Archivable is not read back from OUTB, so after GetByKey it keeps whatever value the
            // object held before. The DI API fills every property from the stored table.
            TableName = Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture);
            TableDescription = Convert.ToString(r.Rows[0][1], CultureInfo.InvariantCulture);
            TableType = (BoUTBTableType)Convert.ToInt32(r.Rows[0][2], CultureInfo.InvariantCulture);
            _loaded = TableName;
            return true;
        }

        public int Add()
        {
            if (string.IsNullOrEmpty(TableName) || TableName.TrimStart('@').Length > 19)
            {
                return StandInState.Fail(Meta.Invalid, "Invalid table name");
            }
            var bare = TableName.TrimStart('@');
            ClientTables.Ensure("OUTB");
            if (StandInDatabase.TableExists("@" + bare) ||
                StandInDatabase.Select("SELECT 1 FROM OUTB WHERE TableName = @t", Meta.P("@t", bare)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: User Tables (OUTB)");
            }
            StandInDatabase.Execute("CREATE TABLE " + StandInDatabase.Quote("@" + bare) + " (" + string.Join(", ", Meta.SystemColumns(TableType)) + ")");
            StandInDatabase.Execute("INSERT INTO OUTB (TableName, Descr, ObjectType, Archivable) VALUES (@t, @d, @o, @a)",
                Meta.P("@t", bare, "@d", TableDescription ?? string.Empty, "@o", (int)TableType, "@a", Archivable == BoYesNoEnum.tYES ? "Y" : "N"));
            return StandInState.Succeed(bare, BoObjectTypes.oUserTables);
        }

        public int Update()
        {
            if (_loaded == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            StandInDatabase.Execute("UPDATE OUTB SET Descr = @d WHERE TableName = @t", Meta.P("@t", _loaded, "@d", TableDescription ?? string.Empty));
            return StandInState.Succeed();
        }

        /// <summary>Drops the table with its field, key and object metadata.</summary>
        public int Remove()
        {
            if (_loaded == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            var table = "@" + _loaded;
            StandInDatabase.Execute("DROP TABLE IF EXISTS " + StandInDatabase.Quote(table));
            StandInDatabase.Execute("DELETE FROM OUTB WHERE TableName = @t", Meta.P("@t", _loaded));
            foreach (var t in new[] { "CUFD", "UFD1" })
            {
                ClientTables.Ensure(t);
                StandInDatabase.Execute("DELETE FROM " + t + " WHERE TableID = @t", Meta.P("@t", table));
            }
            _loaded = null;
            return StandInState.Succeed();
        }
    }

    public class UserTablesMD : IUserTablesMD
    {
    }

    /// <summary>Valid values of a user field (UFD1).</summary>
    public class IValidValuesMD : StandInLines
    {
        public string Value
        {
            get { return GetString("FldValue"); }
            set { Set("FldValue", value); }
        }

        public string Description
        {
            get { return GetString("Descr"); }
            set { Set("Descr", value); }
        }
    }

    public class ValidValuesMD : IValidValuesMD
    {
    }

    /// <summary>User-defined field metadata: Add adds column U_Name to the table and its CUFD/UFD1 rows.</summary>
    public class IUserFieldsMD
    {
        private ValidValuesMD _validValues = new ValidValuesMD();
        private string _loadedTable;

        public IUserFieldsMD()
        {
            Type = BoFieldTypes.db_Alpha;
            Mandatory = BoYesNoEnum.tNO;
        }

        public string TableName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public BoFieldTypes Type { get; set; }
        public BoFldSubTypes SubType { get; set; }
        public int Size { get; set; }
        public int EditSize { get; set; }
        public string LinkedTable { get; set; }
        public string LinkedUDO { get; set; }
        public string DefaultValue { get; set; }
        public BoYesNoEnum Mandatory { get; set; }
        public int FieldID { get; private set; }

        public ValidValuesMD ValidValues
        {
            get { return _validValues; }
        }

        public bool GetByKey(string TableName, int FieldID)
        {
            ClientTables.Ensure("CUFD");
            var table = Meta.ResolveTable(TableName);
            var r = StandInDatabase.Select("SELECT TableID, FieldID, AliasID, Descr, TypeID, EditType, SizeID, EditSize, Dflt, \"NotNull\", RTable FROM CUFD WHERE TableID = @t AND FieldID = @f",
                Meta.P("@t", table, "@f", FieldID));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            var row = r.Rows[0];
            Func<int, string> s = i => row[i] is DBNull ? string.Empty : Convert.ToString(row[i], CultureInfo.InvariantCulture);
            this.TableName = s(0);
            this.FieldID = Convert.ToInt32(row[1], CultureInfo.InvariantCulture);
            Name = s(2);
            Description = s(3);
            Type = Meta.FieldType(s(4));
            SubType = s(5).Length == 1 ? (BoFldSubTypes)s(5)[0] : BoFldSubTypes.st_None;
            Size = row[6] is DBNull ? 0 : Convert.ToInt32(row[6], CultureInfo.InvariantCulture);
            EditSize = row[7] is DBNull ? 0 : Convert.ToInt32(row[7], CultureInfo.InvariantCulture);
            DefaultValue = s(8);
            Mandatory = s(9) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            // LinkedUDO is not selected here, even though Add writes it to CUFD as RelUDO, so
            // after GetByKey it keeps its earlier value. The DI API loads it with the other field
            // properties.
            LinkedTable = s(10);
            var values = StandInDatabase.Select("SELECT FldValue, Descr FROM UFD1 WHERE TableID = @t AND FieldID = @f ORDER BY IndexID", Meta.P("@t", table, "@f", FieldID));
            _validValues = new ValidValuesMD();
            _validValues.Load(values.Rows.Select(v => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "FldValue", v[0] }, { "Descr", v[1] } }));
            _loadedTable = table;
            return true;
        }

        public int Add()
        {
            if (string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(Name))
            {
                return StandInState.Fail(Meta.Invalid, "Table name and field name are required");
            }
            var table = Meta.ResolveTable(TableName);
            if (!StandInDatabase.TableExists(table) && !ClientTables.Ensure(table))
            {
                return StandInState.Fail(Meta.Invalid, "Table " + table + " does not exist");
            }
            var column = "U_" + Name;
            ClientTables.Ensure("CUFD");
            ClientTables.Ensure("UFD1");
            if (StandInDatabase.ColumnExists(table, column) ||
                StandInDatabase.Select("SELECT 1 FROM CUFD WHERE TableID = @t AND AliasID = @a", Meta.P("@t", table, "@a", Name)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: User Fields (CUFD)");
            }
            var size = Type == BoFieldTypes.db_Alpha ? (EditSize > 0 ? EditSize : Size) : Size;
            var sqlType = StandInDatabase.SqlType(Type, SubType, size);
            if (Type == BoFieldTypes.db_Alpha || Type == BoFieldTypes.db_Memo) sqlType += " COLLATE NOCASE";
            var definition = sqlType;
            if (!string.IsNullOrEmpty(DefaultValue))
            {
                definition += " DEFAULT '" + DefaultValue.Replace("'", "''") + "'";
            }
            StandInDatabase.Execute("ALTER TABLE " + StandInDatabase.Quote(table) + " ADD COLUMN " + StandInDatabase.Quote(column) + " " + definition);

            var next = StandInDatabase.Select("SELECT IFNULL(MAX(FieldID) + 1, 0) FROM CUFD WHERE TableID = @t", Meta.P("@t", table));
            var fieldId = Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture);
            StandInDatabase.Execute("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType, SizeID, EditSize, Dflt, \"NotNull\", RTable, RelUDO) VALUES (@t, @f, @a, @d, @ty, @et, @s, @es, @df, @nn, @rt, @ru)",
                Meta.P("@t", table, "@f", fieldId, "@a", Name, "@d", Description ?? string.Empty, "@ty", Meta.TypeId(Type),
                    "@et", SubType == BoFldSubTypes.st_None ? string.Empty : ((char)(int)SubType).ToString(),
                    "@s", Size, "@es", EditSize > 0 ? EditSize : Size, "@df", DefaultValue ?? string.Empty,
                    "@nn", Mandatory == BoYesNoEnum.tYES ? "Y" : "N", "@rt", LinkedTable ?? string.Empty, "@ru", LinkedUDO ?? string.Empty));
            SaveValidValues(table, fieldId);
            FieldID = fieldId;
            return StandInState.Succeed(table + "\t" + fieldId, BoObjectTypes.oUserFields);
        }

        private void SaveValidValues(string table, int fieldId)
        {
            StandInDatabase.Execute("DELETE FROM UFD1 WHERE TableID = @t AND FieldID = @f", Meta.P("@t", table, "@f", fieldId));
            var index = 0;
            foreach (var row in _validValues.Rows)
            {
                object value;
                if (!row.TryGetValue("FldValue", out value) || string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture))) continue;
                object descr;
                row.TryGetValue("Descr", out descr);
                StandInDatabase.Execute("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@t, @f, @i, @v, @d)",
                    Meta.P("@t", table, "@f", fieldId, "@i", index++, "@v", value, "@d", descr ?? string.Empty));
            }
        }

        /// <summary>Updates the CUFD row (SQLite columns keep no size, so a new size needs no column change).</summary>
        public int Update()
        {
            if (_loadedTable == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            // Update writes neither Type, SubType nor LinkedUDO, so changes to them on a loaded
            // field are dropped without an error.
            StandInDatabase.Execute("UPDATE CUFD SET Descr = @d, SizeID = @s, EditSize = @es, Dflt = @df, \"NotNull\" = @nn, RTable = @rt WHERE TableID = @t AND FieldID = @f",
                Meta.P("@t", _loadedTable, "@f", FieldID, "@d", Description ?? string.Empty, "@s", Size, "@es", EditSize,
                    "@df", DefaultValue ?? string.Empty, "@nn", Mandatory == BoYesNoEnum.tYES ? "Y" : "N", "@rt", LinkedTable ?? string.Empty));
            SaveValidValues(_loadedTable, FieldID);
            return StandInState.Succeed();
        }

        /// <summary>Removes the field's metadata and, where SQLite can, its column.</summary>
        public int Remove()
        {
            if (_loadedTable == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            StandInDatabase.Execute("DELETE FROM CUFD WHERE TableID = @t AND FieldID = @f", Meta.P("@t", _loadedTable, "@f", FieldID));
            StandInDatabase.Execute("DELETE FROM UFD1 WHERE TableID = @t AND FieldID = @f", Meta.P("@t", _loadedTable, "@f", FieldID));
            try
            {
                StandInDatabase.Execute("ALTER TABLE " + StandInDatabase.Quote(_loadedTable) + " DROP COLUMN " + StandInDatabase.Quote("U_" + Name));
            }
            catch (Mono.Data.Sqlite.SqliteException)
            {
                // Older SQLite cannot drop a column: the column stays, its metadata is gone.
            }
            _loadedTable = null;
            return StandInState.Succeed();
        }
    }

    public class UserFieldsMD : IUserFieldsMD
    {
    }

    /// <summary>Columns of a user key.</summary>
    public class IUserKeysMD_Elements : StandInLines
    {
        public string ColumnAlias
        {
            get { return GetString("ColAlias"); }
            set { Set("ColAlias", value); }
        }
    }

    public class UserKeysMD_Elements : IUserKeysMD_Elements
    {
    }

    /// <summary>User key metadata: Add creates an index on the user table and its OUKD/UKD1 rows.</summary>
    public class IUserKeysMD
    {
        private UserKeysMD_Elements _elements = new UserKeysMD_Elements();
        private string _loadedTable;

        public string TableName { get; set; }
        public string KeyName { get; set; }
        public BoYesNoEnum Unique { get; set; }
        public int KeyIndex { get; private set; }

        public UserKeysMD_Elements Elements
        {
            get { return _elements; }
        }

        public bool GetByKey(string TableName, int KeyIndex)
        {
            ClientTables.Ensure("OUKD");
            ClientTables.Ensure("UKD1");
            var table = Meta.ResolveTable(TableName);
            var r = StandInDatabase.Select("SELECT KeyName, UniqueKey FROM OUKD WHERE TableName = @t AND KeyId = @k", Meta.P("@t", table, "@k", KeyIndex));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            this.TableName = table;
            this.KeyIndex = KeyIndex;
            KeyName = Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture);
            Unique = Convert.ToString(r.Rows[0][1], CultureInfo.InvariantCulture) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            var cols = StandInDatabase.Select("SELECT ColAlias FROM UKD1 WHERE TableName = @t AND KeyId = @k", Meta.P("@t", table, "@k", KeyIndex));
            _elements = new UserKeysMD_Elements();
            _elements.Load(cols.Rows.Select(c => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ColAlias", c[0] } }));
            _loadedTable = table;
            return true;
        }

        public int Add()
        {
            var table = Meta.ResolveTable(TableName);
            if (string.IsNullOrEmpty(table) || !StandInDatabase.TableExists(table))
            {
                return StandInState.Fail(Meta.Invalid, "Table " + TableName + " does not exist");
            }
            ClientTables.Ensure("OUKD");
            ClientTables.Ensure("UKD1");
            if (StandInDatabase.Select("SELECT 1 FROM OUKD WHERE TableName = @t AND KeyName = @k", Meta.P("@t", table, "@k", KeyName)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: User Keys (OUKD)");
            }
            var columns = _elements.Rows.Select(r => r.ContainsKey("ColAlias") ? Convert.ToString(r["ColAlias"], CultureInfo.InvariantCulture) : string.Empty)
                .Where(c => !string.IsNullOrEmpty(c)).Select(c => c.StartsWith("U_") ? c : "U_" + c).ToList();
            foreach (var c in columns)
            {
                if (!StandInDatabase.ColumnExists(table, c)) return StandInState.Fail(Meta.Invalid, "Field " + c + " does not exist on " + table);
            }
            try
            {
                StandInDatabase.Execute("CREATE " + (Unique == BoYesNoEnum.tYES ? "UNIQUE " : string.Empty) + "INDEX " +
                    StandInDatabase.Quote(table + "_" + KeyName) + " ON " + StandInDatabase.Quote(table) + " (" + string.Join(", ", columns.Select(StandInDatabase.Quote)) + ")");
            }
            catch (Mono.Data.Sqlite.SqliteException ex)
            {
                return StandInState.Fail(Meta.Invalid, ex.Message);
            }
            var next = StandInDatabase.Select("SELECT IFNULL(MAX(KeyId) + 1, 0) FROM OUKD WHERE TableName = @t", Meta.P("@t", table));
            var keyId = Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture);
            StandInDatabase.Execute("INSERT INTO OUKD (TableName, KeyId, KeyName, UniqueKey) VALUES (@t, @k, @n, @u)",
                Meta.P("@t", table, "@k", keyId, "@n", KeyName, "@u", Unique == BoYesNoEnum.tYES ? "Y" : "N"));
            foreach (var c in columns)
            {
                StandInDatabase.Execute("INSERT INTO UKD1 (TableName, KeyId, ColAlias) VALUES (@t, @k, @c)", Meta.P("@t", table, "@k", keyId, "@c", c.Substring(2)));
            }
            KeyIndex = keyId;
            return StandInState.Succeed(table + "\t" + keyId, BoObjectTypes.oUserKeys);
        }

        public int Remove()
        {
            if (_loadedTable == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            StandInDatabase.Execute("DROP INDEX IF EXISTS " + StandInDatabase.Quote(_loadedTable + "_" + KeyName));
            StandInDatabase.Execute("DELETE FROM OUKD WHERE TableName = @t AND KeyId = @k", Meta.P("@t", _loadedTable, "@k", KeyIndex));
            StandInDatabase.Execute("DELETE FROM UKD1 WHERE TableName = @t AND KeyId = @k", Meta.P("@t", _loadedTable, "@k", KeyIndex));
            _loadedTable = null;
            return StandInState.Succeed();
        }
    }

    public class UserKeysMD : IUserKeysMD
    {
    }

    /// <summary>Child tables of a user object (UDO1).</summary>
    public class IUserObjectMD_ChildTables : StandInLines
    {
        public string TableName
        {
            get { return GetString("TableName"); }
            set { Set("TableName", value); }
        }

        public string LogTableName
        {
            get { return GetString("LogName"); }
            set { Set("LogName", value); }
        }

        public string ObjectName
        {
            get { return GetString("ObjectName"); }
            set { Set("ObjectName", value); }
        }
    }

    public class UserObjectMD_ChildTables : IUserObjectMD_ChildTables
    {
    }

    /// <summary>Find columns of a user object (UDO2).</summary>
    public class IUserObjectMD_FindColumns : StandInLines
    {
        public string ColumnAlias
        {
            get { return GetString("ColAlias"); }
            set { Set("ColAlias", value); }
        }

        public string ColumnDescription
        {
            get { return GetString("ColumnDesc"); }
            set { Set("ColumnDesc", value); }
        }
    }

    public class UserObjectMD_FindColumns : IUserObjectMD_FindColumns
    {
    }

    /// <summary>Form columns of a user object (kept with the object only).</summary>
    public class IUserObjectMD_FormColumns : StandInLines
    {
        public string FormColumnAlias
        {
            get { return GetString("FormColumnAlias"); }
            set { Set("FormColumnAlias", value); }
        }

        public string FormColumnDescription
        {
            get { return GetString("FormColumnDescription"); }
            set { Set("FormColumnDescription", value); }
        }

        public BoYesNoEnum Editable
        {
            get { return GetYesNo("Editable"); }
            set { SetYesNo("Editable", value); }
        }
    }

    public class UserObjectMD_FormColumns : IUserObjectMD_FormColumns
    {
    }

    /// <summary>User-defined object registration: Add writes OUDO and its UDO1/UDO2 lines.</summary>
    public class IUserObjectsMD
    {
        private string _loaded;
        private UserObjectMD_ChildTables _childTables = new UserObjectMD_ChildTables();
        private UserObjectMD_FindColumns _findColumns = new UserObjectMD_FindColumns();
        private readonly UserObjectMD_FormColumns _formColumns = new UserObjectMD_FormColumns();

        public IUserObjectsMD()
        {
            CanDelete = BoYesNoEnum.tYES;
            CanClose = BoYesNoEnum.tNO;
            CanCancel = BoYesNoEnum.tNO;
            CanFind = BoYesNoEnum.tNO;
            CanLog = BoYesNoEnum.tNO;
            CanYearTransfer = BoYesNoEnum.tNO;
            CanCreateDefaultForm = BoYesNoEnum.tNO;
            ManageSeries = BoYesNoEnum.tNO;
        }

        /// <summary>
        /// Only a subset of the DI API's registration settings exists here. Members such as the
        /// menu and archive options of the library's UserObjectsMD are absent, and add-on code that
        /// sets them will not compile against this stub.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public string LogTableName { get; set; }
        public string ExtensionName { get; set; }
        public BoUDOObjType ObjectType { get; set; }
        public BoYesNoEnum CanDelete { get; set; }
        public BoYesNoEnum CanClose { get; set; }
        public BoYesNoEnum CanCancel { get; set; }
        public BoYesNoEnum CanFind { get; set; }
        public BoYesNoEnum CanLog { get; set; }
        public BoYesNoEnum CanYearTransfer { get; set; }
        public BoYesNoEnum CanCreateDefaultForm { get; set; }
        public BoYesNoEnum ManageSeries { get; set; }

        public UserObjectMD_ChildTables ChildTables
        {
            get { return _childTables; }
        }

        public UserObjectMD_FindColumns FindColumns
        {
            get { return _findColumns; }
        }

        public UserObjectMD_FormColumns FormColumns
        {
            get { return _formColumns; }
        }

        private static string YesNo(BoYesNoEnum value)
        {
            return value == BoYesNoEnum.tYES ? "Y" : "N";
        }

        public bool GetByKey(string Code)
        {
            Ensure();
            var r = StandInDatabase.Select("SELECT Code, Name, TableName, LogTable, TYPE, MngSeries, CanDelete, CanClose, CanCancel, CanFind, CanYrTrnsf, CanDefForm, CanLog, ExtName FROM OUDO WHERE Code = @c", Meta.P("@c", Code));
            if (r.Rows.Count == 0)
            {
                StandInState.Fail(Meta.NotFound, "No matching records found (ODBC -2028)");
                return false;
            }
            var row = r.Rows[0];
            Func<int, string> s = i => row[i] is DBNull ? string.Empty : Convert.ToString(row[i], CultureInfo.InvariantCulture);
            Func<int, BoYesNoEnum> yn = i => s(i) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            this.Code = s(0);
            Name = s(1);
            TableName = s(2);
            LogTableName = s(3);
            ObjectType = (BoUDOObjType)Convert.ToInt32(row[4], CultureInfo.InvariantCulture);
            ManageSeries = yn(5);
            CanDelete = yn(6);
            CanClose = yn(7);
            CanCancel = yn(8);
            CanFind = yn(9);
            CanYearTransfer = yn(10);
            CanCreateDefaultForm = yn(11);
            CanLog = yn(12);
            ExtensionName = s(13);
            // Only child tables and find columns are reloaded here. FormColumns and each child
            // table's ObjectName are not read back, whereas the DI API loads all of an object's
            // registered lines.
            var children = StandInDatabase.Select("SELECT TableName, LogName FROM UDO1 WHERE Code = @c ORDER BY SonNum", Meta.P("@c", Code));
            _childTables = new UserObjectMD_ChildTables();
            _childTables.Load(children.Rows.Select(c => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "TableName", c[0] }, { "LogName", c[1] } }));
            var finds = StandInDatabase.Select("SELECT ColAlias, ColumnDesc FROM UDO2 WHERE Code = @c ORDER BY ColumnNum", Meta.P("@c", Code));
            _findColumns = new UserObjectMD_FindColumns();
            _findColumns.Load(finds.Rows.Select(c => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ColAlias", c[0] }, { "ColumnDesc", c[1] } }));
            _loaded = this.Code;
            return true;
        }

        private static void Ensure()
        {
            ClientTables.Ensure("OUDO");
            ClientTables.Ensure("UDO1");
            ClientTables.Ensure("UDO2");
        }

        public int Add()
        {
            Ensure();
            if (string.IsNullOrEmpty(Code) || string.IsNullOrEmpty(TableName))
            {
                return StandInState.Fail(Meta.Invalid, "Code and table name are required");
            }
            if (StandInDatabase.Select("SELECT 1 FROM OUDO WHERE Code = @c", Meta.P("@c", Code)).Rows.Count > 0)
            {
                return StandInState.Fail(Meta.AlreadyExists, "This entry already exists in the following tables: User-Defined Objects (OUDO)");
            }
            if (!StandInDatabase.TableExists("@" + TableName.TrimStart('@')))
            {
                return StandInState.Fail(Meta.Invalid, "Table @" + TableName.TrimStart('@') + " does not exist");
            }
            StandInDatabase.Execute("INSERT INTO OUDO (Code, Name, TableName, LogTable, TYPE, MngSeries, CanDelete, CanClose, CanCancel, CanFind, CanYrTrnsf, CanDefForm, CanLog, ExtName) VALUES (@c, @n, @t, @l, @ty, @ms, @cd, @cc, @cn, @cf, @cy, @cdf, @cl, @e)", Values());
            SaveLines();
            _loaded = Code;
            return StandInState.Succeed(Code, BoObjectTypes.oUserObjectsMD);
        }

        public int Update()
        {
            if (_loaded == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            StandInDatabase.Execute("UPDATE OUDO SET Name = @n, TableName = @t, LogTable = @l, TYPE = @ty, MngSeries = @ms, CanDelete = @cd, CanClose = @cc, CanCancel = @cn, CanFind = @cf, CanYrTrnsf = @cy, CanDefForm = @cdf, CanLog = @cl, ExtName = @e WHERE Code = @c", Values());
            SaveLines();
            return StandInState.Succeed();
        }

        public int Remove()
        {
            if (_loaded == null) return StandInState.Fail(Meta.NotFound, "No matching records found");
            foreach (var t in new[] { "OUDO", "UDO1", "UDO2" })
            {
                StandInDatabase.Execute("DELETE FROM " + t + " WHERE Code = @c", Meta.P("@c", _loaded));
            }
            _loaded = null;
            return StandInState.Succeed();
        }

        private Dictionary<string, object> Values()
        {
            return Meta.P("@c", Code, "@n", Name ?? string.Empty, "@t", TableName.TrimStart('@'), "@l", LogTableName ?? string.Empty, "@ty", (int)ObjectType,
                "@ms", YesNo(ManageSeries), "@cd", YesNo(CanDelete), "@cc", YesNo(CanClose), "@cn", YesNo(CanCancel), "@cf", YesNo(CanFind),
                "@cy", YesNo(CanYearTransfer), "@cdf", YesNo(CanCreateDefaultForm), "@cl", YesNo(CanLog), "@e", ExtensionName ?? string.Empty);
        }

        private void SaveLines()
        {
            StandInDatabase.Execute("DELETE FROM UDO1 WHERE Code = @c", Meta.P("@c", Code));
            StandInDatabase.Execute("DELETE FROM UDO2 WHERE Code = @c", Meta.P("@c", Code));
            var son = 1;
            // Only the table name and log name of each child line are stored, and ObjectName is
            // dropped. Lines whose TableName is empty, such as the single empty line of a new
            // object, are skipped, and SonNum counts from 1 over the stored lines only.
            foreach (var row in _childTables.Rows)
            {
                object table;
                if (!row.TryGetValue("TableName", out table) || string.IsNullOrEmpty(Convert.ToString(table, CultureInfo.InvariantCulture))) continue;
                object log;
                row.TryGetValue("LogName", out log);
                StandInDatabase.Execute("INSERT INTO UDO1 (Code, SonNum, TableName, LogName) VALUES (@c, @s, @t, @l)",
                    Meta.P("@c", Code, "@s", son++, "@t", Convert.ToString(table, CultureInfo.InvariantCulture).TrimStart('@'), "@l", log ?? string.Empty));
            }
            var column = 1;
            // Find columns are numbered from 1 in the order written, skipping lines without an
            // alias. FormColumns are never written to any table, so they are lost once this object
            // is discarded.
            foreach (var row in _findColumns.Rows)
            {
                object alias;
                if (!row.TryGetValue("ColAlias", out alias) || string.IsNullOrEmpty(Convert.ToString(alias, CultureInfo.InvariantCulture))) continue;
                object descr;
                row.TryGetValue("ColumnDesc", out descr);
                StandInDatabase.Execute("INSERT INTO UDO2 (Code, ColumnNum, ColAlias, ColumnDesc) VALUES (@c, @n, @a, @d)",
                    Meta.P("@c", Code, "@n", column++, "@a", alias, "@d", descr ?? string.Empty));
            }
        }
    }

    public class UserObjectsMD : IUserObjectsMD
    {
    }
}
