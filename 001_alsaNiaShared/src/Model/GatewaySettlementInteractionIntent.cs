/*
 * Describes one planned settlement step: an identifier, the action and amount, an optional
 * override card reference, the gateway line it acts on, and the settlement and reconciliation
 * references. Every value except the override reference stays writable, and Clone makes a copy
 * whose Line is a separate object.
 */
namespace alsaNia.Shared.Model
{
    public class GatewaySettlementInteractionIntent
    {
        public string Identifier { get; set; }

        public GatewaySettlementAction SettlementAction { get; set; }

        public decimal AmountToSettle { get; set; }

        /// <summary>
        /// Get-only, so the constructor is the only place that sets it.
        /// </summary>
        public string CreditCardTransactionReferenceToUse { get; } // Used when a override field is specified on the old payment method to specify another credit card reference. Eg. imported credit cards.

        public GatewayInteractionLine Line { get; set; }

        public string SettlementTransactionReference { get; set; }
        
        public string ReconciliationTransactionReference { get; set; }

        public GatewaySettlementInteractionIntent(string identifier, GatewaySettlementAction settlementAction, decimal amountToSettle, string creditCardTransactionReferenceToUse, GatewayInteractionLine line, string settlementTransactionReference, string reconciliationTransactionReference)
        {
            Identifier = identifier;
            SettlementAction = settlementAction;
            AmountToSettle = amountToSettle;
            CreditCardTransactionReferenceToUse = creditCardTransactionReferenceToUse;
            Line = line;
            SettlementTransactionReference = settlementTransactionReference;
            ReconciliationTransactionReference = reconciliationTransactionReference;
        }

        /// <summary>
        /// Line?.Clone() keeps a null Line null and otherwise builds a new line, so changing the
        /// copy's Line leaves the original untouched; the other values pass through as they are.
        /// </summary>
        public GatewaySettlementInteractionIntent Clone()
        {
            return new GatewaySettlementInteractionIntent(
                Identifier,
                SettlementAction,
                AmountToSettle,
                CreditCardTransactionReferenceToUse,
                Line?.Clone(),
                SettlementTransactionReference,
                ReconciliationTransactionReference);
        }
    }
}
