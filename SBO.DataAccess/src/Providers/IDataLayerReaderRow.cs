/*
 * Column access for one row: each typed getter exists in a by-name and a by-position form,
 * alongside column type and name lookups. GetValueAsObject and IsDbNull exist only by name.
 * ReaderQueryMapper's SetValues reads every mapped property through the by-name getters.
 */
using System;

namespace SBO.DataAccess
{
    /// <summary>One row of a reader, read by column name (uid) or position.</summary>
    public interface IDataLayerReaderRow
    {
        object GetValueAsObject(string uid);
        string GetValueAsString(string uid);
        int GetValueAsInteger(string uid);
        double GetValueAsDouble(string uid);
        decimal GetValueAsDecimal(string uid);
        DateTime GetValueAsDateTime(string uid);
        bool GetValueAsBoolean(string uid);
        DataLayerColumnType GetColumnType(string uid);

        string GetValueAsString(int index);
        int GetValueAsInteger(int index);
        double GetValueAsDouble(int index);
        decimal GetValueAsDecimal(int index);
        DateTime GetValueAsDateTime(int index);
        bool GetValueAsBoolean(int index);
        DataLayerColumnType GetColumnType(int index);

        string GetColumnName(int index);
        string GetColumnName(string uid);
        bool IsDbNull(string uid);
    }
}
