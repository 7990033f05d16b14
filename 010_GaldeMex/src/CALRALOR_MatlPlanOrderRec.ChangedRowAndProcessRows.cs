/*
 * Defines two private data holders nested in the partial class CALRALOR_MatlPlanOrderRec, so only
 * code of that class can create or read them. ChangedRow is a reference type whose ten values are
 * all set together by its single constructor and can later be replaced one by one through public
 * setters. ProcessRows is a value type made only of public fields, so it is copied on assignment
 * and its fields start at their defaults (null strings, zero numbers, DateTime.MinValue) until
 * set. Neither type checks or converts any value it holds.
 */
using System;

using Microsoft.VisualBasic.CompilerServices;

using SAPbouiCOM;
using SAPbobsCOM;

using CalsaZo;
using Elderix.Plugin;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        /// <summary>
        /// Every property here is a plain get/set pair over one backing field with no validation,
        /// so null strings and any double, including negative or NaN, are stored exactly as given.
        /// </summary>
        private class ChangedRow
        {
            /// <summary>
            /// The default(...) initialisers give the same values the runtime would assign anyway,
            /// and the constructor overwrites each of them.
            /// </summary>
            private string _supType = default(string);

            private string _whs = default(string);

            private DateTime _dueDate = default(DateTime);

            private double _qtyReq = default(double);

            private string _useMin = default(string);

            private string _useMult = default(string);

            private string _usePrefSup = default(string);

            private string _cardCode = default(string);

            private string _sourceWhs = default(string);

            /// <summary>
            /// Unlike the other fields this one has no explicit initialiser, yet it still starts as
            /// null and is always set by the constructor.
            /// </summary>
            private string _project;

            public string SupType
            {
                get
                {
                    return this._supType;
                }

                set
                {
                    this._supType = value;
                }
            }
            public string Whs
            {
                get
                {
                    return this._whs;
                }

                set
                {
                    this._whs = value;
                }
            }
            public DateTime DueDate
            {
                get
                {
                    return this._dueDate;
                }

                set
                {
                    this._dueDate = value;
                }
            }
            public double QtyReq
            {
                get
                {
                    return this._qtyReq;
                }

                set
                {
                    this._qtyReq = value;
                }
            }
            public string UseMin
            {
                get
                {
                    return this._useMin;
                }

                set
                {
                    this._useMin = value;
                }
            }
            public string UseMult
            {
                get
                {
                    return this._useMult;
                }

                set
                {
                    this._useMult = value;
                }
            }
            public string UsePrefSup
            {
                get
                {
                    return this._usePrefSup;
                }

                set
                {
                    this._usePrefSup = value;
                }
            }
            public string CardCode
            {
                get
                {
                    return this._cardCode;
                }
                set
                {
                    this._cardCode = value;
                }
            }
            public string SourceWhs
            {
                get
                {
                    return this._sourceWhs;
                }
                set
                {
                    this._sourceWhs = value;
                }
            }
            public string Project
            {
                get
                {
                    return this._project;
                }
                set
                {
                    this._project = value;
                }
            }

            /// <summary>
            /// Assigns through the properties rather than the backing fields, so any logic later
            /// added to a setter also runs at construction; the parameters follow the order of the
            /// field declarations.
            /// </summary>
            public ChangedRow(string supType, string whs, DateTime dueDate, double qtyReq, string useMin, string useMult, string usePrefSup, string cardCode, string sourceWhs,string project)
            {
                this.SupType = supType;
                this.Whs = whs;
                this.DueDate = dueDate;
                this.QtyReq = qtyReq;
                this.UseMin = useMin;
                this.UseMult = useMult;
                this.UsePrefSup = usePrefSup;
                this.CardCode = cardCode;
                this.SourceWhs = sourceWhs;
                this.Project = project;
            }
        }

        /// <summary>
        /// Being a struct, a ProcessRows read out of a collection or passed to a method is a copy,
        /// so changing its fields there does not change the original.
        /// </summary>
        private struct ProcessRows
        {
            public string Code;
            public string CardCode;
            public string ItemCode;
            public string SupWhs;
            public string SupType;
            public DateTime DueDate;
            public double QtyReq;
            public double Discount;
            public int DocNum;
            public string UsePrefSup;
            public string UseMin;
            public string UseMult;
            public string SourceWhs;
            public string Project;
        }
    }

    
}
