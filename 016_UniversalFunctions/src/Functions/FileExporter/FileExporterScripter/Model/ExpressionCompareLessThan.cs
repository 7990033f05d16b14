/*
 * Less-than test: numbers and dates compare by value, and strings use case-sensitive
 * String.CompareTo under the current culture. Example: "9" < "10" holds because both are ints,
 * though as strings "10" sorts first.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionCompareLessThan : CompareRootExpression
    {
        public ExpressionCompareLessThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1) { }

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a < b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a < b;
        }
        
        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) < 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) < 0;
        }
    }
}
