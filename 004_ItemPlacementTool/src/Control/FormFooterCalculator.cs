/*
 * Computes the footer height of a system form as the distance from a form-type-specific item's top
 * to the form's bottom. The bottom is pushed down by 10 units scaled by the client's font size
 * factor. It covers the same form types, with the same sales or purchase document fallback, as
 * FormTypeToFolderMapper.
 */
using SBO.UI;
using SBO.Enviroment;
using SBO.ID;

namespace ItemPlacementTool.Control
{
    public class FormFooterCalculator
    {
        public int? GetFooterHeight(B1Form eventForm)
        {
            int? result;

            try
            {
                // Non-system forms return null without measuring.
                if (!eventForm.IsSystem)
                    return null;

                var formType = eventForm.TypeEx;
                // Height 500 with factor 1.2 gives 500 + 12 = 512, so a reference item at top 470
                // yields 42. The cast drops any fraction.
                var height = (int)(eventForm.Height + 10d * ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                switch (formType)
                {
                    case "320":
                        result = height - eventForm.Items["52"].Top;
                        break;
                    case "134":
                        result = height - eventForm.Items["23"].Top;
                        break;
                    case "150":
                        result = height - eventForm.Items["100"].Top;
                        break;
                    case "651":
                        result = height - eventForm.Items["39"].Top;
                        break;
                    case "720":
                        result = height - eventForm.Items["1320000086"].Top;
                        break;
                    case "721":
                        result = height - eventForm.Items["1320000086"].Top;
                        break;
                    case "90000":
                        result = height - eventForm.Items["1470000034"].Top;
                        break;
                    case "65211":
                        result = height - eventForm.Items["54"].Top;
                        break;
                    case "60110":
                        result = height - eventForm.Items["99"].Top;
                        break;
                    case "60150":
                        result = height - eventForm.Items["105"].Top;
                        break;
                    case "60126":
                        result = height - eventForm.Items["101"].Top;
                        break;
                    case "60120":
                        result = height - eventForm.Items["41"].Top;
                        break;
                    case "60100":
                        result = height - eventForm.Items["136"].Top;
                        break;
                    default:
                        // Other sales or purchase documents measure from item "116", and any other
                        // form type returns null.
                        result = FormType.IsSalesOrPurchaseDocument(formType) ? height - eventForm.Items["116"].Top : (int?)null;
                        break;
                }
            }
            catch
            {
                // Any exception while reading the form or its items yields null instead of
                // propagating.
                result = null;
            }

            return result;
        }
    }
}
