/*
 * Wraps an SAP Business One WidgetData object for cockpit widget events, lazily caching its
 * bounds, event type, widget type and uid on first read and deriving Width and Height from those
 * bounds. A B1Form wrapper around the widget's form is built on demand, and assigning one also
 * writes its inner form back to the raw data. Helper checks combine the event type with a widget
 * type string, and the key/value methods look the widget up by uid through the application's
 * Cockpits collection rather than through the event data.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.Events
{
    public class B1WidgetEvent
    {
        #region Private Members

        /// <summary>
        /// Nullable cache slots; null means the value has not been read from RawEventInfo yet.
        /// </summary>
        private int? _bottom;
        private int? _left;
        private int? _right;
        private int? _top;
        private SAPbouiCOM.BoWidgetEventTypes? _eventType;
        /// <summary>
        /// Created lazily from RawEventInfo.Form by the B1Form getter, or replaced through its
        /// setter.
        /// </summary>
        private B1Form _form;
        private string _widgetType, _widgetUid;
        private bool _bubbleEvent;
        private SAPbouiCOM.WidgetData _eventInfo;

        #endregion





        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1WidgetEvent(SAPbouiCOM.WidgetData pVal, bool bubbleEvent)
        {
            // The cache fields keep their null defaults, so every cached property reads from pVal
            // on first access.
            RawEventInfo = pVal;
            BubbleEvent = bubbleEvent;
        }

        #endregion





        #region Public Properties

        public bool BubbleEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bubbleEvent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _bubbleEvent = value; }
        }

        public SAPbouiCOM.WidgetData RawEventInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._eventInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { this._eventInfo = value; }
        }

        public int Bottom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_bottom.HasValue) { _bottom = RawEventInfo.Bottom; }
                return _bottom.Value;
            }
        }

        public SAPbouiCOM.BoWidgetEventTypes EventType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_eventType.HasValue) { _eventType = RawEventInfo.EventType; }
                return _eventType.Value;
            }
        }

        public B1Form B1Form
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _form ?? (_form = new B1Form(RawEventInfo.Form)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _form = value; RawEventInfo.Form = value.InnerForm; }
        }

        public int Left
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (!_left.HasValue) { _left = RawEventInfo.Left; } return _left.Value; }
        }

        public int Right
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (!_right.HasValue) { _right = RawEventInfo.Right; } return _right.Value; }
        }

        public int Top
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (!_top.HasValue) { _top = RawEventInfo.Top; } return _top.Value; }
        }

        public string WidgetType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _widgetType ?? (_widgetType = RawEventInfo.WidgetType); }
        }

        public string WidgetUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _widgetUid ?? (_widgetUid = RawEventInfo.WidgetUID); }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWidgetCreated(string widgetType)
        {
            // True only when the event is wet_Created and the cached WidgetType equals the
            // argument with ordinal string equality.
            return EventType == SAPbouiCOM.BoWidgetEventTypes.wet_Created && WidgetType == widgetType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWidgetContentSaved(string widgetType)
        {
            // The event type is checked first, so the form is only touched for content-saved
            // events of the requested widget type.
            bool result = EventType == SAPbouiCOM.BoWidgetEventTypes.wet_ContentSaved && WidgetType == widgetType;
            if (result == true)
            {
                try
                {
                    // Reading TypeEx is only a probe: the value is discarded and whether the
                    // getter throws decides the result, and the read also creates the cached
                    // B1Form if it does not exist yet.
                    string temp = B1Form.TypeEx;
                }
                catch
                { 
                    // If we can't get the type then the widget maybe pending deletion
                    return false; 
                }
            }
            return result;
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Derived from the cached edges, for example Left 10 and Right 110 give a Width of
                // 100; a negative difference is returned as is.
                return Right - Left;
            }
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same rule as Width, for example Top 20 and Bottom 80 give a Height of 60.
                return Bottom - Top;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetWidgetKeyValue(string key)
        {
            // Looks the widget up by WidgetUid on every call instead of going through
            // RawEventInfo.
            return Connection.SboApplication.Cockpits.GetWidget(this.WidgetUid).GetValue(key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWidgetKeyValue(string key, string value)
        {
            // During a wet_Created event it first shows a modal message box, then still goes on to
            // call SetValue on the next line.
            if (EventType == SAPbouiCOM.BoWidgetEventTypes.wet_Created) { System.Windows.Forms.MessageBox.Show("You can't use the SetWidgetKeyValue method during a IsWidgetCreated event (Not allowed by the SDK so please remove the call)"); }
            Connection.SboApplication.Cockpits.GetWidget(this.WidgetUid).SetValue(key, value);
        }
    }
}
