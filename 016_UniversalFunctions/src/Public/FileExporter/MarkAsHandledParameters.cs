/*
 * Carries a key and a LogController, both set once by the constructor and exposed through
 * properties with private setters.
 */
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Public.FileExporter
{    
    public class MarkAsHandledParameters
    {
        public string Key { get; private set; }
        public LogController LogController { get; private set; }

        public MarkAsHandledParameters(string key, LogController logController)
        {
            Key = key;
            LogController = logController;
        }        
    }
}
