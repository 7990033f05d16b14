/*
 * Returns the uid of the first folder item for a supported form type. Sales or purchase documents
 * share one uid, and any other type gets null, which callers must handle.
 */
using SBO.ID;

namespace ItemPlacementTool.Control
{
    public class FormTypeToFolderMapper
    {
        public string GetFirstFolderUid(string formType)
        {
            switch (formType)
            {
                case "320":
                    return "4";
                case "134":
                    return "3";
                case "150":
                    return "163";
                case "651":
                    return "65";
                case "720":
                    return "1320000079";
                case "721":
                    return "1320000079";
                case "90000":
                    return "1470000025";
                case "65211":
                    return "35";
                case "60110":
                    return "146";
                case "60150":
                    return "106";
                case "60126":
                    return "48";
                case "60120":
                    return "33";
                case "60100":
                    return "26";
                default:
                    // The sales or purchase check runs only for form types without an explicit
                    // case, so a listed type never falls back to "112".
                    return FormType.IsSalesOrPurchaseDocument(formType) ? "112" : null;
            }
        }
    }
}
