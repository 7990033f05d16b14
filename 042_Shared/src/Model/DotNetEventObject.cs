/*
 * Passes event details as one object: a row number, a form data-object key, and extra information
 * typed as object, which readers must cast to its actual type.
 */
namespace Shared.Model
{
    public class DotNetEventObject
    {
        public DotNetEventObject(int row, string formDataObjectKey, object extendedEventInformation)
        {
            Row = row;
            FormDataObjectKey = formDataObjectKey;
            ExtendedEventInformation = extendedEventInformation;
        }

        public int Row { get; set; }

        public string FormDataObjectKey { get; set; }

        public object ExtendedEventInformation { get; set; }
    }
}
