/*
 * Reads the key the DI API assigned to the object added last through the shared company, either as
 * text or parsed as an integer.
 */
using System;
using System.Globalization;

namespace SBO.DI
{
    public class GetNewObjectKey
    {
        public string AsString { get { return Connection.SboCompany.GetNewObjectKey(); } }
        public int? AsInteger
        {
            get
            {
                int i;
                // Returns null for a non-numeric key, whereas KeyAsInteger below throws
                // FormatException in that case.
                if (int.TryParse(AsString, out i))
                    return i;
                return null;
            }
        }

        public static string KeyAsString { get { return Connection.SboCompany.GetNewObjectKey(); } }

        public static int KeyAsInteger { get { return Convert.ToInt32(Connection.SboCompany.GetNewObjectKey(), CultureInfo.InvariantCulture); } }
    }
}
