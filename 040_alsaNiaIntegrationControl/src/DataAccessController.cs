/*
 * Exposes the data layer instance that DataLayerHelper picks, asking it again on every property
 * read.
 */
using alsaNia.Shared.Interfaces;
using SBO.DataAccess;

namespace alsaNia.Integration.Control
{
    class DataAccessController : IDataAccessController 
    {
        public DataLayerInstance Instance
        {
            get { return DataLayerHelper.GetBestPossibleDataLayerInstance(); }
        }
    }
}
