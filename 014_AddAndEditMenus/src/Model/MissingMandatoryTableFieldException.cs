/*
 * Serializable exception whose message describes a missing mandatory table field, with the
 * protected constructor used for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AddAndEditMenus.Model {
	[Serializable]
	public class MissingMandatoryTableFieldException : ApplicationException {
		public MissingMandatoryTableFieldException(string message) : base(message) { }
		protected MissingMandatoryTableFieldException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
