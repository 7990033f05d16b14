using System;
using System.Collections.Generic;
using B1Budget.LRF;

namespace B1Budget.Control
{    
    /// <summary>
    /// En klasse der er udelukkende til hjælp for årstal og månedsnavne
    /// </summary>
    public static class YearAndMonthController
    {        
        /// <summary>
        /// Henter alle årstal som et dictionary
        /// </summary>
        /// <param name="yearsBackward">Hvor mange år der tages med baglæns</param>
        /// <param name="yearsForward">Hvor mange år der tages med forlæns</param>
        /// <returns>Et Dictionary med årstal som nøgle og årstal som beskrivelse</returns>
        public static Dictionary<string, string> GetYearsAsValidValues(int yearsBackward, int yearsForward)
        {
            var validValues = new Dictionary<string, string>();

            // The range is inclusive and based on today's year. Backward 2 and forward 1 give four
            // years.
            int year = DateTime.Today.Year;

            for (int i = year - yearsBackward; i <= year + yearsForward; i++)
            {
                validValues.Add(i.ToString(), i.ToString());
            }

            return validValues;
        }

        /// <summary>
        /// Henter alle månedsnavne som et dictionary
        /// </summary>
        /// <returns>Et Dictionary med tal som nøgle og månedsnavn som beskrivelse</returns>
        public static Dictionary<string, string> GetMonthsAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            for (int i = 1; i <= 12; i++)
            {
                // The year only serves to build a date. The month name follows the current
                // culture.
                validValues.Add(i.ToString(), new DateTime(2000, i, 1).ToString("MMMM"));
            }

            return validValues;
        }
    }
}
