/*
 * Names each kind of logged action with a fixed integer code, then adds a second set of names that
 * reuse those same codes, so either spelling converts to and from the same stored number. Codes
 * run from 1 to 29, plus 999. Nothing is named 0, so default(LogActionType) or an unset value
 * casts to no named member.
 */
namespace alsaNia.Shared.Model
{
    public enum LogActionType
    {
        /// <summary>
        /// Each value is written out, so inserting or reordering members does not shift the numbers
        /// other members already carry.
        /// </summary>
        AddCardSap = 1,

        AddCardWeb = 2,

        DeleteCard = 3,

        AuthorizeCard = 4,

        VoidTransaction = 5,

        VoidSettlingTransaction = 6,

        SettleExistingTransaction = 7,

        SettleNewTransaction = 8,

        RefundTransaction = 9,

        RefundWithoutTransaction = 10,

        AccountCheck = 11,

        SetAsUnapproved = 12,

        SetAsApproved = 13,

        ManualIncomingPayment = 14,

        AddOneTimeCardSap = 15,

        CreateIncomingPayment = 16,

        CancelIncomingPayment = 17,

        AddOneTimeCardIncomingPaymentSap = 18,

        AddOneTimeCardWeb = 19,

        AddOneTimeCardIntegration = 20,

        UpdateConfiguration = 21,

        DeleteOneTimeCardSap = 22,

        AuthorizeNetGetCardType = 23,

        AuthorizeNetNoCardType = 24,

        AddCardToBusinessPartnerIntegration = 25,

        OutgoingPaymentRefund = 26,

        CreateIncomingPaymentError = 27,

        CreateOutgoingPayment = 28,

        CreateOutgoingPaymentError = 29,

        /// <summary>
        /// 999 lies outside the unbroken 1 to 29 block that every other member uses.
        /// </summary>
        EventLogEntry = 999,

        // The same actions under the names LogActionTranslated uses.
        AddCreditCardInternal = AddCardSap,
        /// <summary>
        /// Each alias shares its value with an earlier member. Enum.GetName and ToString on such a
        /// value return one of its names with no guaranteed choice, and Enum.GetValues lists the
        /// value twice.
        /// </summary>
        AddCreditCardWeb = AddCardWeb,
        DeleteCreditCard = DeleteCard,
        AuthorizeCreditCard = AuthorizeCard,
        SettleWithoutExistingTransaction = SettleNewTransaction,
        RefundWithoutExistingTransaction = RefundWithoutTransaction,
        MakeDocModelDraft = SetAsUnapproved,
        MakeDocModelOpen = SetAsApproved,
        ManualIncommingPayment = ManualIncomingPayment,
        AddOnTimeCreditCardInternal = AddOneTimeCardSap,
        CreateIncommingPayment = CreateIncomingPayment,
        CancelIncommingPayment = CancelIncomingPayment,
        AddOnTimeIncommingPaymentsInternal = AddOneTimeCardIncomingPaymentSap,
        AddOneTimeCreditCardWeb = AddOneTimeCardWeb,
        AddOneTimeCreditCardIntegration = AddOneTimeCardIntegration,
        UpdateConfig = UpdateConfiguration,
        DeleteOneTimeCreditCard = DeleteOneTimeCardSap,
        CardTypeAuthorize = AuthorizeNetGetCardType,
        NoCardTypeAuthorize = AuthorizeNetNoCardType,
        SaveCredirCardOut = AddCardToBusinessPartnerIntegration,
        OutgoPaymentCreditCardRefund = OutgoingPaymentRefund,
        CreateIncommingPaymentError = CreateIncomingPaymentError,
        OugoingPaymentCreated = CreateOutgoingPayment,
        OugoingPaymentError = CreateOutgoingPaymentError,
        LoggingEntry = EventLogEntry,
    }
}
