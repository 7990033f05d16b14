using System;
using System.Collections.Generic;
using static SBO.ObjectGeneratorHelper;

namespace SBO.DataAccess
{
    /// <summary>
    /// Runs an object generator's statements on a provider: the header rows become objects of
    /// type in results (keyed by the upper-cased header key), then the sub-table lines are added
    /// to them.
    /// </summary>
    public interface IQueryMapper
    {
        void MapHeaderIntoRecords(Type type, string sql, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap,
                                  Dictionary<string, object> results, List<SubObjectMap> subObjectMaps);

        void CollectSubTableData(IEnumerable<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results);
    }
}
