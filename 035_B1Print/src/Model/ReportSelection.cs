namespace B1Print.Model
{
    /// <summary>
    /// ReportSelection
    /// </summary>
    public class ReportSelection
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the ReportSelection
        /// </summary>
        /// <param name="selectionType"></param>
        /// <param name="reportConfigurationCode"></param>
        public ReportSelection(SelectionType selectionType, int reportConfigurationCode)
        {
            // Pairs a selection type with the code of the report configuration it chooses; both
            // are fixed after construction.
            SelectionType = selectionType;
            ReportConfigurationCode = reportConfigurationCode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Selection type
        /// </summary>
        public SelectionType SelectionType { get; private set; }

        /// <summary>
        /// Report configuration code
        /// </summary>
        public int ReportConfigurationCode { get; private set; }

        #endregion
    }
}
