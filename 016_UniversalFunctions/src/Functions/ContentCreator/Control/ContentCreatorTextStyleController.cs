/*
 * Lists the text style choices as numeric strings mapped to translated style names. A fresh
 * dictionary is built on every call.
 */
using System.Collections.Generic;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    static public class ContentCreatorTextStyleController
    {
        /// <summary>
        /// "0" is paired with Normal. Every other key is a different power of two, from 1 up to 64,
        /// so no two styles share a bit. A duplicated key would make the initializer throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>
                                                         {
                                                             {"0", SBO.QuariFen.LRF.SboTranslation.Normal},
                                                             {"1", SBO.QuariFen.LRF.SboTranslation.Bold},
                                                             {"32", SBO.QuariFen.LRF.SboTranslation.Condense},
                                                             {"64", SBO.QuariFen.LRF.SboTranslation.Extended},
                                                             {"2", SBO.QuariFen.LRF.SboTranslation.Italic},
                                                             {"16", SBO.QuariFen.LRF.SboTranslation.Shadow},
                                                             {"8", SBO.QuariFen.LRF.SboTranslation.Strikeout},
                                                             {"4", SBO.QuariFen.LRF.SboTranslation.Underline}
                                                         };

            return validValues;
        }
    }
}
