/*
 * Adds a Clear extension for combo box valid values, which empties the collection by removing its
 * entries one at a time.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI
{
    public static class ValidValuesExtensions
    {
        /// <summary>
        /// Clear the valid values of a combobox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Clear(this SAPbouiCOM.ValidValues validValues)
        {
            // Count is read once before the loop. Each pass removes the entry at index 0, so with
            // 3 values the first entry is removed three times, leaving none.
            var len = validValues.Count;
            for (var i = 0; i < len; i++)
            {
                validValues.Remove(0, SAPbouiCOM.BoSearchKey.psk_Index);
            }
        }
    }
}
