/*
 * Maps each character of a property string to a flag keyed by its 1-based position. 'N' gives
 * false and any other character gives true, so 'YNn' gives {1: true, 2: false, 3: true}.
 */
using System.Collections.Generic;
using SBO.UI;

namespace Shared.Control
{
    public static class PropertyStringConverter
    {
        public static Dictionary<int, bool> GetDefaultPropertyValues(string propertystring)
        {
                var defaultPropertyValues = new Dictionary<int, bool>();
                var propertyChars = propertystring.ToCharArray();

                for (var i = 0; i < propertyChars.Length; i++)
                {
                    if (propertyChars[i] == 'N')
                    {
                        defaultPropertyValues.Add(i + 1, false);
                    }
                    else
                    {
                        defaultPropertyValues.Add(i + 1, true);
                    }
                }
            
            return defaultPropertyValues;
        }
    }
}
