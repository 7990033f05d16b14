/*
 * Serializable exception for a disallowed menu UID that carries only a message and has the
 * constructor needed for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AddAndEditMenus.Model {
	[Serializable]
	public class IllegalMenuUidException : ApplicationException {
		public IllegalMenuUidException(string message) : base(message) {}
		protected IllegalMenuUidException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
