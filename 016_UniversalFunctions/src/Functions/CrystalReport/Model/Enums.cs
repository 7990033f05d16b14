/*
 * Declares the Crystal Report save formats, viewer types and database source choices as int enums
 * with explicit values; ReportViewerType starts at 1, the other two at 0.
 */
namespace UniversalFunctions.Functions.CrystalReport.Model
{
    public enum CrystalReportSaveFormat
    {
        Pdf = 0,
        Excel = 1,
        Word = 2,
        Rtf = 3,
        RtfEditable = 4
    }

    /// <summary>
    /// defines the type of Viewer of the report
    /// </summary>
    public enum ReportViewerType
    {
        InternalViewer = 1,
        ExternalViewer = 2
    }

    public enum CrystalReportDatabaseSource
    {
        AsInReport = 0,
        ThisDatabase = 1,
        ThisDatabaseCompatibleConnection = 2,
        CustomConnection = 3
    }
}
