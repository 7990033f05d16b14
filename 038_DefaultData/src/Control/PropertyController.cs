/*
 * Loads all business partner and item property records through the data layer returned by
 * DataLayerHelper.
 */
using System.Collections.Generic;

using DefaultData.Model;

using SBO.DataAccess;


namespace DefaultData.Control
{
    public static class PropertyController
    {
        /// <summary>
        /// Each call asks DataLayerHelper for a data layer instance and returns every record it
        /// finds.
        /// </summary>
        internal static List<ItemProperties> GetItemProperties()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<ItemProperties>().GetRecords();
        }

        internal static List<BpProperties> GetBpProperties()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<BpProperties>().GetRecords();
        }
    }
}
