/*
 * Caches the DotNetCode records in a static list on first request. ResetCache empties the list, so
 * the next GetDotNotCode call reads the database again.
 */
using System.Collections.Generic;
using SBO.DataAccess;
using Shared.Model;

namespace Shared.Control
{
    class DotNetCodeController
    {
        static List<DotNetCode> _cache;

        internal static List<DotNetCode> GetDotNotCode()
        {
            if (_cache == null)
            {
                _cache = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DotNetCode>().GetRecords();
            }
            return _cache;
        }

        public static void ResetCache()
        {
            _cache = null;
        }

    }
}
