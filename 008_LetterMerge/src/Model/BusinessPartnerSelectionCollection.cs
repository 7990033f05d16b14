using System.Collections.Generic;
using System.Linq;

namespace LetterMerge.Model
{
    /// <summary>
    /// The saved business partner selections.
    /// </summary>
    public class BusinessPartnerSelectionCollection : List<BusinessPartnerSelection>
    {
        /// <summary>The selection with this code, or null.</summary>
        public BusinessPartnerSelection GetByCode(string code)
        {
            return this.FirstOrDefault(x => x.Code == code);
        }
    }
}
