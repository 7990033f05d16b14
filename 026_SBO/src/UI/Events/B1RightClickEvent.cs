/*
 * Wraps an SAP Business One ContextMenuInfo for right-click events and caches each field the first
 * time it is read. Value-type fields are held as nullables, where null means not fetched yet, and
 * string fields use null the same way, so each property calls the COM object at most once unless
 * it returns null. BubbleEvent is a separate local flag, and RemoveFromContent forwards straight
 * to the wrapped object.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.UI.Events
{
    public class B1RightClickEvent
    {
        #region Private Members

        /// <summary>
        /// Each nullable below is a lazy cache slot for the matching RawEventInfo property; null
        /// means it has not been read yet.
        /// </summary>
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private string _colUid;
        private SAPbouiCOM.BoEventTypes? _eventType;
        private string _formUid;
        private string _itemUid;
        private int? _row;

        /// <summary>
        /// Set once in the constructor and never replaced, so the cached values always come from
        /// the same object.
        /// </summary>
        private SAPbouiCOM.ContextMenuInfo _eventInfo;
        private bool _bubbleEvent;

        #endregion





        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1RightClickEvent(SAPbouiCOM.ContextMenuInfo eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            // Clears every cache slot so the first access of each property reads from
            // RawEventInfo; these are already the fields' default values.
            _actionSuccess = null;
            _beforeAction = null;
            _colUid = null;
            _eventType = null;
            _formUid = null;
            _itemUid = null;
            _row = null;
            this.BubbleEvent = bubbleEvent;
        }

        #endregion





        #region Public Properties

        public SAPbouiCOM.ContextMenuInfo RawEventInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._eventInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { this._eventInfo = value; }
        }

        public bool ActionSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The first call copies the value from the COM object; later calls return the
                // stored copy even if the underlying object has changed since.
                if (!_actionSuccess.HasValue) { _actionSuccess = RawEventInfo.ActionSuccess; }
                return _actionSuccess.Value;
            }
        }

        public bool BeforeAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_beforeAction.HasValue) { _beforeAction = RawEventInfo.BeforeAction; }
                return _beforeAction.Value;
            }
        }

        public string ColUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _colUid ?? (_colUid = RawEventInfo.ColUID); }
        }

        public SAPbouiCOM.BoEventTypes EventType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_eventType.HasValue) { _eventType = RawEventInfo.EventType; }
                return _eventType.Value;
            }
        }

        public B1EventTypes EventTypeEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Converts by numeric value: the BoEventTypes member becomes an int and is cast to
                // whatever B1EventTypes member has the same number, with no range check.
                return (B1EventTypes)Convert.ToInt32(EventType);
            }
        }

        public string FormUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _formUid ?? (_formUid = RawEventInfo.FormUID); }
        }

        public string ItemUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _itemUid ?? (_itemUid = RawEventInfo.ItemUID); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveFromContent(string menuUid)
        {
            // Not cached or recorded; every call goes straight to the wrapped object.
            RawEventInfo.RemoveFromContent(menuUid);
        }

        public int Row
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (!_row.HasValue) { _row = RawEventInfo.Row; } return _row.Value; }
        }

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
