/*
 * Declares the authorization side of gateway interactions, built around GatewayInteractionLine. It
 * covers finding lines by code or by document, checking and dating expiry, running an
 * authorization and voiding. Document-scoped calls pair an integer docEntry with a string object
 * type. DoAuthorization returns a list of SecurityCheckErrorResponse rather than a flag. Voiding
 * is split between a call that takes a transaction reference and returns a line, and a call that
 * takes only the line and returns nothing.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IAuthorizationGatewayInteractionController
    {
        GatewayInteractionLine GetInteractionLineFromCode(string code);
        bool IsGatewayAuthorizationExpired(GatewayInteractionLine line);
        DateTime GetAuthorizationExpiryDate(GatewayInteractionLine line);
        AuthorizationData GetAuthorizationDataFromDocument(int docEntry, string objType);
        List<GatewayInteractionLine> GetAllExpiredAuthorizations(string objectType);
        List<SecurityCheckErrorResponse> DoAuthorization(AuthorizationRequest request);
        bool DoesDocumentHaveAValidAuthorization(int docEntry, string objType);
        List<GatewayInteractionLine> GetSuccessfullAuthorizationsRelatedToDocumentAndBaseDocuments(int docEntry, string objType, bool includeAllLines);
        RemainingAuthorizationResult GetRemainingAuthorization(RemainingAuthorizationRequest request);
        GatewayInteractionLine VoidAuthorization(string customerProfileTransactionReference, GatewayInteractionLine line);
        void VoidAuthorizationInDatabase(GatewayInteractionLine line);
        void VoidAllAuthorizationsForDocument(int docEntry, string objectType, string cardCode);
    }
}
