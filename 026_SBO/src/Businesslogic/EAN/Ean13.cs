/*
 * Computes an EAN-13 style check digit from a prefix and number, weighting digits 3,1,3,… from the
 * rightmost.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.Businesslogic.EAN
{
    public static class Ean13
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Int32 CalculateControleDigit(String eanPrefix, String number)
        {
            String firstPart = eanPrefix + number;
            Int32 position = firstPart.Length - 1;
            Int32 multiplyOperation = 1;
            Int32 sum = 0;

            while (position >= 0)
            {
                // Flips before each use, so the rightmost digit gets weight 3; for "12", 2×3 + 1×1
                // = 7.
                multiplyOperation = (multiplyOperation == 3) ? 1 : 3;
                Int32 a = Convert.ToInt32(firstPart[position].ToString());
                sum += a * multiplyOperation;
                position--;
            }

            // Gives 3 for sum 7; the outer modulo turns a sum ending in 0 into 0 instead of 10.
            return (10 - (sum % 10)) % 10;
        }
    }
}
