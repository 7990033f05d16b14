// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): reaches the company database through
// the DI stand-in's SAPbobsCOM.StandInDatabase.Query(sql) (assembly Interop.SAPbobsCOM), found at
// run time so this assembly builds without it; removes a user-defined object's record through the
// DI stand-in's general service, as the client's Remove menu does on the object's form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SAPbouiCOM
{
    internal static class Database
    {
        private static MethodInfo _query;
        private static MethodInfo _queryWith;

        public static System.Data.DataTable Query(string sql)
        {
            if (_query == null)
            {
                Type type = Type.GetType("SAPbobsCOM.StandInDatabase, Interop.SAPbobsCOM", false);
                _query = type?.GetMethod("Query", new[] { typeof(string) });
                if (_query == null) throw Error.Com("The company database (SAPbobsCOM.StandInDatabase) is not available");
            }

            try
            {
                return (System.Data.DataTable)_query.Invoke(null, new object[] { sql });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        /// <summary>Runs SQL with named parameters given as name, value pairs; null when there is no database.</summary>
        public static System.Data.DataTable TryQuery(string sql, params object[] parameters)
        {
            try
            {
                return QueryWith(sql, parameters);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Runs SQL with named parameters given as name, value pairs; a failure is thrown.</summary>
        public static System.Data.DataTable QueryWith(string sql, params object[] parameters)
        {
            if (_queryWith == null)
            {
                _queryWith = Type.GetType("SAPbobsCOM.StandInDatabase, Interop.SAPbobsCOM", false)?.GetMethod("Query", new[] { typeof(string), typeof(object[]) });
                if (_queryWith == null) throw Error.Com("The company database (SAPbobsCOM.StandInDatabase) is not available");
            }

            try
            {
                return (System.Data.DataTable)_queryWith.Invoke(null, new object[] { sql, parameters });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        public static System.Data.DataTable TryQuery(string sql)
        {
            try
            {
                return Query(sql);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Removes an object's record by its key, as the client's Remove menu does on the object's form.</summary>
        public static void RemoveObject(string objectCode, string keyColumn, string key)
        {
            dynamic service = GeneralService(objectCode);
            dynamic parameters = service.GetDataInterface((dynamic)Enum.ToObject(Type.GetType("SAPbobsCOM.GeneralServiceDataInterfaces, Interop.SAPbobsCOM", true), 1));
            parameters.SetProperty(keyColumn, keyColumn == "DocEntry" ? (object)int.Parse(key, CultureInfo.InvariantCulture) : key);
            service.Delete(parameters);
        }

        /// <summary>Master data (a Code column) is keyed by Code, documents by DocEntry.</summary>
        internal static string KeyColumn(DBDataSource main)
        {
            return main.Fields.List.Any(f => f.Name.Equals("Code", StringComparison.OrdinalIgnoreCase)) ? "Code" : "DocEntry";
        }

        private static dynamic GeneralService(string objectCode)
        {
            dynamic companyService = Activator.CreateInstance(Type.GetType("SAPbobsCOM.CompanyService, Interop.SAPbobsCOM", true));
            return companyService.GetGeneralService(objectCode);
        }

        public static BoFieldsType FieldType(Type t)
        {
            if (t == typeof(int) || t == typeof(long) || t == typeof(short)) return BoFieldsType.ft_Integer;
            if (t == typeof(double) || t == typeof(decimal) || t == typeof(float)) return BoFieldsType.ft_Float;
            if (t == typeof(DateTime)) return BoFieldsType.ft_Date;
            return BoFieldsType.ft_AlphaNumeric;
        }

        /// <summary>The table's user fields (U_ names) whose user field metadata meets the condition.</summary>
        public static HashSet<string> UserFields(string table, string condition)
        {
            return new HashSet<string>((TryQuery("SELECT AliasID FROM CUFD WHERE TableID = @t AND " + condition, "@t", table)?.Rows
                .Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>()).Select(n => "U_" + Convert.ToString(n[0])), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The table's date user fields (time fields hold numbers HHmm).</summary>
        public static HashSet<string> DateFields(string table)
        {
            return UserFields(table, "TypeID = 'D' AND IFNULL(EditType, '') <> 'T'");
        }

        /// <summary>A data source's value as saved: a date field's (yyyyMMdd) as a DateTime, which the DI stand-in stores as it stores dates.</summary>
        public static object Stored(string value, bool date)
        {
            return date && value.Length > 0 ? DataTable.Convert(value, BoFieldsType.ft_Date) : value;
        }

        /// <summary>A value as the client shows it in a data source: dates yyyyMMdd, numbers invariant.</summary>
        public static string AsText(object v)
        {
            if (v == null || v is DBNull) return "";
            if (v is DateTime d) return d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static int Compare(string a, string b)
        {
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
                && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
            {
                return x.CompareTo(y);
            }

            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
