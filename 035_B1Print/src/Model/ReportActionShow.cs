namespace B1Print.Model
{
    /// <summary>
    /// Report action show
    /// </summary>
    public class ReportActionShow
    {
        /// <summary>
        /// Report viewer type
        /// </summary>
        public ReportViewerType ReportViewerType{ get; private set; }

        /// <summary>
        /// Creates an instance of the reportActionShow class
        /// </summary>
        /// <param name="reportViewerType"></param>
        public ReportActionShow(ReportViewerType reportViewerType)
        {
            // The viewer type is fixed for the life of the action.
            ReportViewerType = reportViewerType;
        }
    }
}
