/*
 * Maps each CommonDialogFilterTypes value to a Windows Forms file-dialog Filter string. The dialog
 * wrappers in this namespace pass the result straight to a dialog's Filter property. Each string
 * follows the Filter format: a display text and a pattern joined by "|", with further pairs also
 * separated by "|" and several patterns within one pair separated by ";".
 */
using System;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Abstract with a protected constructor, so it is used only through its static method.
    /// </summary>
    public abstract class CommonDialogFunctions
    {
        public static string GetFilter(CommonDialogFilterTypes commonDialogFilterTypes)
        {
            switch (commonDialogFilterTypes)
            {
                case CommonDialogFilterTypes.Xml:
                    return "XML (*.xml)|*.xml";
                case CommonDialogFilterTypes.Txt:
                    return "Txt (*.txt)|*.txt";
                case CommonDialogFilterTypes.Csv:
                    return "CSV (*.csv)|*.csv";
                case CommonDialogFilterTypes.Pdf:
                    return "PDF (*.pdf)|*.pdf";
                case CommonDialogFilterTypes.Word:
                    // One entry whose pattern lists six extensions separated by ";", so the dialog
                    // shows all of these files under a single choice.
                    return "Word (*.doc, *.docx, *.dot, *.dotx, *.docm, *.dotm)" +
                           "|" +
                           "*.doc;*.docx;*.dot;*.dotx;*.docm;*.dotm";
                case CommonDialogFilterTypes.CrystalReport:
                    return "Crystal Report (*.rpt)|*.rpt";
                case CommonDialogFilterTypes.CrystalReportExportTypes:
                    // Five display/pattern pairs, which give five choices in the dialog's type
                    // list; a dialog's FilterIndex counts them from 1, PDF first and All files
                    // last.
                    return "PDF document (*.pdf)|*.pdf" +
                           "|" +
                           "Word document (*.doc)|*.doc" +
                           "|" +
                           "Excel document (*.xls)|*.xls" +
                           "|" +
                           "RTF document (*.rtf)|*.rtf" +
                           "|" +
                           "All files (*.*)|*.*";
                case CommonDialogFilterTypes.SapSupportedImageTypes:
                    return "Image (*.jpeg, *.jpg, *.bmp)|" +
                           "*.jpeg;*.jpg;*.bmp";
                case CommonDialogFilterTypes.ElderixPluginFile:
                    return "Elderix Plugin file (*.bpf)|*.bpf";
                case CommonDialogFilterTypes.All:
                    return "All files (*.*)|*.*";
                default:
                    // Reached by enum values without a case, for example an integer cast to the
                    // enum, so a bad filter fails here instead of producing an empty filter.
                    throw new ArgumentOutOfRangeException("commonDialogFilterTypes");
            }
        }

        protected CommonDialogFunctions() { }

    }
}
