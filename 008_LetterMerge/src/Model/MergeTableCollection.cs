using System;
using System.Collections.Generic;
using System.Linq;

namespace LetterMerge.Model
{
    /// <summary>
    /// The merge table rows of one merge.
    /// </summary>
    public class MergeTableCollection : List<MergeTable>
    {
        /// <summary>
        /// True when a row already maps this business partner value or this placeholder (case is
        /// ignored).
        /// </summary>
        public bool AllreadyExist(string bpVal, string docVal)
        {
            return this.Any(x => string.Equals(x.BpVal, bpVal, StringComparison.OrdinalIgnoreCase) ||
                                 string.Equals(x.DocVal, docVal, StringComparison.OrdinalIgnoreCase));
        }
    }
}
