/*
 * Holds the authorization position of a document and derives from it how much is still expected to
 * settle and how much still needs authorizing. Only MaximumAmountThatCanBeAuthorized is settable.
 * The derived properties are recomputed on every read, so changing it changes all of them.
 */
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Model
{
    public class RemainingAuthorizationResult
    {
        public decimal MaximumAmountThatCanBeAuthorized { get; set; }

        public decimal MarkupToAuthorize { get; }
        public decimal ExistingMarkupAuthorized { get; }
        public decimal ExistingAmountAlreadySettled { get; }
        public bool DoesExistingMarkupFromBaseExist { get; }
        public List<GatewayInteractionLine> ExistingAuthorizationLines { get; }

        public RemainingAuthorizationResult(decimal maximumAmountThatCanBeAuthorized, 
            decimal markupToAuthorize, decimal existingMarkupAuthorized, decimal existingAmountAlreadySettled, bool doesExistingMarkupFromBaseExist, List<GatewayInteractionLine> existingAuthorizationLines)
        {
            MaximumAmountThatCanBeAuthorized = maximumAmountThatCanBeAuthorized;
            MarkupToAuthorize = markupToAuthorize;
            ExistingMarkupAuthorized = existingMarkupAuthorized;
            ExistingAmountAlreadySettled = existingAmountAlreadySettled;
            DoesExistingMarkupFromBaseExist = doesExistingMarkupFromBaseExist;
            ExistingAuthorizationLines = existingAuthorizationLines;
        }

        /// <summary>
        /// Maximum minus the amount already settled, floored at zero: a maximum of 100 with 30
        /// settled gives 70, and with 120 settled gives 0.
        /// </summary>
        public decimal TotalExpectedSettelment
        {
            get
            {
                decimal totalExpectedSettlement = MaximumAmountThatCanBeAuthorized - ExistingAmountAlreadySettled;
                if (totalExpectedSettlement < 0.0m)
                {
                    return 0.0m;
                }
                return totalExpectedSettlement;
            }
        }

        /// <summary>
        /// Sums AuthorizedAmount over the existing lines, so 60 and 20 give 80; adding an
        /// ExistingMarkupAuthorized of 5 gives 85. A null list makes both throw.
        /// </summary>
        public decimal AmountSuccessFullyAuthorizedWithoutMarkup=> ExistingAuthorizationLines.Sum(x => x.AuthorizedAmount);
        public decimal AmountSuccessFullyAuthorizedWithMarkup => ExistingAuthorizationLines.Sum(x => x.AuthorizedAmount) + ExistingMarkupAuthorized;

        /// <summary>
        /// Adds the markup still to authorize to the base amount still needed, so 20 plus a markup
        /// of 3 gives 23.
        /// </summary>
        public decimal AmountRequiringAuthorization
        {
            get
            {
                decimal totalAuthorizationRequired = MarkupToAuthorize + AmountRequiringAuthorizationWithoutMarkup;
                //Something went  wrong
                if (totalAuthorizationRequired < 0.0m)
                    totalAuthorizationRequired = 0.0m;
                return totalAuthorizationRequired;
            }
        }

        /// <summary>
        /// Maximum minus what the existing lines already authorized, floored at zero: 100 minus 80
        /// gives 20.
        /// </summary>
        public decimal AmountRequiringAuthorizationWithoutMarkup
        {
            get
            {
                decimal totalAuthorizationRequired = MaximumAmountThatCanBeAuthorized - AmountSuccessFullyAuthorizedWithoutMarkup;
                //Something went  wrong
                if (totalAuthorizationRequired < 0.0m)
                    totalAuthorizationRequired = 0.0m;
                return totalAuthorizationRequired;
            }
        }
    }
}
