using System;

namespace B1Print.Model
{
	/// <summary>
	///     The exception represents an error that can occur during execution of actions and may store the exception if required.
	/// </summary>
	public class ExecutionError
	{
		/// <summary>
		/// Description and Exception are stored as given; no check is made on either.
		/// </summary>
		public ExecutionError(string description, Exception exception)
		{
			Description = description;
			Exception = exception;
		}

		/// <summary>
		///     The description of the error.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		///     Holds the exception if any was caught. This property may be null.
		/// </summary>
		public Exception Exception { get; set; }
	}
}
