/*
 * Wraps an SAP Business One UI ReportDataInfo object for report-data events, exposing its fields
 * under this program's naming and carrying a BubbleEvent flag alongside it. Every property and
 * method forwards to the wrapped object on each call, with no caching, so repeated reads go back
 * to the live COM object each time.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.Events
{
    public class B1ReportDataEvent
    {
        #region Private Members

        /// <summary>
        /// The wrapped event object; set once by the constructor through the private RawEventInfo
        /// setter and never replaced afterwards.
        /// </summary>
        private SAPbouiCOM.ReportDataInfo _eventInfo;
        /// <summary>
        /// The flag is only stored here: nothing in this class copies it to RawEventInfo, so
        /// whoever raised the event has to read BubbleEvent from this object after handlers run.
        /// </summary>
        private bool _bubbleEvent;

        #endregion





        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ReportDataEvent(SAPbouiCOM.ReportDataInfo eventInfo, bool bubbleEvent)
        {
            // Every getter dereferences RawEventInfo, so a null eventInfo is accepted here but
            // throws NullReferenceException on the first forwarded read.
            RawEventInfo = eventInfo;
            this.BubbleEvent = bubbleEvent;
        }

        #endregion





        #region Public Properties

        public SAPbouiCOM.ReportDataInfo RawEventInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._eventInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { this._eventInfo = value; }
        }

        public bool ActionSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.ActionSuccess; }
        }

        public bool BeforeAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.BeforeAction; }
        }

        public string ColUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.ColUID; }
        }

        public SAPbouiCOM.BoEventTypes EventType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.EventType; }
        }

        public string FormUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.FormUID; }
        }

        public string ItemUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.ItemUID; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPageCount()
        {
            return RawEventInfo.GetPageCount();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetReportData(int pageNum, int numOfPages, bool withProperties)
        {
            // Passes the paging arguments through unchanged; the returned string is whatever the
            // wrapped ReportDataInfo produces for that page range.
            return RawEventInfo.GetReportData(pageNum, numOfPages, withProperties);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetReportSize()
        {
            return RawEventInfo.GetReportSize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterForReport(bool withProperties)
        {
            // Forwards the registration to the wrapped object with withProperties as given; the
            // wrapper keeps no record that it was called.
            RawEventInfo.RegisterForReport(withProperties);
        }

        public string ReportCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.ReportCode; }
        }

        public string ReportTemplate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.ReportTemplate; }
        }

        public int Row
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RawEventInfo.Row; }
        }

        /// <summary>
        /// Plain read/write field, independent of RawEventInfo; it starts as the constructor's
        /// value and handlers may overwrite it.
        /// </summary>
        public bool BubbleEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bubbleEvent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _bubbleEvent = value; }
        }

        #endregion
    }
}
