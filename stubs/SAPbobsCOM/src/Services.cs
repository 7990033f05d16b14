// Stand-in for the ERP client's DI API: the company service and the general service over
// user-defined objects (UDO header table "@T" and child tables from OUDO/UDO1 in the stand-in's
// SQLite company database), plus the item price query.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    public enum GeneralServiceDataInterfaces
    {
        gsGeneralData = 0,
        gsGeneralDataParams = 1,
        gsInvokeParams = 2,
    }

    public enum CompanyServiceDataInterfaces
    {
        csdiItemPrice = 0,
    }

    public class ICompanyService
    {
        public GeneralService GetGeneralService(string code)
        {
            return new GeneralService(code);
        }

        /// <summary>
        /// Only the item price interface exists here and any other type throws, while the DI API
        /// offers many more.
        /// </summary>
        public object GetDataInterface(CompanyServiceDataInterfaces type)
        {
            switch (type)
            {
                case CompanyServiceDataInterfaces.csdiItemPrice: return new ItemPriceParams();
            }
            throw new System.Runtime.InteropServices.COMException("GetDataInterface - unknown interface " + type);
        }

        /// <summary>
        /// Only these four services can be had here and any other throws a COMException, unlike the
        /// DI API.
        /// </summary>
        public object GetBusinessService(ServiceTypes serviceType)
        {
            switch (serviceType)
            {
                case ServiceTypes.ReportLayoutsService: return new ReportLayoutsService();
                case ServiceTypes.ActivitiesService: return new ActivitiesService();
                case ServiceTypes.SeriesService: return new SeriesService();
                case ServiceTypes.FormPreferencesService: return new FormPreferencesService();
            }
            throw new System.Runtime.InteropServices.COMException("GetBusinessService - service " + serviceType + " is not held by the stand-in");
        }

        /// <summary>The item's price in the price list of the business partner (OCRD.ListNum, ITM1).</summary>
        public ItemPriceReturnParams GetItemPrice(ItemPriceParams parameters)
        {
            // Date, quantities, currency and PriceList of the parameters are ignored and Discount
            // stays 0; a partner without a list uses list 1, and an unpriced item gives price 0
            // with no currency, whereas the DI API also applies special prices and discounts.
            var result = new ItemPriceReturnParams();
            var list = StandInDatabase.Query("SELECT ListNum FROM OCRD WHERE CardCode = @c", Meta.P("@c", parameters.CardCode ?? string.Empty));
            var listNum = list.Rows.Count > 0 && !(list.Rows[0][0] is DBNull) ? Convert.ToInt32(list.Rows[0][0], CultureInfo.InvariantCulture) : 1;
            var price = StandInDatabase.Query("SELECT Price, Currency FROM ITM1 WHERE ItemCode = @i AND PriceList = @l", Meta.P("@i", parameters.ItemCode ?? string.Empty, "@l", listNum));
            if (price.Rows.Count > 0)
            {
                result.Price = price.Rows[0][0] is DBNull ? 0 : Convert.ToDouble(price.Rows[0][0], CultureInfo.InvariantCulture);
                result.Currency = Convert.ToString(price.Rows[0][1], CultureInfo.InvariantCulture);
            }
            return result;
        }
    }

    public class CompanyService : ICompanyService
    {
        /// <summary>The company's administration settings (OADM).</summary>
        public AdminInfo GetAdminInfo()
        {
            // Only these four settings are filled; the DI API's AdminInfo carries many more.
            var r = StandInDatabase.Run("SELECT AlwFutPost, DfSVatItem, DfVendTerm, DfCustTerm FROM OADM");
            var row = r.Rows.Count > 0 ? r.Rows[0] : new object[4];
            Func<int, string> text = i => row[i] == null || row[i] is DBNull ? string.Empty : Convert.ToString(row[i], CultureInfo.InvariantCulture);
            return new AdminInfo
            {
                AllowFuturePostingDate = text(0) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                TaxDefinitionforVatitem = text(1),
                DefaultVendorPaymentTerms = text(2).Length > 0 ? Convert.ToInt32(text(2), CultureInfo.InvariantCulture) : -1,
                DefaultCustomerPaymentTerms = text(3).Length > 0 ? Convert.ToInt32(text(3), CultureInfo.InvariantCulture) : -1,
            };
        }
    }

    public class AdminInfo
    {
        public BoYesNoEnum AllowFuturePostingDate { get; set; }
        public string TaxDefinitionforVatitem { get; set; }
        public int DefaultVendorPaymentTerms { get; set; }
        public int DefaultCustomerPaymentTerms { get; set; }
    }

    public class ItemPriceParams
    {
        public string CardCode { get; set; }
        public string ItemCode { get; set; }
        public DateTime Date { get; set; }
        public double InventoryQuantity { get; set; }
        public double UoMQuantity { get; set; }
        public string Currency { get; set; }
        public int PriceList { get; set; }
    }

    public class ItemPriceReturnParams
    {
        public double Price { get; set; }
        public string Currency { get; set; }
        public double Discount { get; set; }
    }

    /// <summary>Named values of a UDO row (header or child line).</summary>
    public class GeneralData
    {
        internal readonly Dictionary<string, object> Values = StandInLines.NewRow();
        internal readonly Dictionary<string, GeneralDataCollection> Children = new Dictionary<string, GeneralDataCollection>(StringComparer.OrdinalIgnoreCase);
        internal readonly string Table;
        private readonly GeneralService _service;

        internal GeneralData(GeneralService service, string table)
        {
            _service = service;
            Table = table;
        }

        public void SetProperty(string name, object value)
        {
            Values[name] = StandInLines.ToStored(value, null);
        }

        /// <summary>The value typed by its column (dates as DateTime, numbers as numbers).</summary>
        public object GetProperty(string name)
        {
            object v;
            Values.TryGetValue(name, out v);
            var types = StandInDatabase.ColumnTypes(Table);
            BoFieldTypes type;
            if (!types.TryGetValue(name, out type))
            {
                if (!Values.ContainsKey(name)) throw new System.Runtime.InteropServices.COMException("GetProperty - the property '" + name + "' is not found");
                type = BoFieldTypes.db_Alpha;
            }
            return QueryResult.Convert(v, type);
        }

        public GeneralDataCollection Child(string name)
        {
            var table = "@" + name.TrimStart('@');
            if (_service != null && !_service.ChildTables.Contains(name.TrimStart('@'), StringComparer.OrdinalIgnoreCase))
            {
                throw new System.Runtime.InteropServices.COMException("Child - '" + name + "' is not a child table of the object");
            }
            GeneralDataCollection child;
            if (!Children.TryGetValue(table, out child))
            {
                child = new GeneralDataCollection(table);
                Children[table] = child;
            }
            return child;
        }
    }

    public class GeneralDataCollection
    {
        internal readonly List<GeneralData> Items = new List<GeneralData>();
        private readonly string _table;

        internal GeneralDataCollection(string table)
        {
            _table = table;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public GeneralData Item(object index)
        {
            return Items[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }

        public GeneralData Add()
        {
            var line = new GeneralData(null, _table);
            Items.Add(line);
            return line;
        }

        public void Remove(object index)
        {
            Items.RemoveAt(Convert.ToInt32(index, CultureInfo.InvariantCulture));
        }
    }

    public class GeneralDataParams
    {
        internal readonly Dictionary<string, object> Values = StandInLines.NewRow();

        public void SetProperty(string name, object value)
        {
            Values[name] = StandInLines.ToStored(value, null);
        }

        public object GetProperty(string name)
        {
            object v;
            if (!Values.TryGetValue(name, out v)) throw new System.Runtime.InteropServices.COMException("GetProperty - the property '" + name + "' is not found");
            return v;
        }
    }

    public class GeneralCollectionParams
    {
        internal readonly List<GeneralDataParams> Items = new List<GeneralDataParams>();

        public int Count
        {
            get { return Items.Count; }
        }

        public GeneralDataParams Item(object index)
        {
            return Items[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }

        public GeneralDataParams Add()
        {
            var p = new GeneralDataParams();
            Items.Add(p);
            return p;
        }
    }

    public class InvokeParams
    {
        public string Value { get; set; }
    }

    /// <summary>Reads and writes rows of a registered UDO: master data keyed by Code, documents by DocEntry.</summary>
    public class GeneralService
    {
        private readonly string _code;
        private readonly string _table;
        private readonly BoUDOObjType _type;
        internal readonly List<string> ChildTables = new List<string>();

        internal GeneralService(string code)
        {
            _code = code;
            ClientTables.Ensure("OUDO");
            ClientTables.Ensure("UDO1");
            var r = StandInDatabase.Select("SELECT TableName, TYPE FROM OUDO WHERE Code = @c", Meta.P("@c", code));
            if (r.Rows.Count == 0)
            {
                throw new System.Runtime.InteropServices.COMException("GetGeneralService - the object '" + code + "' is not registered");
            }
            _table = "@" + Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture);
            _type = (BoUDOObjType)Convert.ToInt32(r.Rows[0][1], CultureInfo.InvariantCulture);
            var children = StandInDatabase.Select("SELECT TableName FROM UDO1 WHERE Code = @c ORDER BY SonNum", Meta.P("@c", code));
            ChildTables.AddRange(children.Rows.Select(c => Convert.ToString(c[0], CultureInfo.InvariantCulture)));
        }

        private string KeyColumn
        {
            get { return _type == BoUDOObjType.boud_Document ? "DocEntry" : "Code"; }
        }

        public object GetDataInterface(GeneralServiceDataInterfaces type)
        {
            switch (type)
            {
                case GeneralServiceDataInterfaces.gsGeneralData: return new GeneralData(this, _table);
                case GeneralServiceDataInterfaces.gsGeneralDataParams: return new GeneralDataParams();
                default: return new InvokeParams();
            }
        }

        private object KeyOf(GeneralDataParams parameters)
        {
            object key;
            if (!parameters.Values.TryGetValue(KeyColumn, out key))
            {
                throw new System.Runtime.InteropServices.COMException("The key property " + KeyColumn + " is not set");
            }
            return key;
        }

        public GeneralData GetByParams(GeneralDataParams parameters)
        {
            var key = KeyOf(parameters);
            var r = StandInDatabase.Select("SELECT * FROM " + StandInDatabase.Quote(_table) + " WHERE " + KeyColumn + " = @k", Meta.P("@k", key));
            if (r.Rows.Count == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            var data = new GeneralData(this, _table);
            for (var i = 0; i < r.Names.Count; i++) data.Values[r.Names[i]] = r.Rows[0][i] is DBNull ? null : r.Rows[0][i];
            foreach (var child in ChildTables)
            {
                var collection = data.Child(child);
                var lines = StandInDatabase.Select("SELECT * FROM " + StandInDatabase.Quote("@" + child) + " WHERE " + KeyColumn + " = @k ORDER BY LineId", Meta.P("@k", key));
                foreach (var line in lines.Rows)
                {
                    var item = collection.Add();
                    for (var i = 0; i < lines.Names.Count; i++) item.Values[lines.Names[i]] = line[i] is DBNull ? null : line[i];
                }
            }
            return data;
        }

        public GeneralDataParams Add(GeneralData data)
        {
            var values = new Dictionary<string, object>(data.Values, StringComparer.OrdinalIgnoreCase);
            if (_type == BoUDOObjType.boud_Document)
            {
                // DocNum copies DocEntry unless it is set; the DI API takes it from the document
                // numbering series.
                var next = StandInDatabase.Select("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM " + StandInDatabase.Quote(_table));
                values["DocEntry"] = Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture);
                if (!values.ContainsKey("DocNum")) values["DocNum"] = values["DocEntry"];
                if (!values.ContainsKey("Status")) values["Status"] = "O";
                if (!values.ContainsKey("Canceled")) values["Canceled"] = "N";
            }
            else
            {
                object code;
                if (!values.TryGetValue("Code", out code) || string.IsNullOrEmpty(Convert.ToString(code, CultureInfo.InvariantCulture)))
                {
                    throw new System.Runtime.InteropServices.COMException("Enter a code (Code)");
                }
                if (StandInDatabase.Select("SELECT 1 FROM " + StandInDatabase.Quote(_table) + " WHERE Code = @k", Meta.P("@k", code)).Rows.Count > 0)
                {
                    throw new System.Runtime.InteropServices.COMException("This entry already exists in the following tables: " + _table);
                }
                if (!values.ContainsKey("Name")) values["Name"] = code;
                if (!values.ContainsKey("Canceled")) values["Canceled"] = "N";
                var next = StandInDatabase.Select("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM " + StandInDatabase.Quote(_table));
                values["DocEntry"] = Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture);
            }
            values["Object"] = _code;
            values["CreateDate"] = DateTime.Today;
            var key = values[KeyColumn];
            Insert(_table, values);
            SaveChildren(data, key);
            StandInState.Succeed(Convert.ToString(key, CultureInfo.InvariantCulture));
            var result = new GeneralDataParams();
            result.Values[KeyColumn] = key;
            return result;
        }

        public void Update(GeneralData data)
        {
            object key;
            if (!data.Values.TryGetValue(KeyColumn, out key))
            {
                throw new System.Runtime.InteropServices.COMException("The key property " + KeyColumn + " is not set");
            }
            var sets = new List<string>();
            var parameters = Meta.P("@key", key);
            var i = 0;
            foreach (var v in data.Values.Where(v => !string.Equals(v.Key, KeyColumn, StringComparison.OrdinalIgnoreCase)))
            {
                sets.Add(StandInDatabase.Quote(v.Key) + " = @v" + i);
                parameters["@v" + i++] = StandInDatabase.ToDbValue(v.Value);
            }
            sets.Add("UpdateDate = @today");
            parameters["@today"] = StandInDatabase.ToDbValue(DateTime.Today);
            if (StandInDatabase.Execute("UPDATE " + StandInDatabase.Quote(_table) + " SET " + string.Join(", ", sets) + " WHERE " + KeyColumn + " = @key", parameters) == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            SaveChildren(data, key);
            StandInState.Succeed();
        }

        public void Delete(GeneralDataParams parameters)
        {
            var key = KeyOf(parameters);
            if (StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote(_table) + " WHERE " + KeyColumn + " = @k", Meta.P("@k", key)) == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            foreach (var child in ChildTables)
            {
                StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote("@" + child) + " WHERE " + KeyColumn + " = @k", Meta.P("@k", key));
            }
            StandInState.Succeed();
        }

        public void Cancel(GeneralDataParams parameters)
        {
            SetStatus(parameters, "Canceled = 'Y'" + (_type == BoUDOObjType.boud_Document ? ", Status = 'C'" : string.Empty));
        }

        public void Close(GeneralDataParams parameters)
        {
            SetStatus(parameters, "Status = 'C'");
        }

        private void SetStatus(GeneralDataParams parameters, string set)
        {
            if (StandInDatabase.Execute("UPDATE " + StandInDatabase.Quote(_table) + " SET " + set + " WHERE " + KeyColumn + " = @k", Meta.P("@k", KeyOf(parameters))) == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            StandInState.Succeed();
        }

        /// <summary>The keys (and names) of all rows.</summary>
        public GeneralCollectionParams GetList()
        {
            var list = new GeneralCollectionParams();
            var names = _type == BoUDOObjType.boud_Document ? "DocEntry" : "Code, Name";
            foreach (var row in StandInDatabase.Select("SELECT " + names + " FROM " + StandInDatabase.Quote(_table)).Rows)
            {
                var p = list.Add();
                p.Values[KeyColumn] = row[0];
                if (row.Length > 1) p.Values["Name"] = row[1];
            }
            return list;
        }

        /// <summary>The object's own methods live in the client; the stand-in hands the input back.</summary>
        public InvokeParams InvokeMethod(InvokeParams parameters, GeneralData data)
        {
            return parameters;
        }

        private void SaveChildren(GeneralData data, object key)
        {
            foreach (var child in data.Children)
            {
                StandInDatabase.Execute("DELETE FROM " + StandInDatabase.Quote(child.Key) + " WHERE " + KeyColumn + " = @k", Meta.P("@k", key));
                var lineId = 1;
                foreach (var line in child.Value.Items)
                {
                    var values = new Dictionary<string, object>(line.Values, StringComparer.OrdinalIgnoreCase);
                    values[KeyColumn] = key;
                    values["LineId"] = lineId++;
                    values["Object"] = _code;
                    Insert(child.Key, values);
                }
            }
        }

        private static void Insert(string table, Dictionary<string, object> values)
        {
            var existing = new HashSet<string>(StandInDatabase.Columns(table), StringComparer.OrdinalIgnoreCase);
            var columns = values.Keys.Where(existing.Contains).ToList();
            var unknown = values.Keys.FirstOrDefault(k => !existing.Contains(k));
            if (unknown != null)
            {
                throw new System.Runtime.InteropServices.COMException("The property '" + unknown + "' is not found on " + table);
            }
            var parameters = new Dictionary<string, object>();
            for (var i = 0; i < columns.Count; i++) parameters["@p" + i] = StandInDatabase.ToDbValue(values[columns[i]]);
            StandInDatabase.Execute("INSERT INTO " + StandInDatabase.Quote(table) + " (" + string.Join(", ", columns.Select(StandInDatabase.Quote)) + ") VALUES (" +
                string.Join(", ", Enumerable.Range(0, columns.Count).Select(i => "@p" + i)) + ")", parameters);
        }
    }
}
