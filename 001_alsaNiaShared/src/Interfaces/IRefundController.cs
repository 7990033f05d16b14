/*
 * Declares two refund paths that return RefundControllerStatus. One handles a settling transaction
 * with a void request; the other handles a settlement with RefundSettlementData and a refund
 * request.
 */
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Interfaces
{
    public interface IRefundController
    {
        RefundControllerStatus RefundSettlingTransaction(GatewayInteractionLine interactionToRefund, GatewayVoidSettlingTransactionRequest voidSettlingTransactionRequest);
        RefundControllerStatus RefundSettlement(GatewayInteractionLine gatewayInteractionLine, RefundSettlementData refundSettlementData, GatewayRefundTransactionRequest refundTransactionRequest);
    }
}
