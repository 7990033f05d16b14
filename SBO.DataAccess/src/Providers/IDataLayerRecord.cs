using System;

namespace SBO.DataAccess
{
    /// <summary>The first row of a query. Close or Dispose it when done.</summary>
    public interface IDataLayerRecord : IDisposable
    {
        string GetValueAsString(string uid);
        int GetValueAsInteger(string uid);
        double GetValueAsDouble(string uid);
        decimal GetValueAsDecimal(string uid);
        DateTime GetValueAsDateTime(string uid);
        bool GetValueAsBoolean(string uid);
        bool HasRow { get; }
        bool IsDbNull(string uid);
        void Close();
    }
}
