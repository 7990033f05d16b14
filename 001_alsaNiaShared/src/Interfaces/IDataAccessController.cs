/*
 * Exposes a single read-only DataLayerInstance from the SBO.DataAccess library.
 */
using SBO.DataAccess;

namespace alsaNia.Shared.Interfaces
{
    public interface IDataAccessController
    {
        DataLayerInstance Instance { get; }
    }
}
