/*
 * Describes one business partner numbering series and builds its next automatic code from prefix,
 * zero-padded number and suffix.
 */
using System;

namespace QuickCreate.Model
{
    public class NumberingSeries
    {
        public Int32 SeriesNumber { get; set; }
        public BusinessPartnerNumberSeriesType BpType { get; set; }
        public Boolean IsManual { get; set; }
        public String PreFix { get; set; }
        public String NextNumber { get; set; }
        public String Suffix { get; set; }
        public Int32 NumberSize { get; set; }

        /// <summary>
        /// For example, PreFix "C", NextNumber "42", NumberSize 5 and Suffix "" give "C00042". A
        /// number longer than NumberSize is not shortened.
        /// </summary>
        public String NextAutoNumber
        {
            get { return PreFix + Padding + Suffix; }
        }

        private String Padding
        {
            get { return NextNumber.PadLeft(NumberSize, '0'); }
        }
    }
}
