/*
 * Greater-or-equal test: dates pass when Compare is positive or zero. Strings use case-sensitive
 * String.CompareTo under the current culture, so "ABC" and "abc" are not treated as equal here,
 * unlike in ExpressionCompareEqual.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionCompareGreaterThanOrEqual : CompareRootExpression
    {
        public ExpressionCompareGreaterThanOrEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a >= b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a >= b;
        }
        
        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) > 0 || DateTime.Compare(a, b) == 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) >= 0;
        }
    }
}
