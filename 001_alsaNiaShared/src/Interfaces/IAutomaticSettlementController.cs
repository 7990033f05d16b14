/*
 * Declares one settlement call keyed by docEntry, docNum and object type, which reports problems
 * as a SecurityCheckErrorResponse list.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IAutomaticSettlementController
    {
        List<SecurityCheckErrorResponse> DoAutomaticSettlementIfNeededAndEnabled(int docEntry, int docNum, string objectType);
    }
}
