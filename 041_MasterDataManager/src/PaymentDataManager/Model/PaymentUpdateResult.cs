/*
 * Carries the form from the settings together with the per-payment result entries that a
 * controller run produced.
 */
using SBO.UI;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.PaymentDataManager.Model
{
    class PaymentUpdateResult
    {
        public PaymentUpdateResult(B1Form form, ResultEntryCollection results)
        {
            Form = form;
            Results = results;
        }

        public B1Form Form { get; private set; }

        public ResultEntryCollection Results { get; private set; }
    }
}
