/*
 * Equality test: numbers and dates compare by value, and strings compare case-insensitively under
 * the invariant culture, so "ABC" equals "abc". "2" and "2.0" are equal because the mixed pair
 * takes the decimal path.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionCompareEqual : CompareRootExpression
    {
        public ExpressionCompareEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a == b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a == b;
        }
        
        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) == 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
