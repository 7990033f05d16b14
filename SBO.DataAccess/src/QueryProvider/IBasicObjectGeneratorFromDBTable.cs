using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// The objects of a mapped class (IB1Object with B1Table) read from its table. Enumerating it
    /// reads all rows, so LINQ operators filter in memory.
    /// </summary>
    public interface IBasicObjectGeneratorFromDBTable<T> : IEnumerable<T> where T : IB1Object, new()
    {
        List<T> GetRecords();

        /// <summary>The objects of the rows matching whereCondition, which carries its own WHERE.</summary>
        List<T> GetRecords(string whereCondition);

        List<T> GetRecords(string whereCondition, List<IDataLayerCommandParameter> parameters);

        /// <summary>The first object whose column field equals value, or null.</summary>
        T GetRecordByKey(string field, string value);

        T GetRecordByKey(string field, int value);

        /// <summary>Reads the rows from table instead of the class's own B1Table.</summary>
        IBasicObjectGeneratorFromDBTable<T> OverrideObjectTable(string table);
    }
}
