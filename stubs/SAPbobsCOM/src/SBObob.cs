// Stand-in for the ERP client's DI API: the SBObob bridge. Each call answers from the stand-in's
// SQLite company database (client tables OADM, OUSR, OCRD, OCPR, OWHS, ORTT, ITM1, OUTB, CUFD, UFD1,
// USR3) as a recordset.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SAPbobsCOM
{
    public enum BoMoneyPrecisionTypes
    {
        mpt_Sum = 0,
        mpt_Price = 1,
        mpt_Rate = 2,
        mpt_Quantity = 3,
        mpt_Percent = 4,
        mpt_Measure = 5,
    }

    public enum BoQueryConditions
    {
        bqc_Equal = 0,
        bqc_NotEqual = 1,
        bqc_Greater = 2,
        bqc_GreaterEqual = 3,
        bqc_Less = 4,
        bqc_LessEqual = 5,
        bqc_Contain = 6,
        bqc_NotContain = 7,
        bqc_StartWith = 8,
        bqc_EndWith = 9,
    }

    public class ISBObob
    {
        private static Recordset Rows(string sql, params object[] pairs)
        {
            var rs = new Recordset();
            rs.Load(StandInDatabase.Query(sql, Meta.P(pairs)));
            return rs;
        }

        private static Recordset Value(string name, object value)
        {
            var rs = new Recordset();
            rs.Load(new QueryResult { Names = { name }, DeclaredTypes = { string.Empty }, Rows = { new[] { value } } });
            return rs;
        }

        public Recordset Format_DateToString(DateTime date)
        {
            return Value("Date", date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public Recordset Format_StringToDate(string date)
        {
            var parsed = QueryResult.Convert(date, BoFieldTypes.db_Date);
            return Value("Date", parsed is DateTime ? parsed : DateTime.Parse(date, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The precision argument is ignored and every amount gets two to six decimals with a dot,
        /// whereas the DI API formats by the company's decimal settings for that precision type.
        /// </summary>
        public Recordset Format_MoneyToString(double money, BoMoneyPrecisionTypes precision)
        {
            return Value("Money", money.ToString("0.00####", CultureInfo.InvariantCulture));
        }

        public Recordset GetLocalCurrency()
        {
            return Rows("SELECT MainCurncy FROM OADM");
        }

        public Recordset GetSystemCurrency()
        {
            return Rows("SELECT SysCurrncy FROM OADM");
        }

        public Recordset GetUserList()
        {
            return Rows("SELECT USER_CODE, U_NAME FROM OUSR");
        }

        public Recordset GetBPList(BoCardTypes cardType)
        {
            return Rows("SELECT CardCode, CardName FROM OCRD WHERE CardType = @t", "@t", "CSL"[(int)cardType].ToString());
        }

        /// <summary>The partner's contact persons: name (what the partner's default contact names) and code.</summary>
        public Recordset GetContactEmployees(string cardCode)
        {
            return Rows("SELECT Name, CntctCode FROM OCPR WHERE CardCode = @c", "@c", cardCode);
        }

        public Recordset GetItemList()
        {
            return Rows("SELECT ItemCode, ItemName FROM OITM");
        }

        public Recordset GetWareHouseList()
        {
            return Rows("SELECT WhsCode, WhsName FROM OWHS");
        }

        public Recordset GetTableList()
        {
            return Rows("SELECT TableName, Descr FROM OUTB");
        }

        public Recordset GetTableFieldList(string tableName)
        {
            return Rows("SELECT AliasID, Descr, TypeID, SizeID FROM CUFD WHERE TableID = @t", "@t", tableName);
        }

        public Recordset GetFieldValidValues(string tableName, string fieldName)
        {
            return Rows("SELECT T1.FldValue, T1.Descr FROM CUFD T0 JOIN UFD1 T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID WHERE T0.TableID = @t AND T0.AliasID = @f",
                "@t", tableName, "@f", fieldName.StartsWith("U_") ? fieldName.Substring(2) : fieldName);
        }

        /// <summary>The rate of a currency on a date (ORTT); none is an error, as in the client.</summary>
        public Recordset GetCurrencyRate(string currency, DateTime date)
        {
            var rs = Rows("SELECT Rate FROM ORTT WHERE Currency = @c AND RateDate = @d", "@c", currency, "@d", StandInDatabase.ToDbValue(date.Date));
            if (rs.RecordCount == 0)
            {
                throw new System.Runtime.InteropServices.COMException("Update the exchange rate  '" + currency + "'");
            }
            return rs;
        }

        public void SetCurrencyRate(string currency, DateTime date, double rate, bool update)
        {
            var exists = Rows("SELECT 1 FROM ORTT WHERE Currency = @c AND RateDate = @d", "@c", currency, "@d", StandInDatabase.ToDbValue(date.Date)).RecordCount > 0;
            if (exists && !update) return;
            StandInDatabase.Query(exists ? "UPDATE ORTT SET Rate = @r WHERE Currency = @c AND RateDate = @d" : "INSERT INTO ORTT (Currency, RateDate, Rate) VALUES (@c, @d, @r)",
                Meta.P("@c", currency, "@d", StandInDatabase.ToDbValue(date.Date), "@r", rate));
        }

        public Recordset GetIndexRate(string index, DateTime date)
        {
            return Rows("SELECT Rate FROM ORTT WHERE Currency = @c AND RateDate = @d", "@c", index, "@d", StandInDatabase.ToDbValue(date.Date));
        }

        /// <summary>
        /// Date and amount are handed on but take no part in the price, which comes only from the
        /// partner's price list; the DI API also applies special prices and discounts for date and
        /// quantity.
        /// </summary>
        public Recordset GetItemPrice(string cardCode, string itemCode, double amount, DateTime date)
        {
            var p = new CompanyService().GetItemPrice(new ItemPriceParams { CardCode = cardCode, ItemCode = itemCode, Date = date, InventoryQuantity = amount });
            var rs = new Recordset();
            rs.Load(new QueryResult { Names = { "Price", "Currency" }, DeclaredTypes = { "REAL", "NVARCHAR" }, Rows = { new object[] { p.Price, p.Currency ?? string.Empty } } });
            return rs;
        }

        /// <summary>The due date from the partner's payment terms (OCRD.GroupNum, OCTG.ExtraDays).</summary>
        public Recordset GetDueDate(string cardCode, DateTime refDate)
        {
            var terms = StandInDatabase.Query("SELECT T1.ExtraDays FROM OCRD T0 JOIN OCTG T1 ON T0.GroupNum = T1.GroupNum WHERE T0.CardCode = @c", Meta.P("@c", cardCode));
            var days = terms.Rows.Count > 0 && !(terms.Rows[0][0] is DBNull) ? Convert.ToInt32(terms.Rows[0][0], CultureInfo.InvariantCulture) : 0;
            return Value("DueDate", refDate.AddDays(days));
        }

        /// <summary>
        /// Returns the code unsplit and ignores addSeparator, unlike the DI API, which returns the
        /// account's segments.
        /// </summary>
        public Recordset GetAccountSegmentsByCode(string accountCode, bool addSeparator)
        {
            return Value("Segments", accountCode);
        }

        public Recordset GetObjectKeyBySingleValue(BoObjectTypes objectType, string propertyName, string value, BoQueryConditions condition)
        {
            var probe = (StandInBusinessObject)BusinessObjectFactory.Create(objectType);
            var op = condition == BoQueryConditions.bqc_NotEqual ? "<>" : condition == BoQueryConditions.bqc_Greater ? ">" : condition == BoQueryConditions.bqc_GreaterEqual ? ">=" :
                condition == BoQueryConditions.bqc_Less ? "<" : condition == BoQueryConditions.bqc_LessEqual ? "<=" : condition == BoQueryConditions.bqc_Equal ? "=" : "LIKE";
            var pattern = condition == BoQueryConditions.bqc_Contain ? "%" + value + "%" : condition == BoQueryConditions.bqc_StartWith ? value + "%" : condition == BoQueryConditions.bqc_EndWith ? "%" + value : value;
            return Rows("SELECT " + StandInDatabase.Quote(probe.Keys[0]) + " FROM " + StandInDatabase.Quote(probe.Table) + " WHERE " +
                (condition == BoQueryConditions.bqc_NotContain ? "NOT " : string.Empty) + StandInDatabase.Quote(propertyName) + " " + op + " @v", "@v", pattern);
        }

        /// <summary>
        /// Gives the number as text instead of the valid value's description.
        /// </summary>
        public string GetValidValueDescription(BoObjectTypes objectType, string objectName, string propertyName, int enumValue)
        {
            return enumValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A user's permission code (USR3: 1 none, 2 read, 3 read own, 4 add, 6 full), full when none is stored.</summary>
        public Recordset GetSystemPermission(string userName, string permissionId)
        {
            var rs = Rows("SELECT T1.Permission FROM OUSR T0 JOIN USR3 T1 ON T0.USERID = T1.USERID WHERE T0.USER_CODE = @u AND T1.PermId = @p", "@u", userName, "@p", permissionId);
            return rs.RecordCount > 0 ? rs : Value("Permission", 6);
        }

        public void SetSystemPermission(string userName, string permissionId, int permission)
        {
            var user = StandInDatabase.Query("SELECT USERID FROM OUSR WHERE USER_CODE = @u", Meta.P("@u", userName));
            if (user.Rows.Count == 0) throw new System.Runtime.InteropServices.COMException("User " + userName + " not found");
            StandInDatabase.Query("DELETE FROM USR3 WHERE USERID = @l AND PermId = @p", Meta.P("@l", user.Rows[0][0], "@p", permissionId));
            StandInDatabase.Query("INSERT INTO USR3 (USERID, PermId, Permission) VALUES (@l, @p, @v)", Meta.P("@l", user.Rows[0][0], "@p", permissionId, "@v", permission));
        }

        /// <summary>
        /// Always full, for any object and user; the DI API returns the current user's permission
        /// for the object.
        /// </summary>
        public Recordset GetObjectPermission(BoObjectTypes objectType)
        {
            return Value("Permission", (int)BoPermission.boper_Full);
        }

        public int ConvertValidValueToEnumValue(string enumName, string validValue)
        {
            int n;
            return int.TryParse(validValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        public string ConvertEnumValueToValidValue(string enumName, int enumValue)
        {
            return enumValue.ToString(CultureInfo.InvariantCulture);
        }

        private static readonly Dictionary<string, KeyValuePair<string, string>> EwaParameters = new Dictionary<string, KeyValuePair<string, string>>();

        public void GetEwaParameters(string key, out string userName, out string password)
        {
            KeyValuePair<string, string> pair;
            EwaParameters.TryGetValue(key, out pair);
            userName = pair.Key ?? string.Empty;
            password = pair.Value ?? string.Empty;
        }

        public void PutEwaParameters(string key, string userName, string password)
        {
            EwaParameters[key] = new KeyValuePair<string, string>(userName, password);
        }
    }

    public class SBObob : ISBObob
    {
    }
}
