namespace B1Print.Model
{
    /// <summary>
    /// Report action email options
    /// </summary>
    public class ReportActionEmailOptions
    {
        /// <summary>
        /// Send directly
        /// </summary>
        public const string SendDirectly = "N";

        /// <summary>
        /// Save as draft
        /// </summary>
        public const string SaveAsDraft = "Y";

        /// <summary>
        /// Save as draft and display
        /// </summary>
        public const string SaveAsDraftAndDisplay = "D";
    }
}
