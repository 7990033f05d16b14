/*
 * Reads the DocEntry of the record open in a form, for the listed form types and every sales or
 * purchase document form. It also keeps a static last-pressed DocEntry that callers set and clear.
 */
using System.Collections.Generic;
using SBO.ID;
using SBO.UI;

namespace Shared.Control
{
    public class DocEntryController
    {
        public int? GetDocEntryFromForm(B1Form eventForm)
        {
            var checkForFormTypes = new List<string>
            {
                "65211",
                "65213",
                "65214",
                "170",
                "426",
                "720",
                "721",
                "940",
                "1250000940",
                "60110"
            };

            if (checkForFormTypes.Contains(eventForm.TypeEx) || FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
            {
                var table = Table.GetFromFormType(eventForm.TypeEx);
                // A form type with no table mapping, or a data source that cannot be read, yields
                // null rather than an error.
                if (string.IsNullOrWhiteSpace(table) == false)
                {
                    try
                    {
                        return eventForm.DBDatasources[table].GetValueAsInteger("DocEntry");
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Static, so one value is shared across all forms until ResetLastPressed clears it.
        /// </summary>
        public static int? LastPressedDocEntry { get; set; }

        public static void ResetLastPressed()
        {
            LastPressedDocEntry = null;
        }
    }
}
