/*
 * Serializable exception that always carries a message and an inner exception; it offers no
 * simpler constructor.
 */
using System;
using System.Runtime.Serialization;

namespace UniversalFunctions.Functions.CrystalReport.Model {
  [Serializable]
  public class PrintReportException : Exception {
    public PrintReportException(string message, Exception inner)
        : base(message, inner) {
    }

    protected PrintReportException(SerializationInfo info, StreamingContext context)
        : base(info, context) {
    }
  }
}
