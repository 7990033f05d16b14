/*
 * Settlement stage codes grouped in bands from -1 up to 994.
 */
namespace alsaNia.Shared.Model
{
    public enum SettleStages
    {
        DummyStatus = -1,

        /// <summary>
        /// Being 0, an unset value reads as PendingSettelment.
        /// </summary>
        PendingSettelment = 0,
        PendingSettelmentManuallyOverridden = 1,
        Authorized = 2,
        Cancelled = 3,
        Void = 4,

        Settling = 10,

        Settled = 100,

        AuthorizationExpired = 991,
        NotDefined = 992,
        Error = 993,
        Refund = 994,

        // The same stages under the names SettleStagesTranslated uses.
        Unknown = NotDefined,
        AccountExpired = AuthorizationExpired,
        WaitingSettle = Settling,
        /// <summary>
        /// These three take values no earlier member uses, so they are new stages rather than
        /// aliases.
        /// </summary>
        AccountOpen = 5,
        ManualSettlementProcessed = 101,
        PaymentService = 102,
    }
}
