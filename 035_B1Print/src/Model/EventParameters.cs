/*
 * Bundles a report configuration with a form data object key, both fixed at construction.
 * PostExecutionResult holds one of these.
 */
namespace B1Print.Model
{
    public class EventParameters
    {
        public ReportConfiguration ReportConfiguration { get; private set; }
        public string FormDataObjectKey { get; private set; }

        public EventParameters(ReportConfiguration reportConfiguration, string formDataObjectKey)
        {
            ReportConfiguration = reportConfiguration;
            FormDataObjectKey = formDataObjectKey;
        }
    }
}
