/*
 * Immutable holder for one preview row: a document key, a business partner code, a contact id and
 * a language id, all set once through the constructor.
 */
namespace B1Print.View
{
    public class CustomPreviewData
    {
        public string DocKey { get; private set; }

        public string BpCode { get; private set; }

        public string ContactId { get; private set; }

        public string LanguageId { get; private set; }

        public CustomPreviewData(string docKey, string bpCode, string contactId, string languageId)
        {
            DocKey = docKey;
            BpCode = bpCode;
            ContactId = contactId;
            LanguageId = languageId;
        }
    }
}
