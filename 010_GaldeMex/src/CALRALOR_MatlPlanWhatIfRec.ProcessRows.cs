/*
 * Defines a private, method-free record nested in the partial class that bundles one row's
 * strings, dates, quantities and document numbers into a single object; being private, only the
 * containing class can create or read it.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;
using Microsoft.VisualBasic;
using CalsaZo;
using System.Security.Cryptography;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        private class ProcessRows
        {
            public string CardCode;
            public string ItemCode;
            public string ItemName;
            public string UOM;
            public string SupWhs;
            public string SupType;
            /// <summary>
            /// DateTime is a value type, so an unset row holds DateTime.MinValue rather than null.
            /// </summary>
            public DateTime DueDate;
            public Double QtyReq;
            public Double OrdQty;
            public Double Discount;
            public int DocNum;
            public int DocEntry;
            public int RowNum;
            /// <summary>
            /// Kept as a string rather than a bool, so this holds any text; nothing here limits it
            /// to two values.
            /// </summary>
            public string UsePrefSup;
            public string SourceWhs;
            public string UseMin;
            public double MinOrdrQty;
            public double NumInBuy;
        }
    }
}
