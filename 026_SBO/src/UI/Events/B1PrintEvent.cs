using SAPbouiCOM;

namespace SBO.UI.Events
{
    /// <summary>
    /// Thin wrapper over PrintEventInfo; every property reads the raw event on each call, with
    /// nothing cached.
    /// </summary>
    public class B1PrintEvent
    {
        /// <summary>
        /// The raw event is stored as given, so it must not be null: every property and
        /// MarkAsPrinted reads it.
        /// </summary>
        public B1PrintEvent(PrintEventInfo eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            BubbleEvent = bubbleEvent;
        }

        public PrintEventInfo RawEventInfo { get; private set; }

        public bool ActionSuccess
        {
            get { return RawEventInfo.ActionSuccess; }
        }

        public bool BeforeAction
        {
            get { return RawEventInfo.BeforeAction; }
        }

        public string ColUid
        {
            get { return RawEventInfo.ColUID; }
        }

        public bool DraftDoc
        {
            get { return RawEventInfo.DraftDoc; }
        }

        public BoEventTypes EventType
        {
            get { return RawEventInfo.EventType; }
        }

        public string FormUid
        {
            get { return RawEventInfo.FormUID; }
        }

        public string ItemUid
        {
            get { return RawEventInfo.ItemUID; }
        }

        /// <summary>
        /// If this method is called, then the document will be marked as printed.This means that if the form mode is changed at a later time, then the document will still be printed. 
        /// This method is especially useful if document changes are made in a BeforePrint event.
        /// </summary>
        public void MarkAsPrinted()
        {
            RawEventInfo.MarkAsPrinted();
        }

        public int NumberOfCopies
        {
            get { return RawEventInfo.NumberOfCopies; }
        }

        public BoPrintEventTypes PrintEventType
        {
            get { return RawEventInfo.PrintEventType; }
        }

        public bool Printed
        {
            get { return RawEventInfo.Printed; }
        }

        public string ReportCode
        {
            get { return RawEventInfo.ReportCode; }
        }

        public string ReportTemplate
        {
            get { return RawEventInfo.ReportTemplate; }
        }

        public int Row
        {
            get { return RawEventInfo.Row; }
        }
        
        public bool WithPrinterPreferences
        {
            get { return RawEventInfo.WithPrinterPreferences; }
        }

        /// <summary>
        /// Set by handlers and read back by whoever raised the event; it is not passed to the raw
        /// event.
        /// </summary>
        public bool BubbleEvent { get; set; }
    }
}
