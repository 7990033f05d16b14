/*
 * Holds a key, a list of source data collections and a LogController, set once by the constructor;
 * the setters are private, so no outside code can reassign them.
 */
using System.Collections.Generic;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Public.FileExporter
{
    public class LineSourceDataParameters
    {
        public string Key { get; private set; }

        /// <summary>
        /// Each list entry is a dictionary mapping a string to its own SourceDataCollection; the
        /// list given to the constructor is stored as the same reference.
        /// </summary>
        public List<Dictionary<string, SourceDataCollection>> SourceData { get; private set; }

        public LogController LogController { get; private set; }

        public LineSourceDataParameters(string key, List<Dictionary<string, SourceDataCollection>> sourceData, LogController logController)
        {
            Key = key;
            SourceData = sourceData;
            LogController = logController;
        }        
    }
}
