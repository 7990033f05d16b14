/*
 * Builds a map from each encoding name the runtime reports to its display name, sorted by name. A
 * repeated name keeps only its first entry, so Add never sees a duplicate key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    public class EncodingsController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            var result = new Dictionary<string, string>();
            foreach (EncodingInfo encodingInfo in Encoding.GetEncodings().OrderBy(x=>x.Name))
            {
                if (!result.ContainsKey(encodingInfo.Name))
                {
                    result.Add(encodingInfo.Name, encodingInfo.DisplayName);
                }
            }
            return result;
        }
    }
}
