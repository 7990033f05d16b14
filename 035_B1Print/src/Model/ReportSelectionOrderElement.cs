namespace B1Print.Model
{
    /// <summary>
    /// One entry in an ordering of selection types; Order sets its position and UdfUid names the
    /// field used for it.
    /// </summary>
    public class ReportSelectionOrderElement
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the ReportSelectionOrderElement
        /// </summary>
        /// <param name="order"></param>
        /// <param name="selectionType"></param>
        /// <param name="udfUid"></param>
        public ReportSelectionOrderElement(int order, SelectionType selectionType, string udfUid)
        {
            Order = order;
            SelectionType = selectionType;
            UdfUid = udfUid;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Order
        /// </summary>
        public int Order { get; private set; }

        /// <summary>
        /// Selection type
        /// </summary>
        public SelectionType SelectionType { get; private set; }

        /// <summary>
        /// Udf uid
        /// </summary>
        public string UdfUid { get; private set; }

        #endregion
    }
}
