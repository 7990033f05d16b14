/*
 * Wraps a Crystal Reports ReportDocument with a CanBeDisposed flag. The document reference is
 * readonly, while the flag can change.
 */
using CrystalDecisions.CrystalReports.Engine;

namespace B1Print.Model
{
    class Report
    {
        private readonly ReportDocument _reportDocument;
        public Report(ReportDocument reportDocument, bool canBeDisposed)
        {
            _reportDocument = reportDocument;
            CanBeDisposed = canBeDisposed;
        }

        public ReportDocument ReportDocument { get { return _reportDocument; } }
        
        /// <summary>
        /// Only records whether the document may be disposed. This wrapper disposes nothing itself.
        /// </summary>
        public bool CanBeDisposed { get; set; }
    }
}
