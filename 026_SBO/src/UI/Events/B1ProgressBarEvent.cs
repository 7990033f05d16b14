/*
 * Wraps a progress bar event from the UI API, reading ActionSuccess, BeforeAction and EventType
 * from RawEventInfo only on first access and caching them in nullable fields. BubbleEvent is taken
 * from the constructor and can be changed afterwards by the caller.
 */
using SAPbouiCOM;

using IProgressBarEvent = SAPbouiCOM.IProgressBarEvent;

namespace SBO.UI.Events
{
    public class B1ProgressBarEvent : ProgressBarEvent, IProgressBarEvent
    {
        /// <summary>
        /// A null value means not yet read; after the first get the cached value is returned, so
        /// later changes on RawEventInfo are not seen.
        /// </summary>
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private BoProgressBarEventTypes? _eventType;

        public B1ProgressBarEvent(ProgressBarEvent eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            _actionSuccess = null;
            _beforeAction = null;
            _eventType = null;
            BubbleEvent = bubbleEvent;
        }
        
        public ProgressBarEvent RawEventInfo { get; private set; }

        public bool ActionSuccess
        {
            get
            {
                if (_actionSuccess == null)
                {
                    _actionSuccess = RawEventInfo.ActionSuccess;
                }

                return _actionSuccess.Value;
            }
        }

        public bool BeforeAction
        {
            get
            {
                if (_beforeAction == null)
                {
                    _beforeAction = RawEventInfo.BeforeAction;
                }

                return _beforeAction.Value;
            }
        }

        public BoProgressBarEventTypes EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = RawEventInfo.EventType;
                }

                return _eventType.Value;
            }
        }

        /// <summary>
        /// Holds the constructor's value until a caller sets it; nothing here reads RawEventInfo
        /// for it.
        /// </summary>
        public bool BubbleEvent { get; set; }
    }
}
