/*
 * Builds a lookup from each SettleStages value, keyed by the string of its integer value, to
 * display text from Translation.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.LRF;

namespace alsaNia.Shared.Model
{
    public static class SettleStagesTranslated
    {
        /// <summary>
        /// Returns a new dictionary on every call. Unknown and AccountOpen map to an empty string,
        /// and ManualSettlementProcessed, PaymentService and Settled all share the Settled text.
        /// The initializer calls Add, so two stages with the same integer value would make it throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, string> GetTranslated()
        {
            return new Dictionary<string, string>()
            {
                { ((int) (SettleStages.Unknown)).ToString(), String.Empty},
                { ((int) (SettleStages.AccountExpired)).ToString(), Translation.AuthorizationExpired},
                { ((int) (SettleStages.Authorized)).ToString(), Translation.Authorized },
                { ((int) (SettleStages.Cancelled)).ToString(), Translation.Cancelled },
                { ((int) (SettleStages.ManualSettlementProcessed)).ToString(), Translation.Settled},
                { ((int) (SettleStages.PaymentService)).ToString(), Translation.Settled},
                { ((int) (SettleStages.Settled)).ToString(), Translation.Settled },
                { ((int) (SettleStages.WaitingSettle)).ToString(), Translation.Settling },
                { ((int) (SettleStages.Void)).ToString(), Translation.Void },
                { ((int) (SettleStages.Error)).ToString(), Translation.Error},
                { ((int) (SettleStages.Refund)).ToString(), Translation.Refund},
                { ((int) (SettleStages.AccountOpen)).ToString(), String.Empty}
            };
        }
    }
}
