using System;
using System.Collections.Generic;
using SBO.QuariFen.LRF;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// Contains UDT valid values for filtering lists by columns
    /// </summary>
    public class UserFilterValidValuesController
    {
        /// <summary>
        /// Returns UDT valid values
        /// </summary>
        public Dictionary<String, String> GetFilterAsValidValues()
        {
            // Keys are the numeric enum values as strings, such as "0", so they fit UDT
            // valid-value codes. Captions are localised.
            return new Dictionary<String, String>
                {
                    { Convert.ToInt32(FilterKey.All).ToString(), SboTranslation.All },
                    { Convert.ToInt32(FilterKey.OnlyLocked).ToString(), Translation.OnlyLocked },
                    { Convert.ToInt32(FilterKey.OnlyUnlocked).ToString(), Translation.OnlyUnlocked },
                };
        }
    }
}
