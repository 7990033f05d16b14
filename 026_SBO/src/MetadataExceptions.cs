using System;
using SAPbobsCOM;

namespace SBO
{
    /// <summary>
    /// Raised when a user defined table can't be created or removed.
    /// </summary>
    public class UdtException : Exception
    {
        public UdtException(string message, string tableName, string error)
            : base(string.Format("{0} '{1}': {2}", message, tableName, error))
        {
        }
    }

    /// <summary>
    /// Raised when a user defined field can't be added, updated or removed.
    /// </summary>
    public class UdfException : Exception
    {
        public UdfException(string uid, string tableName, string message)
            : base(string.Format("{0} ({1}.{2})", message, tableName, uid))
        {
        }

        public UdfException(string uid, string tableName, string error, string message)
            : base(string.Format("{0} ({1}.{2}): {3}", message, tableName, uid, error))
        {
        }
    }

    /// <summary>
    /// Raised when a field sub type doesn't fit the field type.
    /// </summary>
    public class UdfTypeMatchException : UdfException
    {
        public UdfTypeMatchException(string uid, string tableName, BoFieldTypes type, BoFldSubTypes subType)
            : base(uid, tableName, string.Format("Sub type {0} doesn't fit field type {1}", subType, type))
        {
        }
    }

    /// <summary>
    /// Raised when a mandatory field has no default value.
    /// </summary>
    public class UdfMandatoryException : UdfException
    {
        public UdfMandatoryException(string uid, string tableName)
            : base(uid, tableName, "A mandatory field needs a default value")
        {
        }
    }

    /// <summary>
    /// Raised when a field uid is longer than allowed.
    /// </summary>
    public class UdfUidToLongException : UdfException
    {
        public UdfUidToLongException(string uid, string tableName, int maxLength)
            : base(uid, tableName, string.Format("The field name is longer than {0} characters", maxLength))
        {
        }
    }

    /// <summary>
    /// Raised when a field's table name is longer than allowed.
    /// </summary>
    public class UdfTableNameToLongException : UdfException
    {
        public UdfTableNameToLongException(string uid, string tableName, int maxLength)
            : base(uid, tableName, string.Format("The table name is longer than {0} characters", maxLength))
        {
        }
    }

    /// <summary>
    /// Raised when a field's linked table name is longer than allowed.
    /// </summary>
    public class UdfLinkTableNameToLongException : UdfException
    {
        public UdfLinkTableNameToLongException(string uid, string tableName, string linkedTable, int maxLength)
            : base(uid, tableName, string.Format("The linked table name '{0}' is longer than {1} characters", linkedTable, maxLength))
        {
        }
    }

    /// <summary>
    /// Raised when a field description is longer than allowed.
    /// </summary>
    public class UdfDecriptionToLongException : UdfException
    {
        public UdfDecriptionToLongException(string uid, string tableName, string description, int maxLength)
            : base(uid, tableName, string.Format("The description '{0}' is longer than {1} characters", description, maxLength))
        {
        }
    }

    /// <summary>
    /// Raised when a user defined key can't be added or removed.
    /// </summary>
    public class UdkException : Exception
    {
        public UdkException(string message, string tableName, string keyName, string error)
            : base(string.Format("{0} '{1}' on '{2}': {3}", message, keyName, tableName, error))
        {
        }

        public UdkException(string message, string keyName, string tableName, string fields, bool unique, string error)
            : base(string.Format("{0} '{1}' on '{2}' (fields {3}, unique {4}): {5}", message, keyName, tableName, fields, unique, error))
        {
        }
    }

    /// <summary>
    /// Raised when a user defined object can't be updated or removed.
    /// </summary>
    public class UdoException : Exception
    {
        public UdoException(string message, string code, string error)
            : base(string.Format("{0} '{1}': {2}", message, code, error))
        {
        }
    }
}
