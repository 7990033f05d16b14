/*
 * Builds key-to-display-text dictionaries used as lists of valid choices. Export file types,
 * viewer types and draft options come from fixed values, and e-mail categories come from the
 * BOY_85_EMAIL_CAT user table.
 */
using System.Collections.Generic;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO;
using SBO.DataAccess;

namespace B1Print.Control
{
    public static class ValidValuesController
    {
        /// <summary>
        /// Keys are the integer values of ReportExportType written as text, and values are
        /// translated or fixed labels; NoType is added last, and only when
        /// includeNoAttachmentOption is true.
        /// </summary>
        public static Dictionary<string, string> GetFileExportTypesValidValues(bool includeNoAttachmentOption)
        {
            var dic = new Dictionary<string, string>
            {
                { ((int) ReportExportType.Pdf).ToString(), Translation.Pdf },
                { ((int) ReportExportType.Excel).ToString(), Translation.Excel },
                { ((int) ReportExportType.Rtf).ToString(), Translation.Rtf },
                { ((int) ReportExportType.Word).ToString(), Translation.Word },
                { ((int) ReportExportType.Csv).ToString(), "CSV" },
                { ((int) ReportExportType.EditableRtf).ToString(), "RTF (Editable)" },
                { ((int) ReportExportType.ExcelRecord).ToString(), "Excel (Records)" },
                { ((int) ReportExportType.Html).ToString(), "HTML" },
                { ((int) ReportExportType.TabSeperatedText).ToString(), "Tab Seperated Text" },
                { ((int) ReportExportType.Text).ToString(), "Text" },
                { ((int) ReportExportType.WordForWindows).ToString(), "Word For Windows" },
                { ((int) ReportExportType.Xml).ToString(), "XML" }
            };
            if (includeNoAttachmentOption)
            {
                dic.Add(((int)ReportExportType.NoType).ToString(), Translation.NoAttachment);
            }
            return dic;
        }

        /// <summary>
        /// Starts with an empty key and empty text as a blank choice, then adds one entry per row
        /// of BOY_85_EMAIL_CAT, keyed by Code and read in Name order. Dictionary.Add throws
        /// ArgumentException if a Code repeats or is empty, because the empty key is already taken.
        /// </summary>
        public static Dictionary<string, string> GetEmailCategoriesAsValidValues()
        {
            var rtn = new Dictionary<string, string> { { string.Empty, string.Empty } };
            // we need to do this because this function might be called in other context and the instance we have may not be correct.
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var categories = dataLayer.GetRecords(string.Format("SELECT Code, Name FROM [@{0}] ORDER BY Name", "BOY_85_EMAIL_CAT"), QueryParsingOptions.None);
            try
            {
                foreach (var category in categories.Rows)
                {
                    rtn.Add(category.GetValueAsString("Code"), category.GetValueAsString("Name"));
                }
            }
            finally
            {
                // The record set is closed in finally, so it is released even if adding a row
                // throws.
                categories.Close();
            }
            return rtn;
        }

        /// <summary>
        /// Keys are the integer values of the two ReportViewerType members written as text.
        /// </summary>
        public static Dictionary<string, string> GetShowViewerTypesValidValues()
        {
            return new Dictionary<string, string>
            {
                { ((int) ReportViewerType.InternalViewer).ToString(), Translation.ShowInInternalViewer },
                { ((int) ReportViewerType.ExternalViewer).ToString(), Translation.ShowInExternalViewer }
            };
        }

        /// <summary>
        /// Keys are the single letters N, Y and D, and their values are the translated labels.
        /// </summary>
        public static Dictionary<string, string> GetDraftOptionValidValues()
        {
            return new Dictionary<string, string>
            {
                { "N", Translation.SendDirectly },
                { "Y", Translation.SaveAsDraft },
                { "D", Translation.SaveAsDraftAndDisplay }
            };
        }
    }
}
