/*
 * Declares document settlement, either directly or in two steps. Intents returned by
 * GetInteractionIntent, built from a request and candidate authorization lines, match the list
 * parameter of DoSettlementForDocumentWithSpecificIntent. Both settle calls return
 * SecurityCheckErrorResponse lists.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ISettlementController
    {
        List<SecurityCheckErrorResponse> DoSettlementForDocument(SettelmentRequest request);
        List<GatewaySettlementInteractionIntent> GetInteractionIntent(SettelmentRequest request, List<GatewayInteractionLine> authorizationsToLookAt);
        List<SecurityCheckErrorResponse> DoSettlementForDocumentWithSpecificIntent(SettlementIntentRequest request, List<GatewaySettlementInteractionIntent> gatewayInteractionIntents);
    }
}
