using System.Collections.Generic;

namespace B1Print.Model
{
	/// <summary>
	///     The result of executing an action, holding the errors recorded during execution.
	/// </summary>
	public class ExecutionResult
	{
		/// <summary>
		/// Blocked starts false and BlockedMessage null; callers set them afterwards when an action
		/// is stopped.
		/// </summary>
		public ExecutionResult(bool reactedToEvent, List<ExecutionError> errors, EventParameters eventParameters)
		{
			Executed = reactedToEvent;
			Errors = errors;
			EventParameters = eventParameters;
			Blocked = false;
			BlockedMessage = null;
		}

        /// <summary>
        /// MarkAsPrinted is false unless this overload is used.
        /// </summary>
        public ExecutionResult(bool reactedToEvent, List<ExecutionError> executionErrors, bool markAsPrinted, EventParameters eventParameters)
            : this(reactedToEvent, executionErrors, eventParameters)
	    {
	        MarkAsPrinted = markAsPrinted;
	    }

        /// <summary>
        ///     Indicates if the action reacted to the event.
        /// </summary>
        public bool Executed { get; private set; }

        /// <summary>
        /// The list is stored as passed, not copied, so changes the caller makes to it later show
        /// up here; it may be null if the caller passes null.
        /// </summary>
        public List<ExecutionError> Errors { get; private set; }

        public bool Blocked { get; set; }

        public bool MarkAsPrinted { get; set; }

        public string BlockedMessage { get; set; }

        public EventParameters EventParameters { get; set; }
    }
}
