/*
 * Declares the storage-side parameterless fetch of BatchReauthorizationsResponse items, matching
 * IBatchReauthorizationController's signature.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IBatchReauthorizationRepositoryController
    {
        List<BatchReauthorizationsResponse> GetBatchReauthorizations();
    }
}
