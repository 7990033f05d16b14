/*
 * Holds the two description strings produced by the field check, hard-mandatory and warning-only,
 * each empty when nothing of that kind is missing.
 */
namespace MandatoryFields.Control
{
    public class MissingMandatoryFieldsResult
    {
        public string MissingFields { get; private set; }
        public string MissingFieldsWithWarningOnly { get; private set; }

        public MissingMandatoryFieldsResult(string missingFields, string missingFieldsWithWarningOnly)
        {
            MissingFields = missingFields;
            MissingFieldsWithWarningOnly = missingFieldsWithWarningOnly;
        }
    }
}
