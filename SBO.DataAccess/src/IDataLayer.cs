using SBO.DataAccess.QueryProvider;

namespace SBO.DataAccess
{
    /// <summary>
    /// The data layer as callers hold it (DataLayerHelper.GetBestPossibleDataLayerInstance gives a
    /// DataLayerInstance): reads over the chosen provider.
    /// </summary>
    public interface IDataLayer
    {
        IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);

        SqlRepository<T> ObjectGenerator<T>() where T : IB1Object, new();
    }
}
