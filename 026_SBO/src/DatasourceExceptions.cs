using System;
using SBO.UI.FormItems;

namespace SBO
{
    /// <summary>
    /// Raised when a value is read through the data source of an item or column that is not bound.
    /// </summary>
    public class GetDatasouceValueException : Exception
    {
        public GetDatasouceValueException(B1Item item)
            : base(string.Format("Can't get the data source value of item '{0}': it is not bound to a data source", item.UniqueID))
        {
        }

        public GetDatasouceValueException(B1Column column)
            : base(string.Format("Can't get the data source value of column '{0}': it is not bound to a data source", column.UniqueID))
        {
        }
    }

    /// <summary>
    /// Raised when a value is written through the data source of an item or column that is not bound.
    /// </summary>
    public class SetDatasouceValueException : Exception
    {
        public SetDatasouceValueException(B1Item item)
            : base(string.Format("Can't set the data source value of item '{0}': it is not bound to a data source", item.UniqueID))
        {
        }

        public SetDatasouceValueException(B1Column column)
            : base(string.Format("Can't set the data source value of column '{0}': it is not bound to a data source", column.UniqueID))
        {
        }
    }

    /// <summary>
    /// Raised when a user data source can't be added to or found on a form.
    /// </summary>
    public class UserDatasouceException : Exception
    {
        public UserDatasouceException(string uid, SAPbouiCOM.Form form)
            : base(string.Format("User data source '{0}' could not be added or found on form '{1}'", uid, form.TypeEx))
        {
        }

        public UserDatasouceException(int index, SAPbouiCOM.Form form)
            : base(string.Format("User data source with index {0} could not be found on form '{1}'", index, form.TypeEx))
        {
        }
    }

    /// <summary>
    /// Raised when a short text user data source is added without a length.
    /// </summary>
    public class UserDatasourceShortTextException : Exception
    {
        public UserDatasourceShortTextException(string uid)
            : base(string.Format("User data source '{0}' of type short text needs a length", uid))
        {
        }
    }

    /// <summary>
    /// Raised when a DB data source can't be added to or found on a form.
    /// </summary>
    public class DbDataSourceException : Exception
    {
        public DbDataSourceException(string tableName)
            : base(string.Format("DB data source '{0}' could not be added or found", tableName))
        {
        }

        public DbDataSourceException(int index)
            : base(string.Format("DB data source with index {0} could not be found", index))
        {
        }
    }

    /// <summary>
    /// Raised when a data table is not found on a form.
    /// </summary>
    public class DataTableNowFoundException : Exception
    {
        public DataTableNowFoundException(string uid, string formType)
            : base(string.Format("Data table '{0}' was not found on form '{1}'", uid, formType))
        {
        }

        public DataTableNowFoundException(int index, string formType)
            : base(string.Format("Data table with index {0} was not found on form '{1}'", index, formType))
        {
        }
    }
}
