/*
 * Serializable exception without a message, named for an empty row selection, with a constructor
 * for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AddAndEditMenus.Model {
	[Serializable]
	public class NoSelectedRowsException : ApplicationException {
		public NoSelectedRowsException() { }
		protected NoSelectedRowsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
