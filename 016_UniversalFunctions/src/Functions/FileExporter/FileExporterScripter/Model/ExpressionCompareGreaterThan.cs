/*
 * Greater-than test: numbers and dates compare by value. Strings use String.CompareTo, a
 * case-sensitive comparison under the current culture, so the string result can change with the
 * culture the process runs in.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionCompareGreaterThan : CompareRootExpression
    {
        public ExpressionCompareGreaterThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1) { }

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a > b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a > b;
        }
        
        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) > 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) > 0;
        }
    }
}
