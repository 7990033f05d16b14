/*
 * Returns the choices for a help entry's display type. Each key is the numeric value of Button or
 * RightClick as a string, and each value is its translated label.
 */
using System;
using System.Collections.Generic;

using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Control
{
    public class HelpSystemValidValuesController
    {
        #region methods

        public Dictionary<string, string> GetValidDisplayTypes()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();

            validValues.Add(Convert.ToInt32(HelpSystemEntryDisplayTypes.Button).ToString(), Translation.Button);
            validValues.Add(Convert.ToInt32(HelpSystemEntryDisplayTypes.RightClick).ToString(), Translation.Rightclick);

            return validValues;
        }
        
        #endregion methods
    }
}
