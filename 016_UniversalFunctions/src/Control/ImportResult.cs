/*
 * Outcome of ImportAll: whether the user cancelled, and the pairs of original and new codes for
 * renumbered configurations.
 */
using System.Collections.Generic;

namespace UniversalFunctions.Control
{
    public class ImportResult
    {
        public bool Canceled { get; private set; }
        public List<KeyValuePair<string,string>> NewCodeMappings { get; private set; }
         
        public ImportResult(bool canceled, List<KeyValuePair<string,string>> newCodeMappings)
        {
            Canceled = canceled;
            NewCodeMappings = newCodeMappings;
        }
    }
}
