/*
 * Reports the outcome of a credential check as a success flag and an error message, both fixed by
 * the constructor.
 */
namespace alsaNia.Shared.Model
{
    public class GatewayValidateCredentialsResult
    {
        public bool Success { get; private set; }

        public string ErrorMessage { get; private set; }

        public GatewayValidateCredentialsResult(
            bool success,
            string errorMessage)
        {
            Success = success;
            ErrorMessage = errorMessage;
        }
    }
}
