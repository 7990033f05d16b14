/*
 * Bundles a key, one SourceDataCollection and a LogController, set once by the constructor; the
 * setters are private, so no outside code can reassign them afterwards.
 */
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Public.FileExporter
{
    public class HeaderSourceDataParameters
    {
        public string Key { get; private set; }
        public SourceDataCollection SourceData { get; private set; }
        public LogController LogController { get; private set; }
        
        public HeaderSourceDataParameters(string key, SourceDataCollection sourceData, LogController logController)
        {
            Key = key;
            SourceData = sourceData;
            LogController = logController;
        }
    }
}
