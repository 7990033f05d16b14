/*
 * Groups the billing lines for one customer card code into a billing object, along with a target
 * document type, a draft flag and an include flag that starts as true. Total is recomputed from
 * the lines on every read, and ordering compares card codes only.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace B1TimeTask.Model
{
    public class BillingObject : IComparable<BillingObject>
    {
        public BillingObject(string cardCode, string cardName, string targetObjectType, bool createAsDraft, List<BillingObjectLine> lines)
        {
            CardCode = cardCode;
            CardName = cardName;
            TargetObjectType = targetObjectType;
            CreateAsDraft = createAsDraft;
            Lines = lines;
            Include = true;
        }

        public int TargetDocEntry { get; set; }

        public bool Include { get; set; }

        public double Total
        {
            get { return GetTotalAmount(); }
        }

        /// <summary>
        /// Sums every line's TotalAmount, so an empty line list gives 0.
        /// </summary>
        private double GetTotalAmount()
        {
            return Lines.Sum(task => task.TotalAmount);
        }

        public string CardCode { get; private set; }
        public string CardName { get; private set; }
        public List<BillingObjectLine> Lines { get; internal set; }
        public string TargetObjectType { get; set; }
        public bool CreateAsDraft { get; set; }

        /// <summary>
        /// Orders by CardCode using string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(BillingObject other)
        {
            return this.CardCode.CompareTo(other.CardCode);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}: Lines: {2} (To BeInvoiced: {3})", CardCode, CardName, Lines.Count, Include);
        }
    }
}
