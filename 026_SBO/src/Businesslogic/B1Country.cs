/*
 * Holds one country's code, name, EU membership flag, address format number and tax ID digit
 * count, set only through a constructor and read-only afterwards.
 */
using System;

namespace SBO.Businesslogic
{
    public class B1Country
    {
        /// <summary>
        /// This public constructor always leaves NumberOfDigitsForTaxId at zero.
        /// </summary>
        [System.Obsolete("Contact XYZ if you see this (candidate for deletion)")]
        public B1Country(
            string code
            , string name
            , bool isEu
            , int addressFormat)
        {
            Code = code;
            Name = name;
            IsEu = isEu;
            AddressFormat = addressFormat;
            NumberOfDigitsForTaxId = 0;
        }

        /// <summary>
        /// Only code in the same assembly can supply a tax ID digit count, through this
        /// constructor.
        /// </summary>
        internal B1Country(
           string code
           , string name
           , bool isEu
           , int addressFormat
           , Int32 numberOfDigitsForTaxId)
        {
            Code = code;
            Name = name;
            IsEu = isEu;
            AddressFormat = addressFormat;
            NumberOfDigitsForTaxId = numberOfDigitsForTaxId;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
        public bool IsEu { get; private set; }
        public int AddressFormat { get; private set; }
        public Int32 NumberOfDigitsForTaxId { get; private set; }
    }
}
