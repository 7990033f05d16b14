/*
 * The result of importing one line: a success flag, a short message and a longer error text,
 * paired with the PaymentImportLine it concerns; all values are publicly settable.
 */
namespace alsaNia.Shared.Model
{
    public class PaymentImportResultLine
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public string ExtendedErrorMessage { get; set; }

        public PaymentImportLine Line { get; set; }

        public PaymentImportResultLine(bool success, string message, string extendedErrorMessage, PaymentImportLine line)
        {
            this.Success = success;
            this.Message = message;
            this.ExtendedErrorMessage = extendedErrorMessage;
            this.Line = line;
        }
    }
}
