/*
 * Carries a form uid and an ExternalEventType as a fixed pair. Both properties have private
 * setters and the constructor is internal, so only code in this assembly creates these events and
 * neither value changes afterwards.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.Events
{
    public class ExternalEvent
    {
        private string _formUid;
        private ExternalEventType _eventType;

        public string FormUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _formUid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _formUid = value; }
        }
        public ExternalEventType EventType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _eventType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _eventType = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ExternalEvent(string formUid, ExternalEventType eventType)
        {
            // Stores both values as given; a null formUid is accepted and kept.
            FormUid = formUid;
            EventType = eventType;
        }
    }
}
