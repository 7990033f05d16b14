// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): reaches the company database through
// the DI stand-in's SAPbobsCOM.StandInDatabase.Query(sql) (assembly Interop.SAPbobsCOM), found at
// run time so this assembly builds without it.
using System;
using System.Globalization;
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

        public static BoFieldsType FieldType(Type t)
        {
            if (t == typeof(int) || t == typeof(long) || t == typeof(short)) return BoFieldsType.ft_Integer;
            if (t == typeof(double) || t == typeof(decimal) || t == typeof(float)) return BoFieldsType.ft_Float;
            if (t == typeof(DateTime)) return BoFieldsType.ft_Date;
            return BoFieldsType.ft_AlphaNumeric;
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
