using System.IO;

namespace B1Print.Model
{
    /// <summary>
    /// Used for grouping reports
    /// </summary>
    public class ReportActionObject
    {
        /// <summary>
        /// Report action
        /// </summary>
        public ReportAction ReportAction { get; set; }
        /// <summary>
        /// Path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Creates an instance of the ReportActionObject
        /// </summary>
        /// <param name="reportAction"></param>
        /// <param name="path"></param>
        public ReportActionObject(ReportAction reportAction, string path)
        {
            // Both properties have public setters, so a grouped report can be moved to a new path
            // after creation.
            ReportAction = reportAction;
            Path = path;
        }
    }
}
