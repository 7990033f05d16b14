/*
 * Declares a parameterless fetch of BatchReauthorizationsResponse items, with the same signature
 * as its repository counterpart.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IBatchReauthorizationController
    {
        List<BatchReauthorizationsResponse> GetBatchReauthorizations();
    }
}
