/*
 * Holds the outcome of one account check: a success flag, an exception message, the transaction
 * reference and separate security results for the premise and the post code. The constructor
 * lowers Success to false unless both security results are Matched, so a true passed in does not
 * survive a partial match. The two message getters return the exception message whenever it
 * differs from "Ok", and otherwise turn the matching security result into Translation text.
 */
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.LRF;

namespace alsaNia.Shared.Model
{
    public class AccountCheckResponse
    {
        public bool Success { get; private set; }
        public string ExceptionMessage { get; private set; }
        public string TransactionRef { get; private set; }
        public SecurityReponseType PremiseSecurityReponse { get; private set; }
        public SecurityReponseType PostCodeSecurityResponse { get; private set; }

        public string GetPremiseMessage
        {
            get
            {
                // Any ExceptionMessage other than the exact string "Ok", including null or a
                // different case, is returned as is instead of the security text.
                if (ExceptionMessage != "Ok")
                {
                    return ExceptionMessage;
                }
               
                    return GetSecurityResponseText(PremiseSecurityReponse);
                
            }
        }
        
        public string GetPostCodeMessage
        {
            get
            {
                if (ExceptionMessage != "Ok")
                {
                    return ExceptionMessage;
                }

                return GetSecurityResponseText(PostCodeSecurityResponse);
                
            }
        }
        public AccountCheckResponse(bool success, string exceptionMessage, string transactionRef, SecurityReponseType premiseSecurityReponse, SecurityReponseType postCodeSecurityResponse )
        {
            Success = success;
            ExceptionMessage = exceptionMessage;
            PremiseSecurityReponse = premiseSecurityReponse;
            PostCodeSecurityResponse = postCodeSecurityResponse;
            TransactionRef = transactionRef;
            // Example: success true with premise Matched and post code NotMatched ends with
            // Success false; only Matched on both leaves the passed value unchanged.
            if (premiseSecurityReponse != SecurityReponseType.Matched)
            {
                Success = false;
            }
            if (postCodeSecurityResponse != SecurityReponseType.Matched)
            {
                Success = false;
            }

        }

        /// <summary>
        /// Maps each of the four listed SecurityReponseType values to its Translation text; any
        /// other value, such as a cast integer outside the enum, throws
        /// ArgumentOutOfRangeException, which then escapes from the message getters.
        /// </summary>
        private string GetSecurityResponseText(SecurityReponseType type)
        {
            string text = string.Empty;

            switch (type)
            {
                case SecurityReponseType.Notchecked:
                    text = Translation.CouldNotBeValidated;
                    break;
                case SecurityReponseType.NotGiven:
                    text = Translation.CouldNotBeValidatedAsItWasNot;
                    break;
                case SecurityReponseType.Matched:
                    text = Translation.MatchesTheInformationObtainedByThe;
                    break;
                case SecurityReponseType.NotMatched:
                    text += Translation.DoesNotMatchTheInformationObtainedByThe;
                    break;
                default:
                     throw new System.ArgumentOutOfRangeException();
            }
            return text;
        }
    }
}
