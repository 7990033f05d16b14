/*
 * Wraps an SBO.Logging.Log with an on/off switch and its own entry-type enum. The constructor
 * points the log at an XML file under the given path; every write does nothing when logging is
 * off, otherwise it forwards the message, mapping each entry type onto the matching LogEntryType.
 */
using System;
using SBO.Logging;

namespace UniversalFunctions.Public.Log
{
    public class LogController
    {
        public enum LogControllerEntryType
        {            
            Error,
            Information,
            Warning,
            Unknown = 999
        }       

        private readonly bool _doLogging;
        private readonly SBO.Logging.Log _log;

        private const string DefaultLogName = "EventLog";
        private const string DefaultLogSource = "Application";

        public LogController(string path, bool doLogging, string fileName = null)
        {
            _doLogging = doLogging;

            // An empty or null fileName falls back to EventLog.xml; path C:\Logs with fileName Run
            // gives C:\Logs\Run.xml, and a backslash is added even if path already ends with one.
            if(string.IsNullOrEmpty(fileName))
                _log = new SBO.Logging.Log(DefaultLogName, string.Format("{0}\\{1}.xml", path, DefaultLogName), DefaultLogSource);
            else
                _log = new SBO.Logging.Log(DefaultLogName, string.Format("{0}\\{1}.xml", path, fileName), DefaultLogSource);
        }

        public void WriteLogEntry(string message)
        {
            if (_doLogging)
                _log.WriteEntry(message);
        }

        public void WriteLogEntry(string message, LogControllerEntryType type)
        {
            if(_doLogging)
            {
                switch (type)
                {
                    case LogControllerEntryType.Error:
                        _log.WriteEntry(message, LogEntryType.Error);
                        break;
                    case LogControllerEntryType.Information:
                        _log.WriteEntry(message, LogEntryType.Information);
                        break;
                    case LogControllerEntryType.Warning:
                        _log.WriteEntry(message, LogEntryType.Warning);
                        break;
                    case LogControllerEntryType.Unknown:
                        _log.WriteEntry(message, LogEntryType.Unknown);
                        break;
                    // Reached only by values cast into the enum outside its four named members,
                    // such as (LogControllerEntryType)5.
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }   
            } 
        }
    }
}
