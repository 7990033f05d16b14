/*
 * Declares the storage contract behind authorization lines. Lines can be queried unfiltered,
 * successful only, expired by object type, or filtered by a DocumentsToFindAdditionalDataFor list,
 * and single lines can be saved, updated or fetched by code or by authorization transaction
 * reference. Five of its members share name and signature with
 * IAuthorizationGatewayInteractionController.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IAuthorizationGatewayInteractionRepositoryController
    {
        bool IsGatewayAuthorizationExpired(GatewayInteractionLine line);
        DateTime GetAuthorizationExpiryDate(GatewayInteractionLine line);
        AuthorizationData GetAuthorizationDataFromDocument(int docEntry, string objType);
        List<GatewayInteractionLine> GetAuthorizations();
        /// <summary>
        /// The parameterless overload applies no filter; the next two members narrow by a document
        /// list, one of them also keeping error lines.
        /// </summary>
        List<GatewayInteractionLine> GetAllSuccessfullAuthorizations();
        List<GatewayInteractionLine> GetAllExpiredAuthorizations(string objectType);
        List<GatewayInteractionLine> GetAllSuccessfullAuthorizations(List<DocumentsToFindAdditionalDataFor> filter);
        List<GatewayInteractionLine> GetAllAuthorizationsIncludingErrors(List<DocumentsToFindAdditionalDataFor> filter);
        void SaveGatewayInteractionLine(GatewayInteractionLine gatewayInteractionLine);
        void UpdateGatewayInteractionLine(GatewayInteractionLine gatewayInteractionLine);
        GatewayInteractionLine GetInteractionLineFromCode(string code);
        GatewayInteractionLine GetExistingFromAuthorizationTransactionReference(string authorizationTransactionReference);
    }
}
