/*
 * Builds a lookup from log action codes to English display labels. Each key is the decimal text of
 * a LogActionType member's underlying integer value, so a caller holding the numeric code can find
 * the label without converting it back to the enum. A single static method does all the work and
 * keeps no state between calls.
 */
namespace alsaNia.Shared.Model
{
    using System.Collections.Generic;

    public static class LogActionTranslated
    {
        /// <summary>
        /// Returns a new dictionary on every call, so a caller may change its copy without
        /// affecting others, at the cost of rebuilding it each time. LogActionType members not
        /// listed below get no entry, and reading such a key with the indexer throws
        /// KeyNotFoundException; TryGetValue avoids that exception for codes that may be missing.
        /// </summary>
        public static Dictionary<string, string> GetTranslated()
        {
            var getTranslated = new Dictionary<string, string>();

            // Casting to int and then calling ToString turns the enum member into its numeric
            // text: a member whose value is 7 becomes the key "7", not its name. Dictionary.Add
            // throws ArgumentException on a repeated key, so two members that share one underlying
            // value would make every call to this method fail.
            getTranslated.Add(((int)LogActionType.AddCreditCardInternal).ToString(), "Add Credit Card Internal");
            getTranslated.Add(((int)LogActionType.AddCreditCardWeb).ToString(), "Add Credit Card Web");
            getTranslated.Add(((int)LogActionType.DeleteCreditCard).ToString(), "Delete Credit Card");
            getTranslated.Add(((int)LogActionType.AuthorizeCreditCard).ToString(), "Authorize Credit Card");
            getTranslated.Add(((int)LogActionType.VoidTransaction).ToString(), "Void Transaction");
            getTranslated.Add(((int)LogActionType.VoidSettlingTransaction).ToString(), "Void settling transaction");
            getTranslated.Add(((int)LogActionType.SettleExistingTransaction).ToString(), "Settle existing transaction");
            getTranslated.Add(((int)LogActionType.SettleWithoutExistingTransaction).ToString(), "Settle without existing transaction");
            getTranslated.Add(((int)LogActionType.RefundTransaction).ToString(), "Refund transaction");
            getTranslated.Add(((int)LogActionType.RefundWithoutExistingTransaction).ToString(), "Refund without existing transaction");
            getTranslated.Add(((int)LogActionType.AccountCheck).ToString(), "Account check");
            // Labels do not have to echo the enum names; MakeDocModelDraft and MakeDocModelOpen
            // are shown as unapproved and approved.
            getTranslated.Add(((int)LogActionType.MakeDocModelDraft).ToString(), "Set document as unapproved");
            getTranslated.Add(((int)LogActionType.MakeDocModelOpen).ToString(), "Set document as approved");
            getTranslated.Add(((int)LogActionType.ManualIncommingPayment).ToString(), "Manual incoming payment created");
            getTranslated.Add(((int)LogActionType.AddOnTimeCreditCardInternal).ToString(), "Add One-time Credit Card Internal");
            getTranslated.Add(((int)LogActionType.DeleteOneTimeCreditCard).ToString(), "Delete One-time Credit Card");
            getTranslated.Add(((int)LogActionType.CreateIncommingPayment).ToString(), "Create Incoming Payment");
            getTranslated.Add(((int)LogActionType.CancelIncommingPayment).ToString(), "Cancel Incoming Payment");
            getTranslated.Add(((int)LogActionType.AddOnTimeIncommingPaymentsInternal).ToString(), "Add On-time Incoming Payment Internal");
            getTranslated.Add(((int)LogActionType.AddOneTimeCreditCardWeb).ToString(), "Add One-Time Credit Card Web");
            getTranslated.Add(((int)LogActionType.AddOneTimeCreditCardIntegration).ToString(), "Add One-Time Credit Card Integration");
            getTranslated.Add(((int)LogActionType.UpdateConfig).ToString(), "Update configuration");
            getTranslated.Add(((int)LogActionType.CardTypeAuthorize).ToString(), "Authorize.NET get Cardtype result");
            getTranslated.Add(((int)LogActionType.NoCardTypeAuthorize).ToString(), "Authorize.NET no Cardtype");
            getTranslated.Add(((int)LogActionType.SaveCredirCardOut).ToString(), "Save Credit Card on Business Partner Integration");
            getTranslated.Add(((int)LogActionType.OutgoPaymentCreditCardRefund).ToString(), "Outgoing payment refund");
            getTranslated.Add(((int)LogActionType.CreateIncommingPaymentError).ToString(), "Create Incoming Payment - Error");
            getTranslated.Add(((int)LogActionType.OugoingPaymentCreated).ToString(), "Create Outgoing Payment");
            getTranslated.Add(((int)LogActionType.OugoingPaymentError).ToString(), "Create Outgoing Payment - Error");

            // The LoggingEntry label is added last, but the order of Add calls has no effect on
            // lookups.
            getTranslated.Add(((int)LogActionType.LoggingEntry).ToString(), "Logging entry");

            return getTranslated;
        }
    }
}
