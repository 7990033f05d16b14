/*
 * Supplies the report events as valid-value pairs, each keyed by the event's integer value written
 * in the invariant culture and captioned with its translated name.
 */
namespace B1Print.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using B1Print.IXVONIX;
    using B1Print.Model;

    /// <summary>
    /// The report event controller.
    /// </summary>
    public static class ReportEventController
    {
        /// <summary>
        /// The get as valid values.
        /// </summary>
        public static Dictionary<string,string> GetAsValidValues()
        {
            // The dictionary initializer calls Add for each pair, so the keys must differ. The
            // Email and Print captions come from SboTranslation, the other two from Translation.
            var result = new Dictionary<string, string>
                             {
                                 { Convert.ToInt32(ReportEvent.EmailButton).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Email},
                                 { Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(CultureInfo.InvariantCulture), Translation.PrintPreview},
                                 { Convert.ToInt32(ReportEvent.PrintButton).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Print},
                                 { Convert.ToInt32(ReportEvent.PdfButton).ToString(CultureInfo.InvariantCulture), Translation.SaveAsFile}
                             };

            return result;
        }



        /// <summary>
        /// The get as valid values including do nothing option.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValuesIncludingDoNothingOption()
        {
            // These are the same four pairs as GetAsValidValues, plus -1 for doing nothing; -1
            // must not equal any of the four event values, or Add throws.
            var result = new Dictionary<string, string>
                             {
                                 { "-1", Translation.DoNothing},
                                 { Convert.ToInt32(ReportEvent.EmailButton).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Email},
                                 { Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(CultureInfo.InvariantCulture), Translation.PrintPreview},
                                 { Convert.ToInt32(ReportEvent.PrintButton).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Print},
                                 { Convert.ToInt32(ReportEvent.PdfButton).ToString(CultureInfo.InvariantCulture), Translation.SaveAsFile}
                             };

            return result;
        }       
    }
}
