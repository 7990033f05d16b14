/*
 * Exact negation of ExpressionCompareEqual on each path. Strings that differ only in case, such as
 * "ABC" and "abc", are not unequal, and neither are "2" and "2.0", since they meet on the decimal
 * path.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionCompareNotEqual : CompareRootExpression
    {
        public ExpressionCompareNotEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a != b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a != b;
        }
        
        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) != 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return !a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
